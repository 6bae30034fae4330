/*
 * Turns horizontal drags over this object into swipes. HandleTouch adds up the pointer's x
 * movement in screen pixels, from the first touch or from the mouse, and on release calls
 * LibreScript.swipe on mainController if the total reaches kMinDesp.
 */
using UnityEngine;

public class BackgroundScrollVisoresScript : MonoBehaviour {
	public GameObject mainController;
	private const float kMinDesp = 15.0f; // Desp mínimo del scroll para considerarlo ok

	private Vector2 fingerStartPos = Vector2.zero;
	private Vector2 previusPos = Vector2.zero;
	private float desp = 0;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	 	if (Input.touchCount > 0){
 			HandleTouch(Input.touches[0].fingerId, Input.touches[0].position, Input.touches[0].phase);
  		}
  		
  		if(Input.touchCount == 0){
  			if (Input.GetMouseButtonDown(0)){
    	 		HandleTouch(10, Input.mousePosition, TouchPhase.Began);
      		}
      		
      		if (Input.GetMouseButton(0)){
    	 		HandleTouch(10, Input.mousePosition, TouchPhase.Moved);
      		}
      		 
      		if (Input.GetMouseButtonUp(0)){
                HandleTouch(10, Input.mousePosition, TouchPhase.Ended);
      		}
  		}
	}

	
 	private void HandleTouch (int touchFingerId, Vector2 touch, TouchPhase touchPhase){
 		//return if no collider
 		if(gameObject.GetComponent<BoxCollider>()==null){
 			return;
 		}
 		// A missing or disabled BoxCollider switches swipe detection off.
 		if(!gameObject.GetComponent<BoxCollider>().enabled){
 			return;
 		}
 		
     	switch (touchPhase){
   			case TouchPhase.Began:
    			fingerStartPos = touch;
    			break;
 			case TouchPhase.Stationary:
                break;
    		case TouchPhase.Ended:
    			//Si no supera el mínimo, dejamos que actue el botón
    			previusPos = Vector2.zero;
    			if(Mathf.Abs(desp)<kMinDesp){
    				desp = 0;
    				return;
    			}
    			// desp is start x minus current x, so a leftward drag is positive. From x 200
    			// moving to 180 then 170, desp becomes 20, then 30, and swipe(true) is called; a
    			// rightward drag gives swipe(false).
    			if(desp>0){
 	    			mainController.GetComponent<LibreScript>().swipe(true);
   				}else{
   					mainController.GetComponent<LibreScript>().swipe(false);
   				}
				desp = 0;
				break;
			case TouchPhase.Moved:
				//Start
				if(previusPos == Vector2.zero){
					desp = fingerStartPos.x - touch.x;
				}else{
					desp = desp + (previusPos.x-touch.x);
				} 
					
				previusPos = touch;
				break;
  		}
  	}
}
