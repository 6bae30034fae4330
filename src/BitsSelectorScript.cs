/*
 * Builds the BITS selector screen. Start sets the title, tints the background by the active user's
 * age (3, 4 or 5; other ages keep the default color) and starts loadMinis. loadMinis creates
 * twenty placeholder prefabs and loads each thumbnail before showing it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BitsSelectorScript : MonoBehaviour {
	public GameObject fondo;
	public GameObject prefab;
	public tk2dTextMesh nivelText;

	// Use this for initialization
	void Start () {
		nivelText.text = "BITS";
		switch(GameState.Instance.ActiveUserAge){
		case 3:
			fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.8f,0.20392157f,0.33333334f,1);
			break;
		case 4:
			fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.28235295f,0.57254905f,0.5921569f,1);
			break;
		case 5:
			fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.3254902f,0.3254902f,0.63529414f,1);
			break;
		}

		StartCoroutine (loadMinis ());
	}


	IEnumerator loadMinis(){
		yield return 0;

		int maxPagesFichas=20;
		
		int x = 180;
		int y = 584;
		for(var i=1;i<=maxPagesFichas;i++){
			GameObject placeholdeAux= Instantiate(this.prefab);
			placeholdeAux.transform.position = new Vector3(x,y,-2);
			placeholdeAux.GetComponent<PlaceHolderBitsScript>().number = i;
			x=x+160;
			// After every fifth item, x goes back to 180 and y drops by 160. Items 1-5 sit at y
			// 584, 6-10 at 424, 11-15 at 264 and 16-20 at 104.
			if(i % 5==0){
				x = 180;
				y = y-160;
			}

			// Each thumbnail finishes loading before the placeholder is activated and the next one
			// is created, so the grid fills in one item at a time.
			yield return StartCoroutine(placeholdeAux.GetComponent<PlaceHolderBitsScript>().showImage (i));
			placeholdeAux.SetActive(true);
		}
	}

	void goBack(){
		Application.LoadLevel ("MainNivelScene");
	}
}
