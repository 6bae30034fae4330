/*
 * Drives one tappable element on a card page, reacting to taps according to the controller's card
 * type. onRelease checks the game state, plays the element's sound for the active language, and
 * then routes Memory taps to pair matching, Crucigrama taps to the controller's CrucigramaScript,
 * and Wordsearch taps to a description pop-up. Memory play works through the ViewerController's
 * touched-prefabs list, which every element's taps share: each tap adds its prefab, and once two
 * are present they are compared, scored or flipped back, and the list is cleared. Prefab, Static,
 * MainController and Card must be set before any tap, because Card supplies the folder from which
 * the sound file is loaded. Scale effects are chained through iTween completion callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SQLite4Unity3d;

public class StaticScript : MonoBehaviour {
	public AudioSource audioSourceFlipCard;
	public AudioSource audioSourceSuccess;
	public AudioSource audioSourceFail;
	public AudioSource audioSourceShowHint;
	public AudioSource audioSourceStatic;
	public AudioClip audioClipShowCard;
	public AudioClip audioClipReverseCard;
	public AudioClip audioClipSuccessCard;
	/// <summary>
	/// Cells animated in list order by selectCeldasCrucigrama and unselectCeldasCrucigrama; the
	/// first cell receives the marker.
	/// </summary>
	public List<GameObject> listCeldasCrucigrama = new List<GameObject>();

	/// <summary>
	/// Gates Memory and Crucigrama taps; setEnabledWithDelay changes it after a wait.
	/// </summary>
	private bool enabled = true;
	private Card card;
	private GameObject prefab;
	private ElementStatic eStatic;
	private GameObject mainController;



	void Start () {
	}

	/// <summary>
	/// The Z value is negated into the sorting order, so PosInitialZ 3 gives SortingOrder -3 and a
	/// larger Z draws further back; scale is reset to 1.
	/// </summary>
	public void showStatics() {
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();
		sprite.SortingOrder = eStatic.PosInitialZ * -1;
		sprite.scale = new Vector2(1f, 1f);
		prefab.transform.localPosition = new Vector3(eStatic.PosInitialX, eStatic.PosInitialY, 0f);
	}

	/// <summary>
	/// Same sorting and scale as showStatics, but the given x and y replace the initial position
	/// and z is forced to 0.
	/// </summary>
	public void showStaticAtPosition(Vector3 position) {
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();
		sprite.SortingOrder = eStatic.PosInitialZ * -1;
		sprite.scale = new Vector2(1f, 1f);
		prefab.transform.localPosition = new Vector3(position.x, position.y, 0f);
	}

	public void onDown() {

	}

	public void onRelease () {
		// While paused or after game over, taps are ignored entirely, sound included.
		if(GameState.Instance.getGamePaused() || GameState.Instance.getGameOver())
			return;

		if(eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length > 0)
			playSound();

		ViewerController controller = mainController.GetComponent<ViewerController>();
		// In a Memory card with two cards already face up, none of the branches match, so the tap
		// does nothing.
		if(controller.Card.Type.Equals("Memory") && controller.getListTouchedTouchablesPrefabs().Count < 2)
			StartCoroutine(onReleaseMemory());
		else if(controller.Card.Type.Equals("Crucigrama"))
			onReleaseCrucigrama();
		else if(controller.Card.Type.Equals("Wordsearch"))
			onReleaseSopaLetras();
	}

	void onReleaseSopaLetras() {
		showDescription();
	}

	public void onReleaseCrucigrama() {
		if(!enabled)
			return;

		mainController.GetComponent<CrucigramaScript>().onReleaseTouchableCrucigrama(gameObject);
	}

	/// <summary>
	/// Cells are selected 0.02 s apart, so 5 cells take about 0.1 s, and then the first cell shows
	/// its marker, which needs the list to be non-empty.
	/// </summary>
	public IEnumerator selectCeldasCrucigrama() {
		foreach(GameObject celda in listCeldasCrucigrama) {
			celda.GetComponent<CeldaCrucigrama>().selectCelda();
			yield return new WaitForSeconds(0.02f);
		}
		listCeldasCrucigrama[0].GetComponent<CeldaCrucigrama>().showMarcador();
	}

	public IEnumerator unselectCeldasCrucigrama() {
		foreach(GameObject celda in listCeldasCrucigrama) {
			celda.GetComponent<CeldaCrucigrama>().unselectCelda();
			celda.GetComponent<CeldaCrucigrama>().hideMarcador();
			yield return new WaitForSeconds(0.02f);
		}
	}

	IEnumerator onReleaseMemory() {
		Debug.Log("On release del memory...");
		// Leaves without acting when a pair is already face up, when MemoryScript's flip-back
		// countdown is running, or when this element is disabled.
		if(mainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Count == 2 || mainController.GetComponent<MemoryScript>().isCounterToReverseStarted() || !enabled) {
			yield return 0;
			yield break;
		}

		playSoundShowCard();
		mainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Add(prefab);
		// The collider is turned off so the same card can't be tapped again and paired with
		// itself.
		prefab.GetComponent<BoxCollider>().enabled = false;
		showStaticImage(prefab.GetComponent<tk2dSprite>());
		if(mainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Count == 2) {
			GameObject prefab1 = mainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs()[0];
			GameObject prefab2 = mainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs()[1];
			if(checkMemoryParity(prefab1.GetComponent<StaticScript>().Static, prefab2.GetComponent<StaticScript>().Static)) {
				// The 0.5 s wait lets both faces be seen before the score rises and the counter
				// gains the controller's success time bonus.
				yield return new WaitForSeconds(0.5f);
				mainController.GetComponent<ViewerController>().getCurrentPage().SuccessCounter++;
				mainController.GetComponent<ViewerController>().counterPrefab.GetComponent<CounterScript>().increaseCounter(mainController.GetComponent<ViewerController>().getCounterTimeToAddWhenSuccess());
				prefab1.GetComponent<BoxCollider>().enabled = false;
				prefab2.GetComponent<BoxCollider>().enabled = false;
				playSoundSuccessCard();

				// Raising the sorting order keeps the enlarged cards above their neighbours;
				// onCompleteRestoreSortingOrder lowers it again when the effect ends.
				prefab1.GetComponent<tk2dSprite>().SortingOrder++;
				prefab2.GetComponent<tk2dSprite>().SortingOrder++;
				prefab1.GetComponent<StaticScript>().effectScaleUpDown(1.2f, 0.5f);
				prefab2.GetComponent<StaticScript>().effectScaleUpDown(1.2f, 0.5f);
			}
			else {
				// On a mismatch the colliders are re-enabled at once, and after 0.5 s both cards
				// show their Celda image again with the reverse sound.
				prefab1.GetComponent<BoxCollider>().enabled = true;
				prefab2.GetComponent<BoxCollider>().enabled = true;
				yield return new WaitForSeconds(0.5f);
				showCeldaImage(prefab1.GetComponent<tk2dSprite>());
				showCeldaImage(prefab2.GetComponent<tk2dSprite>());
				playSoundReverseCard();
			}
			// Until this clear, the list holds two prefabs, which blocks further Memory taps
			// through the checks in onRelease and above.
			mainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Clear();
		}
	}

	/// <summary>
	/// iTween sends the completion message to the Prefab object, so the follow-up step runs only if
	/// that object carries this script.
	/// </summary>
	public void effectScaleDownUp(float scaleDown, float time) {
		iTween.ScaleTo(gameObject, iTween.Hash("x", scaleDown, "y", scaleDown, "time", time, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", prefab, "oncomplete", "onCompleteEffectScaleDownUp"));
	}

	void onCompleteEffectScaleDownUp() {
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2, "delay", 0.2f));
	}

	/// <summary>
	/// Scales up over the given time, then back to 1 over 0.2 s after a 0.2 s delay, and finally
	/// restores the sorting order.
	/// </summary>
	public void effectScaleUpDown(float scaleUp, float time) {
		iTween.ScaleTo(gameObject, iTween.Hash("x", scaleUp, "y", scaleUp, "time", time, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", prefab, "oncomplete", "onCompleteEffectScaleUpDown"));
	}

	void onCompleteEffectScaleUpDown() {
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2, "delay", 0.2f, "oncompletetarget", prefab, "oncomplete", "onCompleteRestoreSortingOrder"));
	}

	void onCompleteRestoreSortingOrder() {
		// Only Memory cards decrement, matching the increment made in onReleaseMemory.
		if(mainController.GetComponent<ViewerController>().Card.Type.Equals("Memory"))
			prefab.GetComponent<tk2dSprite>().SortingOrder--;
	}

	/// <summary>
	/// The element grows to 1.3 while its child txtDescription pops from zero scale to full size;
	/// descriptionHide then shrinks both back after a 1 s delay, and a child with that name must
	/// exist.
	/// </summary>
	void showDescription() {
		playAudioShowHint();
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.5f, "easeType", iTween.EaseType.easeOutElastic));

		Transform description = prefab.transform.Find("txtDescription");
		GameObject descriptionObject = description.gameObject;
		descriptionObject.GetComponent<Renderer>().enabled = true;
		descriptionObject.transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.ScaleTo(descriptionObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", prefab, "oncomplete", "descriptionHide"));
	}

	void descriptionHide() {
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "delay", 1f));

		Transform description = prefab.transform.Find("txtDescription");
		GameObject descriptionObject = description.gameObject;
		iTween.ScaleTo(descriptionObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "delay", 1f));
	}
	
	public void showStaticImage(tk2dSprite sprite) {
		// The image name, with its extension stripped, is looked up as a sprite name in the
		// controller's sprite collection.
		sprite.SetSprite(mainController.GetComponent<ViewerController>().getSpriteCollectionData(), UtilitiesViewers.stringWithoutExtension(eStatic.ImageName));
	}

	public IEnumerator showStaticImageWithDelay(float delay) {
		yield return new WaitForSeconds(delay);
		showStaticImage(prefab.GetComponent<tk2dSprite>());
	}

	public IEnumerator showCeldaImageWithDelay(float delay) {
		yield return new WaitForSeconds(delay);
		showCeldaImage(prefab.GetComponent<tk2dSprite>());
	}

	public void showCeldaImage(tk2dSprite sprite) {
		// Shows the image of the Celda linked to this element's ElementStatic.
		sprite.SetSprite(mainController.GetComponent<ViewerController>().getSpriteCollectionData(), UtilitiesViewers.stringWithoutExtension(Static.Celda.ImageName));
	}

	public IEnumerator setEnabledWithDelay(float delay, bool enabledValue) {
		yield return new WaitForSeconds(delay);
		// For example, setEnabledWithDelay(1f, true) re-enables taps one second after the
		// coroutine is started.
		enabled = enabledValue;
	}

	public bool checkMemoryParity(ElementStatic static1, ElementStatic static2) {
		// Two elements form a pair when their image names are exactly equal, compared as
		// case-sensitive strings.
		if(static1.ImageName.Equals(static2.ImageName)) {
			Debug.Log("Pareja");
			return true;
		}
		else {
			Debug.Log("NO Pareja");
			return false;
		}
	}

	public IEnumerator loadSound() {
		Debug.Log("YloadSound...");
		if(audioSourceStatic.clip)
			yield return null;

		string strAudio = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		if(strAudio.Length > 0) {
			WWW wwwAudio = new WWW("file://" + card.FolderLocation + "/" + strAudio);
			while(!wwwAudio.isDone)
			    yield return null;
			audioSourceStatic.clip = wwwAudio.GetAudioClip(false);
		}
	}

	public IEnumerator loadSoundAndPlay() {
		Debug.Log("loadSoundAndPlay...");
		if(audioSourceStatic.clip)
			yield return null;

		string strAudio = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		if(strAudio.Length > 0) {
			WWW wwwAudio = new WWW("file://" + card.FolderLocation + "/" + strAudio);
			while(!wwwAudio.isDone)
			    yield return null;
			// Same loading as loadSound, but playback starts as soon as the clip is assigned.
			audioSourceStatic.clip = wwwAudio.GetAudioClip(false);
			audioSourceStatic.Play();
		}
	}

	public void playSound() {
		Debug.Log("playSound...");
		if(eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length == 0)
			return;

		// A sound that is already playing isn't restarted.
		if(audioSourceStatic.isPlaying)
			return;

		// The first play loads the file lazily, and later plays reuse the loaded clip.
		if(!audioSourceStatic.clip)
			StartCoroutine(loadSoundAndPlay());
		else
			audioSourceStatic.Play();
	}

	public IEnumerator playSoundWithDelay(float delay) {
		yield return new WaitForSeconds(delay);
		// Plays only a clip that is already loaded and not already playing.
		if(audioSourceStatic.clip && !audioSourceStatic.isPlaying)
			audioSourceStatic.Play();
	}

	public void stopSound() {
		if(audioSourceStatic.isPlaying)
			audioSourceStatic.Stop();
	}

	public void playAudioSuccess() {
		audioSourceSuccess.Play();
	}

	public void playAudioFail() {
		audioSourceFail.Play();
	}
	
	public void playAudioShowHint() {
		audioSourceShowHint.Play();
	}
	
	public GameObject Prefab {
		get {
			return this.prefab;
		}
		set {
			prefab = value;
		}
	}
	
	public ElementStatic Static {
		get {
			return this.eStatic;
		}
		set {
			eStatic = value;
		}
	}
	
	public GameObject MainController {
		get {
			return this.mainController;
		}
		set {
			mainController = value;
		}
	}
	
	public bool Enabled {
		get {
			return this.enabled;
		}
		set {
			enabled = value;
		}
	}
	
	public Card Card {
		get {
			return this.card;
		}
		set {
			card = value;
		}
	}

	void Update () {
	}

	void playSoundShowCard() {
		// The three card sounds share one AudioSource, so starting one cuts off any card sound
		// still playing.
		audioSourceFlipCard.clip = audioClipShowCard;
		audioSourceFlipCard.Play();
	}

	void playSoundReverseCard() {
		audioSourceFlipCard.clip = audioClipReverseCard;
		audioSourceFlipCard.Play();
	}

	void playSoundSuccessCard() {
		audioSourceFlipCard.clip = audioClipSuccessCard;
		audioSourceFlipCard.Play();
	}
}
