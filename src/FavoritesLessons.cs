/*
 * Row type with four integer columns; age is marked as auto-incremented primary key, and ToString
 * prints only age.
 */
using UnityEngine;

using SQLite4Unity3d;

public class FavoritesLessons  {

	public FavoritesLessons() {}
	
	[AutoIncrement][PrimaryKey]
	public int age { get; set; }

	public int trimestre { get; set; }

	public int unidad { get; set; }

	public int lesson { get; set; }

	public override string ToString ()
	{
		return string.Format ("[age={0}]", age);
	}
}
