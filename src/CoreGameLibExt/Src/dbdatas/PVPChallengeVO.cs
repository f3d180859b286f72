/// <summary>
/// Holds one PVP challenge record as plain fields behind get/set properties, with id overriding the
/// DbBaseData member. Stage links, scores, limits and card and pet values are int. Effects,
/// resource, music, name, desc9 and boxID are strings stored as given. Every accessor returns or
/// assigns its field directly, so an unset int reads 0 and an unset string reads null.
/// </summary>
public class PVPChallengeVO : DbBaseData {
    private string _id;
    /// <summary>
    /// prevStageId and postId are int while id is string. Matching this record's id against them
    /// needs a conversion done outside this class.
    /// </summary>
    private int _prevStageId;
    private int _postId;
    private int _lvlId;
    private int _finishScore;
    private int _sceneId;
    private int _lvLimit;
    private int _stepNumber;
    private int _petLevel;
    private int _petAttr;
    private int _cardLV;
    private int _cardNum;
    /// <summary>
    /// specialEffect and specialEffectRange are opaque text here. Whatever format they carry is
    /// read by other code.
    /// </summary>
    private string _specialEffect;
    private string _specialEffectRange;
    private int _pedometer;
    /// <summary>
    /// Property names are the public members callers compile against. Renaming one, backGoundMusic
    /// included, changes that surface for every user of the class.
    /// </summary>
    private string _resid;
    private string _backGoundMusic;
    private string _name;
    private string _desc9;
    private string _boxID;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public int prevStageId {
	    get { return _prevStageId; }
	    set { _prevStageId = value; }
	}
	public int postId {
	    get { return _postId; }
	    set { _postId = value; }
	}
	public int lvlId {
	    get { return _lvlId; }
	    set { _lvlId = value; }
	}
	public int finishScore {
	    get { return _finishScore; }
	    set { _finishScore = value; }
	}
	public int sceneId {
	    get { return _sceneId; }
	    set { _sceneId = value; }
	}
	public int lvLimit {
	    get { return _lvLimit; }
	    set { _lvLimit = value; }
	}
	public int stepNumber {
	    get { return _stepNumber; }
	    set { _stepNumber = value; }
	}
	public int petLevel {
	    get { return _petLevel; }
	    set { _petLevel = value; }
	}
	public int petAttr {
	    get { return _petAttr; }
	    set { _petAttr = value; }
	}
	public int cardLV {
	    get { return _cardLV; }
	    set { _cardLV = value; }
	}
	public int cardNum {
	    get { return _cardNum; }
	    set { _cardNum = value; }
	}
	public string specialEffect {
	    get { return _specialEffect; }
	    set { _specialEffect = value; }
	}
	public string specialEffectRange {
	    get { return _specialEffectRange; }
	    set { _specialEffectRange = value; }
	}
	public int pedometer {
	    get { return _pedometer; }
	    set { _pedometer = value; }
	}
	public string resid {
	    get { return _resid; }
	    set { _resid = value; }
	}
	public string backGoundMusic {
	    get { return _backGoundMusic; }
	    set { _backGoundMusic = value; }
	}
	public string name {
	    get { return _name; }
	    set { _name = value; }
	}
	public string desc9 {
	    get { return _desc9; }
	    set { _desc9 = value; }
	}
	public string boxID {
	    get { return _boxID; }
	    set { _boxID = value; }
	}
}
