/*
 * Holds a touchable element's id, cell, result, result position, numeric tag, fail and success
 * image names, and a per-language solution.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementTouchable : Element {
	
	/************* IMPLEMENTATION SECTION ******************/
	
	int result;
	string resultPosition;
	string id;
	int valueTag;
	
	ElementCelda celda;
	
	string failImageName = string.Empty;
	string successImageName = string.Empty;
	
	Dictionary<object, object> dictSolution = new Dictionary<object, object>();
	
	public ElementTouchable() { }
	
	/** PUBLIC IMPLEEEEEE */
	
	public ElementCelda Celda {get { return celda; } set { celda = value; }}
	
	public string Id {get { return id; } set { id = value; }}
	
	/// <summary>
	/// Hides the base property with new but reads and writes the same protected field, so both ways
	/// of access see one value.
	/// </summary>
	public new float PosInitialX { get { return posInitialX; } set { posInitialX = value; } }
	
	public Dictionary<object,object> DictSolution { get {return dictSolution;} set { dictSolution = value;} }
	public int Result { get { return result; } set { result = value; } }
	public string ResultPosition { get { return resultPosition; } set { resultPosition = value; } }

	/// <summary>
	/// The key is the active user language upper-cased; a found value is returned as upper-cased
	/// text, otherwise an empty string.
	/// </summary>
	public string getLocalizedSolution() {
		if (dictSolution.ContainsKey(GameState.Instance.ActiveUserLanguaje.ToUpper())) {
			return dictSolution[GameState.Instance.ActiveUserLanguaje.ToUpper()].ToString().ToUpper();
		}
		return string.Empty;
	}
	
	public int ValueTag { get { return valueTag; } set { valueTag = value; } } 
	
	public string FailImageName { get{ return failImageName; } set { failImageName = value; } }
	public string SuccessImageName { get{ return successImageName; } set { successImageName = value; } }
}
