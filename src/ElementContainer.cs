/*
 * Holds a container's id, result value and order, plus its own substitution image name, which
 * hides the base property through new.
 */
using UnityEngine;

public class ElementContainer : Element {
	
	/************* IMPLEMENTATION SECTION ******************/

	string id;
	int result;
	int order;
	string imageSustitucionName = string.Empty;
	
	public ElementContainer() { }

	public string Id {get { return id; } set { id = value; }}
	public new string ImageSustitucionName  { get { return imageSustitucionName; } set { imageSustitucionName = value; } }
	public int Result { get { return result; } set { result = value; } }
	
	public int Order { get { return order; } set { order = value; } }
}
