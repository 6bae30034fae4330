/*
 * Controls a maze exercise on top of ViewerController. Start loads the card and pages, shows one
 * matrix cell of the first page and opens the info box after a delay. Each frame, Update starts
 * the counter while the info box is inactive, handles game over and pause, plays a countdown sound
 * while the counter is under 10, then runs the base update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LaberintoScript : ViewerController
{
	private const float kTimeToReverse = 2.0f;
	private const int kNumMoves3Stars = 30;
	private const int kPagesToShow = 0;
	
	public AudioSource audioSourceFlipCards;
	public AudioSource audioSourceCountDown;
	
	public AudioClip audioClipShowCards;
	public AudioClip audioClioReverseCards;
	
	private int couples;
	private int maxSuccessFor3Stars;
	private List<GameObject> randomList = new List<GameObject>();
	
	void Start ()
	{
		Debug.Log("Start del laberinto");
		initCard();
		initPages();
		createCells();
		showElements();
		// The delay is 0.2 × couples × 2 seconds, e.g. 3 couples give 1.2 seconds.
		StartCoroutine(showInfoBoxWithDelay(0.2f * couples * 2));
	}
	
	public void createCells()
	{
	}

	public IEnumerator	showLaberinto()
	{
		yield return new WaitForSeconds(1.0f);
	}
	
	
	private IEnumerator showInfoBoxWithDelay(float time)
	{
		yield return new WaitForSeconds(time);		
		showInfoBox();
	}
	
	private void initPages()
	{
		selectRandomPages(kPagesToShow);
		
		// Create an ienumerator list from the previous structure
		listPages = new List<Page>(listPages);
		// Needs at least one page; the first becomes current and is flagged as showing, which
		// showElements checks before hiding its container.
		currentPage = listPages[0];
		
		// Show the first page
		currentPage.Showing = true;
	}
	
	public override void Update ()
	{
		// startCounter runs every frame while the info box is hidden, before the splash and pause
		// checks.
		if(!infoBoxPrefab.activeInHierarchy)
		{
			startCounter();
		}
		if(SuccessSplashShowing)
			return;
		
		// Game over is checked before pause: the counter and countdown sound stop and
		// showExitoSplash runs, which is empty in this class.
		if(GameState.Instance.getGameOver())
		{
			pauseCounter();
			stopAudioCountDown();
			showExitoSplash();
			return;
			
		}else if(GameState.Instance.getGamePaused()){
			
			return;
		}
		
		if(counterPrefab!= null &&counterPrefab.GetComponent<CounterScript>().isActiveAndEnabled)
		{
			// The countdown sound plays only while the counter is under 10; playAudioCountDown
			// skips a clip already playing, so calling it each frame does not restart it.
			if(counterPrefab.GetComponent<CounterScript>().getCounter() < 10)
			{
				playAudioCountDown();
			}else{
				stopAudioCountDown();
			}
		}
		
		base.Update();
	}
	

	private IEnumerator unPauseGame(float delay)
	{
		yield return new WaitForSeconds(delay);
		GameState.Instance.setGamePaused(false);
		
	}
	
	private void showElements()
	{
		if(card.ImageBackGround.Length > 0)
		{
		}
		
		// The page indicator appears only when there is more than one page.
		if(listPages.Count>1)
		{
			PagesIndicator.SetActive(true);
		}else
			PagesIndicator.SetActive(false);
		
		if(!currentPage.Showing)
			currentPage.PageContainer.SetActive(false);
		
		
		// Index 1 is the second cell, so the page must hold at least two matrix cells; the cell
		// gets the controller, is activated, and its RectTransform is sized to 100 by 100.
		GameObject cell = currentPage.ListMatrixCellPrefabs[1];
		cell.GetComponent<MatrixCellScript>().MainController = controller;
		cell.SetActive(true);
		cell.GetComponent<MatrixCellScript>().showMatrixCell();
		
		RectTransform myRect = cell.GetComponent(typeof(RectTransform)) as RectTransform;
		myRect.sizeDelta = new Vector2(100,100);
	}
	
	private void calculateMaxSuccess()
	{
		foreach(Page page in listPages)
		{
			maxSuccessFor3Stars = maxSuccessFor3Stars + page.SuccessGoals;
		}
	}
	
	protected bool checkCompletedPage(Page page)
	{
		Debug.Log("checkCompletedPage HIJO");
		return false;
	}
	
    protected override void showExitoSplash()
    {
    }
	
	private void playSoundShowCards(float delay)
	{
	}
	
	private void playSoundReverseCards(float delay)
	{
	}
	
	public void playAudioCountDown()
	{
		if(!audioSourceCountDown.isPlaying)
			audioSourceCountDown.Play();
	}
	
	public void stopAudioCountDown()
	{
		if(audioSourceCountDown.isPlaying)
			audioSourceCountDown.Stop();
	}
	
	
}
