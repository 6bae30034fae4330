/*
 * Runs the viewer scene for one activity card. It reads the card's plist and builds a hidden
 * container GameObject for each page except "General", filling it with sprite prefabs for each
 * element kind. It then shows the pages in order and watches for completion. loadCard takes the
 * card from GameState, numbers the pages from 1 while addPagesWithElements runs the per-kind
 * readers, and then branches on card.Type for extra setup. initCard clears the shared game flags
 * and shows list position 0. Every frame, Update consults GameState: on game over it opens the
 * success splash, and when the current page's success counter reaches its goal it either ends the
 * card or moves on after a delay.
 */
using System;
using SQLite4Unity3d;
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Clase encargada de controlar lo que aparece en el visor de ficha 
/// Esta debe estar creada en la escena del visor
/// </summary>
public class ViewerController : MonoBehaviour
{

    //Numero de paginas a mostar. 
    protected const int kPagesToShow = 0; // 0 muestra todas
    //tiempo de cada ronda
    protected const float kCounterInitTime = 60.0f;
    /// <summary>
    /// Exposed only through getCounterInitTime (60) and getCounterTimeToAddWhenSuccess (5); nothing
    /// in this class applies either value itself.
    /// </summary>
    protected const float kCounterTimeToAddWhenSuccess = 5.0f;
    // Contenedor de paginas.
    protected const string kPagesContainerName = "ContainerPages";

    #region PREFABS
    /// <summary>
    /// Scene object carrying CounterScript. The four counter helpers call it without a null check,
    /// while Update and showInfoBox test it for null first.
    /// </summary>
    public GameObject counterPrefab = null;
    /// <summary>
    /// Object carrying InfoBoxScript. showInfoBox activates it and fills in the title, the
    /// description and the narration URL for the active user language.
    /// </summary>
    public GameObject infoBoxPrefab = null;
    /// <summary>
    /// Object carrying PagesIndicatorScript. initCard activates it and adds one indicator per page
    /// only when the card has more than one page, and showNextPageDelayed advances it before each
    /// page change.
    /// </summary>
    public GameObject PagesIndicator = null;
    public GameObject controller;
    #endregion

    #region AUDIO SOURCES
    public AudioSource audioSourceSuccess;
    public AudioSource audioSourceFail;
    public AudioSource audioSourceBounce;
    /// <summary>
    /// The only source loadSoundType plays on. Each call replaces its clip, so a newly requested
    /// sound takes over from the one loaded before it.
    /// </summary>
    public AudioSource audioSourceMulti;
    #endregion

    #region VARIABLES
    //card principal que contiene la ficha a representar.
    protected Card card = null;
    //el plist utilizado en la lectura de la ficha
    private PList plist = null;
    //las paginas leidas del plist
    private Dictionary<object, object> pages = null;
    //contenedor de la pagina que se esta cargando
    private GameObject pageGO = null;
    //la coleccion de sprites para las imagenes del cuaderno d ela ficha abierta.
    protected tk2dSpriteCollectionData spriteCollectionData;
    //lista que contendrá los touchableIDs pulsados. Sólo se usa para trasladar esta info a la narration
    protected List<GameObject> listTouchedTouchablesPrefabs = new List<GameObject>();
    //lista para el caso de la búsqueda de palabras.
    protected List<string> listWordsSopa = new List<string>();
    //lista para la paginación de fichas
    protected List<Page> listPages = new List<Page>();
    //carga del prefab de pause
    protected GameObject pauseBoxPrefab = null;
    //muestra informacion de la ficha
    protected bool infoShow = false;
    //para mostrar el marcador de tiempo o rondas o lo que sea
    protected GameObject score = null;
    //propiedad que indica ficha en preparacion y muestra goal_button_resolve para activar la narracion
    protected bool narrationOnObjetivo = false;
    //propiedad de ficha con estatico objetivo que se activa con el boton goal
    protected bool HasObjetivoUnico = false;
    //propiedad com scroll
    protected bool HasScroll = false;
    //propiedad para saber si es el arrastre ordenado
    protected bool hasOrder = false;
    //propiedad para saber si es de paginacion
    protected bool hasPages = false;
    //splash de exito
    protected GameObject exitoSplashPrefab = null;
    //index de pagina actual
    protected int currentPageIndex = 1;
    //el número de estrellas consecutivas ganadas
    protected int stars = 1;
    //la página que se muestra en este momento
    public Page currentPage = null;
    //celda
    protected ElementCelda ElementCell = null;
    //numero maximo de palabras a mostrar
    protected int wordsToShowAhorcado = 0;
    //Flag para el dialogo de premio easy ficha
    protected bool successSplashShowing = false;
    //Flag que indica si ha terminado el cambio de pagina
    bool nextPageFinished = true;
    #endregion

    #region GETTER AND SETTER
    /// <summary>
    /// Card to open in viewer.
    /// </summary>
    public Card Card
    {
        get { return card; }
        // Setting this has no lasting effect on a load, because loadCard always overwrites card
        // with GameState.Instance.CurrenCard.
        set { card = value; }
    }
    #endregion

	#region INIT
	public tk2dTextMesh toolbarText;
	public GameObject toolbar;
    /// <summary>
    /// Que hacer al comenzar.
    /// </summary>
	void Start()
	{
        // Start only logs. Loading is done by initCard and initPages, and nothing in this class
        // calls them on its own, so the scene's setup must call them.
        Debug.Log("ENTRA  Start");
	}
	#endregion

    #region FICHAS

    /// <summary>
    /// Carga de pÃ¡ginas
    /// </summary>
    protected void initPages()
    {
        //Elegimos las pÃ¡ginas a cargar y las asignamos a la lista
        Debug.Log("ENTRA  initPages");
        // While kPagesToShow is 0, selectRandomPages returns at once and every page built by
        // addPagesWithElements is kept.
        selectRandomPages(kPagesToShow);
        // Replaces listPages with a new list holding the same Page objects in the same order.
        listPages = new List<Page>(listPages);
        // Needs at least one page. The first page in the list becomes current and is flagged as
        // showing.
        currentPage = listPages[0];
        currentPage.Showing = true;
    }

    /// <summary>
    /// Preparar la card.
    /// </summary>
    protected void initCard()
    {
        Debug.Log("ENTRA  initCard");
        // GameState is a shared singleton, so game-over and pause flags left by an earlier card
        // are cleared first; otherwise Update would head straight for the success splash.
        GameState.Instance.setGameOver(false);
        GameState.Instance.setGamePaused(false);
        // After loadCard, currentPageIndex is one past the last page number (3 pages leave it at
        // 4) and currentPage is the last page built. The next two lines reset both so showNextPage
        // starts from list position 0.
        loadCard();
        currentPageIndex = 0;
        currentPage = null;
        // With currentPage null, showNextPage takes its first-page branch, activates listPages[0]
        // and calls showElements.
        showNextPage();
		// A one-page card shows no indicator; a three-page card activates the indicator and adds
		// three marks.
		if(listPages.Count>1)
		{
			PagesIndicator.SetActive(true);
			PagesIndicator.GetComponent<PagesIndicatorScript>().addIndicators(listPages.Count);
		}
    }
    #endregion

    #region CHECK STATUS GAME

    /// <summary>
    /// Chequeo durante la ejecucion de la ficha.
    /// </summary>
    public virtual void Update()
    {

        //Check for gameOver.
        if (GameState.Instance.getGameOver())
        {
            // Game over is tested before pause, so the splash path runs even while paused. Update
            // calls showExitoSplashDelayed on every frame of game over and relies on that method's
            // own guard to build the splash only once.
            Debug.Log("Muestro Exito!!!");
            showExitoSplashDelayed();
            return;
        }
        
        //Si esta paused no se hace nada.
        if (GameState.Instance.getGamePaused())
        {
            // While paused, neither page nor card completion is evaluated, so any counter reached
            // in the meantime is acted on in the first unpaused frame.
            return;
        }

		//Si la pagina está completa, se pasa a la siguiente
		if(checkCompletedPage(currentPage))
		{
			//si la ficha está completa, se acaba el juego
			if(checkCompletedCard())
			{
				Debug.Log("Ficha Paginada Completada!!!");
				// Raising game over sends the next frame down the splash branch above. A running
				// time counter is paused so it stops at the finishing time.
				GameState.Instance.setGameOver(true);
				if (counterPrefab != null && counterPrefab.GetComponent<CounterScript>().IsTimeCounter)
				{
					counterPrefab.GetComponent<CounterScript>().pauseCounter();
				}
			}
            
            //Si hay paginación, se cambia de página
            else if (nextPageFinished) 
            {
                // The flag stays false through the 1.5 s wait until showNextPage sets it back.
                // Since the finished page still reads as complete on every frame until then, this
                // guard makes Update start only one page change.
                nextPageFinished = false;
				StartCoroutine(showNextPageDelayed());
				} 
		}
		
    }
    #endregion
    #region RONDAS

   
    /// <summary>
    /// Desactivar Checks
    /// </summary>
    public void hideAllChecks()
    {
        // FindObjectsOfType returns only active objects, so checks that are already hidden are not
        // visited again. The whole scene is scanned on each call.
        GameObject[] obj = UnityEngine.Object.FindObjectsOfType<GameObject>();

        foreach (GameObject go in obj)
        {
            // GameObject.ToString gives the object's name followed by " (UnityEngine.GameObject)",
            // so this matches objects named "CheckPrefab(Clone)", the name Unity gives an instance
            // of a prefab called CheckPrefab.
            if (go.ToString().Equals("CheckPrefab(Clone) (UnityEngine.GameObject)"))
            {
                go.SetActive(false);
            }
        }
    }

    #endregion
    #region PAGINATION
	/// <summary>
	/// Cambiar página después de un tiempo
	/// </summary>
	/// <returns>The after delay.</returns>
    public IEnumerator showNextPageDelayed()
    {
        // The finished page stays visible for 1.5 seconds before being replaced.
        yield return new WaitForSeconds(1.5f);
        // Only reached on cards with more than one page, because a one-page card is complete as
        // soon as its page is. PagesIndicator is therefore touched only after initCard has
        // activated it.
        PagesIndicator.GetComponent<PagesIndicatorScript>().enableNextIndicator(true);
        showNextPage();
    }

    /// <summary>
    /// Muestra la siguiente página
    /// </summary>
    public void showNextPage()
    {
        //Si no hay página mostrándose, se muestra la primera
        if(currentPage == null)
        {
            // First call after initCard: list position 0, with currentPageIndex already reset to 0
            // to match.
            currentPage = listPages[0];
        }
        //Si hay página mostrándose, se oculta y se pasa a la siguiente
        else
        {
            // Hiding the old page's container hides all of its children too. The index then moves
            // one list position forward; Update only calls this while the card is not complete, so
            // with three pages it goes 0, 1, 2 and stops there.
            currentPage.PageContainer.SetActive(false);
            currentPageIndex++;
            currentPage = listPages[currentPageIndex];
        }

        //Se muestran los elementos de la página
        currentPage.PageContainer.SetActive(true);
        // Virtual hook, empty here, that lays out the elements of the page that has just been
        // activated.
        showElements();
        // Re-arms the guard Update checks before starting another page change.
        nextPageFinished = true;
    }

