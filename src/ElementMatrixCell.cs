/*
 * Plain cell record, not derived from Element, with a position, a cell number kept as text, and
 * flags for tapped, start and end.
 */
using UnityEngine;

public class ElementMatrixCell
{
	float posX;
	float posY;
	/// <summary>
	/// These flags stay false until set.
	/// </summary>
	bool tapped;
	
	string numCell;
	
	bool isStart;
	bool isEnd;
	
	public ElementMatrixCell ()
	{
	}
	
	public string NumCell {
		get {
			return numCell;
		}
		set {
			numCell = value;
		}
	}
	
	public float PosX {
		get {
			return posX;
		}
		set {
			posX = value;
		}
	}
	
	public float PosY {
		get {
			return posY;
		}
		set {
			posY = value;
		}
	}
	
	public bool Tapped {
		get {
			return tapped;
		}
		set {
			tapped = value;
		}
	}
	
	public bool IsStart {
		get {
			return isStart;
		}
		set {
			isStart = value;
		}
	}
	
	public bool IsEnd {
		get {
			return isEnd;
		}
		set {
			isEnd = value;
		}
	}
}
