/*
 * Holds one configuration row as a DbBaseData record. Each property reads and writes its own
 * private field, with no validation, conversion or side effects. String fields start as null and
 * numeric fields as 0 until something assigns them. Cost values such as goldCost and unlockCost
 * are kept as raw strings, so their format is interpreted by the calling code, not here.
 */
using CoreGameLib;

public class FarmVO:DbBaseData
{
	/// <summary>
	/// id overrides the DbBaseData member, so code typed against the base class reads and writes
	/// this same backing field.
	/// </summary>
	private string _id;
	/// <summary>
	/// 类型	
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
	/// nextId is a string like id, so it can be compared directly with another record's id without
	/// conversion.
	/// </summary>
	private string _nextId;
	/// <summary>
	/// 新手教程解锁扩展槽位	
	/// </summary>
	public string nextId {
		get {
			return _nextId;
		}
		set {
			_nextId = value;
		}
	}

	private int _openLev;
	/// <summary>
	/// 开启等级	
	/// </summary>
	public int openLev {
		get {
			return _openLev;
		}
		set {
			_openLev = value;
		}
	}

	private string _goldCost;
	/// <summary>
	/// 解锁消耗	
	/// </summary>
	public string goldCost {
		get {
			return _goldCost;
		}
		set {
			_goldCost = value;
		}
	}

	private string _unlockCost;
	/// <summary>
	/// 偷菜槽位解锁消耗	
	/// </summary>
	public string unlockCost {
		get {
			return _unlockCost;
		}
		set {
			_unlockCost = value;
		}
	}

	private int _type;
	/// <summary>
	/// 位置类型	
	/// </summary>
	public int type {
		get {
			return _type;
		}
		set {
			_type = value;
		}
	}

	private string _nodePath;
	/// <summary>
	/// 父节点	
	/// </summary>
	public string nodePath {
		get {
			return _nodePath;
		}
		set {
			_nodePath = value;
		}
	}

	private string _bundle;
	/// <summary>
	/// 资源包	
	/// </summary>
	public string bundle {
		get {
			return _bundle;
		}
		set {
			_bundle = value;
		}
	}

	private string _prefabNotOpen;
	/// <summary>
	/// 未开放显示物	
	/// </summary>
	public string prefabNotOpen {
		get {
			return _prefabNotOpen;
		}
		set {
			_prefabNotOpen = value;
		}
	}

	private string _prefabEmpty;
	/// <summary>
	/// 未使用显示物	
	/// </summary>
	public string prefabEmpty {
		get {
			return _prefabEmpty;
		}
		set {
			_prefabEmpty = value;
		}
	}

	private string _getBundle;
	/// <summary>
	/// 可收取显示打包文件
	/// </summary>
	public string getBundle {
		get {
			return _getBundle;
		}
		set {
			_getBundle = value;
		}
	}

	private string _getPrefab;
	/// <summary>
	/// 可收取显示物	
	/// </summary>
	public string getPrefab {
		get {
			return _getPrefab;
		}
		set {
			_getPrefab = value;
		}
	}

	/// <summary>
	/// name is stored as an int, while desc9 is a string; the two are read differently by callers.
	/// </summary>
	private int _name;
	/// <summary>
	/// 描述	
	/// </summary>
	public int name {
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}

	private string _desc9;
	/// <summary>
	/// 描述说明	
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
