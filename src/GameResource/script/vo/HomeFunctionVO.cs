using CoreGameLib;

/// <summary>
/// One home UI entry node. Nodes link to each other through isRoot and childrenId. This class only
/// stores the links and does not check them for loops.
/// </summary>
public class HomeFunctionVO : DbBaseData
{
		private string _id;
		/// <summary>
		///唯一编号, 唯一	
		/// </summary>
		public override string id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		private string _uiPath;
		/// <summary>
		///	UI路径(支持读配置文件)	
		/// </summary>
		public string uiPath {
			get {
				return _uiPath;
			}
			set {
				_uiPath = value;
			}
		}

		private int _sceneID;
		/// <summary>
		///场景ID	
		/// </summary>
		public int sceneID {
			get {
				return _sceneID;
			}
			set {
				_sceneID = value;
			}
		}

		private int _isRoot;
		/// <summary>
		///是否是根节点	
		/// </summary>
		public int isRoot {
			get {
				return _isRoot;
			}
			set {
				_isRoot = value;
			}
		}

		private string _childrenId;
		/// <summary>
		///子节点	
		/// </summary>
		public string childrenId {
			get {
				return _childrenId;
			}
			set {
				_childrenId = value;
			}
		}

		private int _haveChildAnim;
		/// <summary>
		///子节点是否有动画,默认0,有1	
		/// </summary>
		public int haveChildAnim {
			get {
				return _haveChildAnim;
			}
			set {
				_haveChildAnim = value;
			}
		}

		/// <summary>
		/// childAnimPath is written as "isHave&amp;animPath" and runs from child to grandchild. It
		/// applies when the child's haveChildAnim is 1.
		/// </summary>
		private string _childAnimPath;
		/// <summary>
		///子节点动画,需要从子开始到孙子路径, "isHave&animPath":如果 子节点haveChildAnim为1, 有 该配置,动画以动画配置走	
		/// </summary>
		public string childAnimPath {
			get {
				return _childAnimPath;
			}
			set {
				_childAnimPath = value;
			}
		}

		/// <summary>
		/// aniType uses 1 for pop out and 3 for tuck in, per its comment. 2 is not listed.
		/// </summary>
		private int _aniType;
		/// <summary>
		///动画类型1,弹出3, 收入	
		/// </summary>
		public int aniType {
			get {
				return _aniType;
			}
			set {
				_aniType = value;
			}
		}

		/// <summary>
		/// aniType2 pairs each mode with a sample vector: 0 moves by [100,0,0], 1 scales by
		/// [0.3,0.3,0.3], and 2 fades with [1,1,1].
		/// </summary>
		private int _aniType2;
		/// <summary>
		///动画类型:0-位移 "[100, 0, 0]";1-放大 "[0.3,0.3,0.3]";2-淡入淡出 "[1,1,1]"	
		/// </summary>
		public int aniType2 {
			get {
				return _aniType2;
			}
			set {
				_aniType2 = value;
			}
		}

		private int _aniShowType;
		/// <summary>
		///节点目标选取类型 ,0:默认状态, 等于自身状态,1.左到右，2.右到左, 3上下, 4下上,5:大小16:左上19：右下 0 左上到右下(xy同时) 1 右下到左上 2 左下到右上 3 右上到左下/0:指定位置类型 1:指定状态(在编辑器设置参数<stopPoint>),  9:无状态(按通用)ok,但是左右显示有问题,改成aniType2_0	
		/// </summary>
		public int aniShowType {
			get {
				return _aniShowType;
			}
			set {
				_aniShowType = value;
			}
		}

		private string _aniNode;
		/// <summary>
		///执行路径	
		/// </summary>
		public string aniNode {
			get {
				return _aniNode;
			}
			set {
				_aniNode = value;
			}
		}

		/// <summary>
		/// aniDelay, aniTime and moveVal are floats with no unit fixed here. They read 0 when
		/// unset.
		/// </summary>
		private float _aniDelay;
		/// <summary>
		///动画移动延长时间	
		/// </summary>
		public float aniDelay {
			get {
				return _aniDelay;
			}
			set {
				_aniDelay = value;
			}
		}

		private float _aniTime;
		/// <summary>
		///动画移动时间	
		/// </summary>
		public float aniTime {
			get {
				return _aniTime;
			}
			set {
				_aniTime = value;
			}
		}

		private float _moveVal;
		/// <summary>
		///移动距离	
		/// </summary>
		public float moveVal {
			get {
				return _moveVal;
			}
			set {
				_moveVal = value;
			}
		}

		private int _haveAnim;
		/// <summary>
		///节点自身是否有动画, 0或者想要动画但,是却不存在(执行子节点,如果子节点不存在也没有动画执行,主界面),N有自己, Y有子节点	
		/// </summary>
		public int haveAnim {
			get {
				return _haveAnim;
			}
			set {
				_haveAnim = value;
			}
		}

		private string _animPath;
		/// <summary>
		///动画路径	
		/// </summary>
		public string animPath {
			get {
				return _animPath;
			}
			set {
				_animPath = value;
			}
		}

		/// <summary>
		/// showLev and lev are separate values: one gates showing the entry, the other gates
		/// entering it.
		/// </summary>
		private int _showLev;
		/// <summary>
		///入口展示等级	
		/// </summary>
		public int showLev {
			get {
				return _showLev;
			}
			set {
				_showLev = value;
			}
		}

		private int _lev;
		/// <summary>
		///进入功能需要等级	
		/// </summary>
		public int lev {
			get {
				return _lev;
			}
			set {
				_lev = value;
			}
		}

		private string _btnPath;
		/// <summary>
		///	入口按钮路径	
		/// </summary>
		public string btnPath {
			get {
				return _btnPath;
			}
			set {
				_btnPath = value;
			}
		}

		private string _tipPath;
		/// <summary>
		///提示按钮路径	
		/// </summary>
		public string tipPath {
			get {
				return _tipPath;
			}
			set {
				_tipPath = value;
			}
		}

		private string _des;
		/// <summary>
		///描述	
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
