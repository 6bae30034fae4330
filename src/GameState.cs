/*
 * Holds game and session state in one lazily created object: the active user's id, profile,
 * language and lesson, the current notebook, sheet and card, display flags and device info. Most
 * members are plain get/set pairs with no checks. DBManager reads ActiveUserID and
 * ActiveUserLanguaje as query values and fills CurrentUser in setActiveUser. The Language setter
 * also writes the value to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;


 
public class GameState {
	
	/// <summary>
	/// Assigned only inside the constructor; read through Instance.
	/// </summary>
	static GameState instance = null;		// Singleton
	
    #region Fields
    private string moreActivities;
    private string serverUrl = "https://content.example/Development/App";
    #endregion

    #region Properties
    public string SERVER_URL
    {
		get {
            return serverUrl;
        }
    }

	public static GameState Instance {
		get {
			// The constructor stores itself in instance, so the new object needs no assignment
			// here; later calls return that same object.
			if (instance == null) {
				new GameState ();
			}
			return instance;
		}
	}

    public string MoreActivities {
        get { return moreActivities; }
        set { moreActivities = value; }
    }
    #endregion

	/// <summary>
	/// Starts as an empty list rather than null; the ListCards setter can replace it with any list,
	/// null included.
	/// </summary>
	private List<Card> listCards = new List<Card>();
	
	public GameState () {
		// A second construction logs an error and returns before touching instance, so the first
		// object stays the shared one and the second keeps a null deviceSuffix.
		if (instance != null) {
			Debug.LogError("Cannot have two instances of singleton. Self destruction in 3...");
			return;
		}
		
		// Computed once, before the object becomes visible through Instance.
		deviceSuffix = obtainDeviceSuffix();
		instance = this;	// Set singleton instance
		Debug.Log ("Init GAMESTATE*********");
	}
	
	private string activeUserName;
	public string ActiveUserName {
		get { return activeUserName; }
		set { activeUserName = value; }
	}

	private string activeUserPhoto;
	public string ActiveUserPhoto {
		get { return activeUserPhoto; }
		set { activeUserPhoto = value; }
	}
	
	private int activeUserAge;
	public int ActiveUserAge {
		get { return activeUserAge; }
		set { activeUserAge = value; }
	}
	
	private UserInfo currentUser;
	/// <summary>
	/// Replaced by DBManager.setActiveUser with the profile read for the newly selected id.
	/// </summary>
	public UserInfo CurrentUser {
		get { return currentUser; }
		set { currentUser = value; }
	}

	private int activeUserID;
	/// <summary>
	/// Defaults to 0, the same id GetActiveUserFromBD returns for an empty ActiveUser table;
	/// DBManager filters scores by it and uses it in SaveUserInfo and SaveActiveUserBD.
	/// </summary>
	public int ActiveUserID {
		get { return activeUserID; }
		set { activeUserID = value; }
	}
	
	private bool nextCard;
	public bool NextCard {
		get { return nextCard; }
		set {nextCard = value;}
	}
	
	private string activeUserLanguaje;
	/// <summary>
	/// Written to the LanguajeUser table by DBManager.SaveActiveLanguajeBD; null until set.
	/// </summary>
	public string ActiveUserLanguaje {
		get{return activeUserLanguaje;}
		set{activeUserLanguaje = value;}
	}

	private string activeUserUnit;
	public string ActiveUserUnit {
		get{return activeUserUnit;}
		set{activeUserUnit = value;}
	}


	public List<Card> ListCards {
		get {return listCards;}
		set {listCards = value;}
	}

	private Card currentCard;
	public Card CurrenCard	 {
		get {return currentCard;}
		set {currentCard = value;}
	}

	private Notebook currentNotebook;
	public Notebook CurrenNotebook	 {
		get {return currentNotebook;}
		set {currentNotebook = value;}
	}
	
	private int activeUserLesson;
	public int ActiveUserLesson {
		get { return activeUserLesson; }
		set {activeUserLesson = value;}
	}
	
	private string currentSongSelected;
	public string CurrentSongSelected {
		get { return currentSongSelected; }
		set { currentSongSelected = value; }
	}
	
	private string currentVideoSelected;
	public string CurrentVideoSelected {
		get { return currentVideoSelected; }
		set { currentVideoSelected = value; }
	}
	
	private string currentNotebookCode; 
	public string CurrentNotebookCode {
		get { return currentNotebookCode; }
		set { currentNotebookCode = value; }
	}
	
	private string currentSheetCode; 
	public string CurrentSheetCode {
		get { return currentSheetCode; }
		set { currentSheetCode = value; }
	}
	
	
	private bool showHelp;
	public bool ShowHelp {
		get { return showHelp; }
		set { showHelp = value; }
	}
	

	private bool showMedal;	
	public bool ShowMedal {
		get { return showMedal; }
		set { showMedal = value; }
	}
	
	private bool showStars;	
	public bool ShowStars {
		get { return showStars; }
		set { showStars = value; }
	}
	
	private bool showingLevelSelector;	
	public bool ShowingLevelSelector {
		get { return showingLevelSelector; }
		set { showingLevelSelector = value; }
	}

	// Device type and enviroment

	private string tokenDevice;
	public string TokenDevice {
		get { return tokenDevice; }
		set { tokenDevice = value; }
	}
	
	private string deviceSuffix;
	public string DeviceSuffix {
		get { return deviceSuffix; }
		set { deviceSuffix = value; }
	}
	
	private string obtainDeviceSuffix () {
		 
		// Returns the same suffix on every platform.
		return "_iOs";
	}


	private string language;		// To use the localization manager with GameState
	public string Language {
		get{ return language;}
		// This field and activeUserLanguaje are separate; setting one leaves the other unchanged.
		// PlayerPrefs.Save writes the key to disk right away.
		set{ 
			language = value;
			PlayerPrefs.SetString(UtilitiesViewers.kKeyAjustesLanguage, language);
			PlayerPrefs.Save();
		}
	}

	bool gamePaused = false;	// Turn on/off paused game
	/// <summary>
	/// A plain flag; nothing in this class reacts when it changes.
	/// </summary>
	public void setGamePaused (bool isPaused) {
		gamePaused = isPaused;
	}
	public bool getGamePaused () {
		return gamePaused;
	}


	bool gameOver = false;	// Turn on/off game over
	public void setGameOver (bool isOver) {
		gameOver = isOver;
	}
	public bool getGameOver () {
		return gameOver;
	}

	bool hideTextInfo;
	public bool HideTextInfo {
		get{return hideTextInfo;}
		set{hideTextInfo=value;}
	}

}
