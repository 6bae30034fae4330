/*
 * Row type for the Marcadores table: a puntuacion for one usuario, cuaderno, ficha and level,
 * which DBManager sums, inserts or raises.
 */
using UnityEngine;

using SQLite4Unity3d;

public class Marcadores  {

	public Marcadores() {}

	public int usuario { get; set; }
	
	public int puntuacion { get; set; }
	
	public int level { get; set; }
	
	public string ficha { get; set; }
	
	public string cuaderno { get; set; }
	
	public override string ToString ()
	{
		return string.Format ("[usuario={0}, puntuacion={1}, level={2}, ficha={3}, cuaderno={4}]", usuario, puntuacion, level, ficha, cuaderno);
	}
}
