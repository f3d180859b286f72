/// <summary>
/// Holds one pet attribute record linking petId and quality to an attributePool string. Plain
/// get/set properties sit over the fields, with id overriding the DbBaseData member.
/// </summary>
public class PetAttrVO : DbBaseData {
    private string _id;
    /// <summary>
    /// petId is stored as text, the same type as id. No lookup or check against another record
    /// happens here.
    /// </summary>
    private string _petId;
    private int _quality;
    private string _attributePool;
    private string _name9;
    private string _desc9;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public string petId {
	    get { return _petId; }
	    set { _petId = value; }
	}
	public int quality {
	    get { return _quality; }
	    set { _quality = value; }
	}
	public string attributePool {
	    get { return _attributePool; }
	    set { _attributePool = value; }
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
