using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Hangman game: each word is laid out as one cell per letter, keyboard keys are disabled once
/// pressed, and each miss reveals the next "ahorcado" figure part.
/// </summary>
public class AhorcadoScript : ViewerController {
		//static aux
		const int kPagesToShow = 0; //El paginador es fijo, por lo tanto 0
		
		//AUDIO SoundEffects
		public AudioSource audioSourceFlipCards;
		public AudioSource audioSourceCountDown;
		public AudioSource aciertoAudio;
		public AudioSource falloAudio;
		public AudioClip audioClipShowCards;
		public AudioClip audioClioReverseCards;
		
		//Aux
		float counter;
		float endTime;
		float lastTime;
		int fallos;
		int aciertos; // 5 -> exito
		string solution;

		int index=0;
		
		List<GameObject> randomList = new List<GameObject>();
		GameObject randomPalabraObj;
		List<GameObject> contenedoresPalabras = new List<GameObject>();
		public List<GameObject> teclado = new List<GameObject>();
		int maxSuccessFor3Stars;
		
		// MAIN LOOP
		void Start () {
			//Nivelar el board
			initCard();
			initPages();
			showElements();
			showInfoBox();
		}
		
		private void initPages(){
			// Random.Range with ints excludes the upper bound, so the start index stays low enough
			// that GetRange(center, wordsToShowAhorcado) fits. Example: 10 prefabs and 4 words
			// gives a start of 0..4.
			int center = UnityEngine.Random.Range (0, currentPage.ListStaticsPrefabs.Count - wordsToShowAhorcado-1); //Centro
			// randomList is a fresh list of the picked words, so the RemoveAt in getNewPalabra
			// does not shrink the page's own list.
			randomList = currentPage.ListStaticsPrefabs.GetRange(center, wordsToShowAhorcado);
		}
	
		//Se llama cada vez que se termina la palabra de go y se quiere una nueva
		public void resetAhoracado(){
			// Restauramos las teclas del teclado
			foreach(var cuadrado in teclado){
				cuadrado.gameObject.GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				cuadrado.GetComponent<tk2dUIItem>().enabled = true;
			}
			
			// On the first word there is no previous word object yet, so it is only hidden once
			// index has gone past zero.
			if(index>0) randomPalabraObj.SetActive(false);
			
			// The old word's cells share the parent made for that word, which goes with them.
			if(contenedoresPalabras.Count>0) Destroy(contenedoresPalabras[0].transform.parent.gameObject);
			foreach(var obj in contenedoresPalabras){
				// DestroyImmediate takes the old cells out before the new word's cells are built
				// in the same frame.
				DestroyImmediate(obj);
			}
			contenedoresPalabras.Clear();
			
			fallos=0;//5 fallos fin exito
			aciertos=0;//tantos aciertos como letras tenga la palabra activa
			
			// Figure parts are named ahorcado1 to ahorcado11, and all eleven are shrunk to zero
			// scale. A missing name makes Find return null and throws.
			for(int i=1; i<12; i++){
				GameObject ahorcadoTemp =GameObject.Find("ahorcado"+i);
				ahorcadoTemp.transform.localScale = new Vector2(0,0);
			}
		}
		
		//Siguiente palabra
		public IEnumerator getNewPalabra(){ 
			//wait some time
			yield return new WaitForSeconds(1.25f);
			
			resetAhoracado();
			
			//Siguiente palabra aleatoria
			var randomIndexPista = UnityEngine.Random.Range (0, randomList.Count);
			randomPalabraObj = randomList[randomIndexPista];
			randomPalabraObj.transform.position = new Vector3(randomPalabraObj.GetComponent<StaticScript>().Static.PosInitialX, randomPalabraObj.GetComponent<StaticScript>().Static.PosInitialY, -5);
			randomPalabraObj.SetActive(true);
			
			//Solucion en funcion del Locale:
			solution = randomPalabraObj.GetComponent<StaticScript>().Static.getLocalizedSolution();

			float positionX = ElementCell.PosInitialX;
			float positionY = ElementCell.PosInitialY;
			float widthCelda=0, heightCelda=0;
			float offsetX=2,
				offsetY=1;
			bool hint = false;
			int row = 0;

			// A new empty parent is made for each word; resetAhoracado destroys it with its cells.
			GameObject rebanyoCeldas= new GameObject();
			
			for(int i=0; i<solution.Length; i++){ //Recorrer las palabras, con las propiedades de pista
				//Cargar Celda
				GameObject celdaAhorcadoPrefab = Instantiate(Resources.Load("Prefabs/Viewer/CeldaAhorcadoPrefab", typeof(GameObject))) as GameObject;
				tk2dSprite sprUnSelected = celdaAhorcadoPrefab.transform.Find("sprBackgroundUnSelected").GetComponent<tk2dSprite>();
				sprUnSelected.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(ElementCell.ImageName));
				sprUnSelected.SortingOrder = 2;
				celdaAhorcadoPrefab.GetComponent<BoxCollider>().size  = new Vector3(sprUnSelected.GetBounds().size.x, sprUnSelected.GetBounds().size.y, sprUnSelected.GetBounds().size.z);
				widthCelda = sprUnSelected.GetBounds().size.x;
				heightCelda = sprUnSelected.GetBounds().size.y;
				
				if(i==0){
					// The first cell is shifted right by ValueTag cell widths. row stays 0, so
					// positionY is unchanged.
					positionX = positionX + widthCelda*randomPalabraObj.GetComponent<StaticScript>().Static.ValueTag; //Pista
					positionY = positionY-row*(heightCelda+offsetY);
				}
				else{
					positionX = positionX+widthCelda;	
				}
				
				// Shifting by half of (length-1) widths centres the word. Example: 5 letters of
				// width 2 moves every cell left by 4.
				celdaAhorcadoPrefab.transform.localPosition = new Vector3(positionX-sprUnSelected.GetBounds().size.x*(solution.Length-1)*0.5f, positionY, ElementCell.PosInitialZ);
				
				var celdaAhorcado = celdaAhorcadoPrefab.GetComponent<CeldaAhorcado>();
				
				celdaAhorcado.letra = Convert.ToString(solution[i]);

				//Poner la celda a las dos lists
				celdaAhorcadoPrefab.transform.parent=rebanyoCeldas.transform;
				contenedoresPalabras.Add(celdaAhorcadoPrefab);
			}
			index++;
			
