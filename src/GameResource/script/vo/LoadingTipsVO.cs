/*
 * A two-field DbBaseData record: a string id and a content string, both stored and returned
 * unchanged.
 */
using CoreGameLib;

public class LoadingTipsVO:DbBaseData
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

		private string _content;
		/// <summary>
		///伊利亚使用帮助1	
		/// </summary>
		public string content {
			get {
				return _content;
			}
			set {
				_content = value;
			}
		}
}
