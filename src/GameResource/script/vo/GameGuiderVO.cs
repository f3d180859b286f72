/*
 * A DbBaseData record linking a guide id to a next id, a story id and a UI guide id, all held as
 * strings, plus a camera node name and a description. toServer is the only number, an int flag.
 * Nothing here checks or acts on it; the properties only store values.
 */
using CoreGameLib;

public class GameGuiderVO:DbBaseData
{
		private string _id;
		/// <summary>
		/// 引导id	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		private string _nextID;
		/// <summary>
		/// 下一引导ID	
		/// </summary>
		public string nextID {
			get {
				return _nextID;
			}
			set {
				_nextID = value;
			}
		}

		/// <summary>
		/// Any int is accepted; this class never reads the value itself.
		/// </summary>
		private int _toServer;
		/// <summary>
		/// 是否告诉服务器当前的引导指导id	
		/// </summary>
		public int toServer {
			get {
				return _toServer;
			}
			set {
				_toServer = value;
			}
		}

		private string _cameraName;
		/// <summary>
		/// 屏幕节点名称	
		/// </summary>
		public string cameraName {
			get {
				return _cameraName;
			}
			set {
				_cameraName = value;
			}
		}

		private string _stroryID;
		/// <summary>
		/// 剧情ID	
		/// </summary>
		public string stroryID {
			get {
				return _stroryID;
			}
			set {
				_stroryID = value;
			}
		}

		private string _UIID;
		/// <summary>
		/// UI引导ID	
		/// </summary>
		public string UIID {
			get {
				return _UIID;
			}
			set {
				_UIID = value;
			}
		}

		private string _des;
		/// <summary>
		/// 描述	
		/// </summary>
		public string des {
			get {
				return _des;
			}
			set {
				_des = value;
			}
		}
}