	/// <summary>
	///  Chequear si la página actual ha acabado
	/// </summary>
	/// <returns><c>true</c>, if completed page was checked, <c>false</c> otherwise.</returns>
	/// <param name="page">Page.</param>
	protected bool checkCompletedPage(Page page)
	{
        // Reads the counters of currentPage. The counter must be above zero, so a page with no
        // goals never completes. With SuccessGoals 3 (three position prefabs), the page completes
        // when SuccessCounter is exactly 3, not 2 and not 4.
        return currentPage.SuccessCounter > 0 && currentPage.SuccessGoals == currentPage.SuccessCounter;
	}

	/// <summary>
    /// Comprueba si la ficha está completa, viendo si es la última página
    /// </summary>
    protected bool checkCompletedCard()
	{
		// NumPage is 1-based from loading, so the last page equals the page count. With 3 pages,
		// page 3 gives 3 >= 3 and ends the card, while page 2 gives 2 >= 3, false, so Update goes
		// on to showNextPageDelayed.
		return currentPage.NumPage >= listPages.Count;
	}
    #endregion
    #region SPLASH
    /// <summary>
    /// Abre el Splash de Premio con un Delay
    /// </summary>
    protected void showExitoSplashDelayed()
    {
        Debug.Log("showExitoSplash");
         // A Unity object converts to false when null or destroyed. Once the splash exists, the
         // repeated calls from Update return here, so only one splash is built per card.
         if (exitoSplashPrefab)
        {
            return;
        }
        // Readable and writable by other scripts through the SuccessSplashShowing property.
        successSplashShowing = true;
        // Loaded from Resources at Prefabs/Viewer/ExitoSplashPrefab and kept inactive.
        // ExitoScript.showExito then runs as a coroutine with a reference back to this controller.
        exitoSplashPrefab = Instantiate(Resources.Load("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject))) as GameObject;
        exitoSplashPrefab.SetActive(false);
        exitoSplashPrefab.GetComponent<ExitoScript>().ViewerController = this;
        StartCoroutine(exitoSplashPrefab.GetComponent<ExitoScript>().showExito());
        // One second later, stops the sound of every static on the current page; see
        // stopAllStaticsAudios.
        StartCoroutine(stopAllStaticsAudios());
    }

    /// <summary>
    /// Caso particular Anular
    /// </summary>
    virtual protected void showExitoSplash()
    {
        // Virtual hook. In this class it only logs and returns, whether or not a splash already
        // exists.
        Debug.Log("showExitoSplash");
        if (exitoSplashPrefab)
        {
            return;
        }
    }

    /// <summary>
    /// Retardo en mostrar el splash de Premio.
    /// </summary>
    /// <param name="stars">numero de stars a mostrar</param>
    /// <param name="delay">Tiempo de retardo</param>
    /// <returns></returns>
    virtual protected IEnumerator showExitoSplashWithStarsAndDelay(int stars, float delay)
    {
        //Si hay un prefab de exito, no se hace nada
        if (exitoSplashPrefab)
        {
            // A splash that already exists ends the coroutine before any waiting.
            yield break;
        }
        
        // The flag goes up at once, before the delay, so SuccessSplashShowing reads true while the
        // splash is still pending.
        successSplashShowing = true;
        yield return new WaitForSeconds(delay);
        // After the delay, the splash is instantiated in the state it was loaded in. The next line
        // makes its backgroundLayer tk2dUIItem send its messages to this GameObject, where the
        // public click callbacks below can receive them.
        exitoSplashPrefab = Instantiate(Resources.Load("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject))) as GameObject;
        ((exitoSplashPrefab.transform.FindChild("backgroundLayer")).gameObject.GetComponent<tk2dUIItem>()).sendMessageTarget = gameObject;
        exitoSplashPrefab.GetComponent<ExitoScript>().ViewerController = this;
        StartCoroutine(exitoSplashPrefab.GetComponent<ExitoScript>().showExito());

        StartCoroutine(stopAllStaticsAudios());
        // If nothing has closed the splash by then, the parameterless clickExitoSplash runs five
        // seconds later, pausing the game and returning to the main view.
        yield return new WaitForSeconds(5.0f);
        clickExitoSplash();
    }
    #endregion
    #region INFOBOX

    /// <summary>
    /// Shows the information box.
    /// </summary>
    protected void showInfoBox()
    {
        // An open box is left alone when text info is shown. With HideTextInfo set, the method
        // carries on even if the box is already active.
        if (infoBoxPrefab.activeInHierarchy && !GameState.Instance.HideTextInfo)
        {
            return;
        }
        //Check if counter prefab exists in case it has one.
        if (counterPrefab != null)
        {
            // The round or time counter is frozen while the info box is up.
            pauseCounter();
        }
        infoBoxPrefab.SetActive(true);
        //Set title and description.
        infoBoxPrefab.GetComponent<InfoBoxScript>().setTitle(getCardTitle());
        infoBoxPrefab.GetComponent<InfoBoxScript>().setDescription(getCardDescription());
        // The narration URL comes from getCardTitleNarration and is an empty string when the
        // active language has no narration entry.
        StartCoroutine(infoBoxPrefab.GetComponent<InfoBoxScript>().setTitleNarration(getCardTitleNarration()));
        
        // With HideTextInfo set, the game is not paused. The first such call also calls
        // deactiveInfoBox and clears firstTimeInfo, so that happens once per controller.
        if (GameState.Instance.HideTextInfo)
        {
            if (firstTimeInfo)
            {
                infoBoxPrefab.GetComponent<InfoBoxScript>().deactiveInfoBox();
                firstTimeInfo = false;
            }
        }
        else
        {
            // Otherwise the game pauses, which stops Update's completion checks until something
            // unpauses it.
            GameState.Instance.setGamePaused(true);
        }
        // show() runs as a coroutine, so InfoBoxScript's display work goes on over later frames
        // after this method returns.
        StartCoroutine(infoBoxPrefab.GetComponent<InfoBoxScript>().show());
    }

    /// <summary>
    /// Hides the information box.
    /// </summary>
    protected void hideInfoBox()
    {
        // Only starts the hide coroutine and records infoShow. It neither unpauses the game nor
        // resumes the counter.
        StartCoroutine(infoBoxPrefab.GetComponent<InfoBoxScript>().hide());
        infoShow = true;
    }
    /// <summary>
    /// Stays true until the first showInfoBox call made while HideTextInfo is set.
    /// </summary>
    public bool firstTimeInfo = true;
    /// <summary>
    /// Gets the card title.
    /// </summary>
    /// <returns>The card title.</returns>
    private string getCardTitle()
    {
        if (card == null)
        {
            // Without a card, an error line is logged and the title is empty.
            Debug.Log("***ESTO ES UN ERROR *** No se encuentra la card para extraer el titulo del infobox.");
            return string.Empty;
        }
        Dictionary<object, object> titles = new Dictionary<object, object>();
        titles = card.Title;
        string langCode = GameState.Instance.ActiveUserLanguaje;
        // card.Title maps language codes to text. A language missing from the map gives an empty
        // title, with no fallback; for keys "es" and "en" and active language "fr", the result is
        // "".
        if (titles.ContainsKey(langCode))
            return titles[GameState.Instance.ActiveUserLanguaje].ToString();
        else
            return string.Empty;
    }

    /// <summary>
    /// Gets the card title narration.
    /// </summary>
    /// <returns>The card title narration.</returns>
    private string getCardTitleNarration()
    {
        if (card == null)
        {
            return string.Empty;
        }
        Dictionary<object, object> narrations = new Dictionary<object, object>();
        narrations = card.Narration;
        // A narration entry that is present but empty means the card has no title audio.
        if(narrations.ContainsKey(GameState.Instance.ActiveUserLanguaje) && narrations[GameState.Instance.ActiveUserLanguaje].ToString().Equals(string.Empty))
        {
            return string.Empty;
        }
        if (narrations.ContainsKey(GameState.Instance.ActiveUserLanguaje))
        {
            // Builds a file URL under StreamingAssets/Resources/<notebook code>/<folder of
            // GameState's current card>/ and turns spaces into %20. The folder comes from
            // GameState.Instance.CurrenCard, not from this.card.
            string audioPath = ("file://" + Application.streamingAssetsPath + "/Resources/" + GameState.Instance.CurrentNotebookCode + "/" + GameState.Instance.CurrenCard.FolderName + "/" + narrations[GameState.Instance.ActiveUserLanguaje].ToString()).Replace(" ", "%20");
            // The last four characters decide the extension. "voz 1.mp3" becomes
            // ".../voz%201.ogg", "intro" becomes "intro.ogg", and a name already ending in ".ogg"
            // is kept. The Replace call swaps every ".mp3" in the whole URL, not only the final
            // one.
            string ext = audioPath.Substring(audioPath.Length - 4, 4);
            if (ext.Equals(".mp3"))
            {
                audioPath = audioPath.Replace(".mp3", ".ogg");
            }
            else if(!ext.Equals(".ogg"))
            {
                audioPath = audioPath + ".ogg";
            }
            return audioPath;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Gets the card description.
    /// </summary>
    /// <returns>The card description.</returns>
    private string getCardDescription()
    {
		if (card == null)
		{
			return string.Empty;
		}
		Dictionary<object, object> descriptions = new Dictionary<object, object>();
		descriptions = card.Description;
		// Same per-language lookup as the title: a missing language, or a missing card, gives an
		// empty description.
		if (descriptions.ContainsKey(GameState.Instance.ActiveUserLanguaje))
		{
			return descriptions[GameState.Instance.ActiveUserLanguaje].ToString();
		}
		else
		{
			return string.Empty;
		}
    }
    
    #endregion
    #region COUNTER

    /// <summary>
    /// inits the counter.
    /// </summary>
    /// <param name="counter">el tiempo or numero de rondas.</param>
    /// <param name="isTimer">si es in timer o null.</param>
    protected void initCounter(float counter, bool isTimer, bool startNow)
    {
        // All four counter helpers forward to CounterScript on counterPrefab and expect that
        // object to be assigned.
        counterPrefab.GetComponent<CounterScript>().initCounter(counter, isTimer, startNow);
    }

    /// <summary>
    /// Pauses the counter.
    /// </summary>
    protected void pauseCounter()
    {
        counterPrefab.GetComponent<CounterScript>().pauseCounter();
    }

    /// <summary>
    /// Resumes the counter.
    /// </summary>
    protected void resumeCounter()
    {
        counterPrefab.GetComponent<CounterScript>().resumeCounter();
    }

    /// <summary>
    /// Starts the counter.
    /// </summary>
    protected void startCounter()
    {
        counterPrefab.GetComponent<CounterScript>().startCounter();
    }

	public void createAtlas ()
	{
        // Loads the card's tk2d sprite collection from <notebook code>/<card folder>/atlas. Every
        // element reader passes it to SetSprite, so it must run after card is set and before
        // addPagesWithElements.
        spriteCollectionData = UtilitiesViewers.getAtlasFromPersistentPathFichas(GameState.Instance.CurrentNotebookCode + "/"
           + card.FolderName + "/" + "atlas");
	}

    #endregion
    #region LOAD CARD

    /// <summary>
    /// Load the card from a plist.
    /// </summary>
    public void loadCard()
    {
        // The card to show always comes from GameState, whatever was set through the Card
        // property.
        card = GameState.Instance.CurrenCard;

        Debug.Log("Se ha cargado la ficha: " + card.FolderName + ", card.Type: " + card.Type);

        // Page numbering starts at 1: addPagesWithElements stamps each page with this value and
        // then increments it.
        currentPageIndex = 1;
        // Order matters: first the plist, then its Pages dictionary, then the atlas, and only then
        // the pages, whose readers need both the atlas and each page's container.
        plist = readPlist();
        pages = readPages(plist);
        createAtlas();
        addPagesWithElements();

        // Type strings are compared exactly, including letter case. A type that matches no branch
        // keeps only the generic pages built above.
        if (card.Type.Equals("Arrastre"))
        {
            hasPages = true;
            
            // Ordered and free drag cards return here, before loadCardArrastre.
            if (card.HasOrder) return;
            
            if (card.isFree)
            {
                return;
            }
            loadCardArrastre();
        }
        else if (card.Type.Equals("Arrastre"))
        {
            hasPages = true;
            if (card.IsSeleccionObjetivos)
            {
            }
        }
        else if (card.Type.Equals("Seleccion"))
        {
            hasPages = true;
            loadCardSeleccionObjetivos();
        }

        else if (card.Type.Equals("Memory"))
        {
            hasPages = true;
            // Memory boards get exactly one cell per page. The cells are made before
            // loadCardMemory so each touchable can be linked to its page's cell.
            card.NumCells = 1;
            createCellPrefabsMemory();
            loadCardMemory();
        }

        else if (card.Type.Equals("Laberinto"))
        {
            loadCardLaberinto();
        }
        else if (card.Type.Equals("SelectPaint"))
        {
            loadCardSelectPaint();
        }
        else if (card.Type.Equals("MemoryObjective"))
        {
            // Same one-cell setup as Memory, without setting hasPages.
            card.NumCells = 1;
            createCellPrefabsMemory();
            loadCardMemory();
        }
        else if (card.Type.Equals("Wordsearch"))
        {
            Debug.Log("Cargo la escena de Wordsearch...");
            // loadCardWordsearch sets NumCells to rows times columns, which
            // createCellPrefabsWordsearch then reads; 8 rows and 10 columns give 80 cells on every
            // page.
            hasPages = true;
            loadCardWordsearch();
            createCellPrefabsWordsearch();
        }
        else if (card.Type.Equals("Crucigrama"))
        {
            // The crossword reuses the wordsearch cell builder with whatever NumCells the card
            // already holds.
            loadCardCrucigrama();
            createCellPrefabsWordsearch();
        }
        else if (card.Type.Equals("Difference"))
        {
            hasPages = true;
        }
        else if (card.Type.Equals("Pintar"))
        {
            loadCardPintar();
        }
        else if (card.Type.Equals("Count"))
        {
            loadCardContar();
        }
        else if (card.Type.Equals("Ahorcado"))
        {
            Debug.Log("Es de ahorcado");
            loadCardAhorcado();
        }
        // A separate if after the else-if chain. "Puzzle" matches none of the strings above, so it
        // behaves as one more branch.
        if (card.Type.Equals("Puzzle"))
        {
            hasPages = true;
            loadCardArrastre();
        }
    }

    /// <summary>
    /// Creates the cells for the memory
    /// </summary>
    private void createCellPrefabsMemory()
    {

        // Each page's cell list is emptied and refilled with NumCells copies of the shared
        // ElementCell template.
        foreach (Page page in listPages)
        {
            page.ListCellsPrefabs.Clear();
            GameObject celda;
            // i only counts; with NumCells forced to 1, each page receives a single cell.
            for (int i = 1; i <= card.NumCells; i++)
            {
                // Loaded from Resources at Prefabs/Viewer/CeldaMemoryPrefab.
                celda = Instantiate(Resources.Load("Prefabs/Viewer/CeldaMemoryPrefab", typeof(GameObject))) as GameObject;
                tk2dSprite sprite = (celda.transform.Find("sprBackgroundUnSelected")).GetComponent<tk2dSprite>();
                // ElementCell holds the template that getCellElements read from the last page
                // carrying CellElements, so every page's cell gets that same image and data. An
                // empty image name only logs and leaves the prefab's own sprite.
                if (ElementCell.ImageName.Length > 0)
                {
                    sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(
                           ElementCell.ImageName));
                    sprite.SortingOrder = 2;
                }
                else
                {
                    Debug.Log("FALTA IMAGEN -> : " + ElementCell.ImageSustitucionName);
                }
                // The collider takes the sprite's bounds so the touch area matches the drawn
                // image.
                celda.GetComponent<BoxCollider>().size = new Vector3(
                    sprite.GetBounds().size.x,
                    sprite.GetBounds().size.y,
                    sprite.GetBounds().size.z);
                // A new ElementCeldaSopa per cell keeps cells from sharing one data object.
                // HasSolutionLetter starts false.
                ElementCeldaSopa aux = new ElementCeldaSopa();
                aux.HasSolutionLetter = false;
                aux.ContainterId = ElementCell.ContainterId;
                aux.ImageName = ElementCell.ImageName;
                aux.Result = ElementCell.Result;
                aux.PosInitialX = ElementCell.PosInitialX;
                aux.PosInitialY = ElementCell.PosInitialY;
                aux.PosInitialZ = ElementCell.PosInitialZ;
                celda.GetComponent<CeldaMemoryScript>().ElementCeldaSopa = aux;
                celda.transform.parent = this.pageGO.transform;
                // Memory cells start hidden.
                celda.SetActive(false);

                //Se añade la celda a la lista de cada página
                page.ListCellsPrefabs.Add(celda);
            }
        }
    }

    /// <summary>
    /// Creates the cells for the sopa.
    /// </summary>
    private void createCellPrefabsWordsearch()
    {
        foreach (Page page in listPages)
        {
            page.ListCellsPrefabs.Clear();
            GameObject celda;
            // NumCells copies for each page, for example 36 for a 6 by 6 grid.
            for (int i = 1; i <= card.NumCells; i++)
            {
                celda = Instantiate(Resources.Load("Prefabs/Viewer/CeldaSopaPrefab", typeof(GameObject))) as GameObject;
                
                // The unselected face uses imageName and the selected face uses imagenSustitucion.
                // Either may be empty, which only logs a message and keeps the prefab's sprite for
                // that face.
                tk2dSprite sprite = (celda.transform.Find("sprBackgroundUnSelected")).GetComponent<tk2dSprite>();
                if (ElementCell.ImageName.Length > 0)
                {
                    sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(
                       ElementCell.ImageName));
                    sprite.SortingOrder = 2;
                }
                else
                {
                    Debug.Log("FALTA IMAGEN -> : " + ElementCell.ImageSustitucionName);
                }
                tk2dSprite spriteSustituto = (celda.transform.Find("sprBackgroundSelected")).GetComponent<tk2dSprite>();
                if (ElementCell.ImageSustitucionName.Length > 0)
                {
                    spriteSustituto.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(
                           ElementCell.ImageSustitucionName));
                    spriteSustituto.SortingOrder = 2;
                }
                else
                {
                    Debug.Log("FALTA IMAGEN DE SUSTITUCION -> : " + ElementCell.ImageSustitucionName);
                }
                // Sized from the unselected face's bounds, which define the cell's touch area.
                celda.GetComponent<BoxCollider>().size = new Vector3(
                    sprite.GetBounds().size.x,
                    sprite.GetBounds().size.y,
                    sprite.GetBounds().size.z);
                ElementCeldaSopa aux = new ElementCeldaSopa();
                aux.HasSolutionLetter = false;
                aux.ContainterId = ElementCell.ContainterId;
                aux.ImageName = ElementCell.ImageName;
                aux.Result = ElementCell.Result;
                aux.PosInitialX = ElementCell.PosInitialX;
                aux.PosInitialY = ElementCell.PosInitialY;
                aux.PosInitialZ = ElementCell.PosInitialZ;
                celda.GetComponent<CeldaSopaScript>().ElementCeldaSopa = aux;
	            // Unlike memory cells, these go under each page's own container and stay active,
	            // so they appear and disappear with their page.
	            celda.transform.parent = page.PageContainer.transform;
	            celda.SetActive(true);
                
                //Se añade la celda a la lista de cada página
	            page.ListCellsPrefabs.Add(celda);
            }
        }
    }

    /// <summary>
    /// Recorremos los elementos tipo celda para la sopa.
    /// </summary>
    /// <param name="pageDic">pagina</param>
    private List<GameObject> getCellElements(Dictionary<object, object> pageDic)
    {
        // Only the first CellElements entry is read, into the shared ElementCell template. The
        // page's cell list is returned unchanged; cells are created later by the type-specific
        // builders.
        if (pageDic.ContainsKey("CellElements"))
        {
            List<object> cells = (List<object>)pageDic["CellElements"];
            if (cells.Count < 1)
            {
                return currentPage.ListCellsPrefabs;
            }
            // Entries here are cast to PList, while the other readers cast their entries to
            // Dictionary<object, object>.
            PList dicItemCell = (PList)cells.First();
            this.ElementCell = new ElementCelda();
            if (dicItemCell.ContainsKey("containerId"))
            {
                this.ElementCell.ContainterId = (string)dicItemCell["containerId"];
            }
            if (dicItemCell.ContainsKey("imageName"))
            {
                this.ElementCell.ImageName = (string)dicItemCell["imageName"];
            }
            if (dicItemCell.ContainsKey("imagenSustitucion"))
            {
                this.ElementCell.ImageSustitucionName = (string)dicItemCell["imagenSustitucion"];
            }
            if (dicItemCell.ContainsKey("initialX"))
            {
                // Commas become dots before parsing with the invariant culture, so "12,5" and
                // "12.5" both read as 12.5 on any device locale.
                this.ElementCell.PosInitialX = float.Parse(dicItemCell["initialX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
            }
            if (dicItemCell.ContainsKey("initialY"))
            {
                this.ElementCell.PosInitialY = float.Parse(dicItemCell["initialY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
            }
            if (dicItemCell.ContainsKey("initialZ"))
            {
                // initialZ is stored as read here, while the other element readers negate it.
                this.ElementCell.PosInitialZ = int.Parse(dicItemCell["initialZ"].ToString());
            }
        }
        return currentPage.ListCellsPrefabs;
    }

    /// <summary>
    /// Recorremos los elementos tipo matrix cell para la sopa.
    /// </summary>
    /// <param name="pageDic">pagina</param>
    private List<GameObject> getMatrixCellElements(Dictionary<object, object> pageDic)
    {
        if (pageDic.ContainsKey("matrix"))
        {
            // Each entry becomes one MatrixCellPrefab under the current page container.
            List<object> matrixCells = (List<object>)pageDic["matrix"];
            if (matrixCells.Count < 1)
            {
                return currentPage.ListMatrixCellPrefabs;
            }
            for (int i = 0; i < matrixCells.Count; i++)
            {
                PList dicItemMatrixCell = (PList)matrixCells[i];
                ElementMatrixCell aux = new ElementMatrixCell();

                if (dicItemMatrixCell.ContainsKey("posX"))
                {
                    aux.PosX = float.Parse(dicItemMatrixCell["posX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dicItemMatrixCell.ContainsKey("posY"))
                {
                    aux.PosY = float.Parse(dicItemMatrixCell["posY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dicItemMatrixCell.ContainsKey("tapped"))
                {
                    // bool.Parse accepts "true" or "false" in any letter case and throws on
                    // anything else, so a flag written as "1" stops the load.
                    aux.Tapped = bool.Parse(dicItemMatrixCell["tapped"].ToString());
                }
                if (dicItemMatrixCell.ContainsKey("isStart"))
                {
                    aux.IsStart = bool.Parse(dicItemMatrixCell["isStart"].ToString());
                }
                if (dicItemMatrixCell.ContainsKey("isEnd"))
                {
                    aux.IsEnd = bool.Parse(dicItemMatrixCell["isEnd"].ToString());
                }

                GameObject matrixCell = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/MatrixCellPrefab", typeof(GameObject)));
                // MatrixCellScript receives its own GameObject, the parsed data and the card.
                matrixCell.GetComponent<MatrixCellScript>().Prefab = matrixCell;
                matrixCell.GetComponent<MatrixCellScript>().MatrixCell = aux;
                matrixCell.GetComponent<MatrixCellScript>().Card = card;
                matrixCell.transform.parent = this.pageGO.transform;
                // Matrix cells start hidden, while their page container is also hidden.
                matrixCell.SetActive(false);

                currentPage.ListMatrixCellPrefabs.Add(matrixCell);
            }
        }
        return currentPage.ListMatrixCellPrefabs;
    }

    /// <summary>
    /// Recorremos los elementos tipo objetivo.
    /// </summary>
    /// <param name="pageDic">pagina</param>
    private List<GameObject> getObjectives(Dictionary<object, object> pageDic)
    {
        if (pageDic.ContainsKey("ObjectiveElements"))
        {
            List<object> objectives = (List<object>)pageDic["ObjectiveElements"];
            if (objectives.Count < 1)
            {
                return currentPage.ListObjectivesPrefabs;
            }
            for (int i = 0; i < objectives.Count; i++)
            {
                Dictionary<object, object> dicItemObjective = (Dictionary<object, object>)objectives[i];
                ElementObjective aux = new ElementObjective();

                if (dicItemObjective.ContainsKey("touchableIds"))
                {
                    // Copies every id in touchableIds into the objective. A missing key only logs
                    // a warning and leaves the list empty.
                    List<object> touchablesIds = (List<object>)dicItemObjective["touchableIds"];
                    for (int j = 0; j < touchablesIds.Count; j++)
                    {
                        aux.ListTouchablesIds.Add((string)touchablesIds[j]);
                    }
                }
                else
                {
                    Debug.Log("*** ATENCION!!! NO SE ENCONTRARON TOUCHABLES PARA ESTE OBJETIVO. ESTO PUEDE SER UN ERROR ***");
                }

                if (dicItemObjective.ContainsKey("imageName"))
                {
                    aux.ImageName = (string)dicItemObjective["imageName"];
                }
                if (dicItemObjective.ContainsKey("initialX"))
                {
                    aux.PosInitialX = float.Parse(dicItemObjective["initialX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dicItemObjective.ContainsKey("initialY"))
                {
                    aux.PosInitialY = float.Parse(dicItemObjective["initialY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dicItemObjective.ContainsKey("initialZ"))
                {
                    // Depth is negated on reading: an initialZ of 3 is stored as -3.
                    aux.PosInitialZ = int.Parse(dicItemObjective["initialZ"].ToString()) * -1;
                }
                if (dicItemObjective.ContainsKey("labelText"))
                {
                    Dictionary<object, object> dictLabel = new Dictionary<object, object>();
                    dictLabel = (Dictionary<object, object>)dicItemObjective["labelText"];
                    aux.Label = dictLabel;
                }
                if (dicItemObjective.ContainsKey("touchSound"))
                {
                    Dictionary<object, object> dictSound = new Dictionary<object, object>();
                    dictSound = (Dictionary<object, object>)dicItemObjective["touchSound"];
                    aux.DictSound = dictSound;
                }
                if (dicItemObjective.ContainsKey("labelAlign"))
                {
                    aux.LabelAlign = (string)dicItemObjective["labelAlign"];
                }
                if (dicItemObjective.ContainsKey("labelPosition"))
                {
                    aux.LabelPosition = (string)dicItemObjective["labelPosition"];
                }
                if (dicItemObjective.ContainsKey("autoSound"))
                {
                    Dictionary<object, object> dictSound = new Dictionary<object, object>();
                    dictSound = (Dictionary<object, object>)dicItemObjective["autoSound"];
                    aux.AutoSound = dictSound;
                }

                GameObject objective = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/ObjectivePrefab", typeof(GameObject)));
                tk2dSprite sprite = objective.GetComponent<tk2dSprite>();
                // The extension is dropped from the image name, since sprites in the collection
                // are looked up by bare name.
                sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(
                       aux.ImageName));
                (sprite.GetComponent<BoxCollider>()).size = new Vector3(
                    sprite.GetBounds().size.x,
                    sprite.GetBounds().size.y,
                    sprite.GetBounds().size.z);
                // Objectives keep full scale, unlike containers and draggables, which start at
                // zero.
                sprite.scale = new Vector2(1, 1);
                objective.GetComponent<ObjectiveScript>().Prefab = objective;
                objective.GetComponent<ObjectiveScript>().Objective = aux;
                objective.GetComponent<ObjectiveScript>().Card = card;
                objective.transform.parent = this.pageGO.transform;
                // Like matrix cells, objectives start hidden; positions, buttons, statics,
                // containers, draggables and touchables start active inside their hidden page
                // container.
                objective.SetActive(false);

                currentPage.ListObjectivesPrefabs.Add(objective);
            }
        }
        return currentPage.ListObjectivesPrefabs;
    }

    /// <summary>
    /// Recorremos los elementos tipo posición
    /// </summary>
    /// <param name="pageDic">página</param>
    private List<GameObject> getPositions(Dictionary<object, object> pageDic)
    {
        // Positions matter beyond display: addPagesWithElements uses their count as the page's
        // SuccessGoals, so each position is one goal.
        if (pageDic.ContainsKey("PositionElements"))
        {
            List<object> positions = (List<object>)pageDic["PositionElements"];
            if (positions.Count < 1)
            {
                return currentPage.ListPositionsPrefabs;
            }

            for (int i = 0; i < positions.Count; i++)
            {
                Dictionary<object, object> dictItemPosition = (Dictionary<object, object>)positions[i];
                ElementPosition aux = new ElementPosition();

                if (dictItemPosition.ContainsKey("imageName"))
                {
                    aux.ImageName = (string)dictItemPosition["imageName"];
                }
                if (dictItemPosition.ContainsKey("initialX"))
                {
                    aux.PosInitialX = float.Parse(dictItemPosition["initialX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemPosition.ContainsKey("initialY"))
                {
                    aux.PosInitialY = float.Parse(dictItemPosition["initialY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemPosition.ContainsKey("initialZ"))
                {
                    aux.PosInitialZ = int.Parse(dictItemPosition["initialZ"].ToString()) * -1;
                }

                // Loaded from Resources at Prefabs/Viewer/PositionPrefab and given the card so
                // PositionScript can reach it.
                GameObject position = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/PositionPrefab", typeof(GameObject)));
                tk2dSprite sprite = position.GetComponent<tk2dSprite>();
                sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(
                       aux.ImageName));
                (sprite.GetComponent<BoxCollider>()).size = new Vector3(
                    sprite.GetBounds().size.x,
                    sprite.GetBounds().size.y,
                    sprite.GetBounds().size.z);
                sprite.scale = new Vector2(1, 1);
                position.GetComponent<PositionScript>().Prefab = position;
                position.GetComponent<PositionScript>().Position = aux;
                position.GetComponent<PositionScript>().Card = card;
                position.transform.parent = this.pageGO.transform;
                position.SetActive(true);

                currentPage.ListPositionsPrefabs.Add(position);
            }
        }
        return currentPage.ListPositionsPrefabs;
    }

    /// <summary>
    /// Recorremos los elementos tipo botón para la ficha.
    /// </summary>
    /// <param name="pageDic">página</param>
    private List<GameObject> getButtons(Dictionary<object, object> pageDic)
    {
        if (pageDic.ContainsKey("ButtonElements"))
        {
            List<object> buttons = (List<object>)pageDic["ButtonElements"];
            if (buttons.Count < 1)
            {
                return currentPage.ListButtonsPrefabs;
            }
            for (int i = 0; i < buttons.Count; i++)
            {
                Dictionary<object, object> dictItemButton = (Dictionary<object, object>)buttons[i];
                ElementButton aux = new ElementButton();
                if (dictItemButton.ContainsKey("imageName"))
                {
                    aux.ImageName = (string)dictItemButton["imageName"];
                }
                if (dictItemButton.ContainsKey("replacementImage"))
                {
                    aux.ImageSustitucionName = (string)dictItemButton["replacementImage"];
                }
                if (dictItemButton.ContainsKey("initialX"))
                {
                    aux.PosInitialX = float.Parse(dictItemButton["initialX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemButton.ContainsKey("initialY"))
                {
                    aux.PosInitialY = float.Parse(dictItemButton["initialY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemButton.ContainsKey("initialZ"))
                {
                    aux.PosInitialZ = int.Parse(dictItemButton["initialZ"].ToString()) * -1;
                }
                if (dictItemButton.ContainsKey("touchSound"))
                {
                    Dictionary<object, object> dictSound = new Dictionary<object, object>();
                    dictSound = (Dictionary<object, object>)dictItemButton["touchSound"];
                    aux.DictSound = dictSound;
                }
                if (dictItemButton.ContainsKey("autoSound"))
                {
                    Dictionary<object, object> dictSound = new Dictionary<object, object>();
                    dictSound = (Dictionary<object, object>)dictItemButton["autoSound"];
                    aux.AutoSound = dictSound;
                }
                if (dictItemButton.ContainsKey("labelText"))
                {
                    Dictionary<object, object> dictLabel = new Dictionary<object, object>();
                    dictLabel = (Dictionary<object, object>)dictItemButton["labelText"];
                    aux.Label = dictLabel;
                }
                if (dictItemButton.ContainsKey("actionsButton"))
                {
                    List<object> dictActions = (List<object>)dictItemButton["actionsButton"];
                    // Only the first entry of actionsButton becomes the button's Action. An empty
                    // list leaves Action unset.
                    if (dictActions.Count > 0)
                    {
                        aux.Action = (string)dictActions[0];
                    }
                }
                if (dictItemButton.ContainsKey("txtActionValue"))
                {
                    // txtActionValue is stored as text, whatever type it has in the plist.
                    aux.ActionValue = dictItemButton["txtActionValue"].ToString();
                }

                GameObject button = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/ButtonPrefab", typeof(GameObject)));
                tk2dSprite sprite = button.GetComponent<tk2dSprite>();
                // Buttons get a sprite, but no collider resize or scale change here.
                sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(aux.ImageName));
                button.GetComponent<ButtonScript>().Prefab = button;
                button.GetComponent<ButtonScript>().Button = aux;
                button.GetComponent<ButtonScript>().Card = card;
                button.transform.parent = this.pageGO.transform;
                button.SetActive(true);

                currentPage.ListButtonsPrefabs.Add(button);
            }
        }
        return currentPage.ListButtonsPrefabs;
    }

    /// <summary>
    /// Recorremos los elementos tipo contenedor.
    /// </summary>
    /// <param name="pageDic">página</param>
    private List<GameObject> getContainers(Dictionary<object, object> pageDic)
    {
        // This reader indexes ContainerElements without checking for the key first, so every page
        // entry must carry that key, even as an empty list.
        List<object> containers = (List<object>)pageDic["ContainerElements"];
        
        if (containers.Count < 1)
        {
            return currentPage.ListContainersPrefabs;
        }
        for (int i = 0; i < containers.Count; i++)
        {
            Dictionary<object, object> dictItemContainer = (Dictionary<object, object>)containers[i];
            ElementContainer aux = new ElementContainer();
            if (dictItemContainer.ContainsKey("containerId"))
            {
                aux.Id = (string)dictItemContainer["containerId"];
            }
            if (dictItemContainer.ContainsKey("imageName"))
            {
                aux.ImageName = (string)dictItemContainer["imageName"];
            }
            if (dictItemContainer.ContainsKey("imagenSustitucion"))
            {
                aux.ImageSustitucionName = (string)dictItemContainer["imagenSustitucion"];
            }
            if (dictItemContainer.ContainsKey("initialX"))
            {
                aux.PosInitialX = float.Parse(dictItemContainer["initialX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
            }
            if (dictItemContainer.ContainsKey("initialY"))
            {
                aux.PosInitialY = float.Parse(dictItemContainer["initialY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
            }
            if (dictItemContainer.ContainsKey("initialZ"))
            {
                aux.PosInitialZ = int.Parse(dictItemContainer["initialZ"].ToString()) * -1;
            }
            if (dictItemContainer.ContainsKey("result"))
            {
                // result is parsed as a whole number with int.Parse.
                aux.Result = int.Parse(dictItemContainer["result"].ToString());
            }
            if (dictItemContainer.ContainsKey("imagenSustitucion"))
            {
                aux.ImageSustitucionName = (string)dictItemContainer["imagenSustitucion"];
            }

            GameObject container = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/ContainerPrefab", typeof(GameObject)));
            tk2dSprite sprite = container.GetComponent<tk2dSprite>();
            sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(aux.ImageName));
            container.GetComponent<ContainerScript>().sprImage = sprite;
            // The substitute sprite child is set only when a replacement image name exists;
            // otherwise ContainerScript receives null for it.
            if (aux.ImageSustitucionName.Length > 0)
            {
                tk2dSprite spriteSustituto = container.transform.Find("sprImageSustitucion").GetComponent<tk2dSprite>();
                spriteSustituto.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(aux.ImageSustitucionName));
                container.GetComponent<ContainerScript>().sprSusticionImage = spriteSustituto;
            }
            else
            {
                container.GetComponent<ContainerScript>().sprSusticionImage = null;
            }
            (sprite.GetComponent<BoxCollider>()).size = new Vector3(
                sprite.GetBounds().size.x,
                sprite.GetBounds().size.y,
                sprite.GetBounds().size.z);
            // The collider is sized from the sprite first, and only then is the sprite scale set
            // to zero, so the container starts with an invisible image.
            sprite.scale = new Vector2(0, 0);
            container.GetComponent<ContainerScript>().Prefab = container;
            container.GetComponent<ContainerScript>().Card = card;
            container.GetComponent<ContainerScript>().Container = aux;
            container.transform.parent = this.pageGO.transform;
            container.SetActive(true);

            currentPage.ListContainersPrefabs.Add(container);
        }
        return currentPage.ListContainersPrefabs;
    }

    /// <summary>
    /// Recorremos los elementos tipo estático.
    /// </summary>
    /// <param name="pageDic">página</param>
    private List<GameObject> getStatics(Dictionary<object, object> pageDic)
    {
        if (pageDic.ContainsKey("StaticElements"))
        {
            List<object> statics = (List<object>)pageDic["StaticElements"];
            if (statics.Count < 1)
            {
                return currentPage.ListStaticsPrefabs;
            }
            for (int i = 0; i < statics.Count; i++)
            {
                Dictionary<object, object> dictItemStatic = (Dictionary<object, object>)statics[i];
                ElementStatic aux = new ElementStatic();
                if (dictItemStatic.ContainsKey("imageName"))
                {
                    aux.ImageName = (string)dictItemStatic["imageName"];
                }
                if (dictItemStatic.ContainsKey("initialX"))
                {
                    aux.PosInitialX = float.Parse(dictItemStatic["initialX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemStatic.ContainsKey("initialY"))
                {
                    aux.PosInitialY = float.Parse(dictItemStatic["initialY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemStatic.ContainsKey("initialZ"))
                {
                    aux.PosInitialZ = int.Parse(dictItemStatic["initialZ"].ToString()) * -1;
                }
                if (dictItemStatic.ContainsKey("touchSound"))
                {
                    Dictionary<object, object> dictSound = new Dictionary<object, object>();
                    dictSound = (Dictionary<object, object>)dictItemStatic["touchSound"];
                    aux.DictSound = dictSound;
                }

                // Loaded from Resources at Prefabs/Viewer/StaticPrefab.
                GameObject staticElem = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/StaticPrefab", typeof(GameObject)));
                tk2dSprite sprite = staticElem.GetComponent<tk2dSprite>();
                sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(aux.ImageName));
                (sprite.GetComponent<BoxCollider>()).size = new Vector3(
                    sprite.GetBounds().size.x,
                    sprite.GetBounds().size.y,
                    sprite.GetBounds().size.z);
                staticElem.GetComponent<StaticScript>().Prefab = staticElem;
                staticElem.GetComponent<StaticScript>().Static = aux;
                staticElem.GetComponent<StaticScript>().Card = card;
                // Free and vocabulary cards read their statics through FreeStaticPrefabScript.
                if (staticElem.GetComponent<FreeStaticPrefabScript>() != null)
                {
                    staticElem.GetComponent<FreeStaticPrefabScript>().Prefab = staticElem;
                    staticElem.GetComponent<FreeStaticPrefabScript>().Static = aux;
                    staticElem.GetComponent<FreeStaticPrefabScript>().Card = card;
                }
                staticElem.transform.parent = this.pageGO.transform;
                // Statics are active at once, so they show as soon as their page container does.
                staticElem.SetActive(true);

                currentPage.ListStaticsPrefabs.Add(staticElem);
            }
        }
        return currentPage.ListStaticsPrefabs;
    }

    /// <summary>
    /// Recorremos los elementos drag.
    /// </summary>
    /// <param name="pageDic">página</param>
    private List<GameObject> getDraggables(Dictionary<object, object> pageDic)
    {
        if (pageDic.ContainsKey("DraggableElements"))
        {
            List<object> draggables = (List<object>)pageDic["DraggableElements"];
            if (draggables.Count < 1)
            {
                return currentPage.ListDraggablesPrefabs;
            }
            for (int i = 0; i < draggables.Count; i++)
            {
                Dictionary<object, object> dictItemDraggable = (Dictionary<object, object>)draggables[i];
                ElementDraggable aux = new ElementDraggable();
                if (dictItemDraggable.ContainsKey("containerIds"))
                {
                    // containerIds lists the ids of the containers this piece may be dropped on.
                    List<object> indexTargets = (List<object>)dictItemDraggable["containerIds"];
                    for (int j = 0; j < indexTargets.Count; j++)
                    {
                        aux.ListContainersIds.Add((string)indexTargets[j]);
                    }
                }
                if (dictItemDraggable.ContainsKey("failImageName"))
                {
                    aux.FailImageName = (string)dictItemDraggable["failImageName"];
                }
                if (dictItemDraggable.ContainsKey("succesImageName"))
                {
                    aux.SuccessImageName = (string)dictItemDraggable["succesImageName"];
                }
                // The final position uses the same parsing rules as the initial one: commas become
                // dots, and z is negated.
                if (dictItemDraggable.ContainsKey("finalX"))
                {
                    aux.PosFinalX = float.Parse(dictItemDraggable["finalX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemDraggable.ContainsKey("finalY"))
                {
                    aux.PosFinalY = float.Parse(dictItemDraggable["finalY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemDraggable.ContainsKey("finalZ"))
                {
                    aux.PosFinalZ = int.Parse(dictItemDraggable["finalZ"].ToString()) * -1;
                }
                if (dictItemDraggable.ContainsKey("initialX"))
                {
                    aux.PosInitialX = float.Parse(dictItemDraggable["initialX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemDraggable.ContainsKey("initialY"))
                {
                    aux.PosInitialY = float.Parse(dictItemDraggable["initialY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemDraggable.ContainsKey("initialZ"))
                {
                    aux.PosInitialZ = int.Parse(dictItemDraggable["initialZ"].ToString()) * -1;
                }
                if (dictItemDraggable.ContainsKey("imageName"))
                {
                    aux.ImageName = (string)dictItemDraggable["imageName"];
                }
                if (dictItemDraggable.ContainsKey("labelText"))
                {
                    Dictionary<object, object> dictLabel = new Dictionary<object, object>();
                    dictLabel = (Dictionary<object, object>)dictItemDraggable["labelText"];
                    aux.Label = dictLabel;
                }
                if (dictItemDraggable.ContainsKey("touchSound"))
                {
                    Dictionary<object, object> dictSound = new Dictionary<object, object>();
                    dictSound = (Dictionary<object, object>)dictItemDraggable["touchSound"];
                    aux.DictSound = dictSound;
                }
                if (dictItemDraggable.ContainsKey("labelAlign"))
                {
                    aux.LabelAlign = (string)dictItemDraggable["labelAlign"];
                }
                if (dictItemDraggable.ContainsKey("labelPosition"))
                {
                    aux.LabelPosition = (string)dictItemDraggable["labelPosition"];
                }
                // The places the piece may take in an ordered card; the first is its Order.
                if (dictItemDraggable.ContainsKey("order"))
                {
                    // For an order of [2, 5], ListOrder holds {2, 5} and Order is 2. The list
                    // needs at least one entry for the first one to be read.
                    List<object> orders = (List<object>)dictItemDraggable["order"];
                    for (int j = 0; j < orders.Count; j++)
                    {
                        aux.ListOrder.Add(int.Parse(orders[j].ToString()));
                    }
                    aux.Order = aux.ListOrder[0];
                }

                GameObject draggable = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/DraggablePrefab", typeof(GameObject)));
                tk2dSprite sprite = draggable.GetComponent<tk2dSprite>();
                sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(
                       aux.ImageName));
                (sprite.GetComponent<BoxCollider>()).size = new Vector3(
                    sprite.GetBounds().size.x,
                    sprite.GetBounds().size.y,
                    sprite.GetBounds().size.z);
                // Like containers, draggables start at zero scale after their collider has been
                // sized.
                sprite.scale = new Vector2(0, 0);
                // DraggableScript receives its GameObject and its data, but no card reference.
                draggable.GetComponent<DraggableScript>().Prefab = draggable;
                draggable.GetComponent<DraggableScript>().Draggable = aux;
                draggable.transform.parent = this.pageGO.transform;
                draggable.SetActive(true);

                currentPage.ListDraggablesPrefabs.Add(draggable);
            }
        }
        return currentPage.ListDraggablesPrefabs;
    }

    /// <summary>
    /// Recorremos lo elementos touchables.
    /// </summary>
    /// <param name="pageDic">página</param>
    private void getTouchables(Dictionary<object, object> pageDic)
    {
        // Unlike the other readers, this returns nothing; touchables go straight into
        // currentPage.ListTouchablesPrefabs.
        if (pageDic.ContainsKey("TouchableElements"))
        {
            List<object> touchables = (List<object>)pageDic["TouchableElements"];
            if (touchables.Count < 1)
            {
                return;
            }
            for (int i = 0; i < touchables.Count; i++)
            {
                Dictionary<object, object> dictItemTouchable = (Dictionary<object, object>)touchables[i];
                ElementTouchable aux = new ElementTouchable();
                if (dictItemTouchable.ContainsKey("imageName"))
                {
                    aux.ImageName = (string)dictItemTouchable["imageName"];
                }
                if (dictItemTouchable.ContainsKey("initialX"))
                {
                    aux.PosInitialX = float.Parse(dictItemTouchable["initialX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemTouchable.ContainsKey("initialY"))
                {
                    aux.PosInitialY = float.Parse(dictItemTouchable["initialY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemTouchable.ContainsKey("initialZ"))
                {
                    aux.PosInitialZ = int.Parse(dictItemTouchable["initialZ"].ToString()) * -1;
                }
                if (dictItemTouchable.ContainsKey("touchableId"))
                {
                    aux.Id = (string)dictItemTouchable["touchableId"];
                }
                if (dictItemTouchable.ContainsKey("succesImageName"))
                {
                    aux.SuccessImageName = (string)dictItemTouchable["succesImageName"];
                }
                if (dictItemTouchable.ContainsKey("touchSound"))
                {
                    Dictionary<object, object> dictSound = new Dictionary<object, object>();
                    dictSound = (Dictionary<object, object>)dictItemTouchable["touchSound"];
                    aux.DictSound = dictSound;
                }
                if (dictItemTouchable.ContainsKey("successSound"))
                {
                    Dictionary<object, object> dictSound = new Dictionary<object, object>();
                    dictSound = (Dictionary<object, object>)dictItemTouchable["successSound"];
                    aux.SuccessSound = dictSound;
                }
                // A touchable with no touchSound takes its successSound as its touch sound too.
                if (dictItemTouchable.ContainsKey("successSound") && !dictItemTouchable.ContainsKey("touchSound"))
                {
                    Dictionary<object, object> dictSound = new Dictionary<object, object>();
                    dictSound = (Dictionary<object, object>)dictItemTouchable["successSound"];
                    aux.DictSound = dictSound;
                }
                // solution is kept as the raw dictionary read from the plist.
                if (dictItemTouchable.ContainsKey("solution"))
                {
                    Dictionary<object, object> solution = new Dictionary<object, object>();
                    solution = (Dictionary<object, object>)dictItemTouchable["solution"];
                    aux.DictSolution = solution;
                }
                if (dictItemTouchable.ContainsKey("labelText"))
                {
                    Dictionary<object, object> dictLabel = new Dictionary<object, object>();
                    dictLabel = (Dictionary<object, object>)dictItemTouchable["labelText"];
                    aux.Label = dictLabel;
                }

                GameObject touchable = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/TouchablePrefab", typeof(GameObject)));
                tk2dSprite sprite = touchable.GetComponent<tk2dSprite>();
                sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(
                       aux.ImageName));
                (sprite.GetComponent<BoxCollider>()).size = new Vector3(
                    sprite.GetBounds().size.x,
                    sprite.GetBounds().size.y,
                    sprite.GetBounds().size.z);
                // Touchables keep full scale and start active.
                sprite.scale = new Vector2(1, 1);
                touchable.GetComponent<TouchableScript>().Prefab = touchable;
                touchable.GetComponent<TouchableScript>().Touchable = aux;
                touchable.GetComponent<TouchableScript>().Card = card;
                touchable.transform.parent = this.pageGO.transform;
                touchable.SetActive(true);

                currentPage.ListTouchablesPrefabs.Add(touchable);
            }
        }
    }

    #region GET CARD INFORMATION
    /// <summary>
    /// Read the card information.
    /// </summary>
    /// <returns>The plist.</returns>
    private PList readPlist()
    {
        // The plist sits inside the card folder and is named after it:
        // <FolderLocation>/<FolderName>.plist.
        var path = card.FolderLocation + "/" + card.FolderName + ".plist";
        PList plist = new PList();
        if (UtilitiesViewers.cuadernosInStreamingAssets())
        {
            plist = new PList(path);
        }
        else
        {
            plist = new PList(path);
        }
        return plist;
    }

    /// <summary>
    /// Obtiene las paginas del plist.
    /// </summary>
    /// <param name="plist">The plist</param>
    /// <returns>el diccionario de paginas</returns>
    private Dictionary<object, object> readPages(PList plist)
    {
        // The root must hold a Pages dictionary; the cast throws otherwise.
        return (Dictionary<object, object>)plist["Pages"];
    }

    /// <summary>
    /// Performs various loads for general card configuration.
    /// </summary>
    private void loadGeneralCard()
    {
    }
    #endregion

    /// <summary>
    /// Añade las páginas que tienen elementos a la lista de páginas
    /// </summary>
    private void addPagesWithElements()
    {
        //Cargamos los elementos de cada página aplicando el modelo
        foreach (KeyValuePair<object, object> item in pages)
        {
            //Seteamos el container y añadimos los prefabs de cada página
            Dictionary<object, object> dictItem = new Dictionary<object, object>();
            // Each page value must itself be a dictionary.
            dictItem = (Dictionary<object, object>)item.Value;
            if (dictItem.ContainsKey("numPage"))
            {
                // Entries without numPage are skipped, and the entry whose numPage is "General" is
                // not built as a page.
                string pageName = (string)dictItem["numPage"];
                if (!pageName.Equals("General"))
                {
                    currentPage = new Page();
                    //Container de página
                    pageGO = new GameObject();
                    // Pages are numbered in dictionary enumeration order, not by their numPage
                    // text: the third page built is named "Pagina3" and gets NumPage 3.
                    pageGO.name = "Pagina" +currentPageIndex.ToString();
                    //Lo añadimos al de las páginas, si existe
                    if (GameObject.Find(kPagesContainerName))
                    {
                        // Without an object named ContainerPages, page containers stay at the
                        // scene root.
                        pageGO.transform.parent = GameObject.Find(kPagesContainerName).transform;
                    }
                    currentPage.PageContainer = pageGO;

                    //Asignamos una lista vacía a cada tipo de elemento y, si existen elementos del tipo, añadimos sus prefabs a la lista de la página
                    currentPage.ListContainersPrefabs = new List<GameObject>();
                    // All nine lists must exist before the readers run, because each reader
                    // appends to currentPage, and the deactivate helpers walk every one of them.
                    currentPage.ListDraggablesPrefabs = new List<GameObject>();                        
                    currentPage.ListStaticsPrefabs = new List<GameObject>();
                    currentPage.ListCellsPrefabs = new List<GameObject>();
                    currentPage.ListTouchablesPrefabs = new List<GameObject>();
                    currentPage.ListPositionsPrefabs = new List<GameObject>();
                    currentPage.ListButtonsPrefabs = new List<GameObject>();
                    currentPage.ListObjectivesPrefabs = new List<GameObject>();
                    currentPage.ListMatrixCellPrefabs = new List<GameObject>();

                    //Asignamos página.
                    currentPage.NumPage = currentPageIndex;
                    currentPageIndex++;
                    //Cargamos las páginas
                    getContainers(dictItem);
                    getDraggables(dictItem);
                    getStatics(dictItem);
                    getCellElements(dictItem);
                    getTouchables(dictItem);
                    getPositions(dictItem);
                    getButtons(dictItem);
                    getObjectives(dictItem);
                    getMatrixCellElements(dictItem);
                    // SuccessGoals counts positions only. A page without positions has zero goals
                    // and never completes through checkCompletedPage.
                    currentPage.SuccessGoals = currentPage.ListPositionsPrefabs.Count;
                    
                    // Each page starts hidden; showNextPage activates its container when that
                    // page's turn comes.
                    currentPage.PageContainer.SetActive(false);
                    // listPages keeps load order, which is the order showNextPage steps through.
                    listPages.Add(currentPage);
                    
                }
            }
        }
    }

    /// <summary>
    /// Desactivar todos los elementos de todas las páginas
    /// </summary>
    protected void deactivateAllElements()
    {
        // Walks every page; each list is non-null for pages built by addPagesWithElements.
        foreach (Page page in listPages)
        {
            deactivateElementsInList(page.ListContainersPrefabs);
            deactivateElementsInList(page.ListDraggablesPrefabs);
            deactivateElementsInList(page.ListStaticsPrefabs);
            deactivateElementsInList(page.ListCellsPrefabs);
            deactivateElementsInList(page.ListTouchablesPrefabs);
            deactivateElementsInList(page.ListPositionsPrefabs);
            deactivateElementsInList(page.ListButtonsPrefabs);
            deactivateElementsInList(page.ListObjectivesPrefabs);
            deactivateElementsInList(page.ListMatrixCellPrefabs);
        }
    }

    /// <summary>
    /// Desactivar todos los elementos de una página
    /// </summary>
    protected void deactivateAllElementsInPage(Page page)
    {
        // Same nine lists as deactivateAllElements, for a single page.
        deactivateElementsInList(page.ListContainersPrefabs);
        deactivateElementsInList(page.ListDraggablesPrefabs);
        deactivateElementsInList(page.ListStaticsPrefabs);
        deactivateElementsInList(page.ListCellsPrefabs);
        deactivateElementsInList(page.ListTouchablesPrefabs);
        deactivateElementsInList(page.ListPositionsPrefabs);
        deactivateElementsInList(page.ListButtonsPrefabs);
        deactivateElementsInList(page.ListObjectivesPrefabs);
        deactivateElementsInList(page.ListMatrixCellPrefabs);
    }

    /// <summary>
    /// Desactivar todos los elementos de una lista
    /// </summary>
    /// <param name="list">Lista de elementos</param>
    protected void deactivateElementsInList(List<GameObject> list)
    {
        foreach (GameObject item in list)
        {
            // Objects are only deactivated: they stay in their lists and keep their parents.
            item.SetActive(false);
        }
    }

    /// <summary>
    /// Muestra los elementos de la página actual
    /// </summary>
    protected virtual void showElements()
    {
	}
    #endregion

    #region ARRASTRADAS:  MEMORY, LABERINTO, PUZZLE y MEMORY_LETRA E IMAGEN
    /// <summary>
    ///Uso asegurar los tipos de puzzle con drag and drop.
    /// </summary>
    public void loadCardArrastre()
    {
    }

    /// <summary>
    /// Load the puzzle card avoiding adding order.
    /// </summary>
    public void loadCardPuzzle()
    {
    }

    /// <summary>
    /// Ojo!!!   Memory
    /// </summary>
    public void loadCardMemory()
    {
        // Every touchable on a page is linked to the data of that page's first cell and then
        // hidden. A page without cells only logs a message.
        foreach (Page page in listPages)
        {
            foreach (GameObject touchable in page.ListTouchablesPrefabs)
            {
                if (page.ListCellsPrefabs.Count > 0){	
            		touchable.GetComponent<TouchableScript>().Touchable.Celda = page.ListCellsPrefabs[0].GetComponent<CeldaMemoryScript>().ElementCeldaSopa;
            		touchable.SetActive(false);
				}
                else
                {
                    Debug.Log("OJOCUIDAO no hay Celda para asignar al Tocable en");
                }
            }
        }
        // These root keys are unboxed with (int), so the plist must store them as integers; for
        // example 4 columns, 3 rows and 6 couples.
        if (plist.ContainsKey("txtMemColumns"))
        {
            card.NumColumnas = (int)plist["txtMemColumns"];
        }
        if (plist.ContainsKey("txtMemRows"))
        {
            card.NumFilas = (int)plist["txtMemRows"];
        }
        if (plist.ContainsKey("txtMemCouples"))
        {
            card.NumCouples = (int)plist["txtMemCouples"];
        }
    }

    /// <summary>
    /// Load the card for installation Viewer.
    /// </summary>
    private void loadCardLaberinto()
    {

    }
    #endregion

    #region SELECT PAINT

    /// <summary>
    /// Loads the data card select paint.
    /// </summary>
    private void loadCardSelectPaint()
    {
    }
    #endregion

    #region SOPA

    /// <summary>
    /// Loads the data card wordsearch.
    /// </summary>
    private void loadCardWordsearch()
    {
        // muestraTexto defaults to true when the key is absent.
        if (plist.ContainsKey("muestraTexto"))
        {
            card.MuestraTexto = (bool)plist["muestraTexto"];
        }
        else
        {
            card.MuestraTexto = true;
        }
        if (plist.ContainsKey("numColumnas"))
        {
            card.NumColumnas = (int)plist["numColumnas"];
        }
        if (plist.ContainsKey("numFilas"))
        {
            card.NumFilas = (int)plist["numFilas"];
        }
        if (plist.ContainsKey("increment"))
        {
            card.Increment = (int)plist["increment"];
        }
        if (plist.ContainsKey("txtWordsToResolve"))
        {
            card.NumWords = (int)plist["txtWordsToResolve"];
        }
        // Missing row or column keys leave the card's earlier values in the product; 8 rows and 10
        // columns give 80.
        card.NumCells = (card.NumFilas * card.NumColumnas);
    }
    #endregion

    #region AHORCADO
    /// <summary>
    /// Reads the plist again into a local variable that hides the field, takes numPalabras and the
    /// root StaticElements, and builds one hidden static for each entry into currentPage, which
    /// after loading is the last page built. Every key used here is read directly without a check,
    /// so each one must be present.
    /// </summary>
    private void loadCardAhorcado()
    {
        var path = card.FolderLocation + "/" + card.FolderName + ".plist";
        Debug.Log("path al plist: " + path);
        PList plist = new PList();
        if (UtilitiesViewers.cuadernosInStreamingAssets())
        {
            plist = new PList(path);
        }
        else
        {
            plist = new PList(path);
        }
        //Se obtiene el número de palabras a mostrar cuando se llegue al total de aciertos
        wordsToShowAhorcado = (int)plist["numPalabras"];
        Debug.Log("wordsToShowAhorcado: " + wordsToShowAhorcado);
        //Se leen los estáticos
        List<object> statics = (List<object>)plist["StaticElements"];
        Debug.Log("Numero de estaticos leidos del plist: " + statics.Count);
        for (int i = 0; i < statics.Count; i++)
        {
            Dictionary<object, object> dictItemStatic = (Dictionary<object, object>)statics[i];
            ElementStatic aux = new ElementStatic();
            aux.ImageName = (string)dictItemStatic["imageName"];
            aux.PosInitialX = float.Parse(dictItemStatic["initialX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
            aux.PosInitialY = float.Parse(dictItemStatic["initialY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
            // Depth is negated as in the per-page readers.
            aux.PosInitialZ = int.Parse(dictItemStatic["initialZ"].ToString()) * -1;
            Dictionary<object, object> solution = new Dictionary<object, object>();
            solution = (Dictionary<object, object>)dictItemStatic["solution"];
            aux.DictSolution = solution;
            //Load en sprite estatico
            GameObject staticElem = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/StaticPrefab", typeof(GameObject)));
            tk2dSprite sprite = staticElem.GetComponent<tk2dSprite>();
            sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(aux.ImageName));
            (sprite.GetComponent<BoxCollider>()).size = new Vector3(
                sprite.GetBounds().size.x,
                sprite.GetBounds().size.y,
                sprite.GetBounds().size.z);
            staticElem.GetComponent<StaticScript>().Prefab = staticElem;
            staticElem.GetComponent<StaticScript>().Card = card;
            staticElem.GetComponent<StaticScript>().Static = aux;
            //Lo ponemos invisible
            staticElem.SetActive(false);
            // The statics are stored but not parented under any page container.
            currentPage.ListStaticsPrefabs.Add(staticElem);
        }
    }
    #endregion

    #region CRUCIGRAMA

    /// <summary>
    /// Loads the data card crucigrama.
    /// </summary>
    private void loadCardCrucigrama()
    {
        // Same default as the wordsearch: text is shown unless muestraTexto says otherwise.
        if (plist.ContainsKey("muestraTexto"))
        {
            card.MuestraTexto = (bool)plist["muestraTexto"];
        }
        else
        {
            card.MuestraTexto = true;
        }
    }
    #endregion

    #region CONTAR
    /// <summary>
    /// Load the count game.
    /// </summary>
    public void loadCardContar()
    {
        Debug.Log("loadCardContar");
        // Rereads the card's plist. Here StaticElements comes from the plist root, and each key
        // inside an entry is optional.
        var path = card.FolderLocation + "/" + card.FolderName + ".plist";
        PList plist = new PList();
        if (UtilitiesViewers.cuadernosInStreamingAssets())
        {
            plist = new PList(path);
        }
        else
        {
            plist = new PList(path);
        }
        if (plist.ContainsKey("StaticElements"))
        {
            List<object> statics = (List<object>)plist["StaticElements"];
            for (int i = 0; i < statics.Count; i++)
            {
                Dictionary<object, object> dictItemStatic = (Dictionary<object, object>)statics[i];
                ElementStatic aux = new ElementStatic();
                if (dictItemStatic.ContainsKey("imageName"))
                {
                    aux.ImageName = (string)dictItemStatic["imageName"];
                }
                if (dictItemStatic.ContainsKey("initialX"))
                {
                    aux.PosInitialX = float.Parse(dictItemStatic["initialX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemStatic.ContainsKey("initialY"))
                {
                    aux.PosInitialY = float.Parse(dictItemStatic["initialY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                }
                if (dictItemStatic.ContainsKey("initialZ"))
                {
                    aux.PosInitialZ = int.Parse(dictItemStatic["initialZ"].ToString()) * -1;
                }
                if (dictItemStatic.ContainsKey("labelText"))
                {
                    Dictionary<object, object> dictLabel = new Dictionary<object, object>();
                    dictLabel = (Dictionary<object, object>)dictItemStatic["labelText"];
                    aux.Label = dictLabel;
                }
                if (dictItemStatic.ContainsKey("result"))
                {
                    // result is parsed as a whole number; resultPosition is kept as text.
                    aux.Result = int.Parse(dictItemStatic["result"].ToString());
                }
                if (dictItemStatic.ContainsKey("resultPosition"))
                {
                    aux.ResultPosition = (string)dictItemStatic["resultPosition"];
                }
                //Load staticSprite.
                GameObject staticElem = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/StaticPrefab", typeof(GameObject)));
                tk2dSprite sprite = staticElem.GetComponent<tk2dSprite>();
                sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(aux.ImageName));
                (sprite.GetComponent<BoxCollider>()).size = new Vector3(
                    sprite.GetBounds().size.x,
                    sprite.GetBounds().size.y,
                    sprite.GetBounds().size.z);
                staticElem.GetComponent<StaticScript>().Prefab = staticElem;
                staticElem.GetComponent<StaticScript>().Static = aux;
                // Parented under pageGO, which after loading is the last page container built. The
                // static keeps the active state it had in the prefab.
                staticElem.transform.parent = this.pageGO.transform;
                currentPage.ListStaticsPrefabs.Add(staticElem);
            }
        }
    }
    #endregion

    #region SELECCION OBJETIVOS
    /// <summary>
    /// Ficha seleccion de objetivos
    /// </summary>
    public void loadCardSeleccionObjetivos()
    {
    }
    #endregion

    #region SELECION ARRASTRE ORDENADO
    
    #endregion

    #region RAINBOW
    /// <summary>
    /// Reads the root StaticElements with every key required and creates each static hidden,
    /// logging each parsed value.
    /// </summary>
    public void loadCardPintar()
    {
        var path = card.FolderLocation + "/" + card.FolderName + ".plist";
        Debug.Log("path al plist: " + path);
		PList plist = new PList(path);
        List<object> statics = (List<object>)plist["StaticElements"];
        for (int i = 0; i < statics.Count; i++)
        {
            Dictionary<object, object> dictItemStatic = (Dictionary<object, object>)statics[i];
            ElementStatic aux = new ElementStatic();
            aux.ImageName = (string)dictItemStatic["imageName"];
            Debug.Log("He cargado los imagename: " + aux.ImageName);
            aux.PosInitialX = float.Parse(dictItemStatic["initialX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
            Debug.Log("He cargado los posInitialX: " + aux.PosInitialX);
            aux.PosInitialY = float.Parse(dictItemStatic["initialY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
            Debug.Log("He cargado los posInitialY: " + aux.PosInitialY);
            aux.PosInitialZ = int.Parse(dictItemStatic["initialZ"].ToString()) * -1;
            Debug.Log("He cargado los posInitialZ: " + aux.PosInitialZ);
            GameObject staticElem = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/StaticPrefab", typeof(GameObject)));
            tk2dSprite sprite = staticElem.GetComponent<tk2dSprite>();
            sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(aux.ImageName));
            (sprite.GetComponent<BoxCollider>()).size = new Vector3(
                sprite.GetBounds().size.x,
                sprite.GetBounds().size.y,
                sprite.GetBounds().size.z);
            staticElem.GetComponent<StaticScript>().Prefab = staticElem;
            staticElem.GetComponent<StaticScript>().Card = card;
            staticElem.GetComponent<StaticScript>().Static = aux;
            staticElem.SetActive(false);
        }
    }
    #endregion
    #region GENERIC FUNCTIONS FOR BOARD

    /// <summary>
    /// Elige n páginas de la ficha seleccionadas al azar
    /// </summary>
    /// <param name="numPagesToSelect">Número de páginas a elegir</param>
    protected void selectRandomPages(int numPagesToSelect)
    {
        // 0 means keep every page.
        if (numPagesToSelect == 0)
        {
            return;
        }
        // With int arguments, Random.Range leaves out its upper bound, so index is always a valid
        // list position.
        int index = UnityEngine.Random.Range(0, listPages.Count);
        if (listPages.Count > numPagesToSelect)
        {
            // Removes pages at random, destroying each page's container, until the requested
            // number remains. With 5 pages and 2 requested, three are removed; a request at or
            // above the page count removes nothing.
            while (listPages.Count > numPagesToSelect)
            {
                Destroy(listPages[index].PageContainer);
                listPages.RemoveAt(index);
                index = UnityEngine.Random.Range(0, listPages.Count);
            }
        }
    }

    /// <summary>
    /// Vuelve a la vista principal cargando la escena de forma asincrona.
    /// </summary>
    public IEnumerator goBackWithLoadingScene()
    {
        // Pausing first stops Update's checks while the next scene loads.
        GameState.Instance.setGamePaused(true);
        // Waits one frame before starting the load.
        yield return 0;
        // A lesson value of -1 returns to CardSelectorScene; any other value returns to
        // VisorFichasScene.
        if (GameState.Instance.ActiveUserLesson == -1)
        {
            Application.LoadLevelAsync("CardSelectorScene");
        }
        else
        {
            Application.LoadLevelAsync("VisorFichasScene");
        }
    }

    /// <summary>
    /// Returns the list of wors.
    /// </summary>
    /// <returns>The list words sopa.</returns>
    public List<string> getListWordsSopa()
    {
        // Returns the live list, not a copy.
        return listWordsSopa;
    }

    /// <summary>
    /// Gets the list of avaliable pages.
    /// </summary>
    /// <returns>The list avaliable pages.</returns>
    public List<Page> getListAvalaiblePages()
    {
        // The live page list: changes made by callers change what showNextPage steps through.
        return listPages;
    }

    /// <summary>
    /// Gets the list of touchable prefabs touched
    /// </summary>
    /// <returns>The list touched touchables prefabs.</returns>
    public List<GameObject> getListTouchedTouchablesPrefabs()
    {
        return listTouchedTouchablesPrefabs;
    }

    /// <summary>
    /// Gets the sprite sheet.
    /// </summary>
    /// <returns>The sprite collection data.</returns>
    public tk2dSpriteCollectionData getSpriteCollectionData()
    {
        return spriteCollectionData;
    }

    /// <summary>
    /// Gets the counter prefab.
    /// </summary>
    /// <returns>The counter prefab.</returns>
    public GameObject getCounterPrefab()
    {
        return counterPrefab;
    }

    /// <summary>
    /// Gets or sets the success either or flag.
    /// </summary>
    /// <value>The success either or flag.</value>
    public bool SuccessSplashShowing
    {
        get { return successSplashShowing; }
        set { successSplashShowing = value; }
    }

    /// <summary>
    /// Gets the internal flag value for HasOrder (indicates if the card needs to have the elements order before being solved).
    /// HasOrder is only true for SeleccionObjetivo cards (API v2) 
    /// </summary>
    public bool IsSeleccionArrastreOrdenado()
    {
        // Returns the hasOrder flag as it stands.
        return hasOrder;
    }

    /// <summary>
    /// Gets the fixed value for the counter init time.
    /// </summary>
    /// <returns>The counter init time.</returns>
    public float getCounterInitTime()
    {
        return kCounterInitTime;
    }

    /// <summary>
    /// Gets the fixed value for the counter time to add when success.
    /// </summary>
    /// <returns>The counter time to add when success.</returns>
    public float getCounterTimeToAddWhenSuccess()
    {
        return kCounterTimeToAddWhenSuccess;
    }
    
    /// <summary>
    /// Gets the page showing at the moment.
    /// </summary>
    /// <returns>The current page.</returns>
    public Page getCurrentPage()
    {
        return currentPage;
    }

    /// <summary>
    ///   Force the stop of the audio content in all the statics
    /// </summary>
    /// <returns></returns>
    protected IEnumerator stopAllStaticsAudios()
    {
        // Waits one second, then stops sound on every static of whatever page is current at that
        // moment. A static may carry StaticScript, FreeStaticPrefabScript or both, and each one
        // found is stopped.
        yield return (new WaitForSeconds(1.0f));
        foreach (GameObject estatico in currentPage.ListStaticsPrefabs)
        {
            if (estatico.GetComponent<StaticScript>() != null)
            {
                estatico.GetComponent<StaticScript>().stopSound();
            }
            if (estatico.GetComponent<FreeStaticPrefabScript>() != null)
            {
                estatico.GetComponent<FreeStaticPrefabScript>().stopSound();
            }
        }
    }

    #endregion

    #region TOUCHABLES
    private IEnumerator goToMainView()
    {
        // Waits one frame, then loads synchronously, choosing the scene by lesson as
        // goBackWithLoadingScene does.
        yield return null;
        if (GameState.Instance.ActiveUserLesson == -1)
        {
            Application.LoadLevel("CardSelectorScene");
        }
        else
        {
            Application.LoadLevel("VisorFichasScene");
        }
    }
    #endregion

    #region Callbacks
    /// <summary>
    /// Set on the first accepted back tap and never cleared here, so further taps during the scene
    /// change are ignored.
    /// </summary>
    private bool blockBackButton = false;
	/// <summary>
	/// This overload always loads CardSelectorScene directly, whatever the lesson, and does not
	/// pause first.
	/// </summary>
	public void clickExitoSplash(tk2dUIItem item)
	{
        Debug.Log("PULSADO EL SPLAAAAAAAAAAAAASH");
		Application.LoadLevel("CardSelectorScene");
	}

    /// <summary>
    /// Callback del botón de retroceso.
    /// </summary>
    /// <param name="item">The item.</param>
    public void clickBackButton(tk2dUIItem item)
    {
        if (blockBackButton)
        {
            return;
        }
        // A button whose ButtonScript reports itself blocked is ignored too.
        if(item.GetComponent<ButtonScript>().getBlocked())
        {
            return;
        }
        item.GetComponent<ButtonScript>().effectScale(item.gameObject, true);
        // The back action runs in this order: scale effect on the button, pause, stop the statics'
        // audio one second later, block further taps, then leave one frame later.
        GameState.Instance.setGamePaused(true);
        StartCoroutine(stopAllStaticsAudios());
        blockBackButton = true;

        StartCoroutine(goToMainView());
    }
	/// <summary>
	/// When text info is hidden, the info box is first re-enabled through activeInfoBox;
	/// showInfoBox then runs with its usual rules.
	/// </summary>
	public void clickPauseButton()
	{
        if(GameState.Instance.HideTextInfo)
        {
            infoBoxPrefab.GetComponent<InfoBoxScript>().activeInfoBox();
        }
	        showInfoBox();
	}
	/// <summary>
	/// Callback del infoBox.
	/// </summary>
	public void clickInfoBox()
	{
		// Hiding neither unpauses the game nor resumes the counter; see hideInfoBox.
		hideInfoBox();
	}

    /// <summary>
    /// Callback del exito splash sin parametros.
    /// </summary>
    public void clickExitoSplash()
    {
        // Unlike the tk2dUIItem overload, this one pauses and lets goToMainView choose the scene
        // by lesson.
        GameState.Instance.setGamePaused(true);
        StartCoroutine(goToMainView());
    }

	public void close()
	{
		// Application.Quit has no effect inside the Unity editor.
		Application.Quit();
	}
	#endregion

	#region audio
	/// <summary>
	/// Loads the type of the sound.
	/// </summary>
	/// <returns>The sound type.</returns>
	/// <param name="element">Element.</param>
	/// <param name="dict">Dict.</param>
	public IEnumerator loadSoundType(Element element, System.Collections.Generic.Dictionary<object, object> dict)
	{

		// The element picks the sound name from dict; an empty name plays nothing.
		string strAudio = element.getSoundForAudioType(dict);
		if (strAudio.Length > 0)
		{
			// Same URL and extension rules as getCardTitleNarration: "gato.mp3" becomes
			// ".../gato.ogg", and "gato" becomes "gato.ogg".
			string auidioPath = ("file://" + Application.streamingAssetsPath + "/Resources/" + GameState.Instance.CurrentNotebookCode + "/" + GameState.Instance.CurrenCard.FolderName + "/" + strAudio).Replace(" ", "%20");
			string ext = auidioPath.Substring(auidioPath.Length - 4, 4);
			if (ext.Equals(".mp3"))
			{
				auidioPath = auidioPath.Replace(".mp3", ".ogg");
			}
			else if (!ext.Equals(".ogg"))
			{
				auidioPath = auidioPath + ".ogg";
			}

				auidioPath = auidioPath.Replace(" ", "%20");
				// Yielding the WWW object waits until the file has been read.
				WWW www = new WWW(auidioPath);
				Debug.Log("auidioPath   -------->  " + auidioPath);
				yield return www;
            // A request that yields no clip ends the coroutine without playing anything.
            audioSourceMulti.clip = www.audioClip;
            
            if((audioSourceMulti.clip == null))
            {
                yield break;
            }
			// Waits frame by frame while the clip is still loading, then plays it on the shared
			// source.
			while (audioSourceMulti.clip.loadState == AudioDataLoadState.Loading)
			{
				Debug.Log("cargando audio: " + audioSourceMulti.clip.loadState);
				yield return null;
			}

			audioSourceMulti.Play();
			yield return 0;
		}
	}
    #endregion
}
