/*
 * A DbBaseData configuration row with an int monsterLevel, an int petAvatarId, and strings for the
 * attribute pool, talent, clothing ids, action level, motion group, name and note. List-like
 * values such as attributePool and ClothIds are single strings, so splitting them into entries is
 * left to the reader. Every property is a plain pass-through to its field.
 */
using CoreGameLib;

public class MonsterAiVO:DbBaseData
{
		private string _id;
		/// <summary>
		///唯一ID	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		private int _monsterLevel;
		/// <summary>
		///对应现有等级	
		/// </summary>
		public int monsterLevel {
			get {
				return _monsterLevel;
			}
			set {
				_monsterLevel = value;
			}
		}

		/// <summary>
		/// The order and the special value described in the summary are not checked here; any
		/// string is stored.
		/// </summary>
		private string _attributePool;
		/// <summary>
		///属性池,按照属性3.属性2.属性4.的属性顺序进行填写，需填写属性ID,9代表不选择	
		/// </summary>
		public string attributePool {
			get {
				return _attributePool;
			}
			set {
				_attributePool = value;
			}
		}

		private string _talent;
		/// <summary>
		///天赋模型	
		/// </summary>
		public string talent {
			get {
				return _talent;
			}
			set {
				_talent = value;
			}
		}

		private int _petAvatarId;
		/// <summary>
		///原型动作池ID	
		/// </summary>
		public int petAvatarId {
			get {
				return _petAvatarId;
			}
			set {
				_petAvatarId = value;
			}
		}

		private string _ClothIds;
		/// <summary>
		///服装id  	
		/// </summary>
		public string ClothIds {
			get {
				return _ClothIds;
			}
			set {
				_ClothIds = value;
			}
		}

		/// <summary>
		/// actionLevel is a string, not an int like monsterLevel, so a numeric comparison needs
		/// parsing first.
		/// </summary>
		private string _actionLevel;
		/// <summary>
		///动作等级  	
		/// </summary>
		public string actionLevel {
			get {
				return _actionLevel;
			}
			set {
				_actionLevel = value;
			}
		}

		private string _petMotionGroup1;
		/// <summary>
		///动作组编号1  	
		/// </summary>
		public string petMotionGroup1 {
			get {
				return _petMotionGroup1;
			}
			set {
				_petMotionGroup1 = value;
			}
		}

		private string _name;
		/// <summary>
		///原形名称	
		/// </summary>
		public string name {
			get {
				return _name;
			}
			set {
				_name = value;
			}
		}

		private string _desc9;
		/// <summary>
		///描述备注	
		/// </summary>
		public string desc9 {
			get {
				return _desc9;
			}
			set {
				_desc9 = value;
			}
		}
}
