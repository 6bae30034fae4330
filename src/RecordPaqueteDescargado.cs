using UnityEngine;

using SQLite4Unity3d;

/// <summary>
/// Row type for PaquetesDescargados: one pack that was bought and downloaded.
/// </summary>
public class RecordPaqueteDescargado  {

	public RecordPaqueteDescargado() {}

	public string idPaquete { get; set; }

	public override string ToString ()
	{
		return string.Format ("[idPaquete={0}]", idPaquete);
	}
}
