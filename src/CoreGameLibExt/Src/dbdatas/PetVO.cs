/// <summary>
/// Holds one pet definition record as plain fields behind get/set properties, with id overriding
/// the DbBaseData member. It mixes int values (type, YardConfigID, species, petStar, PetSize,
/// sickClothID), two float scales, and strings for bundles, prefabs, hands, card, shop, guide,
/// upgrade effects, text and placement. No accessor validates or converts, so each value is
/// returned exactly as assigned: null for unset strings and 0 for unset numbers.
/// </summary>
public class PetVO : DbBaseData {
    private string _id;
    private int _type;
    private string _bundle;
    private string _prefab;
    private string _prefabBattle;
    /// <summary>
    /// YardConfigID is int while PetYardConfigVO.id is string. Matching the two requires converting
    /// one of them outside this class.
    /// </summary>
    private int _YardConfigID;
    private string _leftHand;
    private string _rightHand;
    private string _birthCard;
    private int _species;
    private int _petStar;
    private string _shopId;
    private string _stageGuide;
    /// <summary>
    /// scale and scaleBattle are independent floats. Setting one does not change the other, and
    /// either reads 0 until it is assigned.
    /// </summary>
    private float _scale;
    private int _PetSize;
    private float _scaleBattle;
    private string _upgradePrefab;
    private string _upgradeFxBundle;
    private string _upgradeFxPrefab;
    /// <summary>
    /// sickClothID is stored as int.
    /// </summary>
    private int _sickClothID;
    private string _name9;
    private string _desc9;
    private string _desc;
    /// <summary>
    /// dialogPos, petPos and petRotate are plain strings. Any conversion into positions or
    /// rotations happens outside this class.
    /// </summary>
    private string _dialogPos;
    private string _petPos;
    private string _petRotate;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public int type {
	    get { return _type; }
	    set { _type = value; }
	}
	public string bundle {
	    get { return _bundle; }
	    set { _bundle = value; }
	}
	public string prefab {
	    get { return _prefab; }
	    set { _prefab = value; }
	}
	public string prefabBattle {
	    get { return _prefabBattle; }
	    set { _prefabBattle = value; }
	}
	public int YardConfigID {
	    get { return _YardConfigID; }
	    set { _YardConfigID = value; }
	}
	public string leftHand {
	    get { return _leftHand; }
	    set { _leftHand = value; }
	}
	public string rightHand {
	    get { return _rightHand; }
	    set { _rightHand = value; }
	}
	public string birthCard {
	    get { return _birthCard; }
	    set { _birthCard = value; }
	}
	public int species {
	    get { return _species; }
	    set { _species = value; }
	}
	public int petStar {
	    get { return _petStar; }
	    set { _petStar = value; }
	}
	public string shopId {
	    get { return _shopId; }
	    set { _shopId = value; }
	}
	public string stageGuide {
	    get { return _stageGuide; }
	    set { _stageGuide = value; }
	}
	public float scale {
	    get { return _scale; }
	    set { _scale = value; }
	}
	public int PetSize {
	    get { return _PetSize; }
	    set { _PetSize = value; }
	}
	public float scaleBattle {
	    get { return _scaleBattle; }
	    set { _scaleBattle = value; }
	}
	public string upgradePrefab {
	    get { return _upgradePrefab; }
	    set { _upgradePrefab = value; }
	}
	public string upgradeFxBundle {
	    get { return _upgradeFxBundle; }
	    set { _upgradeFxBundle = value; }
	}
	public string upgradeFxPrefab {
	    get { return _upgradeFxPrefab; }
	    set { _upgradeFxPrefab = value; }
	}
	public int sickClothID {
	    get { return _sickClothID; }
	    set { _sickClothID = value; }
	}
	public string name9 {
	    get { return _name9; }
	    set { _name9 = value; }
	}
	public string desc9 {
	    get { return _desc9; }
	    set { _desc9 = value; }
	}
	public string desc {
	    get { return _desc; }
	    set { _desc = value; }
	}
	public string dialogPos {
	    get { return _dialogPos; }
	    set { _dialogPos = value; }
	}
	public string petPos {
	    get { return _petPos; }
	    set { _petPos = value; }
	}
	public string petRotate {
	    get { return _petRotate; }
	    set { _petRotate = value; }
	}
}
