/*
 * Plain DbBaseData record holding a string id with int des and answer values, each freely
 * settable.
 */
using System;

public class DanceDrillDescVO : DbBaseData
{
	private string _id;
	private int _des;
	private int _answer;

	public DanceDrillDescVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public int des {
		get { return this._des; }
		set { this._des = value; }
	}
	public int answer {
		get { return this._answer; }
		set { this._answer = value; }
	}
}
