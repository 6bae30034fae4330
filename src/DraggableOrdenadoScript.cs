/*
 * Drives one sprite tile in an ordering exercise where each tile has a single expected slot.
 * showDraggable or showDraggableAtPosition resets the sprite's scale and places it. Holding the
 * tile lifts its sorting order, and releasing restores it. A release is accepted when the
 * controller's CurrentPosition equals the tile's Order; the tile is then chained after the last
 * accepted tile, wrapping to a new row near the right edge, and the controller's counter, its
 * used-tile list and the page's success count advance. Any other release counts a fail and returns
 * or shakes the tile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DraggableOrdenadoScript : MonoBehaviour {
	
	
	/// <summary>
	/// Sorting orders for the sprite while held and after release.
	/// </summary>
	private const int kZMax = 10;
	private const int kZStandard = 5;
	/// <summary>
	/// Label keywords; data values are upper-cased before comparing, so these must stay upper case.
	/// </summary>
	private const string kLabelAlignCenter = "CENTRO";
	private const string kLabelAlignRight = "DERECHA";
	private const string kLabelAlignLeft = "IZQUIERDA";
	
	private const string kLabelPositionNONE = "NINGUNO";
	private const string kLabelPositionCenter = "CENTRO";
	private const string kLabelPositionUp = "CABECERA";
	private const string kLabelPositionDown = "PIE";
	
	/// <summary>
	/// Horizontal gap between neighbouring accepted tiles; offsetY below is the vertical step
	/// between rows.
	/// </summary>
	private const float offsetX = 8;
	
	private const float offsetY = 80;
	
	
	
	
	public tk2dTextMesh txtLabel;
	
	
	
	
	
	
	
	/// <summary>
	/// Root object of this tile, carrying the tk2dSprite that is measured and the tk2dUIDragItem
	/// that is disabled once accepted.
	/// </summary>
	private GameObject prefab;
	private GameObject placeHolderPrefab;
	
	
	
	/// <summary>
	/// Tile data with Order, label layout and positions; other tiles of this class read its final
	/// position directly.
	/// </summary>
	private ElementDraggable draggable;
	
	/// <summary>
	/// Object carrying SeleccionArrastreOrdenadoScript, which holds the shared CurrentPosition,
	/// NumLines and list of accepted tiles.
	/// </summary>
	private GameObject mainController;
	
	private ViewerController viewerController;
	
	private GameObject containerWhereDragged;
	
	/// <summary>
	/// Resets the scale to 1 and places the tile at its stored initial position; the label is not
	/// laid out here.
	/// </summary>
	public void showDraggable(){
		
		
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();

		sprite.scale = new Vector2(1, 1);

		prefab.transform.localPosition = new Vector3(draggable.PosInitialX,
		                                             draggable.PosInitialY,
		                                             draggable.PosInitialZ);		
		
	}

	/// <summary>
	/// The given position also becomes the initial position, so returns after a failed drop come
	/// back here. Z is truncated to int.
	/// </summary>
	public void showDraggableAtPosition(Vector3 position) {

        tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();

		sprite.scale = new Vector2(1, 1);

        prefab.transform.localPosition = position;

		draggable.PosInitialX = position.x;
		draggable.PosInitialY = position.y;
		draggable.PosInitialZ = (int)position.z;
        
    }

	
	
	/// <summary>
	/// Tweens back to the stored initial position with an elastic overshoot.
	/// </summary>
	public void effectMoveToInitialPosition(float time){
		float x = draggable.PosInitialX;
		float y = draggable.PosInitialY;
		float z = draggable.PosInitialZ;
		
		iTween.MoveTo(gameObject,iTween.Hash("x",x,"y",y,"z",z,"time",time,"easeType", iTween.EaseType.easeOutElastic));
		
	}
	
	
	
	/// <summary>
	/// Caches the ViewerController from the object named Controller, used for the current page's
	/// counters.
	/// </summary>
	void Start () {
	
		GameObject controller = GameObject.Find("Controller");
		
		viewerController = controller.GetComponent<ViewerController>();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}
	
	
	public void onDown(){
		
		Debug.Log("Click en el draggable...");
		
		// Raises the sprite above the other tiles while it is dragged; onRelease lowers it again.
		GetComponent<tk2dSprite>().SortingOrder = kZMax;
		
	}
	
	
	/// <summary>
	/// Sorting order is restored before the pause check, so a tile dropped while paused or after
	/// game over still goes back to order 5.
	/// </summary>
	public void onRelease(){
		
		GetComponent<tk2dSprite>().SortingOrder = kZStandard;
		if (GameState.Instance.getGamePaused() || GameState.Instance.getGameOver()) {
			return;
		}
		
		
		releaseOnDraggableOrdenado();

		
		
		
	}
	
	private void releaseOnDraggableOrdenado(){
		
		
		
		// An accepted tile has its drag item disabled, so later releases on it do nothing.
		tk2dUIDragItem dragComponent = prefab.GetComponent<tk2dUIDragItem>();
		
		if (!dragComponent.enabled) {
			return;
		}
		
		
		
		// Only an exact match is accepted: with CurrentPosition 3, only the tile whose Order is 3
		// is taken.
		if (mainController.GetComponent<SeleccionArrastreOrdenadoScript>().CurrentPosition == draggable.Order) {
			
			
			// The coroutine never yields a value, so it runs fully inside StartCoroutine. It sees
			// CurrentPosition and the accepted list before the updates below; reordering those
			// updates ahead of this call would chain the tile after itself.
			StartCoroutine(moveToRightOrderPosition());

			mainController.GetComponent<SeleccionArrastreOrdenadoScript>().playAudioSuccess();

			
			dragComponent.enabled = false;
			viewerController.getCurrentPage().SuccessCounter++;
			mainController.GetComponent<SeleccionArrastreOrdenadoScript>().CurrentPosition = mainController.GetComponent<SeleccionArrastreOrdenadoScript>().CurrentPosition + 1;
			
			mainController.GetComponent<SeleccionArrastreOrdenadoScript>().ListDraggablesOrdenadosUsed().Add(prefab);
			
		}
		else {
			
			viewerController.getCurrentPage().Fails++;
			mainController.GetComponent<SeleccionArrastreOrdenadoScript>().playAudioFail();
			
			// A tile still at its start, such as after a click without a drag, shakes; a moved
			// tile is tweened back.
			if (transform.localPosition == new Vector3(draggable.PosInitialX,draggable.PosInitialY,draggable.PosInitialZ)) {
				
				effectShake();
			}
			else
			{
				effectMoveToInitialPosition(0.5f);
			}
			
		}
		
		
	}


	
	
	/// <summary>
	/// First accepted tile goes straight to its configured final position with no half-width shift,
	/// and that stored position is what the next tile chains from.
	/// </summary>
	IEnumerator moveToRightOrderPosition() {
		if (mainController.GetComponent<SeleccionArrastreOrdenadoScript>().CurrentPosition == 1) {
			
			effectMoveToPositionWithSine(new Vector3(draggable.PosFinalX,draggable.PosFinalY,draggable.PosFinalZ),0.2f);
			
			yield break;
		}
		
		// The last entry is the previously accepted tile, since this tile is added only after the
		// coroutine returns.
		GameObject lastDraggable = mainController.GetComponent<SeleccionArrastreOrdenadoScript>().ListDraggablesOrdenadosUsed()[mainController.GetComponent<SeleccionArrastreOrdenadoScript>().ListDraggablesOrdenadosUsed().Count - 1];
		
		// The previous tile's stored final position is used rather than its transform, because its
		// 0.2 s tween may still be running.
		Vector3 lastPosition = new Vector3(lastDraggable.GetComponent<DraggableOrdenadoScript>().draggable.PosFinalX, lastDraggable.GetComponent<DraggableOrdenadoScript>().draggable.PosFinalY, lastDraggable.GetComponent<DraggableOrdenadoScript>().draggable.PosFinalZ);
		
		
		// Widths come from each sprite's untrimmed bounds. For example, previous centre 200 with
		// widths 100 and 140 gives 200 + 50 + 8 + 70 = 328.
		float newPosX = lastPosition.x+lastDraggable.GetComponent<tk2dSprite>().GetUntrimmedBounds().size.x*0.5f+offsetX+prefab.GetComponent<tk2dSprite>().GetUntrimmedBounds().size.x*0.5f;
		float newPosY = lastPosition.y;
		
		
		
		// Wraps when the right edge would pass 90 percent of the design width. The left edge is
		// aligned with the first accepted tile's transform, and Y drops offsetY times NumLines
		// below it before NumLines is incremented.
		if (newPosX+prefab.GetComponent<tk2dSprite>().GetUntrimmedBounds().size.x*0.5f>(UtilitiesViewers.getDesignResolutionWidth()*0.9f)) {
			
			GameObject firstDraggable = mainController.GetComponent<SeleccionArrastreOrdenadoScript>().ListDraggablesOrdenadosUsed()[0];
			Vector3 firstPosition = firstDraggable.transform.localPosition;
			
			
			newPosX = firstPosition.x-firstDraggable.GetComponent<tk2dSprite>().GetUntrimmedBounds().size.x*0.5f+prefab.GetComponent<tk2dSprite>().GetUntrimmedBounds().size.x*0.5f;
			newPosY = firstPosition.y-offsetY*mainController.GetComponent<SeleccionArrastreOrdenadoScript>().NumLines;
			
			mainController.GetComponent<SeleccionArrastreOrdenadoScript>().NumLines++;
			
		}
		
		// Stored so the next accepted tile can chain from this one.
		draggable.PosFinalX = newPosX;
		draggable.PosFinalY = newPosY;
		draggable.PosFinalZ = (int)lastPosition.z;
		effectMoveToPositionWithSine(new Vector3(newPosX,newPosY,lastPosition.z),0.2f);
	}
	
	
	/// <summary>
	/// Container-based placement, with the disappear flag read from SeleccionArrastreScript's Card.
	/// Dragging is disabled at once, and the success count rises only after 0.5 s.
	/// </summary>
	IEnumerator movedToRightContainer(GameObject container) {
		if (mainController.GetComponent<SeleccionArrastreScript>().Card.DisapearDraggableElement) {
			effectScaleDownAndDissapear(0.5f);
		}
		else {
			if (hasFinalPosition()) {
				moveToFinalPosition();
			} else {
				moveToPosition(container.transform.localPosition); 
			}
		}
		
		tk2dUIDragItem dragComponent = prefab.GetComponent<tk2dUIDragItem>();
		dragComponent.enabled = false;

		yield return new WaitForSeconds(0.5f);

		viewerController.currentPage.SuccessCounter = viewerController.currentPage.SuccessCounter + 1;
    }    
    
	private void moveToFinalPosition() {

		prefab.transform.localPosition = new Vector3(draggable.PosFinalX,
		                                             draggable.PosFinalY,
		                                             draggable.PosFinalZ);
		                               
	}		
				
	/// <summary>
	/// A final position of exactly (0, 0, 0) is treated as not set.
	/// </summary>
	private bool hasFinalPosition() {
		
		if ((draggable.PosFinalX == 0) && (draggable.PosFinalY == 0) && (draggable.PosFinalZ == 0)) {
			return false;
		} 
		return true;
	}
	
	
	private void moveToInitialPosition() {
		
		prefab.transform.localPosition = new Vector3(draggable.PosInitialX, 
		                                             draggable.PosInitialY, 
		                                             draggable.PosInitialZ);
	}	
	
	
	private void moveToPosition(Vector3 pos) {
		prefab.transform.localPosition = pos;
	}
	
	
	
	/// <summary>
	/// True when the tile lies inside the container's untrimmed sprite bounds around its world
	/// position, and the container is not already in the used list.
	/// </summary>
	private bool checkForContainer(GameObject containerPrefab) {
		
		tk2dSprite spriteContainer = containerPrefab.GetComponent<tk2dSprite>();
		
		string idContainer = containerPrefab.GetComponent<ContainerScript>().Container.Id;
				
		float minX, maxX, minY, maxY;
		
		
		minX = containerPrefab.transform.position.x-spriteContainer.GetUntrimmedBounds().size.x*0.5f;
		maxX = containerPrefab.transform.position.x+spriteContainer.GetUntrimmedBounds().size.x*0.5f;
		minY = containerPrefab.transform.position.y-spriteContainer.GetUntrimmedBounds().size.y*0.5f;
		maxY = containerPrefab.transform.position.y+spriteContainer.GetUntrimmedBounds().size.y*0.5f;
			
		
		if (prefab.transform.localPosition.x<=maxX) {
			if (prefab.transform.position.x>=minX) {
				if (prefab.transform.position.y<=maxY) {
					if (prefab.transform.position.y>=minY) {
				
						foreach(GameObject currentContainer in mainController.GetComponent<SeleccionArrastreScript>().getListContainersUsed()) {
							if(currentContainer == containerPrefab) {
								return false;
							}
						}
						
						return true;
			
					}				
				}
				
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Requires a free container under the tile whose Id appears in ListContainersIds.
	/// </summary>
	private bool checkForRightContainer(GameObject containerPrefab) {
		
		if (checkForContainer(containerPrefab)) {
			
			foreach (string id in draggable.ListContainersIds) {
				if (id.Equals(containerPrefab.GetComponent<ContainerScript>().Container.Id)) {
					return true;
				}
			}
			
			return false;
		}
		
		return false;
	}
	
	
	
	
	
	/// <summary>
	/// Tests only the Id of containerWhereDragged, with no bounds or used-container check.
	/// </summary>
	public bool checkForRightContainerWithErrorEnabled() {
		foreach (string id in draggable.ListContainersIds) {
			if (id.Equals(containerWhereDragged.GetComponent<ContainerScript>().Container.Id)) {
					return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Uses alignment and position as stored, with no fallback. An empty or unknown keyword leaves
	/// the label where it was, and nothing here checks for null.
	/// </summary>
	public void showLabel() {
		
		
		tk2dSprite spriteDraggable = prefab.GetComponent<tk2dSprite>();
		
		
		// The sorting order is set on the txtLabel of the prefab's DraggableScript, one above the
		// sprite, while the position and text below go to this script's txtLabel.
		prefab.GetComponent<DraggableScript>().txtLabel.SortingOrder = spriteDraggable.SortingOrder+1;
		
		// Alineaci√≥n
		
		string alignmentValue = draggable.LabelAlign;
		string positionValue = draggable.LabelPosition;
		
		// Centre alignment copies the sprite's whole local position; left and right shift X by
		// half the collider width.
		if (alignmentValue.ToUpper().Equals(kLabelAlignCenter)) {				
			txtLabel.transform.localPosition = spriteDraggable.transform.localPosition;			
		}
		
		if (alignmentValue.ToUpper().Equals(kLabelAlignLeft)) {
			txtLabel.transform.localPosition = new Vector3(spriteDraggable.transform.localPosition.x - prefab.GetComponent<BoxCollider>().size.x * 0.5f,
			                                               txtLabel.transform.localPosition.y,
			                                               txtLabel.transform.localPosition.z);			
		}
		
		if (alignmentValue.ToUpper().Equals(kLabelAlignRight)) {
			txtLabel.transform.localPosition = new Vector3(spriteDraggable.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * 0.5f,
			                                               txtLabel.transform.localPosition.y,
			                                               txtLabel.transform.localPosition.z);
		}
		
		// Posici√≥n
		if (positionValue.ToUpper().Equals(kLabelPositionCenter) ||
			positionValue.ToUpper().Equals(kLabelPositionNONE)) {
			// CENTRO and NINGUNO centre the label vertically; CABECERA and PIE below move it half
			// the collider height up or down.
			txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x,
			                                               spriteDraggable.transform.localPosition.y,
			                                               txtLabel.transform.localPosition.z);
		}	
		
		if (positionValue.ToUpper().Equals(kLabelPositionUp)) {
			txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x,
			                                               spriteDraggable.transform.localPosition.y + prefab.GetComponent<BoxCollider>().size.y*0.5f,
			                                               txtLabel.transform.localPosition.z);
		}	
		
		if (positionValue.ToUpper().Equals(kLabelPositionDown)) {
			txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x,
			                                               spriteDraggable.transform.localPosition.y - prefab.GetComponent<BoxCollider>().size.y*0.5f,
			                                               txtLabel.transform.localPosition.z);
		}	
		
		
		// Text is picked for the active user's language.
		txtLabel.text = draggable.getLabelForLanguage (GameState.Instance.ActiveUserLanguaje);

		
	}

	
	/// <summary>
	/// Shrinks X and Y to zero. iTween calls the completion method by name, so its name must match
	/// the string.
	/// </summary>
	public void effectScaleDownAndDissapear(float time) {

		iTween.ScaleTo(gameObject,iTween.Hash("x",0f,"y",0f,"time",time,"oncompletetarget",gameObject,"oncomplete","onCompleteEffectScaleDownAndDissapear"));

	}
	
	public void onCompleteEffectScaleDownAndDissapear() {
		
	}
	
	
	
	
	
	public void effectMoveToPositionWithSine(Vector3 position, float time){
		
		iTween.MoveTo(gameObject,iTween.Hash("x",position.x,"y",position.y,"z",position.z,"time",time,"easeType", iTween.EaseType.easeInSine));
		
	}
	
	/// <summary>
	/// Shakes up to 15 units on X and Y for 0.5 s.
	/// </summary>
	public void effectShake() {
		iTween.ShakePosition (gameObject,iTween.Hash ("x", 15f, "y", 15f, "time", 0.5f, "easeType", iTween.EaseType.easeInOutElastic)); 
	}

	/// <summary>
	/// Must be assigned before the tile is shown or released, since nearly every method reads it.
	/// </summary>
	public GameObject Prefab {
		get {
			return prefab;
		}
		set {
			prefab = value;
		}
	}

	public ElementDraggable Draggable {
		get {
			return draggable;
		}
		set {
			draggable = value;
		}
	}

	public GameObject MainController {
		get {
			return mainController;
		}
		set {
			mainController = value;
		}
	}

	public GameObject ContainerWhereDragged {
		get {
			return containerWhereDragged;
		}
		set {
			containerWhereDragged = value;
		}
	}

	public GameObject PlaceHolderPrefab {
		get {
			return placeHolderPrefab;
		}
		set {
			placeHolderPrefab = value;
		}
	}
}
