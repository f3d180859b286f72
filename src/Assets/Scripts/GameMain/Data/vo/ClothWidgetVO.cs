/*
 * Plain DbBaseData record giving a widget's bundle and prefab plus point, pos, rotate and scale,
 * with desc9 text.
 */
using System;

public class ClothWidgetVO : DbBaseData
{
	private string _id;
	private string _bundle;
	private string _prefab;
	private string _point;
	/// <summary>
	/// pos, rotate and scale are stored as strings, not vectors, so any conversion to numbers
	/// happens in the code that reads them.
	/// </summary>
	private string _pos;
	private string _rotate;
	private string _scale;
	private string _desc9;

	public ClothWidgetVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public string bundle {
		get { return this._bundle; }
		set { this._bundle = value; }
	}
	public string prefab {
		get { return this._prefab; }
		set { this._prefab = value; }
	}
	public string point {
		get { return this._point; }
		set { this._point = value; }
	}
	public string pos {
		get { return this._pos; }
		set { this._pos = value; }
	}
	public string rotate {
		get { return this._rotate; }
		set { this._rotate = value; }
	}
	public string scale {
		get { return this._scale; }
		set { this._scale = value; }
	}
	public string desc9 {
		get { return this._desc9; }
		set { this._desc9 = value; }
	}
}
