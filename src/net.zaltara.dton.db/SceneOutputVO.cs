using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_sceneOutput
	/// 表格的记录: tab产物配置
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class SceneOutputVO : DbBaseData
	{
		/// <summary>  
		/// 名称: id 
		/// 描述: id 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _id;
		/// <summary>
		/// Overrides the base id. Renaming _id or any other backing field changes the serialized
		/// form of this row.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: desc 
		/// 描述: 产物类型 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _desc;
		public  string desc
		{
			get { return _desc; }
			set { _desc = value; }
		}
		/// <summary>  
		/// 名称: openLevel 
		/// 描述: 开放等级 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _openLevel;
		public  int openLevel
		{
			get { return _openLevel; }
			set { _openLevel = value; }
		}
		/// <summary>  
		/// 名称: occurRule 
		/// 描述: 出现规则 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _occurRule;
		public  int occurRule
		{
			get { return _occurRule; }
			set { _occurRule = value; }
		}
		/// <summary>  
		/// 名称: BornTime 
		/// 描述: 产生时间 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _BornTime;
		/// <summary>
		/// BornTime, IntervalTime and LiveTime are ints with no unit fixed here. An unset value
		/// reads 0.
		/// </summary>
		public  int BornTime
		{
			get { return _BornTime; }
			set { _BornTime = value; }
		}
		/// <summary>  
		/// 名称: IntervalTime 
		/// 描述: 间隔时间 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _IntervalTime;
		public  int IntervalTime
		{
			get { return _IntervalTime; }
			set { _IntervalTime = value; }
		}
		/// <summary>  
		/// 名称: LiveTime 
		/// 描述: 存活时间 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _LiveTime;
		public  int LiveTime
		{
			get { return _LiveTime; }
			set { _LiveTime = value; }
		}
		/// <summary>  
		/// 名称: outPut 
		/// 描述: 输出概率 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _outPut;
		/// <summary>
		/// outPut is marked not-null in the notes, but as a string the property still allows null
		/// and defaults to it.
		/// </summary>
		public  string outPut
		{
			get { return _outPut; }
			set { _outPut = value; }
		}
		/// <summary>  
		/// 名称: copies1 
		/// 描述: 复制份数随机约束下 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _copies1;
		/// <summary>
		/// The copy range is split across types: copies1 is an int while copies2 is a string.
		/// copies2 must be parsed before the two can be compared.
		/// </summary>
		public  int copies1
		{
			get { return _copies1; }
			set { _copies1 = value; }
		}
		/// <summary>  
		/// 名称: copies2 
		/// 描述: 复制份数随机约束上 
		/// 类型: string 
		/// 数据库类型: string
		/// len 8  is.null NO  As
		/// </summary>
		private string _copies2;
		public  string copies2
		{
			get { return _copies2; }
			set { _copies2 = value; }
		}
		/// <summary>  
		/// 名称: bundle 
		/// 描述: 模型bundle 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _bundle;
		public  string bundle
		{
			get { return _bundle; }
			set { _bundle = value; }
		}
		/// <summary>  
		/// 名称: prefab 
		/// 描述: 模型预制 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _prefab;
		public  string prefab
		{
			get { return _prefab; }
			set { _prefab = value; }
		}
		/// <summary>  
		/// 名称: wayPoint 
		/// 描述: 路点 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _wayPoint;
		public  string wayPoint
		{
			get { return _wayPoint; }
			set { _wayPoint = value; }
		}
		/// <summary>  
		/// 名称: clickCount 
		/// 描述: 点击约束 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _clickCount;
		/// <summary>
		/// clickCount is held as text despite the count name, so it has to be parsed before use.
		/// </summary>
		public  string clickCount
		{
			get { return _clickCount; }
			set { _clickCount = value; }
		}
		/// <summary>  
		/// 名称: speed 
		/// 描述: 移动速度 
		/// 类型: float 
		/// 数据库类型: float
		/// len 2.2  is.null NO  As
		/// </summary>
		private float _speed;
		/// <summary>
		/// speed is a float, so decimals from the table are approximate.
		/// </summary>
		public  float speed
		{
			get { return _speed; }
			set { _speed = value; }
		}
		/// <summary>  
		/// 名称: lineWay 
		/// 描述: 飞行路径 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _lineWay;
		/// <summary>
		/// lineWay is an int while wayPoint is a string. They are set independently, and nothing
		/// here keeps them consistent.
		/// </summary>
		public  int lineWay
		{
			get { return _lineWay; }
			set { _lineWay = value; }
		}
		/// <summary>  
		/// 名称: desc2 
		/// 描述: 备注 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _desc2;
		public  string desc2
		{
			get { return _desc2; }
			set { _desc2 = value; }
		}
	}

}
