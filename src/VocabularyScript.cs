/*
 * Builds the vocabulary card of the current notebook on top of GeneralControllerScript, which
 * provides card, listPages, the sprites and the position lists. Start runs in a fixed order:
 * setCardID stores the card whose folder is the notebook code plus "F07" in GameState before
 * initCard; createFoneticsAndTranslations fills two lists from the persistent vocabulary.plist;
 * initPages picks the first page. showElements then replaces each static of the shown page with a
 * VocabularioPrefab instance. Each instance is labelled with the phonetic and translation entries
 * at the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class VocabularyScript : GeneralControllerScript
{
    /// <summary>
    /// Passed to selectRandomPages in initPages.
    /// </summary>
    private const int kPagesToShow = 0;
    private const string kVocabularyPlist = "vocabulary.plist";
    /// <summary>
    /// Appended to the notebook code to form the vocabulary card's folder name, e.g. a code "N1"
    /// gives "N1F07".
    /// </summary>
    private const string kSufijoFichaVocabulario = "F07";

    public tk2dTextMesh txtTitulo;
    public tk2dSprite sprFranjaSuperior;

    private string vocabularioCardId;

    /// <summary>
    /// Both lists get one entry per plist element, in plist order, and showElements reads them by
    /// the position of each static on the page.
    /// </summary>
    private List<string> listFonetics = new List<string>();
    private List<string> listTranslations = new List<string>();

    private List<GameObject> listVocabularioPrefabs = new List<GameObject>();
    private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();


    // Use this for initialization
    void Start()
    {
        setCardID();
        setTitle();
        createFoneticsAndTranslations();
        initCard();
        initPages();
        counterPrefab.SetActive(false);
        showElements();
    }
    
    // Update is called once per frame
    void Update()
    {

    }

    private void initPages()
    {
        selectRandomPages(kPagesToShow);
        // The list is copied into a new List before its first page becomes current; an empty list
        // makes listPages[0] throw.
        listPages = new List<Page>(listPages);
        currentPage = listPages[0];
        currentPage.Showing = true;
    }

    private void setCardID()
    {
        vocabularioCardId = GameState.Instance.CurrentNotebookCode + kSufijoFichaVocabulario;

        var nb = NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode);
        var cardsList = UtilitiesViewers.getCardsForWorkBook(nb);
        // The first card with a matching folder name wins. With no match,
        // GameState.Instance.CurrenCard keeps whatever value it already had and only a log line is
        // written.
        foreach (Card card in cardsList)
        {
            if (card.FolderName.Equals(vocabularioCardId))
            {
                GameState.Instance.CurrenCard = card;
                return;
            }
        }

        Debug.Log("*** ATENCION: No se ha encontrado la ficha de vocabulario en la lista de fichas para este cuaderno. ESTO ES UN ERROR. ***");
    }

    private void setTitle()
    {
        var nb = NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode);
        txtTitulo.text = nb.getTitleForLanguage(GameState.Instance.ActiveUserLanguaje);
    }

    private void createFoneticsAndTranslations()
    {
        var documentsDirPath = UtilitiesViewers.getPersistentDataPath();
        var fileABuscar = new System.IO.FileInfo(kVocabularyPlist);
        // FileInfo is only used for its Name, so the path is the persistent data folder plus
        // "/vocabulary.plist".
        var path = documentsDirPath + "/" + fileABuscar.Name;

        var hs = new PList(path);
        // Items without an ID are skipped. Every item whose ID matches the notebook appends its
        // entries, so a duplicated ID appends its lists twice.
        var listItems = (List<object>)hs["Cuadernos"];
        for (int i = 0; i < listItems.Count; i++)
        {
            var item = (Dictionary<object, object>)listItems[i];
            if (item.ContainsKey("ID"))
            {
                var id = (string)item["ID"];
                if (id.Equals(GameState.Instance.CurrentNotebookCode))
                {
                    // voy por la ficha aqui porque ya he encontrado el cuaderno que buscaba
                    var listFonetica = (List<object>)item["Fonetica"];
                    // The dictionary indexer throws if a matching item lacks the Fonetica or
                    // Traduccion key.
                    var listTraduccion = (List<object>)item["Traduccion"];

                    foreach (Dictionary<object, object> dicFonetica in listFonetica)
                    {
                        // Entries with no text for the active language add an empty text, so the
                        // lists stay aligned by index with the statics.
                        if (dicFonetica.ContainsKey(GameState.Instance.ActiveUserLanguaje))
                        {
                            var fonetica = (string)dicFonetica[GameState.Instance.ActiveUserLanguaje];
                            listFonetics.Add(fonetica);
                        }
                        else
                        {
                            listFonetics.Add(string.Empty);
                        }
                    }

                    // Same rule as the phonetic loop: a missing language adds an empty text so the
                    // indexes stay aligned.
                    foreach (Dictionary<object, object> dicTraduccion in listTraduccion)
                    {
                        if (dicTraduccion.ContainsKey(GameState.Instance.ActiveUserLanguaje))
                        {
                            var traduccion = (string)dicTraduccion[GameState.Instance.ActiveUserLanguaje];
                            listTranslations.Add(traduccion);
                        }
                        else
                        {
                            listTranslations.Add(string.Empty);
                        }
                    }
                }
            }
        }
    }

    private void showElements()
    {
        // Background
        if (card.ImageBackGround.Length > 0)
        {
            sprBackground.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
            sprBackground.SortingOrder = 0;
            sprBackground.GetComponent<MeshRenderer>().enabled = true;
        }

        // Pages indicator
        if (listPages.Count > 1)
        {
            PagesIndicator.SetActive(true);
        }


        foreach (Page page in listPages)
        {
            if (!page.Showing)
            {
                page.PageContainer.SetActive(false);
            }
            else
            {
                // Containers
                listDraggablesPositions.Clear();
                foreach (GameObject container in page.ListContainersPrefabs)
                {
                    container.GetComponent<ContainerScript>().showContainer();
                    // Ends up holding the sorting order of the page's last container.
                    containerSortingOrder = container.GetComponent<tk2dSprite>().SortingOrder;
                }
                // Draggables
                foreach (GameObject draggable in page.ListDraggablesPrefabs)
                {
                    draggable.GetComponent<DraggableScript>().MainController = controller;
                    Vector3 posicionDrag = new Vector3(draggable.GetComponent<DraggableScript>().Draggable.PosInitialX, draggable.GetComponent<DraggableScript>().Draggable.PosInitialY, draggable.GetComponent<DraggableScript>().Draggable.PosInitialZ);
                    draggable.transform.localPosition = posicionDrag;
                    listDraggablesPositions.Add(posicionDrag);
                    draggable.GetComponent<DraggableScript>().showDraggable();
                    draggable.GetComponent<tk2dSprite>().SortingOrder = 5;

                    // CreatePlaceholderDraggableElements acts both as the switch and as the alpha.
                    // A value of 0.3 leaves a copy of the draggable at 30 percent opacity in its
                    // start spot, one sorting order below it.
                    if (card.CreatePlaceholderDraggableElements > 0)
                    {
                        GameObject placeholder = new GameObject();
                        placeholder.name = "DraggablePlaceHolder";
                        tk2dSprite spr = placeholder.AddComponent<tk2dSprite>();
                        spr.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(draggable.GetComponent<DraggableScript>().Draggable.ImageName));
                        spr.color = new Color(1.0F, 1.0F, 1.0F, card.CreatePlaceholderDraggableElements);
                        placeholder.transform.parent = draggable.transform.parent;
                        spr.transform.localPosition = draggable.transform.localPosition;
                        spr.SortingOrder = (draggable.GetComponent<tk2dSprite>().SortingOrder - 1);
                        listPlaceHoldersSprites.Add(placeholder);
                        draggable.GetComponent<DraggableScript>().PlaceHolderPrefab = placeholder;
                    }
                    if (draggable.GetComponent<DraggableScript>().Draggable.Label != null && draggable.GetComponent<DraggableScript>().Draggable.Label.Count > 0)
                    {
                        draggable.GetComponent<DraggableScript>().showLabel();
                    }
                }
                // Statics
                int i = 0;
                foreach (GameObject stat in page.ListStaticsPrefabs)
                {
                    // The prefab's root is what gets positioned and parented, while the script and
                    // its sprites live on the child named Controller.
                    GameObject vocabularioStatic = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/VocabularioPrefab", typeof(GameObject)));
                    // la y del labiel y las traducciones tienen un offset porque el prefab esta montado con esta posicion fija desde el editor
                    tk2dSprite spr = vocabularioStatic.transform.FindChild("Controller").GetComponent<VocabularyPrefabScript>().sprImagen;
                    spr.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(stat.GetComponent<FreeStaticPrefabScript>().Static.ImageName));
                    vocabularioStatic.transform.localPosition = new Vector3(stat.GetComponent<FreeStaticPrefabScript>().Static.PosInitialX, stat.GetComponent<FreeStaticPrefabScript>().Static.PosInitialY-30, stat.GetComponent<FreeStaticPrefabScript>().Static.PosInitialZ);
                    spr.SortingOrder = 2;
                    vocabularioStatic.transform.FindChild("Controller").GetComponent<VocabularyPrefabScript>().Prefab = vocabularioStatic;
                    vocabularioStatic.transform.FindChild("Controller").GetComponent<VocabularyPrefabScript>().Static = stat.GetComponent<FreeStaticPrefabScript>().Static;
                    vocabularioStatic.transform.FindChild("Controller").GetComponent<VocabularyPrefabScript>().Card = stat.GetComponent<FreeStaticPrefabScript>().Card;
                    // Takes the static's parent, so the instance sits in the same page container
                    // as the static it replaces.
                    vocabularioStatic.transform.parent = stat.transform.parent;
                    listVocabularioPrefabs.Add(vocabularioStatic);

                    // Una vez se han asignado los datos del interactivo se pintan las caracteristicas particulares de este interactivo
                    vocabularioStatic.transform.FindChild("Controller").GetComponent<VocabularyPrefabScript>().txtFonetica.text = listFonetics[i];
                    vocabularioStatic.transform.FindChild("Controller").GetComponent<VocabularyPrefabScript>().txtTraduccion.text = listTranslations[i];
                    i++;
                    // SetActive hides the static at once, while Destroy only removes it at the end
                    // of the frame.
                    stat.SetActive(false);
                    Destroy(stat);
                }
            }
        }
    }

    private void showDraggablesAtRandomPositionsAtPage(Page pageItem)
    {
        bool shown = false;
        int n;

        int i = 0;
        foreach (GameObject draggable in pageItem.ListDraggablesPrefabs)
        {
            // Integer Random.Range excludes its upper bound, so n is already below Count whenever
            // the list has items; the clamp only comes into play when Count is 0.
            n = UnityEngine.Random.Range(0, listDraggablesPositions.Count);
            if (n == listDraggablesPositions.Count)
            {
                n = listDraggablesPositions.Count - 1;
            }
            draggable.GetComponent<DraggableScript>().showDraggableAtPosition(listDraggablesPositions[n]);
            // Removing each used position hands every draggable a distinct slot; this needs as
            // many positions in listDraggablesPositions as there are draggables.
            listDraggablesPositions.RemoveAt(n);
            shown = true;
            // The placeholder follows its draggable to the new slot. This needs PlaceHolderPrefab
            // to be set, which showElements does only when CreatePlaceholderDraggableElements is
            // above 0.
            draggable.GetComponent<DraggableScript>().PlaceHolderPrefab.transform.localPosition = draggable.transform.localPosition;
            i++;
        }
    }
}
