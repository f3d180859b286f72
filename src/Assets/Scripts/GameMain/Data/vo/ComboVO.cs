/*
 * Plain DbBaseData record for one combo entry: prevStageId and postId, type, star, a condition,
 * three finish scores, the combo data, a scene, icon, music and box references, and text. All
 * properties are direct get/set over private fields, so nothing ties the scores or ids together
 * inside the class.
 */
using System;

public class ComboVO : DbBaseData
{
	private string _id;
	/// <summary>
	/// prevStageId and postId are ints while id is a string, so matching them to other records
	/// needs a conversion on the reader's side.
	/// </summary>
	private int _prevStageId;
	private int _postId;
	private int _type;
	private int _star;
	private string _condition;
	/// <summary>
	/// finishScore1 to finishScore3 are three separate ints; the class does not require them to be
	/// in any order.
	/// </summary>
	private int _finishScore1;
	private int _finishScore2;
	private int _finishScore3;
	private string _combo;
	private int _sceneId;
	private string _titleIcon;
	private string _headIconBG;
	private string _resid;
	private string _backGoundMusic;
	/// <summary>
	/// boxID, resid and backGoundMusic are plain strings, null until set.
	/// </summary>
	private string _boxID;
	private string _name;
	private string _desc9;
	private string _bundle;

	public ComboVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public int prevStageId {
		get { return this._prevStageId; }
		set { this._prevStageId = value; }
	}
	public int postId {
		get { return this._postId; }
		set { this._postId = value; }
	}
	public int type {
		get { return this._type; }
		set { this._type = value; }
	}
	public int star {
		get { return this._star; }
		set { this._star = value; }
	}
	public string condition {
		get { return this._condition; }
		set { this._condition = value; }
	}
	public int finishScore1 {
		get { return this._finishScore1; }
		set { this._finishScore1 = value; }
	}
	public int finishScore2 {
		get { return this._finishScore2; }
		set { this._finishScore2 = value; }
	}
	public int finishScore3 {
		get { return this._finishScore3; }
		set { this._finishScore3 = value; }
	}
	public string combo {
		get { return this._combo; }
		set { this._combo = value; }
	}
	public int sceneId {
		get { return this._sceneId; }
		set { this._sceneId = value; }
	}
	public string titleIcon {
		get { return this._titleIcon; }
		set { this._titleIcon = value; }
	}
	public string headIconBG {
		get { return this._headIconBG; }
		set { this._headIconBG = value; }
	}
	public string resid {
		get { return this._resid; }
		set { this._resid = value; }
	}
	public string backGoundMusic {
		get { return this._backGoundMusic; }
		set { this._backGoundMusic = value; }
	}
	public string boxID {
		get { return this._boxID; }
		set { this._boxID = value; }
	}
	public string name {
		get { return this._name; }
		set { this._name = value; }
	}
	public string desc9 {
		get { return this._desc9; }
		set { this._desc9 = value; }
	}
	public string bundle {
		get { return this._bundle; }
		set { this._bundle = value; }
	}
}
