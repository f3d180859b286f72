/// <summary>
/// Holds one parameter record in which every field is a string, including vInt and vFloat, and id
/// overrides the DbBaseData member. The class never parses or converts anything; each property
/// hands back exactly what was assigned, and null when nothing was.
/// </summary>
public class ParamVO : DbBaseData {
    private string _id;
    private string _functionValue;
    private string _functionValue1;
    /// <summary>
    /// vInt and vFloat are typed as string. A caller that wants a number must parse the text itself
    /// and decide what to do with null or non-numeric content.
    /// </summary>
    private string _vInt;
    private string _vFloat;
    private string _vString;
    private string _vRes;
    private string _bundle;
    /// <summary>
    /// The three prefab slots and the single bundle slot are independent fields. Setting one leaves
    /// the others unchanged.
    /// </summary>
    private string _prefab1;
    private string _prefab2;
    private string _prefab3;
    private string _name9;
    private string _desc9;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public string functionValue {
	    get { return _functionValue; }
	    set { _functionValue = value; }
	}
	public string functionValue1 {
	    get { return _functionValue1; }
	    set { _functionValue1 = value; }
	}
	public string vInt {
	    get { return _vInt; }
	    set { _vInt = value; }
	}
	public string vFloat {
	    get { return _vFloat; }
	    set { _vFloat = value; }
	}
	public string vString {
	    get { return _vString; }
	    set { _vString = value; }
	}
	public string vRes {
	    get { return _vRes; }
	    set { _vRes = value; }
	}
	public string bundle {
	    get { return _bundle; }
	    set { _bundle = value; }
	}
	public string prefab1 {
	    get { return _prefab1; }
	    set { _prefab1 = value; }
	}
	public string prefab2 {
	    get { return _prefab2; }
	    set { _prefab2 = value; }
	}
	public string prefab3 {
	    get { return _prefab3; }
	    set { _prefab3 = value; }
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
