/*
 * Loads and plays a video from the streaming assets videos folder, with a cover image shown until
 * playback starts. TurorialesControllerScript starts loadVideo, which also runs showImage for the
 * cover; Update then switches the play, pause, refresh and spinner objects by the movie's state,
 * and cerrar hands control back through the parent's closeVideo. The picture goes to this object's
 * material and the sound to its AudioSource, so every control method acts on both.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (GUITexture))]
[RequireComponent (typeof(AudioSource))]
public class TestVideoAlfScript : MonoBehaviour {
	/// <summary>
	/// Null until a load succeeds and again after cerrar; Update does nothing while it is null.
	/// </summary>
	private MovieTexture movie;
	public GameObject reproductorAudio;
	public GameObject play;
	public GameObject pause;
	public GameObject refresh;
	public GameObject spinner;
	
	private tk2dSpriteCollectionData spriteData;
	public tk2dSprite placeholder;
	public TurorialesControllerScript parent;

	
	private void Start(){
		Debug.Log("Activo este metodo");
		movie = null;
        // Turns the spinner 180 degrees every 300 seconds, looping.
        iTween.RotateBy(spinner, iTween.Hash("z", 180f, "time", 300f, "easetype", "linear", "looptype", iTween.LoopType.loop));
	}
	
	public IEnumerator loadVideo( string name){

		StartCoroutine(showImage(name));
		spinner.SetActive(true);
        iTween.RotateBy(spinner, iTween.Hash("z", 180f, "time", 300f, "easetype", "linear", "looptype", iTween.LoopType.loop));
		string sheetInfo =Application.streamingAssetsPath + "/videos/"+name;
		sheetInfo +=".ogv";
        Debug.Log("sheetInfo: " + sheetInfo);
		// Spaces become %20 so the path is a valid URL: a name such as my clip gives
		// file:<streamingAssets>/videos/my%20clip.ogv.
		WWW www = new WWW(("file:" + sheetInfo).Replace(" ", "%20"));
		yield return www;
		// On a failed load only the spinner is hidden; movie stays null, so Update leaves the
		// buttons as they are.
		if (www.error != null) {
			Debug.Log(string.Concat("URL ERROR*********", www.error));
			spinner.SetActive(false);
			yield break;
		}
		this.movie = www.movie;
		// Polls once a frame until the movie can play, before its audio and texture are wired up.
		while (this.movie.isReadyToPlay == false){
			yield return 0;
		}
		AudioSource aud = base.GetComponent<AudioSource>();
		aud.clip = this.movie.audioClip;
		this.GetComponent<Renderer>().material.mainTexture = this.movie;
		Debug.Log("Vamos allá");
		play.SetActive(true);
		pause.SetActive(false);
		spinner.SetActive(false);
	}

	public IEnumerator showImage(string name){
		string directoryPath = "file:" + Application.streamingAssetsPath + "/videos/"+name+"@2x.png";
        Debug.Log("directoryPath: " + directoryPath);
		WWW coverDownload = new WWW(directoryPath.Replace(" ", "%20"));
		yield return coverDownload;

		if (coverDownload.error != null)
		{
			Debug.Log(string.Concat("URL ERROR*********", coverDownload.error));
		}
		else
		{
            placeholder.color = new Color(1f, 1f, 1f, 1f);
			Texture2D onlineTexture = coverDownload.texture;
			if (onlineTexture == null){
				Debug.Log("imagen vacia");
			}
			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
			// The previous cover's collection goes before the new one is built.
			if (this.spriteData != null) Destroy(this.spriteData.gameObject);
			// One sprite from the whole image with its anchor at the centre: a 400 by 300 cover
			// gets (200, 150).
			this.spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(onlineTexture, sz2, new Rect(0.0f, 0.0f, onlineTexture.width, onlineTexture.height), new Vector2(onlineTexture.width * 0.5f, onlineTexture.height * 0.5f));
			this.placeholder.SetSprite(this.spriteData, 0);
			placeholder.scale = new Vector3(1.41f, 1.41f, 1f);
		}
        coverDownload.Dispose();
		coverDownload = null;
		// Frees assets left without references once the download is disposed.
		Resources.UnloadUnusedAssets();
	}
	

	
	private void Update (){
	
		if (this.movie == null) return;
		if (this.movie.isReadyToPlay && this.movie.isPlaying == false)
		{
			play.SetActive(true);
			pause.SetActive(false);
			spinner.SetActive(false);
		}
		if (this.movie.isPlaying)
		{
			pause.SetActive(true);
			refresh.SetActive(true);
			spinner.SetActive(false);
			placeholder.gameObject.SetActive(false);
		}
	}
	
	private void playSong (){
		AudioSource aud = base.GetComponent<AudioSource>();
		aud.clip = this.movie.audioClip;
		movie.Play();
		aud.Play();
		play.SetActive(false);
		pause.SetActive(true);
		refresh.SetActive(true);
		placeholder.gameObject.SetActive(false);
	}
	
	private void pauseSong (){
		AudioSource aud = this.GetComponent<AudioSource>();
		aud.clip = this.movie.audioClip;
		movie.Pause();
		aud.Pause();
		play.SetActive(true);
		pause.SetActive(false);
		refresh.SetActive(true);
	}
	
	private void stopSong (){
		AudioSource aud = this.GetComponent<AudioSource>();
		aud.clip = this.movie.audioClip;
		movie.Stop();
		aud.Stop();
		// Both were just stopped and rewound, so calling playSong right away starts the video
		// over.
		playSong();
	}
	
	private void cerrar (){
		// A video closed while it is still loading has no movie yet.
		if (movie != null) movie.Stop();
		AudioSource aud = this.GetComponent<AudioSource>();
		aud.Stop();
		// Spinner and cover are shown again so the next video opens in its loading state.
		spinner.SetActive(true);
		placeholder.gameObject.SetActive(true);
		parent.closeVideo();
		this.movie = null;
	}
	
}
