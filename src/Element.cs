/*
 * Base data for an activity element: image names, initial and final position, label layout
 * strings, and per-language dictionaries for the label and sounds. Lookups upper-case the
 * requested language before checking the key, so entries must be stored under upper-case keys; a
 * missing language gives an empty string.
 */
using UnityEngine;
using System.Collections.Generic;

public class Element
{	
	
	// ------------------------- properties not serializable ------
	protected string imageName;
	protected string imageSustitucionName;
	
	// ---------------- propierties serializable -------------------
	
    protected float posInitialX;
	protected float posInitialY;
	protected int posInitialZ;
	
	/// <summary>
	/// These default to zero; DraggableScript treats an all-zero final position as having none.
	/// </summary>
	float posFinalX;
	float posFinalY;
	int posFinalZ;
	
	string labelAlign = string.Empty;
	string labelPosition = string.Empty;
	
	/// <summary>
	/// Values are cast to string when read, so a non-string value under a matching key throws
	/// InvalidCastException.
	/// </summary>
	Dictionary<object, object> dictLabel = new Dictionary<object, object>();
	
	Dictionary<object, object> dictSound = new Dictionary<object, object>();
	
	Dictionary<object, object> autoSound = new Dictionary<object, object>();
	
	Dictionary<object, object> successSound = new Dictionary<object, object>();
	

	// GETTERS y SETTERS
	/************* PROPERTIES NOT SERIALIZABLE ******************/
	public string ImageName  { get { return imageName; } set { imageName = value; } }
	public string ImageSustitucionName  { get { return imageSustitucionName; } set { imageSustitucionName = value; } }
	
	
	/************* PROPERTIES SERIALIZABLE ******************/
	
	public float PosInitialX { get { return posInitialX; } set { posInitialX = value; } }
	public float PosInitialY { get { return posInitialY; } set { posInitialY = value; } }
	public int PosInitialZ { get { return posInitialZ; } set { posInitialZ = value; } }
	
	public float PosFinalX { get { return posFinalX; } set { posFinalX = value; } }
	public float PosFinalY { get { return posFinalY; } set { posFinalY = value; } }
	public int PosFinalZ { get { return posFinalZ; } set { posFinalZ = value; } }
	
	public Dictionary<object, object> Label { get { return dictLabel;} set { dictLabel = value; } }
	
	public string getLabelForLanguage(string language) {
		if (dictLabel.ContainsKey(language.ToUpper())) {
			return (string)dictLabel[language.ToUpper()];
		} 
		
		return string.Empty;
	}
	
	
	
	public string LabelAlign {get { return labelAlign; }set { labelAlign = value; } }
	public string LabelPosition {get { return labelPosition; }set { labelPosition = value; } }
	
	/*************** Sounds ************************/
	
	public Dictionary<object, object> DictSound { get { return dictSound; } set { dictSound = value; } }
	public Dictionary<object, object> SuccessSound { get { return successSound; } set { successSound = value; } }
	public Dictionary<object, object> AutoSound { get { return autoSound; } set { autoSound = value; } }
	
	
	public string getSoundForLanguage(string language) {
		if (dictSound.ContainsKey(language.ToUpper())) {
			return (string)dictSound[language.ToUpper()];
		} 
		
		return string.Empty;
	}
	
	/// <summary>
	/// Applies the active user language to whichever sound dictionary is passed in, e.g.
	/// SuccessSound or AutoSound.
	/// </summary>
	public string getSoundForAudioType(Dictionary<object,object> dict) {
		
		if (dict.ContainsKey(GameState.Instance.ActiveUserLanguaje.ToUpper())) {
			return (string)dict[GameState.Instance.ActiveUserLanguaje.ToUpper()];
		} 
		
		return string.Empty;
	}
	
}
