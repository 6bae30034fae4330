/*
 * Adds no data or behaviour to Element and only gives a distinct type.
 */
using UnityEngine;

public class ElementPosition : Element {
	
	
	/************* IMPLEMENTATION SECTION ******************/
	
	public ElementPosition() { }
}
