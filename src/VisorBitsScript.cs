/*
 * Shows one BITS lesson. Start sets the audio button sprites and the top bar color for the active
 * age, loads the age folder's infoApp.plist, hides the back or forward button at either end and
 * starts showImage. showImage puts the plist name on screen and fits the lesson image into a 764
 * by 500 box. adelante and atras change ActiveUserLesson and reload BitsScene, so Start runs again
 * for the new lesson. selectedSong swaps the name and plays the lesson audio in the chosen
 * language.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VisorBitsScript : MonoBehaviour {
	public tk2dTextMesh name;
	public tk2dSprite placeholder;
	public GameObject atrasButton;
	public GameObject adelanteButton;
	public tk2dTextMesh nivelText;
	public GameObject barrasuperior;
	private tk2dSpriteCollectionData _spriteData;
	/// <summary>
	/// The plist is keyed by lesson number as a string, with "_en" appended for the English
	/// entries.
	/// </summary>
	private PList hsPlist;
	public AudioSource cancionConLetra;
	public GameObject btn1;
	public GameObject btn2;

	// Use this for initialization
	void Start () {
		btn1.GetComponent<tk2dSprite>().SetSprite("btn_audio_"+ GameState.Instance.ActiveUserAge+"A");
		btn2.GetComponent<tk2dSprite>().SetSprite("btn_audio_"+ GameState.Instance.ActiveUserAge+"A");
		nivelText.text = "BITS";
		switch(GameState.Instance.ActiveUserAge){
		case 3:
			barrasuperior.GetComponent<tk2dTiledSprite>().color = new Color(0.8f,0.20392157f,0.33333334f,1);
			break;
		case 4:
			barrasuperior.GetComponent<tk2dTiledSprite>().color = new Color(0.28235295f,0.57254905f,0.5921569f,1);
			break;
		case 5:
			barrasuperior.GetComponent<tk2dTiledSprite>().color = new Color(0.3254902f,0.3254902f,0.63529414f,1);
			break;
		}
		string path = Application.streamingAssetsPath+"/"+ GameState.Instance.ActiveUserAge +"anos/bits/infoApp.plist";

		hsPlist = new PList (path);

		// Lessons run from 1 to 20, matching the twenty thumbnails in the selector. Hiding the
		// buttons at the ends is what keeps adelante and atras inside that range.
		if (GameState.Instance.ActiveUserLesson == 1) {			
			atrasButton.SetActive(false);
		}

		if (GameState.Instance.ActiveUserLesson == 20) {			
			adelanteButton.SetActive(false);
		}

		StartCoroutine (showImage ());
	}

	void adelante(){
		// There is no bound check here; the range is kept only by Start hiding this button at
		// lesson 20.
		GameState.Instance.ActiveUserLesson = GameState.Instance.ActiveUserLesson + 1;
		Application.LoadLevel ("BitsScene");
	}

	void atras(){
		GameState.Instance.ActiveUserLesson = GameState.Instance.ActiveUserLesson - 1;
		Application.LoadLevel ("BitsScene");
	}

	public IEnumerator showImage(){
		name.text = hsPlist[GameState.Instance.ActiveUserLesson.ToString ()].ToString ();

		// The file name is the bare lesson number, e.g. lesson 7 loads "7.jpg" from the active
		// age's bits folder.
		WWW coverDownload = new WWW("file:///"+Application.streamingAssetsPath+"/"+ GameState.Instance.ActiveUserAge +"anos/bits/"+ GameState.Instance.ActiveUserLesson +".jpg");
		yield return coverDownload;

		if (coverDownload.error == null){
			Texture2D onlineTexture = coverDownload.texture;
			if(onlineTexture == null)
				Debug.Log("imagen vacia");
			
			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
			while (GameObject.Find("SpriteCollection")) GameObject.DestroyImmediate(GameObject.Find("SpriteCollection"));
			_spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(onlineTexture, sz2,
			                                                                      new Rect( 0, 0, onlineTexture.width, onlineTexture.height ),
			                                                                      new Vector2( onlineTexture.width * 0.5f, onlineTexture.height * 0.5f));
			
			placeholder.SetSprite(_spriteData,0);
			// Target box for the image, in the same units as the sprite's untrimmed bounds.
			Vector2 yourSizeInPixels = new Vector2(764,500);
			Vector3 nativeSize = placeholder.CurrentSprite.GetUntrimmedBounds().size;
			Vector2 scaleFinal;
			// Picks the smaller of the two ratios so the image fits inside the box with its aspect
			// kept. A 1000 by 500 image gives 0.764 against 1.0, so both axes use 0.764 and the
			// image shows at 764 by 382.
			if(yourSizeInPixels.x / nativeSize.x < yourSizeInPixels.y / nativeSize.y){
				scaleFinal = new Vector2(yourSizeInPixels.x / nativeSize.x,yourSizeInPixels.x / nativeSize.x);
			}else{
				scaleFinal = new Vector2(yourSizeInPixels.y / nativeSize.y,yourSizeInPixels.y / nativeSize.y);
			}
			placeholder.scale = new Vector3(scaleFinal.x, scaleFinal.y, 1);
		}else{

			Debug.Log("URL ERROR*********" + coverDownload.error);
		}
		
		coverDownload.Dispose();
		coverDownload = null;
		Resources.UnloadUnusedAssets();
	}

	void goBack(){
		Application.LoadLevel ("BitsSelectorScene");
	}

	void playEnglis(){
		StartCoroutine(selectedSong("_en"));
	}

	void playSpanish(){
		StartCoroutine(selectedSong(""));
	}

	public IEnumerator selectedSong(string languaje){
		// languaje selects both the plist key and the audio file. For lesson 7, "_en" reads key
		// "7_en" and plays "7_en.ogg", while "" reads "7" and plays "7.ogg".
		name.text = hsPlist[GameState.Instance.ActiveUserLesson.ToString ()+languaje].ToString ();
		WWW www = new WWW("file://"+Application.streamingAssetsPath+"/"+ GameState.Instance.ActiveUserAge +"anos/bits/"+ GameState.Instance.ActiveUserLesson + languaje +".ogg");
		yield return www;
		cancionConLetra.clip = www.audioClip;
		cancionConLetra.Play();
		www.Dispose();
	}
}
