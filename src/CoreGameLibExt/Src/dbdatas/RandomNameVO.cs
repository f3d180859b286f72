/// <summary>
/// Holds one random name record with five name-part strings: adjective, surName, name, petName and
/// enemyName. Plain properties sit over the fields, with id overriding the base member.
/// </summary>
public class RandomNameVO : DbBaseData {
    private string _id;
    /// <summary>
    /// Each part is stored independently. Any part left unset reads as null.
    /// </summary>
    private string _adjective;
    private string _surName;
    private string _name;
    private string _petName;
    private string _enemyName;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public string adjective {
	    get { return _adjective; }
	    set { _adjective = value; }
	}
	public string surName {
	    get { return _surName; }
	    set { _surName = value; }
	}
	public string name {
	    get { return _name; }
	    set { _name = value; }
	}
	public string petName {
	    get { return _petName; }
	    set { _petName = value; }
	}
	public string enemyName {
	    get { return _enemyName; }
	    set { _enemyName = value; }
	}
}
