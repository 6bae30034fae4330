/*
 * A video-menu card; play passes refName, set by TurorialesControllerScript, to that parent, which
 * opens the video.
 */
using UnityEngine;

public class TutoriaCardControllerScript : MonoBehaviour
{
	public tk2dTextMesh titulo;
	public GameObject botonPlay;
	public GameObject fondo;

	public TurorialesControllerScript parent;

	public string refName;
	void Start ()
   {
	
	}
	
   private void play()
   {
		Debug.Log("Este es el puto video a mostrar en otra plataforma: "+refName);
		parent.ActiveVideo(refName);
	}
}
