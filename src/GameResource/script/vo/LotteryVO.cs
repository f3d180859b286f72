/*
 * A DbBaseData record with an int weight, an int certain value, an effects string and a name, each
 * a plain field pass-through. Nothing here checks that weight is positive or that weights across
 * records sum to any total.
 */
using CoreGameLib;

public class LotteryVO : DbBaseData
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

		private int _weight;
		/// <summary>
		///权重（药水）	
		/// </summary>
		public int weight {
			get {
				return _weight;
			}
			set {
				_weight = value;
			}
		}

		private int _certain;
		/// <summary>
		///确定性（经验）	
		/// </summary>
		public int certain {
			get {
				return _certain;
			}
			set {
				_certain = value;
			}
		}

		private string _effects;
		/// <summary>
		///特效	
		/// </summary>
		public string effects {
			get {
				return _effects;
			}
			set {
				_effects = value;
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
