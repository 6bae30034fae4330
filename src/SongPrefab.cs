/*
 * A row in the song list: Start gives its highlight the age's tint, and push has the parent scene
 * clear all rows and load this row's song, then lights this row.
 */
using UnityEngine;

public class SongPrefab : MonoBehaviour
{
	public tk2dTextMesh titulo;
	public int numero;
	public GameObject selected;
	public SongsSceneScript parent;
      private tk2dSpriteCollectionData spriteData;
	
	private void Start()
	{
		switch (GameState.Instance.ActiveUserAge){
		case 3 :
			selected.GetComponent<tk2dSlicedSprite>().color = new Color(0.80f, 0.20392157f, 0.33333334f, 1f);
			break;
		case 4 :
			selected.GetComponent<tk2dSlicedSprite>().color = new Color(0.28235295f, 0.57254905f, 0.5921569f, 1f);
			break;
		case 5 :
			selected.GetComponent<tk2dSlicedSprite>().color = new Color(0.3254902f, 0.3254902f, 0.63529414f, 1f);
			break;
		}
	}

	public void push()
	{
		parent.desselectAll();
		StartCoroutine(parent.selectedSong(numero));
		selected.SetActive(true);
	}
}
