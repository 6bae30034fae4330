/*
 * Holds a draggable's allowed container ids, fail and success image names, order and order list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementDraggable : Element {
	/*********************** IMPLEMENTATION SECTION *****************/
	
	int order;
	/// <summary>
	/// Ids of the containers where a drop counts as right; the getter exposes this list itself, so
	/// callers fill it in place.
	/// </summary>
	List<string> listContainersIds = new List<string>();
	
	string failImageName = string.Empty;
	string successImageName = string.Empty;
	
	List<int> listOrder = new List<int>();
	
	public ElementDraggable() {} 
	
	public List<string> ListContainersIds { get{ return listContainersIds; } }
	
	public string FailImageName { get{ return failImageName; } set { failImageName = value; } }
	public string SuccessImageName { get{ return successImageName; } set { successImageName = value; } }
	
	public int Order { get { return order; } set { order = value; } }
	public List<int> ListOrder { get { return listOrder; } set { listOrder = value; } }
}
