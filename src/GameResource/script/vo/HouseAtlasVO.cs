/*
 * A DbBaseData record with an int totalNum, two int switches (isOpen and isLinkTo), bundle and
 * prefab1 strings, and the texts name and desc9. Each property stores into its own field without
 * checks, so totalNum can hold zero or a negative value if the data contains one.
 */
using CoreGameLib;

public class HouseAtlasVO:DbBaseData
{
		/// <summary>
		/// id has no summary; it overrides the DbBaseData member and stays null until assigned.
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

		private int _totalNum;
		/// <summary>
		///一次寄卖给家族卡片数量	
		/// </summary>
		public int totalNum {
			get {
				return _totalNum;
			}
			set {
				_totalNum = value;
			}
		}

		private int _isOpen;
		/// <summary>
		///是否开启	
		/// </summary>
		public int isOpen {
			get {
				return _isOpen;
			}
			set {
				_isOpen = value;
			}
		}

		private int _isLinkTo;
		/// <summary>
		///是否跳转	
		/// </summary>
		public int isLinkTo {
			get {
				return _isLinkTo;
			}
			set {
				_isLinkTo = value;
			}
		}

		private string _bundle;
		/// <summary>
		///包名	
		/// </summary>
		public string bundle {
			get {
				return _bundle;
			}
			set {
				_bundle = value;
			}
		}

		private string _prefab1;
		/// <summary>
		///资源	
		/// </summary>
		public string prefab1 {
			get {
				return _prefab1;
			}
			set {
				_prefab1 = value;
			}
		}

		private string _name;
		/// <summary>
		///名字	
		/// </summary>
		public string name {
			get {
				return _name;
			}
			set {
				_name = value;
			}
		}

		private string _desc9;
		/// <summary>
		///描述	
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
