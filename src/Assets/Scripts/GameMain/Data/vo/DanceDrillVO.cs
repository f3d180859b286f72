/*
 * Plain DbBaseData record with quality, level, finishScore and actionforce ints, two label
 * strings, two int resource ids, an int name and a desc string.
 */
using System;

public class DanceDrillVO : DbBaseData
{
	private string _id;
	private int _quality;
	private int _level;
	private int _finishScore;
	private int _actionforce;
	private string _displayAttributeLabel;
	/// <summary>
	/// LabeScore keeps its capitalised spelling as the property name too, so code reading it must
	/// use that exact name.
	/// </summary>
	private string _LabeScore;
	private int _resid;
	private int _resid1;
	/// <summary>
	/// name is an int here, not a string, while desc is a string.
	/// </summary>
	private int _name;
	private string _desc;

	public DanceDrillVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public int quality {
		get { return this._quality; }
		set { this._quality = value; }
	}
	public int level {
		get { return this._level; }
		set { this._level = value; }
	}
	public int finishScore {
		get { return this._finishScore; }
		set { this._finishScore = value; }
	}
	public int actionforce {
		get { return this._actionforce; }
		set { this._actionforce = value; }
	}
	public string displayAttributeLabel {
		get { return this._displayAttributeLabel; }
		set { this._displayAttributeLabel = value; }
	}
	public string LabeScore {
		get { return this._LabeScore; }
		set { this._LabeScore = value; }
	}
	public int resid {
		get { return this._resid; }
		set { this._resid = value; }
	}
	public int resid1 {
		get { return this._resid1; }
		set { this._resid1 = value; }
	}
	public int name {
		get { return this._name; }
		set { this._name = value; }
	}
	public string desc {
		get { return this._desc; }
		set { this._desc = value; }
	}
}
