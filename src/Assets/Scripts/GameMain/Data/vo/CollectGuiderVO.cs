/*
 * Plain DbBaseData record with nextID, a camera config, pet position and rotation, a UI message id
 * and des, all held as strings.
 */
using System;

public class CollectGuiderVO : DbBaseData
{
	private string _id;
	/// <summary>
	/// nextID is only a string; this class holds no reference to any other record, so following it
	/// is a lookup done elsewhere.
	/// </summary>
	private string _nextID;
	private string _cameraConfig;
	private string _petPos;
	private string _petRotate;
	private string _uiGuiderMsgID;
	private string _des;

	public CollectGuiderVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public string nextID {
		get { return this._nextID; }
		set { this._nextID = value; }
	}
	public string cameraConfig {
		get { return this._cameraConfig; }
		set { this._cameraConfig = value; }
	}
	public string petPos {
		get { return this._petPos; }
		set { this._petPos = value; }
	}
	public string petRotate {
		get { return this._petRotate; }
		set { this._petRotate = value; }
	}
	public string uiGuiderMsgID {
		get { return this._uiGuiderMsgID; }
		set { this._uiGuiderMsgID = value; }
	}
	public string des {
		get { return this._des; }
		set { this._des = value; }
	}
}
