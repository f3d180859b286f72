/// <summary>
/// Holds one pet motion level record. actionLevel is int, and pointUp, upPuyGold and tagScore are
/// strings stored without parsing. Plain properties sit over the fields, with id overriding the
/// base member.
/// </summary>
public class PetMotionLevelVO : DbBaseData {
    private string _id;
    private int _actionLevel;
    /// <summary>
    /// The three string fields are kept as text. Numeric use of them requires parsing elsewhere.
    /// </summary>
    private string _pointUp;
    private string _upPuyGold;
    private string _tagScore;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public int actionLevel {
	    get { return _actionLevel; }
	    set { _actionLevel = value; }
	}
	public string pointUp {
	    get { return _pointUp; }
	    set { _pointUp = value; }
	}
	public string upPuyGold {
	    get { return _upPuyGold; }
	    set { _upPuyGold = value; }
	}
	public string tagScore {
	    get { return _tagScore; }
	    set { _tagScore = value; }
	}
}
