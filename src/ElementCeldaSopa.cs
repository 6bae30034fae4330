using UnityEngine;

/// <summary>
/// Word-search cell with its grid row and column and whether it holds a solution letter.
/// </summary>
public class ElementCeldaSopa : ElementCelda
{
	bool hasSolutionLetter;
	
	int row;
	int column;
	
	public ElementCeldaSopa ()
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
	
	public bool HasSolutionLetter { get { return hasSolutionLetter; } set { hasSolutionLetter = value; } }
	
	public int Row { get { return row; } set { row = value; } }
	
	public int Column { get { return column; } set { column = value; } }
}
