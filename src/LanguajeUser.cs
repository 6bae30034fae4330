/*
 * Row type for the LanguajeUser table, holding the stored language code in idioma.
 */
using UnityEngine;

using SQLite4Unity3d;

public class LanguajeUser  {

	public LanguajeUser() {}
	
	[PrimaryKey][AutoIncrement]
	public string idioma { get; set; }

	public override string ToString ()
	{
		return string.Format ("[idioma={0}]", idioma);
	}
}
