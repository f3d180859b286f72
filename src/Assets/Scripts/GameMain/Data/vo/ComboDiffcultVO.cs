/*
 * Plain DbBaseData record mapping a string id to a combo string, both unparsed.
 */
using System;

public class ComboDiffcultVO : DbBaseData
{
	private string _id;
	private string _combo;

	public ComboDiffcultVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public string combo {
		get { return this._combo; }
		set { this._combo = value; }
	}
}
