/// <summary>
/// Holds one stage-reward record: type, stageID and isEnd as int, and Award, name9 and desc9 as
/// strings. Plain get/set properties sit over the fields, with id overriding the base member.
/// </summary>
public class PassStageRewardVO : DbBaseData {
    private string _id;
    private int _type;
    private int _stageID;
    /// <summary>
    /// isEnd is an int, not a bool. Any integer is stored unchanged, and an unset record reads 0.
    /// </summary>
    private int _isEnd;
    private string _Award;
    private string _name9;
    private string _desc9;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public int type {
	    get { return _type; }
	    set { _type = value; }
	}
	public int stageID {
	    get { return _stageID; }
	    set { _stageID = value; }
	}
	public int isEnd {
	    get { return _isEnd; }
	    set { _isEnd = value; }
	}
	public string Award {
	    get { return _Award; }
	    set { _Award = value; }
	}
	public string name9 {
	    get { return _name9; }
	    set { _name9 = value; }
	}
	public string desc9 {
	    get { return _desc9; }
	    set { _desc9 = value; }
	}
}
