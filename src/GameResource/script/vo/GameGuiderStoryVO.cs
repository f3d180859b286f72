/*
 * A DbBaseData record in which id and nextID are both strings, so a nextID can be compared
 * directly with another record's id. textTime is a float duration and animationID an int. Every
 * property is a plain read and write of its own field.
 */
using CoreGameLib;

public class GameGuiderStoryVO:DbBaseData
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

		private string _text;
		/// <summary>
		/// 对话向导ID	
		/// </summary>
		public string text {
			get {
				return _text;
			}
			set {
				_text = value;
			}
		}

		private float _textTime;
		/// <summary>
		/// 持续时间	
		/// </summary>
		public float textTime {
			get {
				return _textTime;
			}
			set {
				_textTime = value;
			}
		}

		private int _animationID;
		/// <summary>
		/// 动画id	
		/// </summary>
		public int animationID {
			get {
				return _animationID;
			}
			set {
				_animationID = value;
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
