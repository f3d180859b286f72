/// <summary>
/// Holds one player head record: index and isHeadPool as int, and prefab, bundle and desc as
/// strings. Plain properties sit over the fields, with id overriding the base member.
/// </summary>
public class PlayerHeadVO : DbBaseData {
    private string _id;
    private int _index;
    /// <summary>
    /// isHeadPool is an int, not a bool, and it reads 0 when unset.
    /// </summary>
    private int _isHeadPool;
    private string _prefab;
    private string _bundle;
    private string _desc;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public int index {
	    get { return _index; }
	    set { _index = value; }
	}
	public int isHeadPool {
	    get { return _isHeadPool; }
	    set { _isHeadPool = value; }
	}
	public string prefab {
	    get { return _prefab; }
	    set { _prefab = value; }
	}
	public string bundle {
	    get { return _bundle; }
	    set { _bundle = value; }
	}
	public string desc {
	    get { return _desc; }
	    set { _desc = value; }
	}
}
