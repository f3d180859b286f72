/// <summary>
/// Holds one pet level record: levelExp, trainLevelExp and powerUp as int, func as string. Plain
/// get/set properties sit over the fields, with id overriding the base member.
/// </summary>
public class PetLevelVO : DbBaseData {
    private string _id;
    private int _levelExp;
    private int _trainLevelExp;
    private int _powerUp;
    /// <summary>
    /// func is opaque text. Any meaning inside it is interpreted by other code.
    /// </summary>
    private string _func;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public int levelExp {
	    get { return _levelExp; }
	    set { _levelExp = value; }
	}
	public int trainLevelExp {
	    get { return _trainLevelExp; }
	    set { _trainLevelExp = value; }
	}
	public int powerUp {
	    get { return _powerUp; }
	    set { _powerUp = value; }
	}
	public string func {
	    get { return _func; }
	    set { _func = value; }
	}
}
