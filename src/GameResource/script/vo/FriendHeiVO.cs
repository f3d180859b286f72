/*
 * A string id with int expendLove and output, each stored as given. The setters accept any int,
 * including negatives, and the int fields default to 0.
 */
using CoreGameLib;

public class FriendHeiVO:DbBaseData
{
	private string _id;
	/// <summary>
	/// ID	
	/// </summary>
	public override string id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}

	private int _expendLove;
	/// <summary>
	/// 消耗被拖拽物亲密度	
	/// </summary>
	public int expendLove {
		get {
			return _expendLove;
		}
		set {
			_expendLove = value;
		}
	}

	private int _output;
	/// <summary>
	/// 产出	
	/// </summary>
	public int output {
		get {
			return _output;
		}
		set {
			_output = value;
		}
	}
}
