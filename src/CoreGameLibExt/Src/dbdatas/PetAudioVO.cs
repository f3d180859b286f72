/// <summary>
/// Holds one pet's audio settings as plain fields behind get/set properties, with id overriding the
/// DbBaseData member. Nearly all fields are strings named for actions or states such as brushing,
/// sitting, standing, play, hits and battle outcomes, plus a bundle string. Five state entries
/// (sick, dirty, dismay, thirsty, hungry) each sit next to a float Len field. No accessor validates
/// or links fields, so every value comes back exactly as assigned: null for an unset string and 0
/// for an unset float.
/// </summary>
public class PetAudioVO : DbBaseData {
    private string _id;
    private string _brushend;
    /// <summary>
    /// brushing1 to brushing4 are numbered slots, not an array. Supporting a fifth means adding a
    /// new field and property.
    /// </summary>
    private string _brushing1;
    private string _brushing2;
    private string _brushing3;
    private string _brushing4;
    private string _levUp;
    private string _sick;
    /// <summary>
    /// Each Len float pairs with the string declared just before it. The two are separate
    /// properties, so updating sick does not touch sickLen, and an unset Len reads 0.
    /// </summary>
    private float _sickLen;
    private string _dirty;
    private float _dirtyLen;
    private string _dismay;
    private float _dismayLen;
    private string _thirsty;
    private float _thirstyLen;
    private string _hungry;
    private float _hungryLen;
    private string _drink;
    private string _eat;
    /// <summary>
    /// Sit and stand entries follow the same numbered-slot pattern, with four sit slots and six
    /// stand slots.
    /// </summary>
    private string _sitChild1;
    private string _sitChild2;
    private string _sitChild3;
    private string _sitChild4;
    private string _standChild1;
    private string _standChild2;
    private string _standChild3;
    private string _standChild4;
    private string _standChild5;
    private string _standChild6;
    /// <summary>
    /// C# names are case-sensitive, so LieChild1 and similar capitalised properties must be
    /// referenced with that exact casing.
    /// </summary>
    private string _LieChild1;
    private string _LieChild2;
    private string _LeftLieChild1;
    private string _RightLieChild1;
    private string _LayChild1;
    private string _LayChild2;
    private string _Collect;
    /// <summary>
    /// Play01 to Play04 use two-digit suffixes, unlike the single digits on the other numbered
    /// slots. Any name built from a pattern must match this form exactly.
    /// </summary>
    private string _Play01;
    private string _Play02;
    private string _Play03;
    private string _Play04;
    private string _jump;
    private string _turn;
    private string _hit1;
    private string _hit2;
    private string _hit3;
    /// <summary>
    /// The name rufuse is used as it stands. Renaming it changes the public member that callers
    /// use.
    /// </summary>
    private string _rufuse;
    private string _HomeShow;
    private string _desc;
    /// <summary>
    /// The three battle entries are independent strings. Any of them may be null if the record
    /// never set it.
    /// </summary>
    private string _battleProvoke;
    private string _battleFail;
    private string _battleWin;
    private string _bundle;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	/// <summary>
	/// Like every property in this class, this one returns its field and stores value unchanged,
	/// with no side effects.
	/// </summary>
	public string brushend {
	    get { return _brushend; }
	    set { _brushend = value; }
	}
	public string brushing1 {
	    get { return _brushing1; }
	    set { _brushing1 = value; }
	}
	public string brushing2 {
	    get { return _brushing2; }
	    set { _brushing2 = value; }
	}
	public string brushing3 {
	    get { return _brushing3; }
	    set { _brushing3 = value; }
	}
	public string brushing4 {
	    get { return _brushing4; }
	    set { _brushing4 = value; }
	}
	public string levUp {
	    get { return _levUp; }
	    set { _levUp = value; }
	}
	public string sick {
	    get { return _sick; }
	    set { _sick = value; }
	}
	/// <summary>
	/// sickLen and the other Len properties are the only float-typed members in this class.
	/// </summary>
	public float sickLen {
	    get { return _sickLen; }
	    set { _sickLen = value; }
	}
	public string dirty {
	    get { return _dirty; }
	    set { _dirty = value; }
	}
	public float dirtyLen {
	    get { return _dirtyLen; }
	    set { _dirtyLen = value; }
	}
	public string dismay {
	    get { return _dismay; }
	    set { _dismay = value; }
	}
	public float dismayLen {
	    get { return _dismayLen; }
	    set { _dismayLen = value; }
	}
	public string thirsty {
	    get { return _thirsty; }
	    set { _thirsty = value; }
	}
	public float thirstyLen {
	    get { return _thirstyLen; }
	    set { _thirstyLen = value; }
	}
	public string hungry {
	    get { return _hungry; }
	    set { _hungry = value; }
	}
	public float hungryLen {
	    get { return _hungryLen; }
	    set { _hungryLen = value; }
	}
	public string drink {
	    get { return _drink; }
	    set { _drink = value; }
	}
	public string eat {
	    get { return _eat; }
	    set { _eat = value; }
	}
	public string sitChild1 {
	    get { return _sitChild1; }
	    set { _sitChild1 = value; }
	}
	public string sitChild2 {
	    get { return _sitChild2; }
	    set { _sitChild2 = value; }
	}
	public string sitChild3 {
	    get { return _sitChild3; }
	    set { _sitChild3 = value; }
	}
	public string sitChild4 {
	    get { return _sitChild4; }
	    set { _sitChild4 = value; }
	}
	public string standChild1 {
	    get { return _standChild1; }
	    set { _standChild1 = value; }
	}
	public string standChild2 {
	    get { return _standChild2; }
	    set { _standChild2 = value; }
	}
	public string standChild3 {
	    get { return _standChild3; }
	    set { _standChild3 = value; }
	}
	public string standChild4 {
	    get { return _standChild4; }
	    set { _standChild4 = value; }
	}
	public string standChild5 {
	    get { return _standChild5; }
	    set { _standChild5 = value; }
	}
	public string standChild6 {
	    get { return _standChild6; }
	    set { _standChild6 = value; }
	}
	public string LieChild1 {
	    get { return _LieChild1; }
	    set { _LieChild1 = value; }
	}
	public string LieChild2 {
	    get { return _LieChild2; }
	    set { _LieChild2 = value; }
	}
	public string LeftLieChild1 {
	    get { return _LeftLieChild1; }
	    set { _LeftLieChild1 = value; }
	}
	public string RightLieChild1 {
	    get { return _RightLieChild1; }
	    set { _RightLieChild1 = value; }
	}
	public string LayChild1 {
	    get { return _LayChild1; }
	    set { _LayChild1 = value; }
	}
	public string LayChild2 {
	    get { return _LayChild2; }
	    set { _LayChild2 = value; }
	}
	public string Collect {
	    get { return _Collect; }
	    set { _Collect = value; }
	}
	public string Play01 {
	    get { return _Play01; }
	    set { _Play01 = value; }
	}
	public string Play02 {
	    get { return _Play02; }
	    set { _Play02 = value; }
	}
	public string Play03 {
	    get { return _Play03; }
	    set { _Play03 = value; }
	}
	public string Play04 {
	    get { return _Play04; }
	    set { _Play04 = value; }
	}
	public string jump {
	    get { return _jump; }
	    set { _jump = value; }
	}
	public string turn {
	    get { return _turn; }
	    set { _turn = value; }
	}
	public string hit1 {
	    get { return _hit1; }
	    set { _hit1 = value; }
	}
	public string hit2 {
	    get { return _hit2; }
	    set { _hit2 = value; }
	}
	public string hit3 {
	    get { return _hit3; }
	    set { _hit3 = value; }
	}
	public string rufuse {
	    get { return _rufuse; }
	    set { _rufuse = value; }
	}
	public string HomeShow {
	    get { return _HomeShow; }
	    set { _HomeShow = value; }
	}
	public string desc {
	    get { return _desc; }
	    set { _desc = value; }
	}
	public string battleProvoke {
	    get { return _battleProvoke; }
	    set { _battleProvoke = value; }
	}
	public string battleFail {
	    get { return _battleFail; }
	    set { _battleFail = value; }
	}
	public string battleWin {
	    get { return _battleWin; }
	    set { _battleWin = value; }
	}
	/// <summary>
	/// bundle is a single string shared by the whole record. Nothing here ties it to any particular
	/// audio entry.
	/// </summary>
	public string bundle {
	    get { return _bundle; }
	    set { _bundle = value; }
	}
}
