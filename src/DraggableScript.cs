/*
 * Drives one draggable sprite in a drag-and-drop activity. It places the item from its
 * ElementDraggable data and enlarges it on press. On release it tests the item against each
 * container on the viewer's current page, then moves, hides or reskins it and passes the outcome
 * to SeleccionArrastreScript.selectedIsCorrect. Prefab, Draggable and MainController must be
 * assigned through the properties before showDraggable or a release runs, and Start must have
 * found the viewer controller, because release handling and sound loading read it. The same script
 * loads and plays the item's per-language sound from the card folder and places its label around
 * the sprite.
 */
using UnityEngine;
using System.Collections;

public class DraggableScript : MonoBehaviour {

	/// <summary>
	/// Sorting order used while the item is held and after a right drop; the label uses 11 so it
	/// stays above it.
	/// </summary>
	const int kZMax = 10;
	
	/// <summary>
	/// Label settings are upper-cased before they are compared, so data may use any case of these
	/// words; center alignment and center position share one word.
	/// </summary>
	const string kLabelAlignCenter = "CENTRO";
	const string kLabelAlignRight = "DERECHA";
	const string kLabelAlignLeft = "IZQUIERDA";
	
	const string kLabelPositionNONE = "NINGUNO";
	const string kLabelPositionCenter = "CENTRO";
	const string kLabelPositionUp = "CABECERA";
	const string kLabelPositionDown = "PIE";
	
	public tk2dTextMesh txtLabel;
	
	public AudioSource audioSourceSound;
	
	// Prefab holders
    GameObject prefab;
	
	ElementDraggable  draggable;
	
	GameObject placeHolderPrefab;
	
	GameObject mainController;
	ViewerController viewerController;
	
	GameObject containerWhereDragged;
	
	/// <summary>
	/// Overwritten in showDraggable with the item's starting sorting order.
	/// </summary>
	int kZStandard = 8;
	
	/// <summary>
	/// Defaults for card types other than the two handled in showDraggable, which overwrite all
	/// three values.
	/// </summary>
	float kOriginalScale = 1f;
	float kBigScale = 1.5f;
	float kSmallScale = 0.5f;
	
	
	/// <summary>
	/// Set only by a right drop on a card whose containers are consumable.
	/// </summary>
	bool isPlacedOnContainer = false;
	
	public void showDraggable() {
		
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite> ();
		sprite.scale = new Vector2(1f, 1f);
		// Sorting order is the negated initial Z, e.g. PosInitialZ 3 gives -3, so items with a
		// larger Z draw behind the others.
		sprite.SortingOrder = draggable.PosInitialZ * -1;
		
		kZStandard = sprite.SortingOrder; //z que debe tener cuando suelta en un contenedor correcto.
						
		prefab.transform.localPosition = new Vector3 (draggable.PosInitialX, draggable.PosInitialY, 0);
		
		// Card type picks the three scales; this reads the ViewerController on MainController, not
		// the one found in Start.
		if (mainController.GetComponent<ViewerController>().Card.Type.Equals("Puzzle")) {
			kBigScale = 2f;
			kSmallScale = 0.5f;
			kOriginalScale = 1f;
		}
		
		if (mainController.GetComponent<ViewerController>().Card.Type.Equals("Arrastre")) {
			kBigScale = 1f;
			kSmallScale = 1f;
			kOriginalScale = 1f;
		}
		
		// The transform ends at kSmallScale while the sprite scale was reset to 1, so with the
		// default values the item starts at half size, and an Arrastre card keeps it at full size.
		this.gameObject.transform.localScale = new Vector2(kSmallScale, kSmallScale);
	}
	
	/// <summary>
	/// Sorting order comes from the old initial Z before that Z is overwritten with -1, and the new
	/// X and Y become the home that effectMoveToInitialPosition returns to.
	/// </summary>
	public void showDraggableAtPosition(Vector3 position) {
		
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();
		
		sprite.SortingOrder = draggable.PosInitialZ * -1;
		sprite.scale = new Vector2(1f, 1f);
		prefab.transform.localPosition = new Vector3(position.x, position.y, -1f);
		
		draggable.PosInitialX = position.x;
		draggable.PosInitialY = position.y;
		draggable.PosInitialZ = -1;
		
	}
	
