/*
 * Shows the video menu for the active age as a grid of cards and opens the video screen when a
 * card asks. Start tints the scene, reads the age's plist and builds six
 * TutoriaCardControllerScript cards; a card's play calls ActiveVideo, which shows pantallaVideo
 * and starts controladorVideo.loadVideo, and closeVideo reverses that. The pause-button and
 * info-box methods show or hide a fixed message through InfoBoxScript.
 */
using UnityEngine;

public class TurorialesControllerScript : MonoBehaviour
{
	public TestVideoAlfScript controladorVideo;
	public tk2dTextMesh nivelText;
	public GameObject prefab;
	public GameObject pantallaVideo;
	public GameObject fondo;
      public GameObject atrasButton;
      public GameObject infoBoxPrefab;
	int NUMVIDEOS;
	
	void Start ()
   {
      nivelText.text = "VÍDEOS";

            switch (GameState.Instance.ActiveUserAge){
            case 3 :
			      fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.80f, 0.20392157f, 0.33333334f, 1f); 
                  break;
            case 4 :
	                   fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.28235295f, 0.57254905f, 0.5921569f, 1f);
                  break;
            case 5 :
			      fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.3254902f, 0.3254902f, 0.63529414f, 1f);
                  break;
            } 
		string sheetInfo = Application.streamingAssetsPath + "/"+GameState.Instance.ActiveUserAge+"anos/videos/infoApp.plist";
		PList plist = new PList (sheetInfo);

		// Six cards are always built, so the plist needs keys 1 to 6 and 1_name to 6_name.
		NUMVIDEOS = 6;
		float xPos = 210;
		float yPos = 506;
        float xAdd = 300;
        float yAdd = 300;

        // Three cards per row, 300 apart: cards 1 to 3 at x 210, 510, 810 on y 506, then x resets
        // to 210 and cards 4 to 6 sit on y 206.
        for (int i = 1; i <= NUMVIDEOS; i++)
        {
            GameObject layout;
		      layout = Instantiate(prefab);

            // Keeps the prefab's own z.
            layout.transform.position = new Vector3(xPos, yPos, layout.transform.position.z);

            layout.GetComponent<TutoriaCardControllerScript>().parent = this;
            switch (GameState.Instance.ActiveUserAge){
            case 3 :
			      layout.GetComponent<TutoriaCardControllerScript>().fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.80f, 0.20392157f, 0.33333334f, 1f); 
                  break;
            case 4 :
	                   layout.GetComponent<TutoriaCardControllerScript>().fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.28235295f, 0.57254905f, 0.5921569f, 1f);
                  break;
            case 5 :
			      layout.GetComponent<TutoriaCardControllerScript>().fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.3254902f, 0.3254902f, 0.63529414f, 1f);
                  break;
            } 
            layout.GetComponent<TutoriaCardControllerScript>().botonPlay.SetActive(true);

		      // The <i>_name value names the card sprite and is also the refName later passed to
		      // loadVideo.
		      layout.GetComponent<tk2dSprite>().SetSprite(plist[i + "_name"].ToString());
		      
             layout.GetComponent<TutoriaCardControllerScript>().titulo.text = plist[i.ToString()].ToString();
            layout.GetComponent<TutoriaCardControllerScript>().refName = plist[i + "_name"].ToString();
            layout.SetActive(true);
		      if (i % 3 == 0)
		      {
		            xPos = 210;
		            yPos -= yAdd;
		      }
            else
            {
                  xPos += xAdd;
            }
            
        }
		
	}

	private void Atras()
	{
         Application.LoadLevel("MainNivelScene");
	}

	/// <summary>
	/// The screen is shown before loading starts, and the coroutine runs on this controller; the
	/// back button stays hidden until closeVideo.
	/// </summary>
	public void ActiveVideo(string refName){
		
		Debug.Log("Mostramso video");
		pantallaVideo.SetActive(true);
		StartCoroutine(controladorVideo.loadVideo(refName));
		atrasButton.SetActive(false);
	}

	public void closeVideo(){
		atrasButton.SetActive(true);
		pantallaVideo.SetActive(false);
	}


    public void clickPauseButton( ){
        // With HideTextInfo set, the box first goes through activeInfoBox before showInfoBox.
        if (GameState.Instance.HideTextInfo){
            infoBoxPrefab.GetComponent<InfoBoxScript>().activeInfoBox();
        }
         showInfoBox();
    }

   protected void showInfoBox(){
        // Skips when the box is already showing and HideTextInfo is off, so repeated taps do not
        // restart it.
        if (infoBoxPrefab.activeInHierarchy && GameState.Instance.HideTextInfo==false) {
            return;
        }
        infoBoxPrefab.SetActive(true);

        infoBoxPrefab.GetComponent<InfoBoxScript>().setDescription("Aquests vídeos tenen una versió en llibre imprès disponible a les llibreries.");
        StartCoroutine(infoBoxPrefab.GetComponent<InfoBoxScript>().show ());
	}

   protected void hideInfoBox()
   {
	StartCoroutine(infoBoxPrefab.GetComponent<InfoBoxScript>().hide ());
   }

    public void clickInfoBox()
    {
        hideInfoBox();
    }
}
