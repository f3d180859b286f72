using CoreGameLib;

public class MissionVO : DbBaseData
{
	private string _id;
	/// <summary>
	///任务id研发自己维护	
	/// </summary>
	public override string id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}

	/// <summary>
	/// prevMission and postId are ints while id is a string, so matching them to records needs a
	/// conversion.
	/// </summary>
	private int _prevMission;
	/// <summary>
	///前置任务id	
	/// </summary>
	public int prevMission {
		get {
			return _prevMission;
		}
		set {
			_prevMission = value;
		}
	}

	private int _postId;
	/// <summary>
	///目标任务ID	
	/// </summary>
	public int postId {
		get {
			return _postId;
		}
		set {
			_postId = value;
		}
	}

	/// <summary>
	/// type1 chooses main, side or achievement. The int code for each is not given here.
	/// </summary>
	private int _type1;
	/// <summary>
	///主/分/成就	
	/// </summary>
	public int type1 {
		get {
			return _type1;
		}
		set {
			_type1 = value;
		}
	}

	private string _type2;
	/// <summary>
	///任务类型	
	/// </summary>
	public string type2 {
		get {
			return _type2;
		}
		set {
			_type2 = value;
		}
	}

	private string _missionID;
	/// <summary>
	///对应任务id	
	/// </summary>
	public string missionID {
		get {
			return _missionID;
		}
		set {
			_missionID = value;
		}
	}

	private int _lvLimit;
	/// <summary>
	///任务接取等级限制	
	/// </summary>
	public int lvLimit {
		get {
			return _lvLimit;
		}
		set {
			_lvLimit = value;
		}
	}

	/// <summary>
	/// taskGoal and taskReward are raw strings whose format the reader decides.
	/// </summary>
	private string _taskGoal;
	/// <summary>
	///任务目标	
	/// </summary>
	public string taskGoal {
		get {
			return _taskGoal;
		}
		set {
			_taskGoal = value;
		}
	}

	private string _taskReward;
	/// <summary>
	///任务奖励	
	/// </summary>
	public string taskReward {
		get {
			return _taskReward;
		}
		set {
			_taskReward = value;
		}
	}

	private string _name;
	/// <summary>
	///任务名称	
	/// </summary>
	public string name {
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}

	/// <summary>
	/// name1 holds the task description, not a second name.
	/// </summary>
	private string _name1;
	/// <summary>
	///任务描述	
	/// </summary>
	public string name1 {
		get {
			return _name1;
		}
		set {
			_name1 = value;
		}
	}

	private int _linkId;
	/// <summary>
	///跳转id	
	/// </summary>
	public int linkId {
		get {
			return _linkId;
		}
		set {
			_linkId = value;
		}
	}
 }
