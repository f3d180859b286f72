/// <summary>
/// Holds one pet mission record: lvLimit as int, plus three award strings, name and desc9. Plain
/// get/set properties sit over the fields, with id overriding the base member.
/// </summary>
public class PetMissionVO : DbBaseData {
    private string _id;
    private int _lvLimit;
    private string _award;
    /// <summary>
    /// award, award2 and award3 are separate fields. Code reading them has to name each one.
    /// </summary>
    private string _award2;
    private string _award3;
    private string _name;
    private string _desc9;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public int lvLimit {
	    get { return _lvLimit; }
	    set { _lvLimit = value; }
	}
	public string award {
	    get { return _award; }
	    set { _award = value; }
	}
	public string award2 {
	    get { return _award2; }
	    set { _award2 = value; }
	}
	public string award3 {
	    get { return _award3; }
	    set { _award3 = value; }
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
