/*
 * Drives one crossword cell. selectCelda and unselectCelda swap which background renderer is
 * visible and play a short pulse, the marker is shown or hidden by toggling its MeshRenderer, a
 * click is forwarded to the TouchableScript on touchablePrefab, and isLetterCorrect checks the
 * shown letter.
 */
using UnityEngine;

public class CeldaCrucigrama : MonoBehaviour {
	public tk2dSprite sprBackgroundSelected;
	public tk2dSprite sprBackgroundUnSelected;
	
	public tk2dSlicedSprite sprMarcador;
	
	public tk2dTextMesh txtLetter;

	//Se setean por Escript
	[HideInInspector]
	public GameObject touchablePrefab;

	[HideInInspector] 
	public string letterGoal;

	//Es pista?
	[HideInInspector]
	public bool isHint;

	private bool selected = false;
	
	private ElementCelda elementCell;

	//Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//ELEMENT FUNCTIOLS
	public void selectCelda (){
		selected = true;
		sprBackgroundSelected.GetComponent<Renderer>().enabled = true;
		sprBackgroundUnSelected.GetComponent<Renderer>().enabled = false;
		
		// The cell grows to 1.1 over 0.2 s, then the second tween, delayed by 0.2 s, returns it to
		// 1.0, so the two run back to back.
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1.0f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.2f));
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "z", 1.0f, "easetype", iTween.EaseType.linear, "time", 0.2f, "delay", 0.2f));
	}

	public void unselectCelda(){
		selected = false;
		sprBackgroundSelected.GetComponent<Renderer>().enabled = false;
		sprBackgroundUnSelected.GetComponent<Renderer>().enabled = true;
		
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1.0f, "easetype", iTween.EaseType.easeInElastic, "time", 0.2f));
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "z", 1.0f, "easetype", iTween.EaseType.linear, "time", 0.2f, "delay", 0.2f));
	}
	
	public void showMarcador (){
		sprMarcador.gameObject.GetComponent<MeshRenderer>().enabled = true;
	}
	
	public void hideMarcador(){
		sprMarcador.gameObject.GetComponent<MeshRenderer>().enabled = false;
	}
	
	void onClick(tk2dUIItem item){
		//Destacado
		touchablePrefab.GetComponent<TouchableScript>().onReleaseCrucigrama();
	}
	
	public bool isLetterCorrect(){
		// This is an exact, case-sensitive match of the displayed text against letterGoal, so "a"
		// does not match "A".
		if(txtLetter.text.Equals(letterGoal))
			return true;
		return false;
	}
	
}
