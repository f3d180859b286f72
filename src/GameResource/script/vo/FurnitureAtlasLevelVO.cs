/*
 * A DbBaseData record whose four properties are all strings, including upPuyGold and score.
 * Numeric-looking values are therefore stored unparsed, and any conversion falls to the caller.
 * Getters and setters are plain field pass-throughs.
 */
using CoreGameLib;

public class FurnitureAtlasLevelVO : DbBaseData
{
		private string _id;
		/// <summary>
		///图纸等级储存值	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		private string _pointUp;
		/// <summary>
		///加成点	
		/// </summary>
		public string pointUp {
			get {
				return _pointUp;
			}
			set {
				_pointUp = value;
			}
		}

		private string _upPuyGold;
		/// <summary>
		///升级消耗金币	
		/// </summary>
		public string upPuyGold {
			get {
				return _upPuyGold;
			}
			set {
				_upPuyGold = value;
			}
		}

		private string _score;
		/// <summary>
		///升级获得积分	
		/// </summary>
		public string score {
			get {
				return _score;
			}
			set {
				_score = value;
			}
		}
}
