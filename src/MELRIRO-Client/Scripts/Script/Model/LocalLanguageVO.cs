// 数据表结构。
// 变量定义必须与数据库定义保持一致，且大小写敏感。

/// <summary>
/// 基础配置表。
/// </summary>
public class LocalLanguageVO : DbBaseData
{

	/// <summary>
	/// One row per key, with one text per language. A translation that was never assigned stays
	/// null, and the properties do no checking or fallback.
	/// </summary>
	private string _id;
	private string _SimplifiedChinese;
	private string _TraditionalChinese;
	private string _Arabic;
	private string _English;
	private string _French;
	private string _German;
	private string _Italian;
	private string _Japanese;
	private string _Korean;
	private string _Portuguese;
	private string _Russian;
	private string _Spanish;
	private string _Turkish;

 	public LocalLanguageVO()
	{

	}

	/// <summary>
	/// key
	/// </summary>
	public override string id 
	{
		get 
		{
			// This overrides the DbBaseData member, so the base type exposes this row's key.
			return _id;
		}
		set 
		{
			_id = value;
		}
	}

	/// <summary>
	/// 简体中文
	/// </summary>
	public string SimplifiedChinese 
	{
		get 
		{
			// Every language property is a plain get and set over its backing field. A new
			// language needs a new field and property named to match its column.
			return _SimplifiedChinese;
		}
		set 
		{
			_SimplifiedChinese = value;
		}
	}

	/// <summary>
	/// 繁体中文
	/// </summary>
	public string TraditionalChinese 
	{
		get 
		{
			return _TraditionalChinese;
		}
		set 
		{
			_TraditionalChinese = value;
		}
	}

	/// <summary>
	/// 阿拉伯語
	/// </summary>
	public string Arabic 
	{
		get 
		{
			return _Arabic;
		}
		set 
		{
			_Arabic = value;
		}
	}

	/// <summary>
	/// 英语
	/// </summary>
	public string English 
	{
		get 
		{
			return _English;
		}
		set 
		{
			_English = value;
		}
	}

	/// <summary>
	/// 法语
	/// </summary>
	public string French 
	{
		get 
		{
			return _French;
		}
		set 
		{
			_French = value;
		}
	}

	/// <summary>
	/// 德语
	/// </summary>
	public string German 
	{
		get 
		{
			return _German;
		}
		set 
		{
			_German = value;
		}
	}

	/// <summary>
	/// 意大利语
	/// </summary>
	public string Italian 
	{
		get 
		{
			return _Italian;
		}
		set 
		{
			_Italian = value;
		}
	}

	/// <summary>
	/// 日语
	/// </summary>
	public string Japanese 
	{
		get 
		{
			return _Japanese;
		}
		set 
		{
			_Japanese = value;
		}
	}

	/// <summary>
	/// 韩语
	/// </summary>
	public string Korean 
	{
		get 
		{
			return _Korean;
		}
		set 
		{
			_Korean = value;
		}
	}

	/// <summary>
	/// 葡萄牙语
	/// </summary>
	public string Portuguese 
	{
		get 
		{
			return _Portuguese;
		}
		set 
		{
			_Portuguese = value;
		}
	}

	/// <summary>
	/// 俄语
	/// </summary>
	public string Russian 
	{
		get 
		{
			return _Russian;
		}
		set 
		{
			_Russian = value;
		}
	}

	/// <summary>
	/// 西班牙语
	/// </summary>
	public string Spanish 
	{
		get 
		{
			return _Spanish;
		}
		set 
		{
			_Spanish = value;
		}
	}

	/// <summary>
	/// 土耳其语
	/// </summary>
	public string Turkish 
	{
		get 
		{
			return _Turkish;
		}
		set 
		{
			_Turkish = value;
		}
	}

}
