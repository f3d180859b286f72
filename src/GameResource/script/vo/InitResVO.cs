/*
 * A DbBaseData record pairing an int resId with an int resNum, plus an enumType and a note in
 * decs. All values are stored as given.
 */
using CoreGameLib;

public class InitResVO:DbBaseData
{
		private string _id;
		/// <summary>
		///id	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		/// <summary>
		/// enumType has no summary; it is an int whose meaning is decided by the reading code.
		/// </summary>
		private int _enumType;
		public int enumType {
			get {
				return _enumType;
			}
			set {
				_enumType = value;
			}
		}

		private int _resId;
		/// <summary>
		///道具id	
		/// </summary>
		public int resId {
			get {
				return _resId;
			}
			set {
				_resId = value;
			}
		}

		private int _resNum;
		/// <summary>
		///道具数量	
		/// </summary>
		public int resNum {
			get {
				return _resNum;
			}
			set {
				_resNum = value;
			}
		}

		private string _decs;
		/// <summary>
		///备注	
		/// </summary>
		public string decs {
			get {
				return _decs;
			}
			set {
				_decs = value;
			}
		}
}
