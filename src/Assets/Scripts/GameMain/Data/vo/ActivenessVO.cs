/*
 * Plain record deriving from DbBaseData that keeps an id string plus num, resID and name9, each
 * behind a get/set property over its own private field.
 */
using System;

public class ActivenessVO : DbBaseData
{
	private string _id;
	private int _num;
	private string _resID;
	private string _name9;

	public ActivenessVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public int num {
		get { return this._num; }
		set { this._num = value; }
	}
	public string resID {
		get { return this._resID; }
		set { this._resID = value; }
	}
	public string name9 {
		get { return this._name9; }
		set { this._name9 = value; }
	}
}
