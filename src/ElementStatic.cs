/*
 * Holds a static element's cell, result, result position, numeric tag and per-language solution.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementStatic : Element {
	
	
	/************* IMPLEMENTATION SECTION ******************/
	
	int result;
	string resultPosition;
	int valueTag;
	
	ElementCelda celda;
	
	Dictionary<object, object> dictSolution = new Dictionary<object, object>();
	
	public ElementStatic() {}

	public ElementCelda Celda {get { return celda; } set { celda = value; }}
	
	public Dictionary<object,object> DictSolution { get {return dictSolution;} set { dictSolution = value;} }
	public int Result { get { return result; } set { result = value; } }
	public string ResultPosition { get { return resultPosition; } set { resultPosition = value; } }

	/// <summary>
	/// Unlike the button and touchable versions, this returns the solution text in its stored case,
	/// not upper-cased; a missing language gives an empty string.
	/// </summary>
	public string getLocalizedSolution() {
		if (dictSolution.ContainsKey(GameState.Instance.ActiveUserLanguaje.ToUpper())) {
			return dictSolution[GameState.Instance.ActiveUserLanguaje.ToUpper()].ToString();
		}
		return string.Empty;
	}
	
	public int ValueTag { get { return valueTag; } set { valueTag = value; } } 
}
