/// <summary>
/// Holds one PVP enemy record: grade, sex and robotType as int, and lev, medal, monsterID, name and
/// desc9 as strings. Plain get/set properties sit over the fields, with id overriding the base
/// member.
/// </summary>
public class PvpEnemyVO : DbBaseData {
    private string _id;
    /// <summary>
    /// lev is a string, not an int. Comparing it numerically requires parsing outside this class.
    /// </summary>
    private string _lev;
    private int _grade;
    private int _sex;
    private string _medal;
    private string _monsterID;
    private int _robotType;
    private string _name;
    private string _desc9;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public string lev {
	    get { return _lev; }
	    set { _lev = value; }
	}
	public int grade {
	    get { return _grade; }
	    set { _grade = value; }
	}
	public int sex {
	    get { return _sex; }
	    set { _sex = value; }
	}
	public string medal {
	    get { return _medal; }
	    set { _medal = value; }
	}
	public string monsterID {
	    get { return _monsterID; }
	    set { _monsterID = value; }
	}
	public int robotType {
	    get { return _robotType; }
	    set { _robotType = value; }
	}
	public string name {
	    get { return _name; }
	    set { _name = value; }
	}
	public string desc9 {
	    get { return _desc9; }
	    set { _desc9 = value; }
	}
}
