/// <summary>
/// Holds one pet show record: effect strings for body, toy and UI, plus dialog, desc and one float
/// fxLength. Plain properties sit over the fields, with id overriding the base member.
/// </summary>
public class PetShowVO : DbBaseData {
    private string _id;
    private string _bodyFX;
    private string _toyFX;
    private string _uiFX;
    private string _dialog;
    /// <summary>
    /// fxLength is the only numeric field here, and it reads 0 when never set.
    /// </summary>
    private float _fxLength;
    private string _desc;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public string bodyFX {
	    get { return _bodyFX; }
	    set { _bodyFX = value; }
	}
	public string toyFX {
	    get { return _toyFX; }
	    set { _toyFX = value; }
	}
	public string uiFX {
	    get { return _uiFX; }
	    set { _uiFX = value; }
	}
	public string dialog {
	    get { return _dialog; }
	    set { _dialog = value; }
	}
	public float fxLength {
	    get { return _fxLength; }
	    set { _fxLength = value; }
	}
	public string desc {
	    get { return _desc; }
	    set { _desc = value; }
	}
}
