using UnityEngine;

/// <summary>
/// Holds the letter of one hangman cell. The value is set in getNewPalabra and compared in
/// letterPressed.
/// </summary>
public class CeldaAhorcado : MonoBehaviour {
	public string letra;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
