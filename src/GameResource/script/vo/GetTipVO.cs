/*
 * A DbBaseData record pairing an int level with the display texts name, desc and desc9, plus two
 * int switches, isPet and isGoto. Each property only stores and returns its field. desc1 is an
 * int, unlike the string fields desc and desc9.
 */
using CoreGameLib;

public class GetTipVO : DbBaseData
{
		/// <summary>
		/// id has no summary here; it overrides the DbBaseData member and is backed by _id.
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

		private int _level;
		/// <summary>
		///等级	
		/// </summary>
		public int level {
			get {
				return _level;
			}
			set {
				_level = value;
			}
		}

		private int _isPet;
		/// <summary>
		///是否独有原型	
		/// </summary>
		public int isPet {
			get {
				return _isPet;
			}
			set {
				_isPet = value;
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
		/// 描述	
		/// </summary>
		public string desc {
			get {
				return _desc;
			}
			set {
				_desc = value;
			}
		}

		private string _desc9;
		/// <summary>
		///说明	
		/// </summary>
		public string desc9 {
			get {
				return _desc9;
			}
			set {
				_desc9 = value;
			}
		}

		private int _isGoto;
		/// <summary>
		///点击是否跳转页面	
		/// </summary>
		public int isGoto {
			get {
				return _isGoto;
			}
			set {
				_isGoto = value;
			}
		}

		private int _desc1;
		/// <summary>
		///备用	
		/// </summary>
		public int desc1 {
			get {
				return _desc1;
			}
			set {
				_desc1 = value;
			}
		}
}
