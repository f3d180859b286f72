/// <summary>
/// Holds one pet motion record: actionStar, maxLevel, type1, type4 and actionId as int, and icon
/// and desc9 as strings. Plain get/set properties sit over the fields, with id overriding the base
/// member.
/// </summary>
public class PetMotionVO : DbBaseData {
    private string _id;
    private int _actionStar;
    private int _maxLevel;
    /// <summary>
    /// Only type1 and type4 exist. There are no type2 or type3 members in this class.
    /// </summary>
    private int _type1;
    private int _type4;
    private int _actionId;
    private string _icon;
    private string _desc9;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public int actionStar {
	    get { return _actionStar; }
	    set { _actionStar = value; }
	}
	public int maxLevel {
	    get { return _maxLevel; }
	    set { _maxLevel = value; }
	}
	public int type1 {
	    get { return _type1; }
	    set { _type1 = value; }
	}
	public int type4 {
	    get { return _type4; }
	    set { _type4 = value; }
	}
	public int actionId {
	    get { return _actionId; }
	    set { _actionId = value; }
	}
	public string icon {
	    get { return _icon; }
	    set { _icon = value; }
	}
	public string desc9 {
	    get { return _desc9; }
	    set { _desc9 = value; }
	}
}
