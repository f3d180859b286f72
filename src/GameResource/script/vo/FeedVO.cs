using CoreGameLib;

/// <summary>
/// One feed record. Setters store values as given, with no range or null checks.
/// </summary>
public class FeedVO:DbBaseData
{
	private string _id;
	/// <summary>
	/// 唯一id	
	/// </summary>
	public override string id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}

	private string _bundle;
	/// <summary>
	/// 包名	
	/// </summary>
	public string bundle {
		get {
			return _bundle;
		}
		set {
			_bundle = value;
		}
	}

	private string _prefab;
	/// <summary>
	/// 资源	
	/// </summary>
	public string prefab {
		get {
			return _prefab;
		}
		set {
			_prefab = value;
		}
	}

	private string _icon;
	/// <summary>
	/// 图标	
	/// </summary>
	public string icon {
		get {
			return _icon;
		}
		set {
			_icon = value;
		}
	}

	private int _species;
	/// <summary>
	/// 食物种类	
	/// </summary>
	public int species {
		get {
			return _species;
		}
		set {
			_species = value;
		}
	}

	private int _relationId;
	/// <summary>
	/// 道具ID	
	/// </summary>
	public int relationId {
		get {
			return _relationId;
		}
		set {
			_relationId = value;
		}
	}

	/// <summary>
	/// value1 holds the slot price as an int. A price of 0 cannot be told apart from a value that
	/// was never assigned.
	/// </summary>
	private int _value1;
	/// <summary>
	/// 槽位价格	
	/// </summary>
	public int value1 {
		get {
			return _value1;
		}
		set {
			_value1 = value;
		}
	}

	private int _petExp;
	/// <summary>
	/// 宠物经验	
	/// </summary>
	public int petExp {
		get {
			return _petExp;
		}
		set {
			_petExp = value;
		}
	}

	/// <summary>
	/// award is a raw string. Its format is decided by the code that reads it.
	/// </summary>
	private string _award;
	/// <summary>
	/// 奖励	
	/// </summary>
	public string award {
		get {
			return _award;
		}
		set {
			_award = value;
		}
	}

	private int _starLevel;
	/// <summary>
	/// 星星等级
	/// </summary>
	public int starLevel {
		get {
			return _starLevel;
		}
		set {
			_starLevel = value;
		}
	}

	private string _shopId;
	/// <summary>
	/// 商城id	
	/// </summary>
	public string shopId {
		get {
			return _shopId;
		}
		set {
			_shopId = value;
		}
	}

	private string _name;
	/// <summary>
	/// 名字	
	/// </summary>
	public string name {
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}

	private int _playAnimId;
	/// <summary>
	/// 喂食动画	
	/// </summary>
	public int playAnimId {
		get {
			return _playAnimId;
		}
		set {
			_playAnimId = value;
		}
	}

	/// <summary>
	/// showBowl is an int rather than a bool, so the reader decides which values count as showing
	/// the bowl.
	/// </summary>
	private int _showBowl;
	/// <summary>
	/// 是否显示底碗	
	/// </summary>
	public int showBowl {
		get {
			return _showBowl;
		}
		set {
			_showBowl = value;
		}
	}

	/// <summary>
	/// addFoodTime, audioDelay and moreDelay are floats. No unit or lower bound is enforced in this
	/// class.
	/// </summary>
	private float _addFoodTime;
	/// <summary>
	/// 添加食物的时间
	/// </summary>
	public float addFoodTime {
		get {
			return _addFoodTime;
		}
		set {
			_addFoodTime = value;
		}
	}

	private float _audioDelay;
	/// <summary>
	/// audio延迟播放时间	
	/// </summary>
	public float audioDelay {
		get {
			return _audioDelay;
		}
		set {
			_audioDelay = value;
		}
	}

	/// <summary>
	/// audioMoreCnt reads 0 when never assigned, the same as a configured count of zero.
	/// </summary>
	private int _audioMoreCnt;
	/// <summary>
	/// 播放audio遍数	
	/// </summary>
	public int audioMoreCnt {
		get {
			return _audioMoreCnt;
		}
		set {
			_audioMoreCnt = value;
		}
	}

	private float _moreDelay;
	/// <summary>
	/// 额外延迟时间	
	/// </summary>
	public float moreDelay {
		get {
			return _moreDelay;
		}
		set {
			_moreDelay = value;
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
