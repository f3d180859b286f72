/*
 * Plain DbBaseData record with an icon, a RateGroup, a baseNumber and five dropGroupN/dropNumberN
 * pairs, plus name and desc9. Every field is a string with a direct get/set, so none of the
 * numbers are parsed here.
 */
using System;

public class DropGroupVO : DbBaseData
{
	private string _id;
	private string _icon;
	/// <summary>
	/// RateGroup and baseNumber are strings like the drop fields; their contents are not checked by
	/// this class.
	/// </summary>
	private string _RateGroup;
	private string _baseNumber;
	/// <summary>
	/// Each dropGroupN goes with the dropNumberN of the same index; they are separate properties,
	/// so code walking all five must pair them by hand, for example dropGroup3 with dropNumber3.
	/// Pairs never set stay null.
	/// </summary>
	private string _dropGroup1;
	private string _dropNumber1;
	private string _dropGroup2;
	private string _dropNumber2;
	private string _dropGroup3;
	private string _dropNumber3;
	private string _dropGroup4;
	private string _dropNumber4;
	private string _dropGroup5;
	private string _dropNumber5;
	private string _name;
	private string _desc9;

	public DropGroupVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public string icon {
		get { return this._icon; }
		set { this._icon = value; }
	}
	public string RateGroup {
		get { return this._RateGroup; }
		set { this._RateGroup = value; }
	}
	public string baseNumber {
		get { return this._baseNumber; }
		set { this._baseNumber = value; }
	}
	public string dropGroup1 {
		get { return this._dropGroup1; }
		set { this._dropGroup1 = value; }
	}
	public string dropNumber1 {
		get { return this._dropNumber1; }
		set { this._dropNumber1 = value; }
	}
	public string dropGroup2 {
		get { return this._dropGroup2; }
		set { this._dropGroup2 = value; }
	}
	public string dropNumber2 {
		get { return this._dropNumber2; }
		set { this._dropNumber2 = value; }
	}
	public string dropGroup3 {
		get { return this._dropGroup3; }
		set { this._dropGroup3 = value; }
	}
	public string dropNumber3 {
		get { return this._dropNumber3; }
		set { this._dropNumber3 = value; }
	}
	public string dropGroup4 {
		get { return this._dropGroup4; }
		set { this._dropGroup4 = value; }
	}
	public string dropNumber4 {
		get { return this._dropNumber4; }
		set { this._dropNumber4 = value; }
	}
	public string dropGroup5 {
		get { return this._dropGroup5; }
		set { this._dropGroup5 = value; }
	}
	public string dropNumber5 {
		get { return this._dropNumber5; }
		set { this._dropNumber5 = value; }
	}
	public string name {
		get { return this._name; }
		set { this._name = value; }
	}
	public string desc9 {
		get { return this._desc9; }
		set { this._desc9 = value; }
	}
}
