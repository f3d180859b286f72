/*
 * Plain DbBaseData record whose id, pointUp, upPuyGold and score are all strings, so
 * numeric-looking values such as score reach callers unparsed.
 */
using System;

public class ClothAtlasLevelVO : DbBaseData
{
	private string _id;
	private string _pointUp;
	private string _upPuyGold;
	private string _score;

	public ClothAtlasLevelVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public string pointUp {
		get { return this._pointUp; }
		set { this._pointUp = value; }
	}
	public string upPuyGold {
		get { return this._upPuyGold; }
		set { this._upPuyGold = value; }
	}
	public string score {
		get { return this._score; }
		set { this._score = value; }
	}
}
