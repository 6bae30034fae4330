/*
 * Runs the success screen at the end of a card. showExito waits a second, saves a score record for
 * the active user and current card, prepares the language image, shows the success object, plays
 * the success sound and confetti, then either loads the next card's scene or returns to the card
 * selector through goToMainView. onRelease pauses the game and takes the same return path. All
 * user, card and pause state is read from and written to the GameState singleton.
 */
using UnityEngine;
using System.Collections;

public class ExitoScript : MonoBehaviour {
	
	/// <summary>
	/// Sprite indices passed to tk2dSprite.SetSprite by selectLanguageImage, one per interface
	/// language.
	/// </summary>
	private const int kImageEnglish		 	= -1;
	private const int kImageValencia	 	= 14;
	private const int kImageCastellano	 	= 13;
	
	public ParticleSystem particulasEstrella1;
	public ParticleSystem confetiDelante;
	public ParticleSystem confetiDetras;
	
	public AudioSource audioSourceEstrella3;
	public AudioSource audioSourceExito;
	
	public AudioClip clip3Estrellas;

	public GameObject exitoPrefab;
	public GameObject imageExito;
	
    private ViewerController viewerController;
    private float timeToShow = 1.0f;
    private float audioVolume = 0.44f;
	
	// Use this for initialization
	void Start () {
	
	}
	

	
	public void onRelease()
	{
		Debug.Log("On release del exito...");
		
		GameState.Instance.setGamePaused(true);
		StartCoroutine(goToMainView());
	}
	
	IEnumerator goToMainView()
	{
		Debug.Log("On release del exito...");
		// Loading starts one second after the coroutine begins; both branches below load the card
		// selector scene, whatever the active lesson.
		yield return new WaitForSeconds(1.0f);
		//go back normal mode
		if(GameState.Instance.ActiveUserLesson == -1)
		{
            Application.LoadLevel("CardSelectorScene");
		}else{
				
            Application.LoadLevel("CardSelectorScene");
		}
	}
	
	public void selectLanguageImage()
	{
		// Castellano is the default, and only CAT and EN replace it, so any other language code
		// gets the Castellano image.
		int sprite = kImageCastellano;
		string language = GameState.Instance.ActiveUserLanguaje;
		if(language.Equals("CAT"))
		{
			sprite = kImageValencia;
		}
		
		if(language.Equals("EN"))
		{
			sprite = kImageEnglish;
		}

		imageExito.GetComponent<tk2dSprite>().SetSprite(sprite);
        imageExito.GetComponent<tk2dSprite>().color = UtilitiesViewers.getUIColor();
		// The image is prepared with sprite and UI colour but left inactive here.
		imageExito.SetActive(false);
	}
	
	public IEnumerator showExito()
	{
		yield return new WaitForSeconds(1.0f);
		// The score is saved before any effect plays, with stars fixed at 3 and level at 1;
		// Workbook and Sheet both take the card's folder name.
		DBManager managerDB = new DBManager();
		RecordScore score = new RecordScore();
		score.UserID = GameState.Instance.ActiveUserID;
		score.Workbook = GameState.Instance.CurrenCard.FolderName;
		score.Sheet = GameState.Instance.CurrenCard.FolderName;
		score.Stars = 3;
		score.Level = 1;
		managerDB.SaveRecordScore(score);

		selectLanguageImage();
		exitoPrefab.SetActive(true);
		playSoundExito();
		rainConfeti();
		
		// The wait follows the success clip's length plus half a second, e.g. a 2.0-second clip
		// gives 2.5 seconds before moving on.
		float timeWait = audioSourceExito.clip.length * 1.0f;
		yield return new WaitForSeconds(timeWait+0.5f);
		
		if(GameState.Instance.NextCard)
					goToNextCard();
						else
							StartCoroutine(goToMainView());
	}
	
	/// <summary>
	/// Walks ListCards to find the current card by folder name, then stores the card right after it
	/// as CurrenCard and loads the scene for its type. When the current card is the notebook's last
	/// one, the return coroutine is started first. If the current card is the final item of the
	/// list, the loop ends without loading anything.
	/// </summary>
	private void goToNextCard()
	{
		//Ej. si llegamos a NOTEBOOK00F01 saltamos a NOTEBOOK00F02
		//checkemos last card
		string[] tokens = GameState.Instance.CurrenCard.FolderName.Split('F');
		string folder = tokens[1];
		int index = int.Parse(tokens[1]);
		if(GameState.Instance.CurrenCard.FolderName.Equals(UtilitiesViewers.lastCardFolderForNotebook(GameState.Instance.CurrenNotebook)))
		{
			StartCoroutine(goToMainView());
		}
		bool nextOne = false;
		foreach(Card c in GameState.Instance.ListCards)
		{
			if(nextOne)
			{
				GameState.Instance.CurrenCard = c;
				nextOne = false;
				// The scene comes from the type of the newly chosen card.
				Application.LoadLevel(UtilitiesViewers.getSceneByType(c.Type));
				return;
			}
			if(c.FolderName.Equals(GameState.Instance.CurrenCard.FolderName))
			{
				nextOne = true;
			}
		}
	}
	
	private void playSoundExito()
	{
		audioSourceExito.Play();	
	}
	
	public void rainConfeti()
	{
		// Both confetti emitters share one rate curve whose constantMax is 100, set before all
		// three particle systems start.
		ParticleSystem.MinMaxCurve rateCurve;
		rateCurve = new ParticleSystem.MinMaxCurve();
		ParticleSystem.EmissionModule emisor1 = confetiDelante.emission;
		ParticleSystem.EmissionModule emisor2 = confetiDetras.emission;
		
		rateCurve.constantMax = 100.0f;
		emisor1.rate = rateCurve;
		emisor2.rate = rateCurve;
		
		
		confetiDelante.Play();
		confetiDetras.Play();
		particulasEstrella1.Play();
	}
	
	/// <summary>
	/// Starts the given particle system after delay seconds; it has to be run through
	/// StartCoroutine.
	/// </summary>
	IEnumerator showParticulasAfterDelay(ParticleSystem particulas,float delay)
	{
		yield return new WaitForSeconds(delay);
		particulas.Play();
	}
	
	public void playAudio3Stars()
	{
		audioSourceEstrella3.Play();
	}
    public ViewerController ViewerController
    {
        get { return viewerController; }
        set { viewerController = value; }
    }

}
