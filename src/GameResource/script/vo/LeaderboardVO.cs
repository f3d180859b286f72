using CoreGameLib;

public class LeaderboardVO:DbBaseData
{
	private string _id;
	/// <summary>
	/// ID	
	/// </summary>
	public override string id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}

	private int _type;
	/// <summary>
	/// 榜单类型	
	/// </summary>
	public int type {
		get {
			return _type;
		}
		set {
			_type = value;
		}
	}

	/// <summary>
	/// isShowPet uses 1 for yes, per its comment.
	/// </summary>
	private int _isShowPet;
	/// <summary>
	/// 是否显示原型和动作 1是	
	/// </summary>
	public int isShowPet {
		get {
			return _isShowPet;
		}
		set {
			_isShowPet = value;
		}
	}

	/// <summary>
	/// type1 and id1 go together: id1 is the value for the kind named by type1.
	/// </summary>
	private int _type1;
	/// <summary>
	/// 类型1	
	/// </summary>
	public int type1 {
		get {
			return _type1;
		}
		set {
			_type1 = value;
		}
	}

	private int _id1;
	/// <summary>
	/// 类型1的值	
	/// </summary>
	public int id1 {
		get {
			return _id1;
		}
		set {
			_id1 = value;
		}
	}

	/// <summary>
	/// interval and resId are raw strings whose format the reader decides.
	/// </summary>
	private string _interval;
	/// <summary>
	/// 时间区间	
	/// </summary>
	public string interval {
		get {
			return _interval;
		}
		set {
			_interval = value;
		}
	}

	private string _resId;
	/// <summary>
	/// 奖励组编号	
	/// </summary>
	public string resId {
		get {
			return _resId;
		}
		set {
			_resId = value;
		}
	}

	private string _name;
	/// <summary>
	/// 名称	
	/// </summary>
	public string name {
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}

	private string _desc9;
	/// <summary>
	/// 描述	
	/// </summary>
	public string desc9 {
		get {
			return _desc9;
		}
		set {
			_desc9 = value;
		}
	}
}
