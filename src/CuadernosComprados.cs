/*
 * Row type for the CuadernosComprados table, pairing a notebook code with the version number
 * stored for it.
 */
using UnityEngine;

using SQLite4Unity3d;

public class CuadernosComprados  {

	public CuadernosComprados() {}

	public int versionDescargada { get; set; }
	
	public string codigoCuaderno { get; set; }

	public override string ToString ()
	{
		return string.Format ("[codigoCuaderno={0}, versionDescargada={1}]", codigoCuaderno, versionDescargada);
	}
}
