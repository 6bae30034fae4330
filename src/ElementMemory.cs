/*
 * Component that stores the reverse side's container id and image name and has no behaviour beyond
 * these two properties.
 */
using UnityEngine;

public class ElementMemory : MonoBehaviour {

	string containerIdReverso;
	string imageNameReverso;
	
	public ElementMemory () {}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public string ContainerIdReverso
	{
	    get { return containerIdReverso; }
	    set { containerIdReverso = value; }
	}
	
	public string ImageNameReverso
	{
	    get { return imageNameReverso; }
	    set { imageNameReverso = value; }
	}
}
