/*
 * Plain DbBaseData record with an int type1 but a string type2, a missionID, a level limit, a task
 * goal, sign, link id, active count, reward and two names.
 */
using System;

public class DailyMissionVO : DbBaseData
{
	private string _id;
	private int _type1;
	/// <summary>
	/// type2 is a string while type1 is an int, so callers compare the two differently.
	/// </summary>
	private string _type2;
	private string _missionID;
	private int _lvLimit;
	/// <summary>
	/// taskGoal and taskReward are kept as raw strings; any structure inside them is read
	/// elsewhere.
	/// </summary>
	private string _taskGoal;
	private int _sign;
	private int _linkID;
	/// <summary>
	/// activeCount is a plain int with no lower bound.
	/// </summary>
	private int _activeCount;
	private string _taskReward;
	private string _name;
	private string _name1;

	public DailyMissionVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public int type1 {
		get { return this._type1; }
		set { this._type1 = value; }
	}
	public string type2 {
		get { return this._type2; }
		set { this._type2 = value; }
	}
	public string missionID {
		get { return this._missionID; }
		set { this._missionID = value; }
	}
	public int lvLimit {
		get { return this._lvLimit; }
		set { this._lvLimit = value; }
	}
	public string taskGoal {
		get { return this._taskGoal; }
		set { this._taskGoal = value; }
	}
	public int sign {
		get { return this._sign; }
		set { this._sign = value; }
	}
	public int linkID {
		get { return this._linkID; }
		set { this._linkID = value; }
	}
	public int activeCount {
		get { return this._activeCount; }
		set { this._activeCount = value; }
	}
	public string taskReward {
		get { return this._taskReward; }
		set { this._taskReward = value; }
	}
	public string name {
		get { return this._name; }
		set { this._name = value; }
	}
	public string name1 {
		get { return this._name1; }
		set { this._name1 = value; }
	}
}