			// The word just used is removed so it cannot come up again in this session.
			randomList.RemoveAt(randomIndexPista);
		}
		
		//La letra es correcta -> probar cada contenedor y sustituir en caso de acierto
		public void letterPressed(tk2dUIItem item){
			item.gameObject.GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			item.enabled=false;
			var str = item.gameObject.transform.FindChild("TextMesh").gameObject.GetComponent<tk2dTextMesh>().text;
			
			var found = false;
			
			foreach(GameObject celda in contenedoresPalabras){
				var ch = celda.GetComponent<CeldaAhorcado>();
				//Caracter correcto -> cambiar la imagen por el caracter
				
				
				if(ch.letra.ToUpper().Equals(str.ToUpper()) ){
					celda.transform.Find("txtLetter").GetComponent<tk2dTextMesh>().text = ch.letra;
					aciertos++;
					found = true;
					
					//sonido de acierto
					aciertoAudio.Play();
				}
			}
			
			//Decrementar tira
			if(!found){
				fallos++;
		
				// The miss count picks the figure part, so fallos must stay within 1..11 to match
				// an existing ahorcado object.
				GameObject cuerdaTemp =GameObject.Find("ahorcado"+fallos);
				cuerdaTemp.transform.localScale = new Vector2(1,1);
				
				falloAudio.Play();	//sonido de error
			}
			
			// Ten misses ends the game with 0 stars. There is no return here, so the lines below
			// still run.
			if(fallos==10){ //no es ganador, no es palabra correcta
				showExitoSplash();
			}
			// The game is won when the last of wordsToShowAhorcado words is complete. Any earlier
			// completed word loads the next one after the delay.
			if( index == wordsToShowAhorcado && aciertos == solution.Length) showExitoSplash();
			else if(aciertos == solution.Length){
				StartCoroutine(getNewPalabra());
				PagesIndicator.GetComponent<PagesIndicatorScript>().enableNextIndicator(false);
			}
		}
		
		public override void Update () {
			
			//Stop si el MessageBox esta activo
			if(SuccessSplashShowing)
			{
				return;
			}
			
			if(GameState.Instance.getGameOver())
			{
				pauseCounter();
				stopAudioCountDown();
				showExitoSplash();
				return;
			}
	
			if(GameState.Instance.getGamePaused())
			{	
				return;
			}
			
			if(counterPrefab!=null && counterPrefab.GetComponent<CounterScript>().isActiveAndEnabled)
			{
				// The countdown sound loops while fewer than 10 seconds are left and stops
				// otherwise.
				if(counterPrefab.GetComponent<CounterScript>().getCounter()<10.0f)
				{
					playAudioCountDown();
				}else{
					stopAudioCountDown();
				}
			}
			
			base.Update();	
		}
		
		IEnumerator unPauseGame(float delay){
			yield return new WaitForSeconds(delay);
			GameState.Instance.setGamePaused(false);
		}
	//FIN LOOP
					
		void showElements(){
			//Mostramos los indicadores si hay mas de una pagina
			if(randomList.Count>1){
				PagesIndicator.SetActive(true);
				PagesIndicator.GetComponent<PagesIndicatorScript>().addIndicators(randomList.Count);
			}
		}

		/// <summary>
		/// Stars depend only on misses: 10 gives 0, 5 to 9 give 2, and fewer than 5 give 3. Exactly
		/// one star is never given.
		/// </summary>
		int calculateStars(){
		//Calcular numero de estrellas
		if(fallos==10){ //no es ganador -> 0 estrellas
			stars = 0;
			return stars;
		}
		else{
			if(fallos>=5){ //media -> 2 estrellas
				stars = 2;
				return stars;
			}else{ //max score -> 3 estrellas
				stars = 3;
				return stars;
			}
		}
		}
		
		//ExitoSplash
		override protected void showExitoSplash(){
			StartCoroutine(showExitoSplashWithStarsAndDelay(this.calculateStars(), 1.5f));
		}
		
		void playSoundShowCards(float delay){
			audioSourceFlipCards.clip = audioClipShowCards;
			audioSourceFlipCards.PlayDelayed(delay);
		}
		
		void playSoundReverseCards(float delay){
			audioSourceFlipCards.clip = audioClioReverseCards;
			audioSourceFlipCards.PlayDelayed(delay);
		}
		
		public void playAudioCountDown(){
			if(!audioSourceCountDown.isPlaying)
				audioSourceCountDown.Play();
		}
		
		public void stopAudioCountDown(){
			if(audioSourceCountDown.isPlaying)
				audioSourceCountDown.Stop();
		}
		
		public void clickInfoBox(tk2dUIItem item){
			// With infoShow false, closing the info box starts the first word. Otherwise it only
			// resumes the counter.
			if(!infoShow){
				StartCoroutine(getNewPalabra());
			}else{
				resumeCounter();
			}
			hideInfoBox();
		}
	}
