using CoreGameLib;

public class FurnitureVO : DbBaseData
{
		private string _id;
		/// <summary>
		///类型	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		private int _setType;
		/// <summary>
		///是否可摆放	
		/// </summary>
		public int setType {
			get {
				return _setType;
			}
			set {
				_setType = value;
			}
		}

		/// <summary>
		/// The codes listed for type skip 3 and 4. The setter accepts any int, including codes not
		/// in that list.
		/// </summary>
		private int _type;
		/// <summary>
		///存放位置 0：家具;1：植物;2：装饰物;5:墙纸地板	
		/// </summary>
		public int type {
			get {
				return _type;
			}
			set {
				_type = value;
			}
		}

		/// <summary>
		/// size is a raw string. How it is split is left to the code that reads it.
		/// </summary>
		private string _size;
		/// <summary>
		///占地面积	
		/// </summary>
		public string size {
			get {
				return _size;
			}
			set {
				_size = value;
			}
		}

		/// <summary>
		/// A setCntLimit of 0 is also the value when it was never set, and this class cannot tell
		/// the two apart.
		/// </summary>
		private int _setCntLimit;
		/// <summary>
		///摆放上限	
		/// </summary>
		public int setCntLimit {
			get {
				return _setCntLimit;
			}
			set {
				_setCntLimit = value;
			}
		}

		private int _starLev;
		/// <summary>
		///星级	
		/// </summary>
		public int starLev {
			get {
				return _starLev;
			}
			set {
				_starLev = value;
			}
		}

		private int _limitLev;
		/// <summary>
		///售卖等级限制	
		/// </summary>
		public int limitLev {
			get {
				return _limitLev;
			}
			set {
				_limitLev = value;
			}
		}

		/// <summary>
		/// flag is documented as 0 or 1, but any int is stored unchanged.
		/// </summary>
		private int _flag;
		/// <summary>
		///	返回书架标签 0:不返回;1:返回	
		/// </summary>
		public int flag {
			get {
				return _flag;
			}
			set {
				_flag = value;
			}
		}

		private string _bundle;
		/// <summary>
		///包名	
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
		///资源路径	
		/// </summary>
		public string prefab {
			get {
				return _prefab;
			}
			set {
				_prefab = value;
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

		private string _desc;
		/// <summary>
		///描述	
		/// </summary>
		public string desc {
			get {
				return _desc;
			}
			set {
				_desc = value;
			}
		}
}
