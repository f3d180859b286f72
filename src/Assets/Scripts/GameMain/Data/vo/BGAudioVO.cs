/*
 * Plain DbBaseData record pairing a string id with a bundle string; both start null.
 */
using System;

public class BGAudioVO : DbBaseData
{
	private string _id;
	private string _bundle;

	public BGAudioVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public string bundle {
		get { return this._bundle; }
		set { this._bundle = value; }
	}
}
