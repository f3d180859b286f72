/*
 * Plain DbBaseData record for one cloth entry: type codes, a float attributePool, a suitId,
 * widget, bundle and prefab strings, star, time, text fields and two int flags. Each property is a
 * direct get/set over its private field, and the empty constructor leaves strings null and numbers
 * zero until a caller sets them.
 */
using System;

public class ClothVO : DbBaseData
{
	private string _id;
	private int _type;
	private int _type1;
	/// <summary>
	/// The only float field in the record; every other numeric value here is an int.
	/// </summary>
	private float _attributePool;
	private int _suitId;
	private string _yardClothWidget;
	private string _battleClothWidget;
	private string _bundle;
	private string _prefab;
	private int _star;
	private int _time;
	private string _resolve;
	private string _name9;
	private string _desc;
	/// <summary>
	/// isEffects and isShow are ints rather than bools, so callers compare them against numbers;
	/// the class itself enforces no range.
	/// </summary>
	private int _isEffects;
	private int _isShow;

	public ClothVO ()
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
	public float attributePool {
		get { return this._attributePool; }
		set { this._attributePool = value; }
	}
	public int suitId {
		get { return this._suitId; }
		set { this._suitId = value; }
	}
	public string yardClothWidget {
		get { return this._yardClothWidget; }
		set { this._yardClothWidget = value; }
	}
	public string battleClothWidget {
		get { return this._battleClothWidget; }
		set { this._battleClothWidget = value; }
	}
	public string bundle {
		get { return this._bundle; }
		set { this._bundle = value; }
	}
	public string prefab {
		get { return this._prefab; }
		set { this._prefab = value; }
	}
	public int star {
		get { return this._star; }
		set { this._star = value; }
	}
	public int time {
		get { return this._time; }
		set { this._time = value; }
	}
	public string resolve {
		get { return this._resolve; }
		set { this._resolve = value; }
	}
	public string name9 {
		get { return this._name9; }
		set { this._name9 = value; }
	}
	public string desc {
		get { return this._desc; }
		set { this._desc = value; }
	}
	public int isEffects {
		get { return this._isEffects; }
		set { this._isEffects = value; }
	}
	public int isShow {
		get { return this._isShow; }
		set { this._isShow = value; }
	}
}
