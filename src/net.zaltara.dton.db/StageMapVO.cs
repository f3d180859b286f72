using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_stageMap
	/// 表格的记录: tab关卡Map地图
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class StageMapVO : DbBaseData
	{
		/// <summary>  
		/// 名称: id 
		/// 描述: 地图ID 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _id;
		/// <summary>
		/// Overrides the base id. Renaming any backing field changes the binary-serialized form of
		/// this row.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: maxId 
		/// 描述: 地图最大关卡ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _maxId;
		/// <summary>
		/// maxId, atlasResID and chipCount are ints, and an unset value reads 0.
		/// </summary>
		public  int maxId
		{
			get { return _maxId; }
			set { _maxId = value; }
		}
		/// <summary>  
		/// 名称: bundle 
		/// 描述: 场景名字 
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
		/// 描述: 预制名 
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
		/// 名称: chapterName 
		/// 描述: 名词ID 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _chapterName;
		/// <summary>
		/// chapterName, chapterName1, chapterName2 and desc are strings while atlasResID is an int,
		/// so the name keys in this table come in both forms.
		/// </summary>
		public  string chapterName
		{
			get { return _chapterName; }
			set { _chapterName = value; }
		}
		/// <summary>  
		/// 名称: atlasResID 
		/// 描述: 地图名词ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _atlasResID;
		public  int atlasResID
		{
			get { return _atlasResID; }
			set { _atlasResID = value; }
		}
		/// <summary>  
		/// 名称: chipCount 
		/// 描述: 地图图片碎片的数量 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _chipCount;
		/// <summary>
		/// chipCount is not tied to the number of entries in atlasList. The two are set separately.
		/// </summary>
		public  int chipCount
		{
			get { return _chipCount; }
			set { _chipCount = value; }
		}
		/// <summary>  
		/// 名称: chapterName1 
		/// 描述: 章节ID 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _chapterName1;
		public  string chapterName1
		{
			get { return _chapterName1; }
			set { _chapterName1 = value; }
		}
		/// <summary>  
		/// 名称: chapterName2 
		/// 描述: 未解锁id 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _chapterName2;
		public  string chapterName2
		{
			get { return _chapterName2; }
			set { _chapterName2 = value; }
		}
		/// <summary>  
		/// 名称: desc 
		/// 描述: 地图名词描述ID 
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
		/// 名称: desc1 
		/// 描述: 场景预制 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _desc1;
		public  string desc1
		{
			get { return _desc1; }
			set { _desc1 = value; }
		}
		/// <summary>  
		/// 名称: atlasBundle 
		/// 描述: 地图图像图集bundle 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _atlasBundle;
		/// <summary>
		/// atlasBundle and atlasPrefab form one bundle/prefab pair. atlasList, atlasBG and
		/// atlasLine are further raw strings that are not parsed here.
		/// </summary>
		public  string atlasBundle
		{
			get { return _atlasBundle; }
			set { _atlasBundle = value; }
		}
		/// <summary>  
		/// 名称: atlasPrefab 
		/// 描述: 地图图像图集预制名 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _atlasPrefab;
		public  string atlasPrefab
		{
			get { return _atlasPrefab; }
			set { _atlasPrefab = value; }
		}
		/// <summary>  
		/// 名称: atlasList 
		/// 描述: 地图图像列表 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _atlasList;
		public  string atlasList
		{
			get { return _atlasList; }
			set { _atlasList = value; }
		}
		/// <summary>  
		/// 名称: atlasBG 
		/// 描述: 地图图像背景 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _atlasBG;
		public  string atlasBG
		{
			get { return _atlasBG; }
			set { _atlasBG = value; }
		}
		/// <summary>  
		/// 名称: atlasLine 
		/// 描述: 关卡连接线 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _atlasLine;
		public  string atlasLine
		{
			get { return _atlasLine; }
			set { _atlasLine = value; }
		}
		/// <summary>  
		/// 名称: pointColor 
		/// 描述: 无关卡点颜色 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null YES  As
		/// </summary>
		private string _pointColor;
		/// <summary>
		/// pointColor and texColor are stored as text. The setter does no color parsing, so an
		/// invalid value is kept as is.
		/// </summary>
		public  string pointColor
		{
			get { return _pointColor; }
			set { _pointColor = value; }
		}
		/// <summary>  
		/// 名称: texColor 
		/// 描述: 关卡内文字颜色 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null YES  As
		/// </summary>
		private string _texColor;
		public  string texColor
		{
			get { return _texColor; }
			set { _texColor = value; }
		}
	}

}
