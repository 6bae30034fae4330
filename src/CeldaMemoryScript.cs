/*
 * Holds one letter cell's state and effects. Update selects the cell once the pointer, mapped to
 * world space, passes checkCelda, and selecting plays a sound and swaps to the selected
 * background. deselectCelda reverts that unless the cell is marked IsSolution, and the effect
 * methods chain iTween scale tweens through oncomplete callbacks that restore the cell's size and
 * sorting order.
 */
using UnityEngine;

public class CeldaMemoryScript : MonoBehaviour {
	//Estado de la celda
	private bool selected = false; //El jugador ya ha pasado por esta celda, da igual si no la ha pulsado
	private bool isSolution = false; //esta respondida
	
	//Propiedades celda
	public tk2dSprite sprBackgroundSelected;
	public tk2dSprite sprBackgroundUnSelected;
	public tk2dTextMesh txtLetter;
	private string letter;
	
	//EL GAMEOBJECT ES EL MAIN
	private ViewerController viewerController;//referencia al controler principal de visores

	//AUDIO
	public AudioSource audioSourceSelected;

	GameObject mainController;
	private string strImageName;
	private string strImageSelectedName;
	private ElementCeldaSopa elementCeldaSopa;
	private Vector3 touchCurrent;
	
	// Use this for initialization
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
		// The check runs each frame only while the cell is unselected and stops once Selected is
		// true.
		if(!selected){
			touchCurrent = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
			if(checkCelda(touchCurrent)){
				//seleccionarla
				selectCelda();
			}
		}
	}

	//touch -> toca la celda
	private bool checkCelda(Vector3 touch){
		return false;
	}
	
	//ELEMENT FUNCTIOLS
	private void selectCelda (){
		playAudioSelected();
		
		selected = true;
		sprBackgroundSelected.GetComponent<Renderer>().enabled = true;
		sprBackgroundUnSelected.GetComponent<Renderer>().enabled = false;
	}

	public void deselectCelda(){
		selected = false;
		
		// A solved cell keeps its selected background when the selection is cleared.
		if(!isSolution){
			sprBackgroundSelected.GetComponent<Renderer>().enabled = false;
			sprBackgroundUnSelected.GetComponent<Renderer>().enabled = true;
		}
	}
	
	public void onDown(){	
	}
	
	public void onRelease(){
		Debug.Log("Release de la celda...");
	}
	
	public string getCeldaLetter(){
		// Reads the letter from the child named txtLetter by lookup rather than through the
		// txtLetter field.
		return transform.gameObject.transform.Find("txtLetter").GetComponent<tk2dTextMesh>().text;
	}
	
	public void effectScaleUpDown(float scaleUp, float time){
		// iTween calls onCompleteEffectScaleUpDown by name on gameObject when the scale-up ends,
		// so that method must keep this exact name; it then eases the cell back to 1.0 in 0.2 s.
		iTween.ScaleTo(gameObject, iTween.Hash("x", scaleUp, "y", scaleUp, "time", time, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", gameObject, "oncomplete", "onCompleteEffectScaleUpDown"));
	}
	
	public void onCompleteEffectScaleUpDown(){
		float up = 1.0f;
		iTween.ScaleTo(gameObject, iTween.Hash("x", up, "y", up, "time", 0.2f));
	}
	
	public void effectWordCorrectWithDelay(float delay){
		// Sorting orders rise by one so the enlarged cell draws over its neighbours.
		// onCompleteEffectWordCorrect lowers them again, so each call must reach its completion or
		// the cell stays raised.
		sprBackgroundSelected.SortingOrder = sprBackgroundSelected.SortingOrder + 1;
		txtLetter.SortingOrder = txtLetter.SortingOrder +1;		
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.2, "y", 1.2, "time", 0.5, "easeType", iTween.EaseType.easeOutElastic, "delay", delay, "oncompletetarget", gameObject, "oncomplete", "onCompleteEffectWordCorrect"));
	}	
	
	public void onCompleteEffectWordCorrect (){
		sprBackgroundSelected.SortingOrder = sprBackgroundSelected.SortingOrder - 1;
		txtLetter.SortingOrder = txtLetter.SortingOrder -1;
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.0, "y", 1.0, "time", 0.2f)); 
	}
	
	public void playAudioSelected(){
		audioSourceSelected.Play();
	}
	
	public bool Selected{
		get{
			return this.selected;
		}
		set{
			this.selected = value;
		}
	}
	
	public bool IsSolution{
		get{
			return this.isSolution;
		}
		set{
			this.isSolution = value;
		}
	}
	
	public string ImageName{
		get{
			return this.strImageName;
		}
		set{
			this.strImageName = value;
		}
	}
	
	public string ImageSustitucionName{
		get{
			return this.strImageSelectedName;
		}
		set{
			this.strImageSelectedName = value;
		}
	}

	public ElementCeldaSopa ElementCeldaSopa{
		get{
			return elementCeldaSopa;
		} set{
			elementCeldaSopa = value;
		}
	}

	public GameObject MainController{
		get{
			return this.mainController;
		}
		set{
			this.mainController = value;
		}
	}
}
