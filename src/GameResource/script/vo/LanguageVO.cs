/*
 * A DbBaseData record holding a string id plus one string property per language, thirteen in all,
 * each stored in its own field. No property falls back to another, so a language left unset reads
 * as null rather than as another language's text. Choosing which property to read for the current
 * language happens outside this class.
 */
using CoreGameLib;

public class LanguageVO : DbBaseData
{
	/// <summary>
	/// id has no summary. It is the key shared by every language property of this record and
	/// overrides the DbBaseData member.
	/// </summary>
	private string _id;
	public override string id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}

	/// <summary>
	/// Adding a language means adding another field and property pair like this one; nothing else
	/// in the class needs to change.
	/// </summary>
	private string _SimplifiedChinese;
	/// <summary>
	///简体中文	
	/// </summary>
	public string SimplifiedChinese {
		get {
			return _SimplifiedChinese;
		}
		set {
			_SimplifiedChinese = value;
		}
	}

	private string _TraditionalChinese;
	/// <summary>
	///繁体中文	
	/// </summary>
	public string TraditionalChinese {
		get {
			return _TraditionalChinese;
		}
		set {
			_TraditionalChinese = value;
		}
	}

	private string _Arabic;
	/// <summary>
	///阿拉伯语	
	/// </summary>
	public string Arabic {
		get {
			return _Arabic;
		}
		set {
			_Arabic = value;
		}
	}

	private string _English;
	/// <summary>
	///英语	
	/// </summary>
	public string English {
		get {
			return _English;
		}
		set {
			_English = value;
		}
	}

	private string _French;
	/// <summary>
	///法语	
	/// </summary>
	public string French {
		get {
			return _French;
		}
		set {
			_French = value;
		}
	}

	private string _German;
	/// <summary>
	///德语	
	/// </summary>
	public string German {
		get {
			return _German;
		}
		set {
			_German = value;
		}
	}

	private string _Italian;
	/// <summary>
	///意大利语	
	/// </summary>
	public string Italian {
		get {
			return _Italian;
		}
		set {
			_Italian = value;
		}
	}

	private string _Japanese;
	/// <summary>
	///日本语	
	/// </summary>
	public string Japanese {
		get {
			return _Japanese;
		}
		set {
			_Japanese = value;
		}
	}

	private string _Korean;
	/// <summary>
	///韩国语	
	/// </summary>
	public string Korean {
		get {
			return _Korean;
		}
		set {
			_Korean = value;
		}
	}

	private string _Portuguese;
	/// <summary>
	///葡萄牙语	
	/// </summary>
	public string Portuguese {
		get {
			return _Portuguese;
		}
		set {
			_Portuguese = value;
		}
	}

	private string _Russian;
	/// <summary>
	///俄语	
	/// </summary>
	public string Russian {
		get {
			return _Russian;
		}
		set {
			_Russian = value;
		}
	}

	private string _Spanish;
	/// <summary>
	///西班牙语	
	/// </summary>
	public string Spanish {
		get {
			return _Spanish;
		}
		set {
			_Spanish = value;
		}
	}

	private string _Turkish;
	/// <summary>
	///土耳其语	
	/// </summary>
	public string Turkish {
		get {
			return _Turkish;
		}
		set {
			_Turkish = value;
		}
	}
}
