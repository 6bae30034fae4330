using UnityEngine;

/// <summary>
/// Cell for the hangman word game; it adds nothing to ElementCelda.
/// </summary>
public class ElementoCeldaAhorcado : ElementCelda
{
	public ElementoCeldaAhorcado ()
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
