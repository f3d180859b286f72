/*
 * A three-string DbBaseData record: an id with a description and an address text, all stored and
 * returned as set.
 */
using CoreGameLib;

public class OrderMissionDescVO:DbBaseData
{
		private string _id;
		/// <summary>
		///任务id	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		private string _des;
		/// <summary>
		///任务描述	
		/// </summary>
		public string des {
			get {
				return _des;
			}
			set {
				_des = value;
			}
		}

		private string _address;
		/// <summary>
		///发起地	
		/// </summary>
		public string address {
			get {
				return _address;
			}
			set {
				_address = value;
			}
		}
}
