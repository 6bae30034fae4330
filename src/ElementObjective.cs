/*
 * Mirrors ElementDraggable but lists touchable ids instead of container ids, with its own fail and
 * success image names, order and order list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementObjective : Element {
	/*********************** IMPLEMENTATION SECTION *****************/

	int order;
	/// <summary>
	/// The getter exposes this list itself, so callers fill it in place.
	/// </summary>
	List<string> listTouchablesIds = new List<string>();
	
	string failImageName = string.Empty;
	string successImageName = string.Empty;
	
	List<int> listOrder = new List<int>();
	
	public ElementObjective() {}
	
	public List<string> ListTouchablesIds { get{ return listTouchablesIds; } }
	
	public string FailImageName { get{ return failImageName; } set { failImageName = value; } }
	public string SuccessImageName { get{ return successImageName; } set { successImageName = value; } }
	
	public int Order { get { return order; } set { order = value; } }
	public List<int> ListOrder { get { return listOrder; } set { listOrder = value; } }
}
