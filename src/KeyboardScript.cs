/*
 * Drives an on-screen keyboard that slides its layer up or down by 800 units and reports key
 * presses through static events. show and hide start a 0.2-second iTween move and set moving,
 * which blocks further toggles until the tween's oncomplete callback records the new state and
 * clears it. onShow and onHide fire when a move starts, and onCompleteShow and onCompleteHide fire
 * when it ends. Because the events are static, every subscriber hears every keyboard instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyboardScript : MonoBehaviour
{
	
	public delegate void Keyboard_key_Pressed(string letter);
	public  static event Keyboard_key_Pressed onKeyPressed;
	public delegate void Keyboard_onShow();
	public  static event Keyboard_onShow onShow;
	public delegate void Keyboard_onHide();
	public  static event Keyboard_onHide onHide;
	public delegate void Keyboard_onCompleteShow();
	public  static event Keyboard_onCompleteShow onCompleteShow;
	public delegate void Keyboard_onCompleteHide();
	public  static event Keyboard_onCompleteHide onCompleteHide;
	
	public GameObject layer;
	public AudioSource audioSourceKeyboard;
	public AudioClip clipKeyPressed;
	public CrucigramaScript crucigramaController;
	
	public List<GameObject> listKeys = new List<GameObject>();

	private bool showing;
	private bool moving;
	private bool typing;
	private float offset = 800;
	private Keyboard_Key_Script keyController;
	
	// Use this for initialization

	
	void Start ()
	{
		foreach(GameObject key in listKeys)
		{
			// Each key's collider is resized to the bounds of its sprite, so the tap area matches
			// the drawn key, and is then switched off and on.
			key.GetComponent<BoxCollider>().size = new Vector3(key.GetComponent<tk2dSprite>().GetBounds().size.x,key.GetComponent<tk2dSprite>().GetBounds().size.y,key.GetComponent<tk2dSprite>().GetBounds().size.z);
			key.GetComponent<BoxCollider>().enabled = false;
			key.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void show()
	{
		if(moving)
			return;
		

		// MoveBy is relative, so show and hide have to alternate for the layer to return to where
		// it started.
		iTween.MoveBy(layer,iTween.Hash("x",0f, "y",offset,"z",0f,"easetype",iTween.EaseType.easeInSine, "time",0.2f, "oncompletetarget",gameObject,"oncomplete","completedShow"));
		
		moving = true;
		
		// send event
		if(onShow != null)
			onShow();
	}
	
	
	public void hide()
	{
		if(moving)
			return;

		iTween.MoveBy(layer,iTween.Hash("x",0f, "y",offset * -1.0,"z",0f,"easetype",iTween.EaseType.easeInSine, "time",0.2f, "oncompletetarget",gameObject,"oncomplete","completedHide"));
		moving = true;

		// send event
		if(onHide != null)
			onHide();
	}
	
	private void completedShow()
	{
		showing = true;
		moving = false;
		
		// send event
		if(onCompleteShow != null)
			onCompleteShow();
	}
	private void completedHide()
	{
		
		showing = false;
		moving = false;
		
		// send event
		if(onCompleteHide != null)
			onCompleteHide();
	}
	
	
	public void keyPressed(tk2dUIItem item)
	{
		Keyboard_Key_Script controller = item.transform.GetComponent<Keyboard_Key_Script>();
		
		// Blocked keys and keys still animating are ignored; the key's own tween clears pressed,
		// so repeated taps on one key register at most once per 0.1 seconds.
		if(controller.blocked || controller.pressed)
			return;
		
		playAudioKey();
		
		keyController = item.GetComponent<Keyboard_Key_Script>();
		keyController.pressed = true;
		keyController.efectoClick();
		
		// Lanzamos el evento de que se ha pulsado una tecla
		if(onKeyPressed != null)
			onKeyPressed(keyController.getLetter());
		
	}
	
	/// <summary>
	/// Setting typing makes the next layerClick only clear it instead of toggling the keyboard.
	/// </summary>
	public void backgroundClick()
	{
		typing = true;
	}
	
	public void layerClick()
	{
		if(moving)
			return;
		
		if(typing)
		{
			typing = false;
			return;
		}
		
		// showing reflects the last completed move, so a tap hides a shown keyboard and shows a
		// hidden one.
		if(showing)
		{
			hide();
			
		}else
		{			
			show();	
			
		}
	}
	
	private void playAudioKey()
	{
		audioSourceKeyboard.clip = clipKeyPressed;
		audioSourceKeyboard.Play();
	}
	
	//METODOS PUBLICOS
	public bool isMoving()
	{
		return moving;
	}
}
