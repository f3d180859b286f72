/*
 * Plain DbBaseData record holding a string id and an int num, both freely settable.
 */
using System;

public class ArenaDivVO : DbBaseData
{
	private string _id;
	private int _num;

	public ArenaDivVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public int num {
		get { return this._num; }
		set { this._num = value; }
	}
}
