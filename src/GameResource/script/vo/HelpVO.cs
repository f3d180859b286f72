/*
 * A DbBaseData record of display settings: an asset bundle, head and background image names, upper
 * and lower texts, a name and a note, plus the int fields getTipId, type and star. getTipId is an
 * int, while this record's id is a string, so matching it against string ids needs a conversion by
 * the caller. Nothing here enforces the star or type ranges named in the summaries; any int is
 * stored.
 */
using CoreGameLib;

public class HelpVO : DbBaseData
{
		private string _id;
		/// <summary>
		///引导类型id	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		private int _getTipId;
		/// <summary>
		///(移动到攻略)引导类型byID	
		/// </summary>
		public int getTipId {
			get {
				return _getTipId;
			}
			set {
				_getTipId = value;
			}
		}

		private int _type;
		/// <summary>
		///类型1,逻辑道具2,可穿戴道具3,经验药水4,星级果实	
		/// </summary>
		public int type {
			get {
				return _type;
			}
			set {
				_type = value;
			}
		}

		private int _star;
		/// <summary>
		///星级(1-3,星级果实只有1星)	
		/// </summary>
		public int star {
			get {
				return _star;
			}
			set {
				_star = value;
			}
		}

		/// <summary>
		/// bundle has no summary; it is a plain string stored and returned unchanged.
		/// </summary>
		private string _bundle;
		public string bundle {
			get {
				return _bundle;
			}
			set {
				_bundle = value;
			}
		}

		private string _head;
		/// <summary>
		///引导ui素材首图名字	
		/// </summary>
		public string head {
			get {
				return _head;
			}
			set {
				_head = value;
			}
		}

		private string _bg;
		/// <summary>
		///引导ui素材底图名字	
		/// </summary>
		public string bg {
			get {
				return _bg;
			}
			set {
				_bg = value;
			}
		}

		private string _wordUp;
		/// <summary>
		///引导ui任务描述上	
		/// </summary>
		public string wordUp {
			get {
				return _wordUp;
			}
			set {
				_wordUp = value;
			}
		}

		private string _wordDown;
		/// <summary>
		///引导ui任务描述下	
		/// </summary>
		public string wordDown {
			get {
				return _wordDown;
			}
			set {
				_wordDown = value;
			}
		}

		private string _desc1;
		/// <summary>
		///备用01	
		/// </summary>
		public string desc1 {
			get {
				return _desc1;
			}
			set {
				_desc1 = value;
			}
		}

		private string _name;
		/// <summary>
		///名称	
		/// </summary>
		public string name {
			get {
				return _name;
			}
			set {
				_name = value;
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
