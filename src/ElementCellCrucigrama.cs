using UnityEngine;

/// <summary>
/// Crossword cell; it adds nothing to ElementCelda.
/// </summary>
public class ElementCellCrucigrama : ElementCelda
{
	public ElementCellCrucigrama ()
	{
		
	}
	
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
