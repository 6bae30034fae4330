/*
 * Drives one labelled tile in an ordering exercise whose accepted slots come from a list of
 * positions. showDraggable or showDraggableAtPosition lays the tile out in three steps: the label
 * is placed and filled, the sliced sprite is stretched to fit the text, and the tile is put at its
 * initial position. On release, the tile is accepted when the controller's current position is
 * among its allowed positions. An accepted tile is appended after the last accepted tile, wrapping
 * to a new row near the right edge, and the controller's position counter, its used-tile list and
 * the page's success count all advance. A rejected drop counts a fail and either sends the tile
 * back or shakes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DraggableOrdenadoInternacionalScript : MonoBehaviour {
	
	/// <summary>
	/// Sorting order given to the sprite while the tile is held; the label gets one more so it
	/// stays on top.
	/// </summary>
	private const int kZMax = 10;
	/// <summary>
	/// Not a constant: showDraggable and showDraggableAtPosition overwrite it with the sliced
	/// sprite's sorting order each time the tile is laid out.
	/// </summary>
	private int kZStandard = 5;
	/// <summary>
	/// Label keywords matched against card data. The data value is upper-cased before comparing, so
	/// these must stay upper case; alignment and position share CENTRO.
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
	/// between rows, in local units.
	/// </summary>
	private const float offsetX = 8;
	
	private const float offsetY = 80;
	
	
	
	
	/// <summary>
	/// Scene references set in the inspector; the label's text is measured to size the sliced
	/// sprite.
	/// </summary>
	public tk2dTextMesh txtLabel;
	public tk2dSlicedSprite slicedSprite;
	
	
	
	
	
	
	/// <summary>
	/// Root object of this tile. It is moved, measured through its BoxCollider, and carries the
	/// tk2dUIDragItem that is disabled once the tile is accepted.
	/// </summary>
	private GameObject prefab;
	private GameObject placeHolderPrefab;
	
	
	
	/// <summary>
	/// Tile data: label text and layout, initial and final positions, and allowed order positions.
	/// Other tiles of this class read its final position directly.
	/// </summary>
	private ElementDraggable draggable;
	
	/// <summary>
	/// Object carrying SeleccionArrastreOrdenadoInternacionalScript, which holds the shared
	/// CurrentPosition, NumLines and the list of accepted tiles.
	/// </summary>
	private GameObject mainController;
	
	private ViewerController viewerController;
	
	/// <summary>
	/// Must be set before checkForRightContainerWithErrorEnabled is called.
	/// </summary>
	private GameObject containerWhereDragged;
	
	private Card card;
	
	/// <summary>
	/// Order matters: showLabel sets the label text that setSlicedSize then measures, so swapping
	/// the two would size the sprite for the previous text.
	/// </summary>
	public void showDraggable(){

		slicedSprite.scale = new Vector2(1, 1);		
		kZStandard = slicedSprite.SortingOrder;

		showLabel();
		setSlicedSize();
		prefab.transform.localPosition = new Vector3(draggable.PosInitialX,
		                                             draggable.PosInitialY,
		                                             draggable.PosInitialZ);				
	}

	
	/// <summary>
	/// Same layout as showDraggable, but the given position also becomes the initial position, so
	/// returns after a failed drop come back here. Z is truncated to int, e.g. 2.7 becomes 2.
	/// </summary>
	public void showDraggableAtPosition(Vector3 position) {
		slicedSprite.scale = new Vector2(1, 1);
		kZStandard = slicedSprite.SortingOrder;
		showLabel();
		setSlicedSize();
		prefab.transform.localPosition = position;
		draggable.PosInitialX = position.x;
		draggable.PosInitialY = position.y;
		draggable.PosInitialZ = (int)position.z;
        
    }

	/// <summary>
	/// Width is the label's estimated mesh width plus 20 percent, never below 120. For example,
	/// text 150 wide gives 180, while text 80 wide gives 96 and is raised to 120.
	/// </summary>
	private void setSlicedSize() {
				
		float w = txtLabel.GetEstimatedMeshBoundsForString(txtLabel.text).size.x * 1.2f;
		float h = slicedSprite.dimensions.y;

		if (w<120) w = 120;

		Vector3 texelSize = slicedSprite.GetCurrentSpriteDef().texelSize;

		// Dimensions are in texels, so the world width is divided by the texel size. With a texel
		// size of 2, a width of 240 becomes 120. The height is already in texels.
		Vector3 size = new Vector3 (w / texelSize.x, h, 1);

		slicedSprite.dimensions = size;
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
	/// Caches the ViewerController from the object named Controller. Drop handling uses it to reach
	/// the current page's counters, so the scene must contain that object.
	/// </summary>
	void Start () {
		
		GameObject controller = GameObject.Find("Controller");
		
		viewerController = controller.GetComponent<ViewerController>();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}
	
	
	/// <summary>
	/// Raises sprite and label above the other tiles while held.
	/// </summary>
	public void onDown(){
		
		Debug.Log("Click en el draggable...");
		
		slicedSprite.SortingOrder = kZMax;
		txtLabel.SortingOrder = kZMax + 1;
		
	}
	
	
	/// <summary>
	/// Drops are ignored while the game is paused or over, so the tile stays where it was released.
	/// </summary>
	public void onRelease(){
		
		
		if (GameState.Instance.getGamePaused() || GameState.Instance.getGameOver()) {
			return;
		}
		
		
		releaseOnDraggableOrdenado();

		
		
		
	}
	
	private void releaseOnDraggableOrdenado(){
		
		
		
		// An accepted tile has its drag item disabled, so any later release on it does nothing.
		tk2dUIDragItem dragComponent = prefab.GetComponent<tk2dUIDragItem>();
		
		if (!dragComponent.enabled) {
			return;
		}
		
		
		// Accepts the drop when the controller's current slot equals any entry of ListOrder, so
		// several tiles may be valid for the same slot.
		foreach (int position in draggable.ListOrder) {
			
			if (mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().CurrentPosition == position) {
				
				
				// The coroutine never yields a value, so it runs fully inside StartCoroutine. It
				// therefore reads CurrentPosition and the accepted list before they are updated
				// below; moving the increment or the Add above this call would place the tile
				// after itself.
				StartCoroutine(moveToRightOrderPosition());

				mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().playAudioSuccess();

				
				dragComponent.enabled = false;
				viewerController.getCurrentPage().SuccessCounter++;
				mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().CurrentPosition = mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().CurrentPosition + 1;
				
				mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().ListDraggablesOrdenadosUsed().Add(prefab);
				
				return;
			}
			
		}
		
		
		
		viewerController.getCurrentPage().Fails++;
		mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().playAudioFail();


		// Unity's Vector3 equality allows a tiny tolerance. A tile still at its start, such as
		// after a click without a drag, shakes; a moved tile is tweened back.
		if (transform.localPosition == new Vector3(draggable.PosInitialX,draggable.PosInitialY,draggable.PosInitialZ)) {
				
			effectShake();
		}
		else
		{
			effectMoveToInitialPosition(0.5f);
		}		
		
		
	}


	
	
	/// <summary>
	/// Lays accepted tiles out left to right like words in a line, finishing synchronously because
	/// it only uses yield break.
	/// </summary>
	IEnumerator moveToRightOrderPosition() {
		// First accepted tile: its final X is shifted right by half its collider width, e.g.
		// PosFinalX 100 with a 120-wide collider gives 160. The shifted values are stored back as
		// the final position that the next tile reads.
		if (mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().CurrentPosition == 1) {
			
			Vector3 initPosition =  new Vector3(draggable.PosFinalX+prefab.GetComponent<BoxCollider>().size.x*0.5f,draggable.PosFinalY,draggable.PosFinalZ);
			
			effectMoveToPositionWithSine(initPosition,0.2f);
			
			draggable.PosFinalX = initPosition.x;
			draggable.PosFinalY = initPosition.y;
			draggable.PosFinalZ = (int)initPosition.z;
			
			yield break;
		}
		
		// The last entry is the previously accepted tile, since this tile is added to the list
		// only after the coroutine returns.
		GameObject lastDraggable = mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().ListDraggablesOrdenadosUsed()[mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().ListDraggablesOrdenadosUsed().Count - 1];
		
		Vector3 lastPosition = new Vector3(lastDraggable.GetComponent<DraggableOrdenadoInternacionalScript>().draggable.PosFinalX, lastDraggable.GetComponent<DraggableOrdenadoInternacionalScript>().draggable.PosFinalY, lastDraggable.GetComponent<DraggableOrdenadoInternacionalScript>().draggable.PosFinalZ);
		
		
		// Places this tile just right of the previous one. For example, previous centre 268 with
		// widths 120 and 200 gives 268 + 60 + 8 + 100 = 436.
		float newPosX = lastPosition.x+lastDraggable.GetComponent<BoxCollider>().size.x*0.5f+offsetX+prefab.GetComponent<BoxCollider>().size.x*0.5f;
		float newPosY = lastPosition.y;
		
		
		
		// Wraps when this tile's right edge would pass 90 percent of the design width. X then puts
		// its left edge at the first accepted tile's left edge, read from that tile's transform. Y
		// drops offsetY times NumLines below the first tile, e.g. 80 for NumLines 1, and NumLines
		// is then incremented for the next wrap.
		if (newPosX+prefab.GetComponent<BoxCollider>().size.x*0.5f>(UtilitiesViewers.getDesignResolutionWidth()*0.9f)) {
			
			GameObject firstDraggable = mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().ListDraggablesOrdenadosUsed()[0];
			Vector3 firstPosition = firstDraggable.transform.localPosition;
			
			
			newPosX = firstPosition.x-firstDraggable.GetComponent<BoxCollider>().size.x*0.5f+prefab.GetComponent<BoxCollider>().size.x*0.5f;
			newPosY = firstPosition.y-offsetY*mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().NumLines;
			
			mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().NumLines++;
			
		}	
		
		// Stored so the next accepted tile can chain from this one, even while this tile's 0.2 s
		// tween is still running.
		draggable.PosFinalX = newPosX;
		draggable.PosFinalY = newPosY;
		draggable.PosFinalZ = (int)lastPosition.z;
		
		effectMoveToPositionWithSine(new Vector3(newPosX,newPosY,lastPosition.z),0.2f);
	}
	
	
	/// <summary>
	/// Container-based placement: hides the tile or places it, disables dragging at once, and adds
	/// to the page's success count only after 0.5 s.
	/// </summary>
	IEnumerator movedToRightContainer(GameObject container) {
		if (mainController.GetComponent<SeleccionArrastreOrdenadoInternacionalScript>().Card.DisapearDraggableElement) {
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
	/// True when the tile lies inside the container's untrimmed sprite bounds, centred on the
	/// container's world position, and that container is not already in SeleccionArrastreScript's
	/// used list.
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
	/// Requires a free container under the tile whose Id appears in the tile's ListContainersIds.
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
	/// Tests only the Id of containerWhereDragged against ListContainersIds, with no bounds or
	/// used-container check.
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
	/// With no Label, returns at once and leaves text and position unchanged.
	/// </summary>
	public void showLabel() {
		
		if (draggable.Label == null) {
			return;
		}
		
		txtLabel.SortingOrder = slicedSprite.SortingOrder + 1;
		
		// Alineaci√≥n
		
		string alignmentValue = draggable.LabelAlign;
		string positionValue = draggable.LabelPosition;
		
		
		// Empty values fall back to the card's setting, then to CENTRO. The fallback tests Length,
		// so LabelAlign, LabelPosition and the card's values must not be null.
		if (alignmentValue.Length == 0) {
			alignmentValue = card.LabelAlign; 
		}
		
		if (positionValue.Length == 0) {
			positionValue = card.LabelPosition;
		}
		
		if (alignmentValue.Length == 0) {
			alignmentValue =  kLabelAlignCenter;
		}

		if (positionValue.Length == 0) {
			positionValue =  kLabelPositionCenter;
		}
		
		// Matching upper-cases the value, so centro also matches. Centre alignment copies the
		// sprite's whole local position; left and right shift X by half the collider width and
		// keep the label's Y and Z. An unknown keyword leaves the label where it was.
		if (alignmentValue.ToUpper().Equals(kLabelAlignCenter)) {				
			txtLabel.transform.localPosition = slicedSprite.transform.localPosition;			
		}
		
		if (alignmentValue.ToUpper().Equals(kLabelAlignLeft)) {
			txtLabel.transform.localPosition = new Vector3(slicedSprite.transform.localPosition.x - prefab.GetComponent<BoxCollider>().size.x * 0.5f,
			                                               txtLabel.transform.localPosition.y,
			                                               txtLabel.transform.localPosition.z);			
		}
		
		if (alignmentValue.ToUpper().Equals(kLabelAlignRight)) {
			txtLabel.transform.localPosition = new Vector3(slicedSprite.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * 0.5f,
			                                               txtLabel.transform.localPosition.y,
			                                               txtLabel.transform.localPosition.z);
		}
		
		// Posici√≥n
		if (positionValue.ToUpper().Equals(kLabelPositionCenter) ||
			positionValue.ToUpper().Equals(kLabelPositionNONE)) {
			// CENTRO and NINGUNO both centre the label vertically on the sprite; CABECERA and PIE
			// below move it half the collider height up or down.
			txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x,
			                                               slicedSprite.transform.localPosition.y,
			                                               txtLabel.transform.localPosition.z);
		}	
		
		if (positionValue.ToUpper().Equals(kLabelPositionUp)) {
			txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x,
			                                               slicedSprite.transform.localPosition.y + prefab.GetComponent<BoxCollider>().size.y*0.5f,
			                                               txtLabel.transform.localPosition.z);
		}	
		
		if (positionValue.ToUpper().Equals(kLabelPositionDown)) {
			txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x,
			                                               slicedSprite.transform.localPosition.y - prefab.GetComponent<BoxCollider>().size.y*0.5f,
			                                               txtLabel.transform.localPosition.z);
		}	
		
		
		// Text is picked for the active user's language; setSlicedSize depends on it being set
		// here.
		txtLabel.text = draggable.getLabelForLanguage (GameState.Instance.ActiveUserLanguaje);

		
	}

	
	/// <summary>
	/// Shrinks X and Y to zero. iTween calls onCompleteEffectScaleDownAndDissapear on this object
	/// by name, so renaming that method breaks the link.
	/// </summary>
	public void effectScaleDownAndDissapear(float time) {

		iTween.ScaleTo(gameObject,iTween.Hash("x",0f,"y",0f,"time",time,"oncompletetarget",gameObject,"oncomplete","onCompleteEffectScaleDownAndDissapear"));

	}
	
	public void onCompleteEffectScaleDownAndDissapear() {
		
	}
	
	
	
	
	
	/// <summary>
	/// Eased move used to slide an accepted tile into its row slot.
	/// </summary>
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
	
	public Card Card {
		get {
			return card;
		}
		set {
			card = value;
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
