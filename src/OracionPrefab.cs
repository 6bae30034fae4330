/*
 * One row of the prayer list: Start gives its highlight object the active age's tint, and push has
 * the parent scene clear every row, starts loading this row's clip and then lights this row.
 */
using UnityEngine;

public class OracionPrefab : MonoBehaviour
{
	public tk2dTextMesh titulo;
	public int numero;
	public GameObject selected;
	public OracionesSceneScript parent;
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
