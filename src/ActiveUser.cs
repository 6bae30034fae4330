/*
 * Row type for the ActiveUser table, holding one user id in usuario.
 */
using UnityEngine;

using SQLite4Unity3d;

public class ActiveUser  {

	public ActiveUser() {}
	
	[AutoIncrement][PrimaryKey]
	public int usuario { get; set; }

	public override string ToString ()
	{
		return string.Format ("[usuario={0}]", usuario);
	}
}
