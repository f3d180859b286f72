/*
 * Plain DbBaseData record for a farm item: a type, one bundle with ready, grow and OK prefabs, an
 * icon bundle and prefab, levelOpen, buyGold, speedDiamond and time ints, an output, an int name,
 * three audio names and desc9 text. Each property only reads or writes its private field.
 */
using System;

public class FarmItemVO : DbBaseData
{
	private string _id;
	private int _type;
	private string _bundle;
	/// <summary>
	/// prefabReady, prefabGrow and prefabOK all share the single bundle field, while the icon has
	/// its own iconBundle.
	/// </summary>
	private string _prefabReady;
	private string _prefabGrow;
	private string _prefabOK;
	private string _iconBundle;
	private string _iconPrefab;
	/// <summary>
	/// levelOpen, buyGold, speedDiamond and time are ints starting at zero; no range is enforced,
	/// so a zero time is accepted as is.
	/// </summary>
	private int _levelOpen;
	private int _buyGold;
	private int _speedDiamond;
	private int _time;
	/// <summary>
	/// outPut stays a raw string, unlike the numeric fields around it.
	/// </summary>
	private string _outPut;
	private int _name;
	private string _plantAudio;
	private string _touchAudio;
	private string _getAudio;
	private string _desc9;

	public FarmItemVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public int type {
		get { return this._type; }
		set { this._type = value; }
	}
	public string bundle {
		get { return this._bundle; }
		set { this._bundle = value; }
	}
	public string prefabReady {
		get { return this._prefabReady; }
		set { this._prefabReady = value; }
	}
	public string prefabGrow {
		get { return this._prefabGrow; }
		set { this._prefabGrow = value; }
	}
	public string prefabOK {
		get { return this._prefabOK; }
		set { this._prefabOK = value; }
	}
	public string iconBundle {
		get { return this._iconBundle; }
		set { this._iconBundle = value; }
	}
	public string iconPrefab {
		get { return this._iconPrefab; }
		set { this._iconPrefab = value; }
	}
	public int levelOpen {
		get { return this._levelOpen; }
		set { this._levelOpen = value; }
	}
	public int buyGold {
		get { return this._buyGold; }
		set { this._buyGold = value; }
	}
	public int speedDiamond {
		get { return this._speedDiamond; }
		set { this._speedDiamond = value; }
	}
	public int time {
		get { return this._time; }
		set { this._time = value; }
	}
	public string outPut {
		get { return this._outPut; }
		set { this._outPut = value; }
	}
	public int name {
		get { return this._name; }
		set { this._name = value; }
	}
	public string plantAudio {
		get { return this._plantAudio; }
		set { this._plantAudio = value; }
	}
	public string touchAudio {
		get { return this._touchAudio; }
		set { this._touchAudio = value; }
	}
	public string getAudio {
		get { return this._getAudio; }
		set { this._getAudio = value; }
	}
	public string desc9 {
		get { return this._desc9; }
		set { this._desc9 = value; }
	}
}
