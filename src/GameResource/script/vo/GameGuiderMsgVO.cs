/*
 * A DbBaseData record pairing an id with a guiderUIID, a trigger kind in cmd and a description.
 * All are plain fields, and cmd accepts any int because no set of allowed values is enforced here.
 */
using CoreGameLib;

public class GameGuiderMsgVO:DbBaseData
{		
		private string _id;
		/// <summary>
		/// 触发条件	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		private string _guiderUIID;
		/// <summary>
		/// 引导ui组ID	
		/// </summary>
		public string guiderUIID {
			get {
				return _guiderUIID;
			}
			set {
				_guiderUIID = value;
			}
		}

		private int _cmd;
		/// <summary>
		/// 触发方式服务器消息、本地消息、时间触发	
		/// </summary>
		public int cmd {
			get {
				return _cmd;
			}
			set {
				_cmd = value;
			}
		}

		private string _des;
		/// <summary>
		/// 消息描述	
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
