/*
 * Plain DbBaseData record with int satiationMax, badMood, flickerValue and consumptionInterval
 * values plus name, name1 and desc9 text.
 */
using System;

public class ConsumpitonAttributeVO : DbBaseData
{
	private string _id;
	/// <summary>
	/// The four ints start at zero and accept any value, including negatives; no range is enforced
	/// here, so limits must be kept by whoever fills or uses them.
	/// </summary>
	private int _satiationMax;
	private int _badMood;
	private int _flickerValue;
	private int _consumptionInterval;
	private string _name;
	private string _name1;
	private string _desc9;

	public ConsumpitonAttributeVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public int satiationMax {
		get { return this._satiationMax; }
		set { this._satiationMax = value; }
	}
	public int badMood {
		get { return this._badMood; }
		set { this._badMood = value; }
	}
	public int flickerValue {
		get { return this._flickerValue; }
		set { this._flickerValue = value; }
	}
	public int consumptionInterval {
		get { return this._consumptionInterval; }
		set { this._consumptionInterval = value; }
	}
	public string name {
		get { return this._name; }
		set { this._name = value; }
	}
	public string name1 {
		get { return this._name1; }
		set { this._name1 = value; }
	}
	public string desc9 {
		get { return this._desc9; }
		set { this._desc9 = value; }
	}
}
