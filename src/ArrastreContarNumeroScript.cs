/*
 * Lets a number tile be dragged out as a floating copy. Pressing dims the tile's background and
 * spawns a copy showing numero at the tile, Update moves that copy with the first touch or the
 * mouse, and releasing restores the background and hands the copy to the ContarScript controller's
 * releaseNumber coroutine.
 */
using UnityEngine;

public class ArrastreContarNumeroScript : MonoBehaviour {
	public int numero;
	public tk2dTiledSprite fondo;
	public bool isSelected;
	public ContarScript contarController;
	public AudioSource audioSource;
	
	GameObject numeroMovil;
	
	void Start () {
		isSelected = false;
		this.GetComponent<tk2dUIItem>().OnDown += onDown;
        this.GetComponent<tk2dUIItem>().OnRelease += release;
		
	}
	
	void onDown(){
		fondo.color = new Vector4(fondo.color.r, fondo.color.g, fondo.color.b, 0.5f);
		contarController.playAudioDown();
		numeroMovil = Instantiate(Resources.Load("Prefabs/Viewer/PrefabNumeroArrastreContar", typeof(GameObject))) as GameObject;
		numeroMovil.GetComponent<PrefabNumeroArrastreContarScript>().showWithNumberAndPosition(numero, transform.position);
	}
	
	void release(){
		fondo.color = new Vector4(fondo.color.r, fondo.color.g, fondo.color.b, 1.0f);
		StartCoroutine(contarController.releaseNumber(numeroMovil));
	}
	
	void Update () {
		// Nothing follows the pointer until onDown has made a copy; a destroyed copy also compares
		// equal to null here, so following stops then.
		if(numeroMovil == null){
			return;
		}
		
		if (Input.touchCount > 0){
			HandleTouch(Input.touches[0].fingerId, Camera.main.ScreenToWorldPoint(Input.touches[0].position), Input.touches[0].phase);
		}
		
		// The mouse path runs only with no touches. On a click's first frame, GetMouseButtonDown
		// and GetMouseButton are both true, so Began and Moved both move the copy.
		if(Input.touchCount == 0){
			if (Input.GetMouseButtonDown(0)){
				HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Began);
      		}
      		
      		if (Input.GetMouseButton(0)){
				HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Moved);
      		}
			 
			if (Input.GetMouseButtonUp(0)){
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Ended);
      		}
		}
	}
	
	private void HandleTouch (int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase){
		switch (touchPhase) {
			case TouchPhase.Began:
    		case TouchPhase.Moved:
    			// Only x and y follow the pointer, with z pinned at -4; Ended needs no case
    			// because release handles the drop.
    			numeroMovil.transform.position = new Vector3(touchPosition.x, touchPosition.y, -4);
    			break;
    	}
	}
}
