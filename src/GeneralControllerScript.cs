/*
 * Extends ViewerController for drag-based exercises, holding the fail count, the fail allowance
 * for three stars and lists of draggable positions, used containers and placeholder sprites. Its
 * public handlers play the shared success, fail and bounce sounds, hide the info box or start the
 * return through the loading scene.
 */
using UnityEngine;
using System.Collections.Generic;
public class GeneralControllerScript : ViewerController {
	
	protected int containerSortingOrder;
    private int fails;
    public tk2dSprite sprBackground;
	private int maxFailsFor3Stars;
	protected List<Vector3> listDraggablesPositions = new List<Vector3>();
    private readonly List<GameObject> listContainersUsed = new List<GameObject>();
	private readonly List<GameObject> listPlaceHoldersSprites = new List<GameObject>();
	
	public GeneralControllerScript() { }
	
	/// <summary>
	/// Per page, adds 20% of SuccessGoals truncated to an int: 10 goals add 2, while 4 goals add 0,
	/// raised to 1 when the page has more than 3 draggables. The sum accumulates on the field, so
	/// each call adds to the previous total.
	/// </summary>
	private void calculateMaxFails()
	{
		int extraMoves = 0;
		foreach(Page page in listPages)
		{
			extraMoves = (int)(page.SuccessGoals * 0.20f);
			//if there are more than 3 draggables we add 1 mistake to 3 star by default
			if(extraMoves == 0 && page.ListDraggablesPrefabs.Count > 3)
				extraMoves = 1;
            maxFailsFor3Stars = maxFailsFor3Stars + extraMoves;
		}
	}
	
    /// <summary>
    /// Left empty, so this controller shows no success splash.
    /// </summary>
    protected override void showExitoSplash()
    {
    }
	
	public List<GameObject> getListContainersUsed ()
	{
		return listContainersUsed;
	}

	public void clickInfoBox (tk2dUIItem item)
	{
		hideInfoBox ();
	}
	
	public void goBack ()
	{
		StartCoroutine (goBackWithLoadingScene ());
	}
	
	public void playAudioSuccess()
	{
		audioSourceSuccess.Play();
	}
	
	public void playAudioFail()
	{
		audioSourceFail.Play();
	}
	
	public void playAudioBounce()
	{
		audioSourceBounce.Play();
	}

    public int Fails
    {
        get
        {
            return fails;
        }
        set
        {
            fails = value;
        }
    }
}
