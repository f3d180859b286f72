/*
 * Plain DbBaseData record with icon bundle and prefab strings, two int outputs, a cost, and int
 * name and des values; every property simply reads or writes its private field.
 */
using System;

public class BuyGoldVO : DbBaseData
{
	private string _id;
	private string _icon_bundle;
	private string _icon_prefab;
	private int _output1;
	private int _output2;
	/// <summary>
	/// cost is kept as a raw string, unlike the int outputs, so any numeric use needs parsing by
	/// the reader.
	/// </summary>
	private string _cost;
	private int _name;
	private int _des;

	public BuyGoldVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public string icon_bundle {
		get { return this._icon_bundle; }
		set { this._icon_bundle = value; }
	}
	public string icon_prefab {
		get { return this._icon_prefab; }
		set { this._icon_prefab = value; }
	}
	public int output1 {
		get { return this._output1; }
		set { this._output1 = value; }
	}
	public int output2 {
		get { return this._output2; }
		set { this._output2 = value; }
	}
	public string cost {
		get { return this._cost; }
		set { this._cost = value; }
	}
	public int name {
		get { return this._name; }
		set { this._name = value; }
	}
	public int des {
		get { return this._des; }
		set { this._des = value; }
	}
}
