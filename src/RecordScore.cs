using UnityEngine;

/// <summary>
/// One result to store in Marcadores: the stars won on a sheet of a workbook at a level.
/// </summary>
public class RecordScore {
	private int userID;
	private string workbook;
	private string sheet;
	private int stars;
	private int level;

	public int UserID {
		get { return userID; }
		set { userID = value; }
	}

	public string Workbook {
		get { return workbook; }
		set { workbook = value; }
	}

	public string Sheet {
		get { return sheet; }
		set { sheet = value; }
	}

	public int Stars {
		get { return stars; }
		set { stars = value; }
	}

	public int Level {
		get { return level; }
		set { level = value; }
	}
}
