/// <summary>
/// Holds one PVP rank record as plain fields behind get/set properties, with id overriding the
/// DbBaseData member. Nine values are int: Ranklevel, rankBottom, factorK, sceneId, num, time,
/// shopId, isEnd and totalQuantity. Awards, prefabs, music, bundle, effect range and text are
/// strings. No accessor validates or converts anything.
/// </summary>
public class PvpVO : DbBaseData {
    private string _id;
    private int _Ranklevel;
    private string _prefab;
    private int _rankBottom;
    private int _factorK;
    private int _sceneId;
    private string _winAward;
    /// <summary>
    /// awardNum is a string, unlike the int count fields below. Callers must parse it themselves.
    /// </summary>
    private string _awardNum;
    private string _seasonAward;
    private string _goldCupAward;
    private string _backGoundMusic;
    private string _name9;
    private string _desc9;
    private string _bundle;
    private string _prefab1;
    private string _specialEffectRange;
    private int _num;
    private int _time;
    private int _shopId;
    /// <summary>
    /// isEnd is an int, not a bool, and any value is stored unchanged.
    /// </summary>
    private int _isEnd;
    private string _boxDesc;
    private int _totalQuantity;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public int Ranklevel {
	    get { return _Ranklevel; }
	    set { _Ranklevel = value; }
	}
	public string prefab {
	    get { return _prefab; }
	    set { _prefab = value; }
	}
	public int rankBottom {
	    get { return _rankBottom; }
	    set { _rankBottom = value; }
	}
	public int factorK {
	    get { return _factorK; }
	    set { _factorK = value; }
	}
	public int sceneId {
	    get { return _sceneId; }
	    set { _sceneId = value; }
	}
	public string winAward {
	    get { return _winAward; }
	    set { _winAward = value; }
	}
	public string awardNum {
	    get { return _awardNum; }
	    set { _awardNum = value; }
	}
	public string seasonAward {
	    get { return _seasonAward; }
	    set { _seasonAward = value; }
	}
	public string goldCupAward {
	    get { return _goldCupAward; }
	    set { _goldCupAward = value; }
	}
	public string backGoundMusic {
	    get { return _backGoundMusic; }
	    set { _backGoundMusic = value; }
	}
	public string name9 {
	    get { return _name9; }
	    set { _name9 = value; }
	}
	public string desc9 {
	    get { return _desc9; }
	    set { _desc9 = value; }
	}
	public string bundle {
	    get { return _bundle; }
	    set { _bundle = value; }
	}
	public string prefab1 {
	    get { return _prefab1; }
	    set { _prefab1 = value; }
	}
	public string specialEffectRange {
	    get { return _specialEffectRange; }
	    set { _specialEffectRange = value; }
	}
	public int num {
	    get { return _num; }
	    set { _num = value; }
	}
	public int time {
	    get { return _time; }
	    set { _time = value; }
	}
	public int shopId {
	    get { return _shopId; }
	    set { _shopId = value; }
	}
	public int isEnd {
	    get { return _isEnd; }
	    set { _isEnd = value; }
	}
	public string boxDesc {
	    get { return _boxDesc; }
	    set { _boxDesc = value; }
	}
	public int totalQuantity {
	    get { return _totalQuantity; }
	    set { _totalQuantity = value; }
	}
}
