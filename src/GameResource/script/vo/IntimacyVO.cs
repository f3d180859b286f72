/*
 * A DbBaseData record with an int intimacy value, a name, and two int fields, value1 and value2.
 * Each is a plain field pass-through.
 */
using CoreGameLib;

public class IntimacyVO:DbBaseData
{
		private string _id;
		/// <summary>
		///ID	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		private int _intimacy;
		/// <summary>
		///亲密度	
		/// </summary>
		public int intimacy {
			get {
				return _intimacy;
			}
			set {
				_intimacy = value;
			}
		}

		/// <summary>
		/// value1 and value2 carry no summary, and nothing here relates them to intimacy; both
		/// default to 0.
		/// </summary>
		private int _value1;
		public int value1 {
			get {
				return _value1;
			}
			set {
				_value1 = value;
			}
		}

		private int _value2;
		public int value2 {
			get {
				return _value2;
			}
			set {
				_value2 = value;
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
}
