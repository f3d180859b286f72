using CoreGameLib;

public class LevelVO : DbBaseData
{
	/// <summary>
	/// id is the level number kept as a string. Compare levels only after parsing them, since "10"
	/// sorts before "9" as text.
	/// </summary>
	private string _id;
	/// <summary>
	///等级	
	/// </summary>
	public override string id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}

	private int _levelExp;
	/// <summary>
	///等级升级经验	
	/// </summary>
	public int levelExp {
		get {
			return _levelExp;
		}
		set {
			_levelExp = value;
		}
	}

	private int _powerUp;
	/// <summary>
	///升级体力上限增加值	
	/// </summary>
	public int powerUp {
		get {
			return _powerUp;
		}
		set {
			_powerUp = value;
		}
	}

	private string _award;
	/// <summary>
	///奖励	
	/// </summary>
	public string award {
		get {
			return _award;
		}
		set {
			_award = value;
		}
	}

	private string _func;
	/// <summary>
	///功能开放	
	/// </summary>
	public string func {
		get {
			return _func;
		}
		set {
			_func = value;
		}
	}	
}
