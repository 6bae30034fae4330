/*
 * Represents one key of the on-screen keyboard, holding its letter and the blocked and pressed
 * flags read by KeyboardScript. efectoClick scales the key to 1.1 in 0.05 seconds, then back to 1
 * after a 0.05-second delay, and clears pressed when the second tween ends.
 */
using UnityEngine;

public class Keyboard_Key_Script : MonoBehaviour
{
	public tk2dTextMesh txtLetter;
	public KeyboardScript keyboardController;
	public string letter;
	[HideInInspector]
	public bool blocked;
	[HideInInspector]
	public bool pressed;
	
	// animation scale
	private float timePressed = 0.05f;
	private float timeReleased = 0.05f;
	// Use this for initialization
	
	void Start ()
	{
		
	}
	// Update is called once per frame
	void Update ()
	{
	}
	
	
	public void efectoClick()
	{
		iTween.ScaleTo(gameObject,iTween.Hash("x",1.1f, "y",1.1f, "z",1f, "easetype", iTween.EaseType.easeInSine, "time",timePressed));
		iTween.ScaleTo(gameObject,iTween.Hash("x",1f, "y",1f, "z",1f, "easetype",iTween.EaseType.easeInSine, "time",timeReleased,"delay",timePressed,"oncompletetarget",gameObject,"oncomplete","onCompleteEfectoClick"));
	}
	
	private void onCompleteEfectoClick()
	{
		pressed = false;
	}
	
	//METODOS PUBLICOS
	public string getLetter()
	{
		return letter;
	}
	
}
