using UnityEngine;

using SQLite4Unity3d;

/// <summary>
/// Row type for Usuarios: one player's profile and avatar.
/// </summary>
public class Usuarios  {

	public Usuarios() {}

	[PrimaryKey]
	public int usuario { get; set; }

	public string nombre { get; set; }

	public int edad { get; set; }

	// The table's column is colorPiel.
	[Column("colorPiel")]
	public string colorpiel { get; set; }

	public string pelo { get; set; }

	public string ropa { get; set; }

	public string accesorios { get; set; }

	public string accesorios2 { get; set; }

	public string accesorios3 { get; set; }

	public string cara { get; set; }

	public int level { get; set; }

	public string cumple { get; set; }

	public override string ToString ()
	{
		return string.Format ("[usuario={0}, nombre={1}, edad={2}, level={3}]", usuario, nombre, edad, level);
	}
}
