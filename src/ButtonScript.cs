/*
 * Runs one configured button from card data. showButton and showLabel place the sprite and its
 * localized label from the ElementButton, and onRelease plays the button's sound and passes the
 * press to the owning viewer, either as a SelectPaint selection or as Arrastre paging. showButton
 * and showLabel read Prefab and Button without checks, so these must be set first. effectScale
 * gives a short scale pulse and ignores repeat calls until the pulse ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using AssemblyCSharp;

public class ButtonScript : MonoBehaviour {
		public ViewerController viewerController;
		
		public tk2dTextMesh txtLabel;
		public AudioSource audioSourceButton;
		
		private const string kLabelAlignCenter = "CENTRO";
		private const string kLabelAlignRight = "DERECHA";
		private const string kLabelAlignLeft = "IZQUIERDA";
		
		private const string kLabelPositionNONE = "NINGUNO";
		private const string kLabelPositionCenter = "CENTRO";
		private const string kLabelPositionUp = "CABECERA";
		private const string kLabelPositionDown = "PIE";
		
		private const string kActionBackward = "Backward";
		private const string kActionForward = "Forward";
		
		private const string kActionValueDraggable = "arrastrable";
		private const string kActionValuePage = "pagina";
		
		private const string audioClipClick = "audios/Click2";
		 
		/// <summary>
		/// True while a scale pulse runs; effectScale ignores calls until unBlockAfterDelay clears
		/// it.
		/// </summary>
		private bool blocked = false;
		private AudioSource audioSourceClick;
		
		//button info
		private GameObject mainController;
		private GameObject prefab;
		private ElementButton eButton;
		private Card card;

		public void showButton(){
			var tk2dSpriteGO = prefab.GetComponent<tk2dSprite>();
			// A higher PosInitialZ draws further back; for example, a PosInitialZ of 3 gives
			// sorting order -3.
			tk2dSpriteGO.SortingOrder = eButton.PosInitialZ * -1;
			tk2dSpriteGO.scale = new Vector2(1.0f, 1.0f);			
			prefab.transform.localPosition = new Vector3(eButton.PosInitialX, eButton.PosInitialY, 0);
		}
		
		public void showLabel(){
			var tk2dSpriteGO = prefab.GetComponent<tk2dSprite>();
			// The label is set two orders above the button sprite so it draws over it.
			prefab.GetComponent<ButtonScript>().txtLabel.SortingOrder = tk2dSpriteGO.SortingOrder + 2;
			
			String strLabelAlign = eButton.LabelAlign;
			String strLabelPosition = eButton.LabelPosition;
			
			// Alignment sets only x from the sprite and half the collider width, except CENTRO,
			// which copies the sprite's whole local position; the position checks below then set
			// y. Values are upper-cased first, so their case in the data does not matter against
			// these upper-case constants.
			if(strLabelAlign.ToUpper().Equals(kLabelAlignCenter)){
				txtLabel.transform.localPosition = tk2dSpriteGO.transform.localPosition;
			}
			if(strLabelAlign.ToUpper().Equals(kLabelAlignLeft)){
				txtLabel.transform.localPosition = new Vector3(tk2dSpriteGO.transform.localPosition.x-prefab.GetComponent<BoxCollider>().size.x*0.5f, txtLabel.transform.localPosition.y, txtLabel.transform.localPosition.z);
			}
			if(strLabelAlign.ToUpper().Equals(kLabelAlignRight)){
				txtLabel.transform.localPosition = new Vector3(tk2dSpriteGO.transform.localPosition.x+prefab.GetComponent<BoxCollider>().size.x*0.5f, txtLabel.transform.localPosition.y, txtLabel.transform.localPosition.z);
			}
			
			//Posición
			if(strLabelPosition.ToUpper().Equals(kLabelPositionCenter) || strLabelPosition.ToUpper().Equals(kLabelPositionNONE)){
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x, tk2dSpriteGO.transform.localPosition.y, txtLabel.transform.localPosition.z);
			}
			// CABECERA and PIE put the label at half the collider height above or below the local
			// origin, not relative to the sprite's y.
			if(strLabelPosition.ToUpper().Equals(kLabelPositionUp)){
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x, prefab.GetComponent<BoxCollider>().size.y*0.5f, txtLabel.transform.localPosition.z);
			}
			if(strLabelPosition.ToUpper().Equals(kLabelPositionDown)){
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x, -prefab.GetComponent<BoxCollider>().size.y*0.5f, txtLabel.transform.localPosition.z);
			}
			
			//Poner texto localizable
			txtLabel.text = eButton.getLabelForLanguage(GameState.Instance.ActiveUserLanguaje);
		}

		public void onRelease(){
			// Presses are ignored while the game is paused or over, and on a free static, which
			// carries this script only for effectScale and has no button element.
			if(eButton == null || GameState.Instance.getGamePaused() || GameState.Instance.getGameOver())
				return;
			
			// A language-specific sound is loaded and played through the viewer; otherwise the
			// button's default AudioSource plays.
			if(eButton.DictSound.ContainsKey(GameState.Instance.ActiveUserLanguaje)){
				StartCoroutine(mainController.GetComponent<ViewerController>().loadSoundType(eButton, eButton.DictSound));
			}else{
				audioSourceButton.Play();				
			}
			
			//PINTAR - ARRASTRE
			this.viewerController = this.mainController.GetComponent<ViewerController>();
		
			//PINTAR
			if(this.viewerController.Card.Type.Equals("SelectPaint")){
				// The viewer is fetched again from mainController before dispatch; card types
				// other than SelectPaint and Arrastre get only the sound.
				this.onReleaseSelectPaint();
				return;
			}
			
			//Arrastre			
			if(this.viewerController.Card.Type.Equals("Arrastre")){
				this.onReleaseArrastre();
				return;
			}
		}
		
		public void onReleaseArrastre(){
			// The cast throws InvalidCastException if the viewer is not a SeleccionArrastreScript.
			// Only Backward or Forward with the action value arrastrable move the draggable; other
			// actions do nothing.
			SeleccionArrastreScript auxViewer = (SeleccionArrastreScript)viewerController;
			
			//BACK
			if(this.eButton.Action.Equals(kActionBackward) && this.eButton.ActionValue.Equals(kActionValueDraggable)){
				auxViewer.previousDraggable();
			}
			//FORWARD
			if(this.eButton.Action.Equals(kActionForward) && this.eButton.ActionValue.Equals(kActionValueDraggable)){
				auxViewer.nextDraggable();
			}
		}
		
		public void onReleaseSelectPaint(){
			// The same cast rule applies with PintarSeleccionScript. The previous button's main
			// image is restored before this button becomes selectedButton and its Color becomes
			// the paint colour.
			PintarSeleccionScript auxViewer = (PintarSeleccionScript)viewerController;

			//deseleccionar si habia uno seleccionado
			hideSubstitutionImage(auxViewer.selectedButton);

			//Aplicar el selected
			auxViewer.selectedButton = this.gameObject;
			auxViewer.ColorSelected = eButton.Color;
			
			//imagen seleccionada
			if(eButton.ImageSustitucionName.Length >0){
				showSubstitutionImage();
			}
		}
		
		private void showSubstitutionImage(){
			this.gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(eButton.ImageSustitucionName));
		}
		
		private void hideSubstitutionImage(GameObject gameObject){
			// Unity's null check also skips a destroyed button. The parameter hides this
			// component's own gameObject, so the image is restored on the passed button.
			if(gameObject){
				//seteo el nombre de la imagen principal
				gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(gameObject.GetComponent<ButtonScript>().eButton.ImageName));
			}
		}
 				
		public void effectScale(GameObject item, bool withSound){
			if(blocked)
				return;
			
			blocked = true;
			if(withSound)
				playSoundClick();
			
			// The button scales to 1.1 over 0.05 s, returns to 1.0 after a 0.05 s delay, and
			// unblocks after the 0.1 s total, so taps during the pulse neither restart it nor
			// replay the click.
			var timeA = 0.05f;
			var timeB = 0.05f;
			blocked = true;
			iTween.ScaleTo(item, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1.0f, "easetype", iTween.EaseType.easeInSine, "time", timeA));
			iTween.ScaleTo(item, iTween.Hash("x", 1.0f, "y", 1.0f, "z", 1.0f, "easetype", iTween.EaseType.easeInSine, "time", timeA, "delay", timeB));
			
			StartCoroutine(unBlockAfterDelay(timeB+timeA));
		}
 		
 		public void playSoundClick(){
 			// The click clip is loaded on each call, since playSound may have loaded another.
 			playSound(audioClipClick);
 		}
 		
 		public void playSound(string soundName){
 			// The AudioSource is added on first use, then reused; it is shared with the click sound,
 			// so the named clip is loaded on each call.
 			if(audioSourceClick==null){
 				audioSourceClick = gameObject.AddComponent<AudioSource>();
 			}
 			AudioClip soundClip = (Resources.Load(soundName) as UnityEngine.AudioClip);
 			audioSourceClick.clip = soundClip;
 			audioSourceClick.Play();
 		}
 		
 		public void setBlocked(bool value){
 			this.blocked = value;
 		}
 		
 		public bool getBlocked(){
 			return blocked;
 		}
 		
 		IEnumerator unBlockAfterDelay(float delay){
			yield return new WaitForSeconds(delay);
			this.blocked = false;
		} 	
		
		//Función provisional
		public void playSound(){
			// Plays nothing if the button has no sound for the active language or is already
			// playing. The first call loads the clip; later calls replay the clip kept on
			// audioSourceButton.
			Debug.Log("playSound...");
			//si no hay sonido retornar
			if(eButton.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length==0)
				return;
			
			if(audioSourceButton.isPlaying)
				return;
			
			//cargar el audio si es lo primero que hago
			if(!audioSourceButton.clip){
				StartCoroutine(loadSoundAndPlay());
			}else{
				audioSourceButton.Play();
			}
		}

		public IEnumerator loadSoundAndPlay(){
			Debug.Log("loadSoundAndPlay...");
			if(audioSourceButton.clip){
				yield return null;
			}
			
			//cargar sonido
			String strAudio = eButton.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
			if(strAudio.Length>0){
				// The clip file is read from the card's folder through a file URL, and the loop
				// yields each frame until the request is done.
				WWW www = new WWW("file://"+card.FolderLocation+"/"+strAudio);

				while(!www.isDone){
					yield return null;
				}
				audioSourceButton.clip = www.GetAudioClip(false);
				audioSourceButton.Play();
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
		
		public ElementButton Button{
			get{
				return eButton;
			}
			set{
				eButton=value;
			}	
		}
		
		public GameObject Prefab{
			get{
				return prefab;
			}
			set{
				prefab=value;
			}
			
		}
		
		public Card Card{
			get{
				return this.card;
			}
			set{
				this.card = value;
			}
		}
}
