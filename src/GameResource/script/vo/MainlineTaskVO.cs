using CoreGameLib;

public class MainlineTaskVO : DbBaseData
{
		private string _id;
		/// <summary>
		///章节ID	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		/// <summary>
		/// name1, name2 and petName are ints rather than strings, so they hold numbers and read 0
		/// when unset.
		/// </summary>
		private int _name1;
		/// <summary>
		///章节名	
		/// </summary>
		public int name1 {
			get {
				return _name1;
			}
			set {
				_name1 = value;
			}
		}

		private int _name2;
		/// <summary>
		///章节名2	
		/// </summary>
		public int name2 {
			get {
				return _name2;
			}
			set {
				_name2 = value;
			}
		}

		private int _petName;
		/// <summary>
		///所需原型UIID	
		/// </summary>
		public int petName {
			get {
				return _petName;
			}
			set {
				_petName = value;
			}
		}

		/// <summary>
		/// Per its comment, bundle paths begin at folder 7 or folder 11.
		/// </summary>
		private string _bundle;
		/// <summary>
		///打包文件名 从文件夹7：视觉资源 文件夹11：关键图文件夹 开始	
		/// </summary>
		public string bundle {
			get {
				return _bundle;
			}
			set {
				_bundle = value;
			}
		}

		private string _prefab;
		/// <summary>
		///章节界面	
		/// </summary>
		public string prefab {
			get {
				return _prefab;
			}
			set {
				_prefab = value;
			}
		}
}
