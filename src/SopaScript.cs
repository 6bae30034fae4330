using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Word-search controller on MainController. A press on a letter cell starts a selection, the
/// cells the pointer passes over join it, and the release ends it.
/// </summary>
public class SopaScript : MonoBehaviour {

	[HideInInspector]
	public bool isSelecting;

	private List<GameObject> selectedCeldas = new List<GameObject>();

	public void addSelectedCelda(GameObject celda) {
		if (!selectedCeldas.Contains(celda)) selectedCeldas.Add(celda);
	}

	public void onCeldaRelease() {
		isSelecting = false;
		foreach (GameObject celda in selectedCeldas) {
			if (celda.GetComponent<CeldaSopaScript>() != null) celda.GetComponent<CeldaSopaScript>().deselectCelda();
			if (celda.GetComponent<CeldaScript>() != null) celda.GetComponent<CeldaScript>().deselectCelda();
		}
		selectedCeldas.Clear();
	}
}
