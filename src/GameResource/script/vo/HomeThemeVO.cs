/*
 * A DbBaseData record with a bundle, a prefab path, a showerFogPrefab string, an int theme kind,
 * an int isOpen flag and the texts name9 and desc9. All properties are plain field pass-throughs
 * with no validation.
 */
using CoreGameLib;

public class HomeThemeVO:DbBaseData
{
	private string _id;
	/// <summary>
	/// id	
	/// </summary>
	public override string id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}

	private string _bundle;
	/// <summary>
	/// 打包文件名,已7（文件夹7：视觉资源）开始  
	/// </summary>
	public string bundle {
		get {
			return _bundle;
		}
		set {
			_bundle = value;
		}
	}

	private int _theme;
	/// <summary>
	/// 主界面类型	
	/// </summary>
	public int theme {
		get {
			return _theme;
		}
		set {
			_theme = value;
		}
	}

	private string _prefab;
	/// <summary>
	/// prefab路径	
	/// </summary>
	public string prefab {
		get {
			return _prefab;
		}
		set {
			_prefab = value;
		}
	}

	private string _showerFogPrefab;
	/// <summary>
	/// showerfog组件	
	/// </summary>
	public string showerFogPrefab {
		get {
			return _showerFogPrefab;
		}
		set {
			_showerFogPrefab = value;
		}
	}

	/// <summary>
	/// isOpen is an int. This class attaches no meaning to any value, and the field stays 0 until
	/// set.
	/// </summary>
	private int _isOpen;
	/// <summary>
	/// 是否是解锁	
	/// </summary>
	public int isOpen {
		get {
			return _isOpen;
		}
		set {
			_isOpen = value;
		}
	}

	private string _name9;
	/// <summary>
	/// 名称	
	/// </summary>
	public string name9 {
		get {
			return _name9;
		}
		set {
			_name9 = value;
		}
	}

	private string _desc9;
	/// <summary>
	/// 描述	
	/// </summary>
	public string desc9 {
		get {
			return _desc9;
		}
		set {
			_desc9 = value;
		}
	}
}
