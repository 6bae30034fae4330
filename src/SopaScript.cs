using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Word-search screen: the page's cells are laid out in NumFilas rows of NumColumnas, the solutions
/// of the page's touchables are written into them across or down, and the other cells get random
/// letters. A press on a cell starts a selection, the cells the pointer passes over join it, and the
/// release counts a word found when the selected letters spell one of the page's words.
/// </summary>
public class SopaScript : GeneralControllerScript {

	private const string kLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

	[HideInInspector]
	public bool isSelecting;

	private List<GameObject> selectedCeldas = new List<GameObject>();

	// Use this for initialization
	void Start () {
		initCard ();
		initPages ();
		showInfoBox ();
	}

	/// <summary>
	/// Lays out the current page (initCard and showNextPage call it). The words that do not fit in
	/// the grid are left out; the page's goal is the number of words placed.
	/// </summary>
	protected override void showElements () {
		listWordsSopa.Clear ();
		string[] letters = new string[currentPage.ListCellsPrefabs.Count];

		foreach (GameObject staticPrefab in currentPage.ListStaticsPrefabs) {
			staticPrefab.GetComponent<StaticScript> ().MainController = controller;
			staticPrefab.GetComponent<StaticScript> ().showStatics ();
		}
		foreach (GameObject touchablePrefab in currentPage.ListTouchablesPrefabs) {
			touchablePrefab.GetComponent<TouchableScript> ().MainController = controller;
			touchablePrefab.GetComponent<TouchableScript> ().showTouchable ();
			string word = touchablePrefab.GetComponent<TouchableScript> ().Touchable.getLocalizedSolution ();
			if (word.Length > 0 && placeWord (word, letters))
				listWordsSopa.Add (word);
		}

		for (int i = 0; i < currentPage.ListCellsPrefabs.Count; i++) {
			CeldaSopaScript celda = currentPage.ListCellsPrefabs[i].GetComponent<CeldaSopaScript> ();
			celda.MainController = controller;
			celda.ElementCeldaSopa.Row = i / card.NumColumnas;
			celda.ElementCeldaSopa.Column = i % card.NumColumnas;
			celda.ElementCeldaSopa.HasSolutionLetter = letters[i] != null;
			celda.txtLetter.text = letters[i] ?? kLetters[Random.Range (0, kLetters.Length)].ToString ();

			float width = celda.sprBackgroundUnSelected.GetBounds ().size.x;
			float height = celda.sprBackgroundUnSelected.GetBounds ().size.y;
			celda.transform.localPosition = new Vector3 (celda.ElementCeldaSopa.PosInitialX + celda.ElementCeldaSopa.Column * width, celda.ElementCeldaSopa.PosInitialY - celda.ElementCeldaSopa.Row * height, celda.ElementCeldaSopa.PosInitialZ);
		}
		currentPage.SuccessGoals = listWordsSopa.Count;
	}

	/// <summary>
	/// Writes the word across (left to right) or down (top to bottom) at a random place where it fits;
	/// it may cross another word on a shared letter.
	/// </summary>
	private bool placeWord (string word, string[] letters) {
		List<int[]> places = new List<int[]> ();
		for (int row = 0; row < card.NumFilas; row++)
			for (int column = 0; column < card.NumColumnas; column++)
				for (int down = 0; down < 2; down++)
					if (fits (word, letters, row, column, down))
						places.Add (new int[] { row, column, down });

		if (places.Count == 0) {
			Debug.Log ("La palabra no cabe en la sopa: " + word);
			return false;
		}
		int[] place = places[Random.Range (0, places.Count)];
		for (int i = 0; i < word.Length; i++)
			letters[(place[0] + i * place[2]) * card.NumColumnas + place[1] + i * (1 - place[2])] = word[i].ToString ();
		return true;
	}

	private bool fits (string word, string[] letters, int row, int column, int down) {
		for (int i = 0; i < word.Length; i++) {
			int r = row + i * down;
			int c = column + i * (1 - down);
			if (r >= card.NumFilas || c >= card.NumColumnas)
				return false;
			string letter = letters[r * card.NumColumnas + c];
			if (letter != null && !letter.Equals (word[i].ToString ()))
				return false;
		}
		return true;
	}

	public void addSelectedCelda (GameObject celda) {
		if (!selectedCeldas.Contains (celda))
			selectedCeldas.Add (celda);
	}

	/// <summary>
	/// Ends the selection. Letters that spell a word still to find count a success and leave its
	/// cells highlighted; any other selection counts a fail. Every selected cell is deselected.
	/// </summary>
	public void onCeldaRelease () {
		isSelecting = false;
		string word = string.Empty;
		foreach (GameObject celda in selectedCeldas)
			word += celda.transform.Find ("txtLetter").GetComponent<tk2dTextMesh> ().text;

		bool found = listWordsSopa.Remove (word);
		if (found) {
			currentPage.SuccessCounter++;
			playAudioSuccess ();
		} else {
			currentPage.Fails++;
			playAudioFail ();
		}

		for (int i = 0; i < selectedCeldas.Count; i++) {
			GameObject celda = selectedCeldas[i];
			if (found) {
				if (celda.GetComponent<CeldaSopaScript> () != null) celda.GetComponent<CeldaSopaScript> ().IsSolution = true;
				if (celda.GetComponent<CeldaScript> () != null) celda.GetComponent<CeldaScript> ().IsSolution = true;
				// Cells grow one after another, 0.1 s apart.
				celda.SendMessage ("effectWordCorrectWithDelay", i * 0.1f);
			}
			celda.SendMessage ("deselectCelda");
		}
		selectedCeldas.Clear ();
	}
}
