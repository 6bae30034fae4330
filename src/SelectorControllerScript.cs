/*
 * Builds the grid of worksheet thumbnails for the active age and unit. Start reads that unit's
 * plist and sets the localized headings; loadMinis then makes one numbered placeholder per
 * worksheet, starts each one's image load and shows them all once the loop is done.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SelectorControllerScript : MonoBehaviour
{
	public GameObject placeholder;
	public tk2dTextMesh title;
	public tk2dTextMesh trimestre;
	public List<GameObject> placeholderArray;
	private PList hsPlist;

	private void Start ()
	{

		string sheetInfo = Application.streamingAssetsPath + "/" + GameState.Instance.ActiveUserAge + "anos/eje" + GameState.Instance.ActiveUserUnit + "/fichas/infoApp.plist";
		hsPlist = new PList (sheetInfo);
		placeholderArray = new List<GameObject> ();

		trimestre.text = UtilitiesViewers.getLocalizedMessage ("unidadTxt") + " " + GameState.Instance.ActiveUserUnit.ToString ();
		title.text = UtilitiesViewers.getLocalizedMessage ("fichasTxt");
		StartCoroutine (loadMinis ());
	}

	private IEnumerator loadMinis ()
	{
		yield return 0;
		// Grid of 6 per row, 155 apart from x 126, rows 153 lower: after the 6th, x goes back to
		// 126 and y drops from 571 to 418.
		int maxPagesFichas = (int)hsPlist ["NumeroFichas"];

		int x = 126;
		int y = 571;
		for (int i=1; i<=maxPagesFichas; i++) {
			GameObject placeholdeAux = Instantiate (placeholder);
 
			placeholdeAux.transform.position = new Vector3 (x, y, -2);
			placeholdeAux.GetComponent<PlaceHolderScripd> ().numero.text = i.ToString ();

			x += 155;
			if (i % 6 == 0) {
				x = 126;
				y = y - 153;
			}
			placeholderArray.Add (placeholdeAux);
			// The coroutine runs on this controller, not on the placeholder, which is only
			// activated after the loop.
			StartCoroutine (placeholdeAux.GetComponent<PlaceHolderScripd> ().showImage ());
		}
      
		foreach (GameObject placeholderItem in placeholderArray) {
                  placeholderItem.SetActive (true);
          }
	}

	private void atras ()
	{
		Application.LoadLevel ("UnitySelector");

	}

}
