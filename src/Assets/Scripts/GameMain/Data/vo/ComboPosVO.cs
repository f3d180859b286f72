/*
 * Plain DbBaseData record pairing a string id with a pos string, left unparsed.
 */
using System;

public class ComboPosVO : DbBaseData
{
	private string _id;
	private string _pos;

	public ComboPosVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public string pos {
		get { return this._pos; }
		set { this._pos = value; }
	}
}
