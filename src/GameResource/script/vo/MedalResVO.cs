/*
 * A three-field DbBaseData record: a string id, a resNum string in the format named by its
 * summary, and a note in desc. None of them is parsed here.
 */
using CoreGameLib;

public class MedalResVO:DbBaseData
{
	private string _id;
	/// <summary>
	///ID	
	/// </summary>
	public override string id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}

	private string _resNum;
	/// <summary>
	///道具theme_prop_type_num	
	/// </summary>
	public string resNum {
		get {
			return _resNum;
		}
		set {
			_resNum = value;
		}
	}

	private string _desc;
	/// <summary>
	///备注	
	/// </summary>
	public string desc {
		get {
			return _desc;
		}
		set {
			_desc = value;
		}
	}
}
