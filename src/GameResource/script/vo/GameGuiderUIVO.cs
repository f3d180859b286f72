/*
 * A DbBaseData record with 26 settings for one UI guide step, each a private field behind a plain
 * getter and setter. Flags such as specialUI, sendFinishMsg, useReplacement and needMask are ints
 * rather than bools, and is3DUI is a string, so callers decide which values count as on. Sizes,
 * offsets, positions and parameters are stored as unparsed strings. No field depends on another
 * inside this class, so any combination of values can be set in any order.
 */
using CoreGameLib;

public class GameGuiderUIVO:DbBaseData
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

		private string _path;
		/// <summary>
		/// 节点	
		/// </summary>
		public string path {
			get {
				return _path;
			}
			set {
				_path = value;
			}
		}

		/// <summary>
		/// dataId is the only long in the record, so values beyond the int range are kept without
		/// truncation.
		/// </summary>
		private long _dataId;
		/// <summary>
		/// 数据	
		/// </summary>
		public long dataId {
			get {
				return _dataId;
			}
			set {
				_dataId = value;
			}
		}

		private int _specialUI;
		/// <summary>
		/// 是否是特殊界面	
		/// </summary>
		public int specialUI {
			get {
				return _specialUI;
			}
			set {
				_specialUI = value;
			}
		}

		private int _sendFinishMsg;
		/// <summary>
		/// 是否发送引导完成消息	
		/// </summary>
		public int sendFinishMsg {
			get {
				return _sendFinishMsg;
			}
			set {
				_sendFinishMsg = value;
			}
		}

		/// <summary>
		/// The setter takes any int. Values outside those listed in the summary are stored as given
		/// and left for the caller to handle.
		/// </summary>
		private int _type;
		/// <summary>
		/// 引导效果类型0 点击下一步1 点击本按钮/拖拽等2 监听点击事件3 手动调用接口/自动执行	
		/// </summary>
		public int type {
			get {
				return _type;
			}
			set {
				_type = value;
			}
		}

		private string _attachUI;
		/// <summary>
		/// 附着ui文件	
		/// </summary>
		public string attachUI {
			get {
				return _attachUI;
			}
			set {
				_attachUI = value;
			}
		}

		private int _useReplacement;
		/// <summary>
		/// 是否使用替代	
		/// </summary>
		public int useReplacement {
			get {
				return _useReplacement;
			}
			set {
				_useReplacement = value;
			}
		}

		private string _replacementSize;
		/// <summary>
		/// 替代图大小	
		/// </summary>
		public string replacementSize {
			get {
				return _replacementSize;
			}
			set {
				_replacementSize = value;
			}
		}

		private string _replacementOffset;
		/// <summary>
		/// 替代图偏移	
		/// </summary>
		public string replacementOffset {
			get {
				return _replacementOffset;
			}
			set {
				_replacementOffset = value;
			}
		}

		private int _followType;
		/// <summary>
		/// 跟随方式	
		/// </summary>
		public int followType {
			get {
				return _followType;
			}
			set {
				_followType = value;
			}
		}

		private string _cameraName;
		/// <summary>
		/// 屏幕节点名称	
		/// </summary>
		public string cameraName {
			get {
				return _cameraName;
			}
			set {
				_cameraName = value;
			}
		}

		private int _beginType;
		/// <summary>
		/// 引导开始播放类型	
		/// </summary>
		public int beginType {
			get {
				return _beginType;
			}
			set {
				_beginType = value;
			}
		}

		private int _endType;
		/// <summary>
		/// 引导结束播放类型	
		/// </summary>
		public int endType {
			get {
				return _endType;
			}
			set {
				_endType = value;
			}
		}

		private int _needMask;
		/// <summary>
		/// 是否需要背景	
		/// </summary>
		public int needMask {
			get {
				return _needMask;
			}
			set {
				_needMask = value;
			}
		}

		/// <summary>
		/// The offset is held as one string, so its coordinate format is parsed by whatever reads
		/// it.
		/// </summary>
		private string _followOffset;
		/// <summary>
		/// 跟随方式位置以屏幕左上角为(0，0)	
		/// </summary>
		public string followOffset {
			get {
				return _followOffset;
			}
			set {
				_followOffset = value;
			}
		}

		/// <summary>
		/// dragSet has no summary; it is a raw string stored and returned unchanged.
		/// </summary>
		private string _dragSet;
		public string dragSet {
			get {
				return _dragSet;
			}
			set {
				_dragSet = value;
			}
		}

		private string _tipText;
		/// <summary>
		/// 提示文字	
		/// </summary>
		public string tipText {
			get {
				return _tipText;
			}
			set {
				_tipText = value;
			}
		}

		private string _tipPos;
		/// <summary>
		/// 文字位置	
		/// </summary>
		public string tipPos {
			get {
				return _tipPos;
			}
			set {
				_tipPos = value;
			}
		}

		/// <summary>
		/// Unlike the int flags above, this is a string, so comparing it with a number needs a
		/// conversion by the caller.
		/// </summary>
		private string _is3DUI;
		/// <summary>
		/// 是不是3D的引导UI	
		/// </summary>
		public string is3DUI {
			get {
				return _is3DUI;
			}
			set {
				_is3DUI = value;
			}
		}

		/// <summary>
		/// cameraName3D is a separate string from cameraName; setting one does not affect the
		/// other.
		/// </summary>
		private string _cameraName3D;
		public string cameraName3D {
			get {
				return _cameraName3D;
			}
			set {
				_cameraName3D = value;
			}
		}

		/// <summary>
		/// eventName has no summary; it is a raw string stored and returned as set.
		/// </summary>
		private string _eventName;
		public string eventName {
			get {
				return _eventName;
			}
			set {
				_eventName = value;
			}
		}

		/// <summary>
		/// beginPar and endPar are independent strings, each parsed, if at all, outside this class.
		/// </summary>
		private string _beginPar;
		/// <summary>
		/// 使用参数	
		/// </summary>
		public string beginPar {
			get {
				return _beginPar;
			}
			set {
				_beginPar = value;
			}
		}

		private string _endPar;
		/// <summary>
		/// 结束参数	
		/// </summary>
		public string endPar {
			get {
				return _endPar;
			}
			set {
				_endPar = value;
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
