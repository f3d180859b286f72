/// <summary>
/// Holds one order-mission record as private fields behind public get/set properties, and overrides
/// the id member inherited from DbBaseData with its own string field. Level, counts and type bounds
/// are int. Group, the six library slots and award are string, kept exactly as assigned. No
/// property validates, converts or raises events. A field that is never set reads as null for
/// strings and 0 for ints.
/// </summary>
public class OrderMissionVO : DbBaseData {
    private string _id;
    private int _level;
    private string _RateGroup;
    /// <summary>
    /// The six library slots are separate fields, not a collection. Code that walks them has to
    /// name each property, and adding a seventh means adding both a field and a property.
    /// </summary>
    private string _propsLibrary1;
    private string _propsLibrary2;
    private string _propsLibrary3;
    private string _propsLibrary4;
    private string _propsLibrary5;
    private string _propsLibrary6;
    private int _missionNum;
    /// <summary>
    /// minNum/maxNum and minType/maxType are each set on their own. Nothing in this class compares
    /// a pair's two values.
    /// </summary>
    private int _minNum;
    private int _maxNum;
    private int _minType;
    private int _maxType;
    private string _award;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public int level {
	    get { return _level; }
	    set { _level = value; }
	}
	public string RateGroup {
	    get { return _RateGroup; }
	    set { _RateGroup = value; }
	}
	public string propsLibrary1 {
	    get { return _propsLibrary1; }
	    set { _propsLibrary1 = value; }
	}
	public string propsLibrary2 {
	    get { return _propsLibrary2; }
	    set { _propsLibrary2 = value; }
	}
	public string propsLibrary3 {
	    get { return _propsLibrary3; }
	    set { _propsLibrary3 = value; }
	}
	public string propsLibrary4 {
	    get { return _propsLibrary4; }
	    set { _propsLibrary4 = value; }
	}
	public string propsLibrary5 {
	    get { return _propsLibrary5; }
	    set { _propsLibrary5 = value; }
	}
	public string propsLibrary6 {
	    get { return _propsLibrary6; }
	    set { _propsLibrary6 = value; }
	}
	public int missionNum {
	    get { return _missionNum; }
	    set { _missionNum = value; }
	}
	public int minNum {
	    get { return _minNum; }
	    set { _minNum = value; }
	}
	public int maxNum {
	    get { return _maxNum; }
	    set { _maxNum = value; }
	}
	public int minType {
	    get { return _minType; }
	    set { _minType = value; }
	}
	public int maxType {
	    get { return _maxType; }
	    set { _maxType = value; }
	}
	public string award {
	    get { return _award; }
	    set { _award = value; }
	}
}
