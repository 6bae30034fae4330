using UnityEngine;
using System.Collections;

/// <summary>
/// Tappable static picture on a card that plays its narration for the active language when
/// released.
/// </summary>
public class FreeStaticPrefabScript : MonoBehaviour
{	
	public AudioSource audioSourceStatic;
	private Card card;
	private GameObject prefab;
	private ElementStatic eStatic;
	private GameObject mainController;
	private bool down;
	private bool enabled = true;
	
	// Use this for initialization
	void Start ()
	{
        
	}
	
    
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void showStatics()
	{
		// Higher Z values draw further back, because the sorting order is the negated Z.
		Prefab.GetComponent<tk2dSprite>().SortingOrder = eStatic.PosInitialZ * -1;
		Prefab.GetComponent<tk2dSprite>().scale = new Vector3(1.0f,1.0f,1.0f);
		Prefab.transform.localPosition = new Vector3(eStatic.PosInitialX,eStatic.PosInitialY,0);
	}
	
	public void showStaticAtPosition(Vector3 position)
	{
		Prefab.GetComponent<tk2dSprite>().SortingOrder = eStatic.PosInitialZ * -1;
		Prefab.GetComponent<tk2dSprite>().scale = new Vector3(1.0f,1.0f,1.0f);
		Prefab.transform.localPosition = new Vector3(position.x,position.y,0);
	}

	public void onDown()
	{
		down = true;
	}
	
	public void onRelease()
	{
		// A release only counts after a matching press on this same picture, so drags that end
		// here are ignored.
		if(!down)
			return;
		
		down = false;
		// Si hay sonido activo la animación
		if(eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length > 0)
		{
			prefab.GetComponent<ButtonScript>().effectScale(prefab, false);
			playSound();
		}
	}
	/// <summary>
	/// Loads the clip once and caches it on the audio source; later calls return at once while a
	/// clip is present.
	/// </summary>
	public IEnumerator loadSound()
	{
		// Si ya hay sonido no hacemos nada
		if(audioSourceStatic.clip != null)
			yield break;
		
		string strAudio = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		
		// Si una estática no tiene sonido no hacemos nada
		if(strAudio.Length > 0)
		{
			string urlAudio = "file://" + card.FolderLocation + "/" + strAudio;
			
			WWW www = new WWW(urlAudio);
			// Polls one frame at a time until the local load finishes.
			while(www.isDone == false)
				yield return 0;
			
			audioSourceStatic.clip = www.GetAudioClip(false);
		}
	}
	
	public IEnumerator loadSoundAndPlay()
	{
		// Si ya hay sonido no hacemos nada
		if(audioSourceStatic.clip != null)
			yield break;
		
		string strAudio = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		
		// Si una estática no tiene sonido no hacemos nada
		if(strAudio.Length > 0)
		{
			string urlAudio = "file://" + card.FolderLocation + "/" + strAudio;
			
			WWW www = new WWW(urlAudio);
			while(www.isDone == false)
				yield return 0;
			
			audioSourceStatic.clip = www.GetAudioClip(false);
			
			audioSourceStatic.Play();
		}
	}
	
	public void playSound()
	{
		// Si la imagen no tiene sonido no hacemos nada
		if(eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length == 0)
			return;
		
		// Si ya se esta reproduciendo un sonido no hacemos nada
		if(audioSourceStatic.isPlaying)
			return;
		
		// Si no hay sonido lo cargamos y lo reproducimos
		if (audioSourceStatic.clip == null)
			StartCoroutine(loadSoundAndPlay());
		else // Si ya hay sonido lo reproducimos
			audioSourceStatic.Play();	
	}
	
	/// <summary>
	/// Plays only a clip that has already been loaded; it does not start a load itself.
	/// </summary>
	public IEnumerator playSoundWithDelay(float delay)	
	{
		yield return new WaitForSeconds(delay);
		// Si la imagen no tiene sonido no hacemos nada
		if(audioSourceStatic.clip != null && !audioSourceStatic.isPlaying)
			audioSourceStatic.Play();	
	}
	
	public void stopSound()
	{
		// Paramos el sonido si lo hay
		if(audioSourceStatic.isPlaying)
			audioSourceStatic.Stop();
	}
	
	public GameObject Prefab
	{
		get {return prefab;}
		set { prefab = value;}
	}
	
	public ElementStatic Static
	{
		get {return eStatic;}
		set { eStatic = value;}
	}
	
	public GameObject MainController
	{
		get {return mainController;}
		set { mainController = value;}
	}
	
	public bool Enabled
	{
		get {return enabled;}
		set { enabled = value;}
	}
	
	public Card Card
	{
		get {return card;}
		set { card = value;}
	}

}
