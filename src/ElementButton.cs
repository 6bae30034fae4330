/*
 * Holds a button element's id, result, color, numeric tag, fail and success image names, an action
 * with its value, and a per-language solution.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementButton : Element {
	/************* IMPLEMENTATION SECTION ******************/
	
	int result;
	string resultPosition;
	string id;
	Color color;
	int valueTag;
	
	string failImageName = string.Empty;
	string successImageName = string.Empty;
	
	Dictionary<object, object> dictSolution = new Dictionary<object, object>();
	/// <summary>
	/// The property below hides the base one with new, so reads through an Element reference use
	/// the base field, not this one.
	/// </summary>
	string imageSustitucionName = string.Empty;
	
	string action = string.Empty;
	string actionValue = string.Empty;
	
	public ElementButton() { }
	
	/** PUBLIC IMPLEEEEEE */
	
	public string Id {get { return id; } set { id = value; }}
	public Dictionary<object,object> DictSolution { get {return dictSolution;} set { dictSolution = value;} }
	public int Result { get { return result; } set { result = value; } }
	public string ResultPosition { get { return resultPosition; } set { resultPosition = value; } }

	/// <summary>
	/// Uses the active user language, upper-cased, as the key and returns the value's text
	/// upper-cased, e.g. a stored abc gives ABC; a missing key gives an empty string.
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
	
	public new string ImageSustitucionName  { get { return imageSustitucionName; } set { imageSustitucionName = value; } }

	public string Action { get{ return action; } set { action = value; } }
	public string ActionValue { get{ return actionValue; } set { actionValue = value; } }
	
	public Color Color { get {return color;} set { color = value;} }
}
