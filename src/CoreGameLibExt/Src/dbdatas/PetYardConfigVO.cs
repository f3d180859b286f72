/// <summary>
/// Holds one yard configuration record in which every field is a string. That covers two FSM names,
/// eight camera config entries, lookScreenDisScale, footStep, fieldOfView, name9 and desc9, and id
/// overrides the base member. Each property returns exactly what was assigned, or null when unset.
/// </summary>
public class PetYardConfigVO : DbBaseData {
    private string _id;
    /// <summary>
    /// fsmName and friendFsmName are separate fields. Setting one leaves the other null unless it
    /// is assigned too.
    /// </summary>
    private string _fsmName;
    private string _friendFsmName;
    /// <summary>
    /// The eight camera config entries are independent strings. No defaulting from one to another
    /// happens here.
    /// </summary>
    private string _normalCameraConfig;
    private string _standUpCameraConfig;
    private string _doInteractiveCameraConfig;
    private string _enterInteractiveCameraConfig;
    private string _guideDoorCameraConfig;
    private string _guideStandUpCameraConfig;
    private string _guideNameCameraConfig;
    private string _bowlCameraConfig;
    /// <summary>
    /// lookScreenDisScale and fieldOfView are kept as text. Code needing numbers must parse them
    /// and handle null.
    /// </summary>
    private string _lookScreenDisScale;
    private string _footStep;
    private string _fieldOfView;
    private string _name9;
    private string _desc9;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
	public string fsmName {
	    get { return _fsmName; }
	    set { _fsmName = value; }
	}
	public string friendFsmName {
	    get { return _friendFsmName; }
	    set { _friendFsmName = value; }
	}
	public string normalCameraConfig {
	    get { return _normalCameraConfig; }
	    set { _normalCameraConfig = value; }
	}
	public string standUpCameraConfig {
	    get { return _standUpCameraConfig; }
	    set { _standUpCameraConfig = value; }
	}
	public string doInteractiveCameraConfig {
	    get { return _doInteractiveCameraConfig; }
	    set { _doInteractiveCameraConfig = value; }
	}
	public string enterInteractiveCameraConfig {
	    get { return _enterInteractiveCameraConfig; }
	    set { _enterInteractiveCameraConfig = value; }
	}
	public string guideDoorCameraConfig {
	    get { return _guideDoorCameraConfig; }
	    set { _guideDoorCameraConfig = value; }
	}
	public string guideStandUpCameraConfig {
	    get { return _guideStandUpCameraConfig; }
	    set { _guideStandUpCameraConfig = value; }
	}
	public string guideNameCameraConfig {
	    get { return _guideNameCameraConfig; }
	    set { _guideNameCameraConfig = value; }
	}
	public string bowlCameraConfig {
	    get { return _bowlCameraConfig; }
	    set { _bowlCameraConfig = value; }
	}
	public string lookScreenDisScale {
	    get { return _lookScreenDisScale; }
	    set { _lookScreenDisScale = value; }
	}
	public string footStep {
	    get { return _footStep; }
	    set { _footStep = value; }
	}
	public string fieldOfView {
	    get { return _fieldOfView; }
	    set { _fieldOfView = value; }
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
