/*
 * A small DbBaseData record of three string properties: id, name and rate. rate is kept as text,
 * and nothing here checks its value.
 */
using CoreGameLib;

public class FurnitureAtlasVO : DbBaseData
{
		private string _id;
		/// <summary>
		///图纸	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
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

		private string _rate;
		/// <summary>
		///图纸1-4稀有度表现 	
		/// </summary>
		public string rate {
			get {
				return _rate;
			}
			set {
				_rate = value;
			}
		}
}
