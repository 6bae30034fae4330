using UnityEngine;

/// <summary>
/// Base cell element that names the container it belongs to.
/// </summary>
public class ElementCelda : Element {

	protected string containerId;
	
	//propiedades adicionales
	protected string imageSustitucionName;
	
	/// <summary>
	/// Marks whether the user must click this element.
	/// </summary>
	protected int result; // es este elemento el que debe ser clickeado por el usuario
	
	
	public ElementCelda ()
	{
	}
	
	public string ContainterId { get { return containerId; } set { containerId = value; } }
	
	//propiedades adicionales
	public new string ImageSustitucionName { get { return imageSustitucionName; } set { imageSustitucionName = value; } }
	
	public int Result { get { return result; } set { result = value; } }
}
