/*
 * Plain DbBaseData record with two int type codes, a preinstallCard string, and desc and name
 * text, each a direct get/set over a private field.
 */
using System;

public class CombinationTipVO : DbBaseData
{
	private string _id;
	private int _type;
	private int _type1;
	/// <summary>
	/// preinstallCard stays a raw string; the class does no splitting or validation.
	/// </summary>
	private string _preinstallCard;
	private string _desc;
	private string _name;

	public CombinationTipVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public int type {
		get { return this._type; }
		set { this._type = value; }
	}
	public int type1 {
		get { return this._type1; }
		set { this._type1 = value; }
	}
	public string preinstallCard {
		get { return this._preinstallCard; }
		set { this._preinstallCard = value; }
	}
	public string desc {
		get { return this._desc; }
		set { this._desc = value; }
	}
	public string name {
		get { return this._name; }
		set { this._name = value; }
	}
}