	/// <summary>
	/// Animates back to the stored initial position with an elastic ease over time seconds.
	/// </summary>
	public void effectMoveToInitialPosition(float time) {
		float newX = draggable.PosInitialX;
		float newY = draggable.PosInitialY;
		float newZ = draggable.PosInitialZ;
		
		iTween.MoveTo(this.gameObject, iTween.Hash("x", newX, "y", newY, "z", newZ, "time", time, "easeType", iTween.EaseType.easeOutElastic));
	}
	
	public void effectMoveToPositionWithSine(Vector3 position, float time) {
		iTween.MoveTo(this.gameObject, iTween.Hash("x",position.x, "y", position.y, "z", position.z, "time", time , "easeType", iTween.EaseType.easeInSine));
	}
	
	// Use this for initialization
	void Start () {
		// Looks the controller up by object name; if no such object exists, Find gives null and
		// the next line throws.
		GameObject controller = GameObject.Find ("SeleccionArrastreController");
		viewerController = controller.GetComponent<ViewerController> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Raises the item above everything except the label and enlarges its sprite by the card's big
	/// scale, e.g. 2 on a Puzzle card.
	/// </summary>
	public void onDown() {
		this.gameObject.GetComponent<tk2dSprite>().SortingOrder = kZMax;
		this.gameObject.GetComponent<tk2dSprite>().scale = new Vector2(kBigScale, kBigScale);
	}
	
	public void onRelease() {
		
		// While paused or over, the release is ignored, so the item keeps the raised order and big
		// scale set in onDown.
		if (GameState.Instance.getGamePaused() || GameState.Instance.getGameOver ())
		{
			return;
		}
		
		releaseOnDraggable ();
	}


	
	void releaseOnDraggable() {
		// Runs even when dragging was disabled, so it replaces the kZMax order set in onDown; a
		// correct drop below sets kZMax again.
		this.gameObject.GetComponent<tk2dSprite>().SortingOrder = 9;
		// Dragging stays enabled until movedToRightContainer disables it, so an item already
		// placed on a container ignores later releases.
		if (this.prefab.GetComponent<tk2dUIDragItem> ().enabled) {
			
			bool moveToContainer = false;
			bool isCorrect = false;
			
			
			// When a branch breaks the loop, only one container is acted on; the result is no
			// overlap (both flags false), overlap with a wrong container, or a right drop.
			foreach (GameObject containerPrefab in viewerController.currentPage.ListContainersPrefabs) {
				
				// In error mode the first free overlapped container takes the item whether or not
				// it is right; only a right one joins the used list, which checkForContainer then
				// rejects.
				if (mainController.GetComponent<SeleccionArrastreScript>().Card.ErrorEnabled) {
					
					if ( checkForContainer(containerPrefab) )  {
						containerWhereDragged = containerPrefab;
						// StartCoroutine runs movedToRightContainer up to its first yield before
						// returning, so the item is already moved and its drag disabled when the
						// right-container check runs.
						StartCoroutine(movedToRightContainer(containerPrefab));
						moveToContainer = true;
						
						if (checkForRightContainer (containerPrefab) ) {
							
							isCorrect = true;
							
							mainController.GetComponent<SeleccionArrastreScript>().getListContainersUsed().Add(containerPrefab);
						
						} else {
							isCorrect = false;
						}
						
						break;
						
					}
					
				} else {
				
					// Without error mode only a right container takes the item; the check itself
					// may consume the container by disabling its collider and clearing its Id.
					if ( checkForRightContainer (containerPrefab) ) {
						
							//mostrar efecto de colision.
						StartCoroutine(movedToRightContainer(containerPrefab));
						
						if ((containerPrefab.GetComponent<ContainerScript>().sprSusticionImage != null)){
							containerPrefab.GetComponent<ContainerScript>().showSustitucionImage();
						}
						containerWhereDragged = containerPrefab;
						
						moveToContainer = true;
						
						isCorrect = true;
							
						break;
							
					} else if (checkForContainer(containerPrefab)){

						moveToContainer = true;
						
					}
				}
				
			}
			
			// Wrong drop: the fail sprite is shown only when a fail image name is set, with the
			// extension stripped to get the sprite name.
			if (!isCorrect && moveToContainer)
            {
				
				this.gameObject.GetComponent<tk2dSprite>().SortingOrder = 9;
				
				Debug.Log("this.Draggable.FailImageName");
				if (Draggable.FailImageName.Length > 0) {
					this.gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(Draggable.FailImageName));
				}
			}
			
			// Right drop: raises the item again and swaps in the success sprite when one is named.
			if (isCorrect && moveToContainer) {
				this.gameObject.GetComponent<tk2dSprite>().SortingOrder = kZMax;
				if (Draggable.SuccessImageName.Length > 0) {
					this.gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(Draggable.SuccessImageName));
				}
			}

			// Any miss, including a drop outside every container, resets the sprite scale from
			// onDown to the original size.
			if (!isCorrect){
				Debug.Log("Vamos a escalarlo a " + kSmallScale);	
				
				this.gameObject.GetComponent<tk2dSprite>().scale = new Vector2(kOriginalScale, kOriginalScale);
			}
			
			// The controller gets both flags, so it can tell a wrong container apart from an empty
			// spot.
			StartCoroutine(mainController.GetComponent<SeleccionArrastreScript>().selectedIsCorrect(isCorrect, prefab, moveToContainer));
		}
	}

	
	/// <summary>
	/// Shrinks the item away, sends it to its final position, or snaps it to the container, in that
	/// order of priority; the snap copies the container's local position, which lines up on screen
	/// only when both share a parent. The half-second wait is the coroutine's last step.
	/// </summary>
	IEnumerator movedToRightContainer(GameObject container) {
		
		//Asignamo la posicion
		if (mainController.GetComponent<SeleccionArrastreScript>().Card.DisapearDraggableElement) {
			
			effectScaleDownAndDissapear(0.5f);
			
		} else if (hasFinalPosition()) {
        	moveToFinalPosition ();
        } else {
        	moveToPosition(container.transform.localPosition);
        }
		
		this.prefab.GetComponent<tk2dUIDragItem> ().enabled = false;
		
		yield return new WaitForSeconds(0.5f);
	}
	
		
	/// <summary>
	/// Takes the final X and Y but keeps the initial Z as depth.
	/// </summary>
	void moveToFinalPosition() {
		
		
		
        this.prefab.transform.localPosition = new Vector3 (draggable.PosFinalX, 
			draggable.PosFinalY,
			draggable.PosInitialZ);
    }
	
    /// <summary>
    /// Loads the sound named for the active user language from the card folder as a file URL,
    /// yielding each frame until the request finishes; an empty name loads nothing.
    /// </summary>
    public IEnumerator loadSound() {
		
		if (audioSourceSound.clip) {
            yield return null;
		}
		
		string strAudio = draggable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		
		if (strAudio.Length > 0) {
			WWW www = new WWW ("file://" + viewerController.Card.FolderLocation + "/" + strAudio);
			while (!www.isDone)
			{
	            yield return null;
	        }
			audioSourceSound.clip = www.GetAudioClip(false);
			www.Dispose();
		}
	}
	
	/// <summary>
	/// Same load as loadSound, then plays the clip; nothing plays when no sound is named.
	/// </summary>
	public IEnumerator loadSoundAndPlay() {
		
		if (audioSourceSound.clip) {
            yield return null;
		}
		
		string strAudio = draggable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		
		if (strAudio.Length > 0) {
			WWW www = new WWW ("file://" + viewerController.Card.FolderLocation + "/" + strAudio);
			while (!www.isDone)
			{
	            yield return null;
	        }
			audioSourceSound.clip = www.GetAudioClip(false); 
			www.Dispose();
			
			audioSourceSound.Play();
		}
	}
	
	/// <summary>
	/// Does nothing when the language has no sound or the clip is already playing; otherwise it
	/// loads first when no clip is set, or plays the loaded clip.
	/// </summary>
	public void playSound() {
		
		Debug.Log ("REPORODUCE EL SONIDO");
		
		// si no tiene audio entonces vamos a la siguiente tarea
		if (draggable.getSoundForLanguage (GameState.Instance.ActiveUserLanguaje).Length == 0) {
			return;
		}
		
		if (audioSourceSound.isPlaying) {
			return;
		}
		
		if (!audioSourceSound.clip) {
			StartCoroutine(loadSoundAndPlay());
		} else {
			audioSourceSound.Play();
		}
	}
	
	/// <summary>
	/// Never loads anything: after the delay it plays only a clip already loaded, e.g. by
	/// loadSound, and only if it is not already playing.
	/// </summary>
	public IEnumerator playSoundWithDelay(float delay) {
		
		yield return new WaitForSeconds( delay);
		
		if (audioSourceSound.clip && !audioSourceSound.isPlaying) {
			audioSourceSound.Play();
		}
		
	}
	
	public void stopSound () {
		if (audioSourceSound.isPlaying) {
			audioSourceSound.Stop ();
		}
	}
	
	/// <summary>
	/// A final position of all zeros counts as none, so (0,0,0) cannot be used as a real target.
	/// </summary>
	bool hasFinalPosition() {
		if (draggable.PosFinalX == 0 && draggable.PosFinalY == 0 && draggable.PosFinalZ == 0) {
			return false;
		} 
		
		return true;
	}
	
	/// <summary>
	/// Instant counterpart of effectMoveToInitialPosition.
	/// </summary>
	void moveToInitialPosition() {
        this.prefab.transform.localPosition = new Vector3 (draggable.PosInitialX, 
			draggable.PosInitialY,
			draggable.PosInitialZ);
    }
	
	void moveToPosition(Vector3 pos) {
        this.prefab.transform.localPosition = pos;
    }
		
	/// <summary>
	/// Tests only the item's pivot point against the container rectangle centered on the
	/// container's world position, edges included; e.g. a container at x 100 with untrimmed width
	/// 40 spans 80 to 120, so an item at 110 is inside. A container already in the used list is
	/// rejected, matched by object reference; the Ids are only logged.
	/// </summary>
	bool checkForContainer(GameObject containerPrefab) {
		
		tk2dSprite spriteContainer = containerPrefab.GetComponent<tk2dSprite>();
		string containerId = containerPrefab.GetComponent<ContainerScript> ().Container.Id;
		float minX , maxX, maxY, minY;
		
		minX = containerPrefab.transform.position.x - spriteContainer.GetUntrimmedBounds().size.x * 0.5f;
		maxX = containerPrefab.transform.position.x + spriteContainer.GetUntrimmedBounds().size.x * 0.5f;
		maxY = containerPrefab.transform.position.y + spriteContainer.GetUntrimmedBounds().size.y * 0.5f;
		minY = containerPrefab.transform.position.y - spriteContainer.GetUntrimmedBounds().size.y * 0.5f;
		
		if ((prefab.transform.position.x <= maxX) && (prefab.transform.position.x >= minX) &&
			(prefab.transform.position.y <= maxY )	&& (prefab.transform.position.y >= minY)) {
			
			foreach (GameObject usedPrefab in mainController.GetComponent<SeleccionArrastreScript>().getListContainersUsed()) {
				Debug.Log("Id  del containerId: ------> " + containerId);
				Debug.Log("Id  del usedPrefab: ------> " + usedPrefab.GetComponent<ContainerScript>().Container.Id);
				if (usedPrefab == containerPrefab) {
					return false;	
				}
				
			}
			
			return true;
		}
		
		return false;
	
	}
	
	/// <summary>
	/// Overlap is required first, then the container Id must equal one of the draggable's allowed
	/// ids, case-sensitively. With consumable containers a match also disables the container's
	/// collider, clears its Id and marks this item as placed, so the check itself changes state.
	/// </summary>
	bool checkForRightContainer(GameObject containerPrefab ) {
		
		if (checkForContainer(containerPrefab)) {
			foreach (string str in draggable.ListContainersIds) {
				Debug.Log("Id  del str: ------> " + str);
				Debug.Log("Id  del usedPrefab: ------> " + containerPrefab.GetComponent<ContainerScript>().Container.Id);
				if (str.Equals(containerPrefab.GetComponent<ContainerScript>().Container.Id)) {
					
					if (mainController.GetComponent<SeleccionArrastreScript>().Card.ContainerConsumibles) {
					
						//debemos cambiarle el id
						containerPrefab.GetComponent<BoxCollider>().enabled = false;
						containerPrefab.GetComponent<ContainerScript>().Container.Id = string.Empty;
						IsPlacedOnContainer = true;
					}
					
					return true;
				}
			}
			
			return false;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// The label draws at order 11, one above kZMax. Alignment is set first from the sprite
	/// position and half the collider width, then the position setting moves Y by half the collider
	/// height; e.g. with a 200 by 100 collider at the origin, IZQUIERDA gives x -100 and CABECERA
	/// gives y 50. A CENTRO or NINGUNO position resets both x and y to 0 and discards the
	/// alignment.
	/// </summary>
	public void showLabel() {
		
		tk2dSprite spriteCard = prefab.GetComponent<tk2dSprite>();
		
		prefab.GetComponent<DraggableScript>().txtLabel.SortingOrder = 11;
		
		string alignText = this.draggable.LabelAlign;
		string positionText = this.draggable.LabelPosition;
		
		if (alignText.ToUpper().Equals(kLabelAlignCenter)) {
			txtLabel.transform.localPosition = spriteCard.transform.localPosition;
		}
		
		if (alignText.ToUpper().Equals(kLabelAlignLeft)) {
			txtLabel.transform.localPosition = new Vector3(
				spriteCard.transform.localPosition.x - prefab.GetComponent<BoxCollider>().size.x * 0.5f,
				txtLabel.transform.localPosition.y, txtLabel.transform.localPosition.z);
		}
		
		if (alignText.ToUpper().Equals(kLabelAlignRight)) {
			txtLabel.transform.localPosition = new Vector3(
				spriteCard.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * 0.5f,
				txtLabel.transform.localPosition.y, txtLabel.transform.localPosition.z);
		}
		
		
		if (positionText.ToUpper().Equals(kLabelPositionCenter) || positionText.ToUpper().Equals(kLabelPositionNONE)) {
			txtLabel.transform.localPosition = new Vector3(0, 0, txtLabel.transform.localPosition.z);
		}
		
		if (positionText.ToUpper().Equals(kLabelPositionUp)) {
			txtLabel.transform.localPosition = new Vector3(
				txtLabel.transform.localPosition.x,
				spriteCard.transform.localPosition.y + prefab.GetComponent<BoxCollider>().size.y*0.5f,
				txtLabel.transform.localPosition.z);
		}
		
		if (positionText.ToUpper().Equals(kLabelPositionDown)) {
			txtLabel.transform.localPosition = new Vector3(
				txtLabel.transform.localPosition.x,
				spriteCard.transform.localPosition.y - prefab.GetComponent<BoxCollider>().size.y*0.5f,
				txtLabel.transform.localPosition.z);
		}
		
		// Text is the label for the active user language, or empty when that language has no
		// entry.
		txtLabel.text = draggable.getLabelForLanguage(GameState.Instance.ActiveUserLanguaje);
	}
	
	/// <summary>
	/// Scales the transform to zero over time seconds; the object stays active and the completion
	/// handler does nothing.
	/// </summary>
	public void effectScaleDownAndDissapear(float time) {
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 0f, "y",0f, "time", time, "oncompletetarget",
		   this.gameObject, "oncomplete", "onCompleteEffectScaleDownAndDissapear"));
	}
	
	public void onCompleteEffectScaleDownAndDissapear() {
	}
	
	/** Public impl section**/
	
	public GameObject Prefab {
	    get { return this.prefab; }
		set { this.prefab = value; }
	}
	
	public ElementDraggable Draggable {
		get { return this.draggable; }
		set { this.draggable = value; }
	}
	
	public GameObject MainController {
		get { return this.mainController; }
		set { this.mainController = value; }
	} 
	
	/// <summary>
	/// Set when a drop lands on a container in error mode, or on a right drop without it.
	/// </summary>
	public GameObject ContainerWhereDragged {
		get { return this.containerWhereDragged; }
		set { this.containerWhereDragged = value; }
	}
	
	public GameObject PlaceHolderPrefab {
		get { return placeHolderPrefab; }
		set { placeHolderPrefab = value; }
	}
	
	public bool IsPlacedOnContainer {
		get { return isPlacedOnContainer;}
		set {isPlacedOnContainer = value;}
	}
  
}
