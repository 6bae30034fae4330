/*
 * Controls a pop-up information box with a title, a description and spoken instructions. The child
 * named Box starts at zero scale. show activates the object, grows Box to full size, plays the
 * show sound and, half a second later, the narration clip loaded beforehand by setTitleNarration,
 * then marks the box as out. A click while it is out starts hide, which shrinks Box, waits,
 * unpauses the game and deactivates the object. The outside and clicked flags stop a click from
 * starting hide twice or before show has finished.
 */
using UnityEngine;
using System.Collections;

public class InfoBoxScript : MonoBehaviour
{
    public tk2dTextMesh txtTitle;
    public tk2dTextMesh txtDescription;
    public tk2dTiledSprite sprLayerBackground;
    public AudioSource audioSourceInfoBox;
    public AudioSource audioInstruccionesFicha;
    public AudioClip audioShow;
    public AudioClip audioHide;

    private float timeIn = 0.3f;
    private float timeOut = 0.2f;
	private bool outside;
	private bool clicked = false;

    // Use this for initialization
    void Start()
    {
        // Box is shrunk to nothing at startup so show can grow it from zero; hide acts only once
        // its x scale is exactly 1.
        gameObject.transform.FindChild("Box").localScale = new Vector3(0f, 0f, 1f);
        gameObject.transform.FindChild("Box").GetComponent<tk2dSlicedSprite>().color = UtilitiesViewers.getUIColor();
    }
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void setTitle(string text)
	{
		// setTitle upper-cases the text before displaying it.
		txtTitle.text = text.ToUpper();
	}

    public IEnumerator setTitleNarration(string text)
    {
        Debug.Log("setTitleNarration: " + text);

        // An empty string loads nothing and leaves any earlier narration clip in place.
        if (text.Equals(string.Empty))
        {
            yield return 0;
        }
        else
        {
            // The text is used as a URL with spaces escaped, e.g. "a b" becomes "a%20b".
            string auidioPath = text.Replace(" ", "%20");
            WWW www = new WWW(auidioPath);
            yield return www;

                audioInstruccionesFicha.clip = www.audioClip;

                // With no clip, playInfoShow also skips the narration.
                if (audioInstruccionesFicha.clip == null)
                {
                    yield break;
                }

                // Polls once per frame while the load state is Unloaded; Loading, Loaded or Failed
                // all end the wait.
                while (audioInstruccionesFicha.clip.loadState == AudioDataLoadState.Unloaded)
                {
                    Debug.Log("cargando audio: " + audioInstruccionesFicha.clip.loadState);
                    yield return null;
                }
                Debug.Log("Se supone cargado el audio: " + audioInstruccionesFicha.clip.loadState);
                yield return 0;
        }
    }

	
    public void setDescription(string text)
    {
        txtDescription.text = text;
    }

    public IEnumerator hide()
    {
        GameObject box = gameObject.transform.Find("Box").gameObject;
        
        // hide does nothing unless show has finished, setting outside, and Box has reached full
        // scale.
        if (outside)
        {
            if (box.transform.localScale.x == 1)
            {
                iTween.ScaleTo(box, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easetype", iTween.EaseType.easeInSine, "time", timeOut));
                sprLayerBackground.gameObject.SetActive(true);
                playInfoHide();
                // The 0.8-second wait outlasts the 0.2-second shrink tween, so the object is
                // deactivated only after the box has vanished.
                yield return new WaitForSeconds(0.8f);
                outside = false;
                clicked = false;
				GameState.Instance.setGamePaused(false);
                gameObject.SetActive(false);
            }
        }
        yield return 0;
    }

    /// <summary>
    /// Toggles the background layer, the Box child and the info-box audio source together, with no
    /// tween.
    /// </summary>
    public void activeInfoBox()
    {
        Debug.Log("activeInfoBox");
        sprLayerBackground.gameObject.SetActive(true);
        GameObject box = gameObject.transform.Find("Box").gameObject;
        box.SetActive(true);
        audioSourceInfoBox.enabled = true;
    }

    public void deactiveInfoBox()
    {
        Debug.Log("deactiveInfoBox");
        sprLayerBackground.gameObject.SetActive(false);
        GameObject box = gameObject.transform.Find("Box").gameObject;
        box.SetActive(false);
        audioSourceInfoBox.enabled = false;
    }

    public IEnumerator show()
    {
        Debug.Log("show");
        gameObject.SetActive(true);
        GameObject box = gameObject.transform.Find("Box").gameObject;
        iTween.ScaleTo(box, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "easetype", iTween.EaseType.easeInSine, "time", timeIn));

        StartCoroutine(playInfoShow());
        // outside is set after half a second, once the 0.3-second grow tween is over, so click
        // ignores taps before then.
        yield return new WaitForSeconds(0.5f);
        outside = true;
    }

    public void showInfoBox()
    {
        Debug.Log("showInfoBox");
        
        StartCoroutine(show());
    }


    // Sonidos
    private IEnumerator playInfoShow()
    {
        // The show and hide sounds share one audio source by swapping its clip, so playing one
        // stops the other.
        audioSourceInfoBox.clip = audioShow;
        audioSourceInfoBox.Play();
        // Narration begins half a second after the show sound, if its clip loaded.
        yield return new WaitForSeconds(0.5f);
        if (audioInstruccionesFicha.clip == null)
            yield break;
         
        Debug.Log("playInfoShow: " + audioInstruccionesFicha.clip.loadState);
        audioInstruccionesFicha.gameObject.SetActive(true);
        audioInstruccionesFicha.Play();
    }

    private void playInfoHide()
    {
        Debug.Log("playInfoHide");
        audioSourceInfoBox.clip = audioHide;
        audioSourceInfoBox.Play();
    }

	
	// Cuando se pulsa en algo que no he infobox
	public void click(tk2dUIItem item)
	{
        // Esto evita que el infobox se cierre al pulsarlo
		// A tap while the box is still scaling in is ignored, as hide would ignore it.
		if(clicked || !outside)
			return;
		
		// clicked is cleared when the box has hidden, so it can be dismissed each time it is shown.
		clicked = true;
		StartCoroutine(hide());
	}
}
