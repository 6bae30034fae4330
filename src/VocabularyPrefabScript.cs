/*
 * Controls one vocabulary item. VocabularyScript sets Prefab, Static and Card and fills the text
 * fields. onDown followed by onRelease animates the box and plays the static's sound for the
 * active language. The sound is loaded from the card folder through WWW on first play and kept in
 * audioSourceStatic.clip for later plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VocabularyPrefabScript : MonoBehaviour
{
	private Card card;

	private GameObject prefab;
	private ElementStatic eStatic;
	private GameObject mainController;

	private bool down;
	private bool enabled = true;
    public AudioSource audioSourceStatic;

    public tk2dSprite sprImagen;
    public tk2dTextMesh txtFonetica;
    public tk2dTextMesh txtTraduccion;

    public tk2dSprite sprCaja;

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
		// Moves the whole instantiated prefab, not this Controller child, to the static's initial
		// coordinates.
		prefab.transform.localPosition = new Vector3(eStatic.PosInitialX, eStatic.PosInitialY, eStatic.PosInitialZ);
    }

	public void showStaticAtPosition(Vector3 position)
	{
		prefab.transform.localPosition = position;
	}

	public void onDown ()
    {
		down = true;
	}
	
	public void onRelease ()
	{
		// A release with no earlier press is ignored, and each press allows at most one release
		// action.
		if(!down) return;

		down = false;
		// An empty sound name for the active language means this item stays silent.
		if(eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length > 0) {
			sprCaja.gameObject.GetComponent<ButtonScript>().effectScale(prefab, false);
			playSound();
		} else {
			Debug.Log("No hay sonido...");
		}
	}

    public IEnumerator loadSound()
	{
        // clip == false uses the Unity object bool conversion and is true when no clip is
        // assigned. If a clip is already set, the coroutine waits one frame and then loads and
        // replaces it anyway.
        if (audioSourceStatic.clip == false)
        {
        }
        else
        {
            yield return null;
        }
		string strAudio = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		if(strAudio.Length > 0) {
			WWW www = new WWW("file://"+card.FolderLocation+"/"+strAudio);
			// Polls the request every frame until it finishes instead of yielding the request
			// itself.
			while (!www.isDone)
				yield return null;
			audioSourceStatic.clip = www.GetAudioClip(false);
			www.Dispose();
		}
	}

    /// <summary>
    /// Same loading steps as loadSound, but it plays the clip once it has been assigned.
    /// </summary>
    public IEnumerator loadSoundAndPlay()
    {
        if (audioSourceStatic.clip == false)
        {
        }
        else
        {
            yield return null;
        }
        string strAudio = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
        if (strAudio.Length > 0)
        {
            WWW www = new WWW("file://" + card.FolderLocation + "/" + strAudio);
            while (!www.isDone)
                yield return null;
            audioSourceStatic.clip = www.GetAudioClip(false);
            www.Dispose();
            audioSourceStatic.Play();
        }
    }

	public void playSound()
	{
		if(eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length == 0)
			return;
        // A press while the sound is already playing does nothing, so the sound is never restarted
        // from the start.
        if (audioSourceStatic.isPlaying)
        {
            return;
        }
        // The first play loads and plays through the coroutine; later plays reuse the cached clip
        // at once.
        if (audioSourceStatic.clip == false)
        {
            StartCoroutine(loadSoundAndPlay());
        }
        else 
        {
            audioSourceStatic.Play();
        }
	}

    public IEnumerator playSoundWithDelay (float delay)
    {
        yield return new WaitForSeconds(delay);
        // After the delay it plays only if a clip has been loaded and nothing is playing.
        if (audioSourceStatic.clip && !audioSourceStatic.isPlaying)
        {
            audioSourceStatic.Play();
        }
    }

	public void stopSound()
    {
        if (audioSourceStatic.isPlaying)
        {
            audioSourceStatic.Stop();
        }
    }
}
