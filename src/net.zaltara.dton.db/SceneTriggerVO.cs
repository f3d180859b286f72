using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_SceneTrigger
	/// 表格的记录: 场景触发器表
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class SceneTriggerVO : DbBaseData
	{
		/// <summary>  
		/// 名称: id 
		/// 描述: ID 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _id;
		/// <summary>
		/// Overrides the base id, so a DbBaseData reference reads this row's key.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: openLev 
		/// 描述: 开放等级 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null NO  As
		/// </summary>
		private int _openLev;
		/// <summary>
		/// openLev is the only not-null int column in this class. It still reads 0 when a row never
		/// sets it.
		/// </summary>
		public  int openLev
		{
			get { return _openLev; }
			set { _openLev = value; }
		}
		/// <summary>  
		/// 名称: type 
		/// 描述: type 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _type;
		/// <summary>
		/// type is a bare int, and the setter does no range check.
		/// </summary>
		public  int type
		{
			get { return _type; }
			set { _type = value; }
		}
		/// <summary>  
		/// 名称: bundle 
		/// 描述: bundle包名 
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
		/// 名称: path 
		/// 描述: 路点 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _path;
		/// <summary>
		/// path, camera, petPos, petRotate and itemPos are all raw strings. Any coordinate or
		/// rotation inside them must be parsed by the reader, and each one stays null if never set.
		/// </summary>
		public  string path
		{
			get { return _path; }
			set { _path = value; }
		}
		/// <summary>  
		/// 名称: camera 
		/// 描述: 镜头 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _camera;
		public  string camera
		{
			get { return _camera; }
			set { _camera = value; }
		}
		/// <summary>  
		/// 名称: petPos 
		/// 描述: 点击后宠物位置 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _petPos;
		public  string petPos
		{
			get { return _petPos; }
			set { _petPos = value; }
		}
		/// <summary>  
		/// 名称: petRotate 
		/// 描述: 宠物朝向 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _petRotate;
		public  string petRotate
		{
			get { return _petRotate; }
			set { _petRotate = value; }
		}
		/// <summary>  
		/// 名称: itemPos 
		/// 描述: 物件坐标位置 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _itemPos;
		public  string itemPos
		{
			get { return _itemPos; }
			set { _itemPos = value; }
		}
		/// <summary>  
		/// 名称: iconBundle 
		/// 描述: UI图标 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _iconBundle;
		/// <summary>
		/// Icons and effects come as bundle/prefab pairs: iconBundle with iconPrefab, fxBundle with
		/// fxPrefab, and fxBundle2 with fxPrefab2. Setting one half does not set the other.
		/// </summary>
		public  string iconBundle
		{
			get { return _iconBundle; }
			set { _iconBundle = value; }
		}
		/// <summary>  
		/// 名称: iconPrefab 
		/// 描述: 物件图标 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _iconPrefab;
		public  string iconPrefab
		{
			get { return _iconPrefab; }
			set { _iconPrefab = value; }
		}
		/// <summary>  
		/// 名称: fxBundle 
		/// 描述: 特效bundle 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _fxBundle;
		public  string fxBundle
		{
			get { return _fxBundle; }
			set { _fxBundle = value; }
		}
		/// <summary>  
		/// 名称: fxPrefab 
		/// 描述: 特效预制 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _fxPrefab;
		public  string fxPrefab
		{
			get { return _fxPrefab; }
			set { _fxPrefab = value; }
		}
		/// <summary>  
		/// 名称: fxBundle2 
		/// 描述: 特效bundle2 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _fxBundle2;
		public  string fxBundle2
		{
			get { return _fxBundle2; }
			set { _fxBundle2 = value; }
		}
		/// <summary>  
		/// 名称: fxPrefab2 
		/// 描述: 特效预制2 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _fxPrefab2;
		public  string fxPrefab2
		{
			get { return _fxPrefab2; }
			set { _fxPrefab2 = value; }
		}
		/// <summary>  
		/// 名称: collectId 
		/// 描述: 挖矿Id 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _collectId;
		/// <summary>
		/// collectId is an int, so a trigger with no collect link reads 0.
		/// </summary>
		public  int collectId
		{
			get { return _collectId; }
			set { _collectId = value; }
		}
		/// <summary>  
		/// 名称: name 
		/// 描述: 名称 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _name;
		/// <summary>
		/// name is text in this table, unlike the int name columns elsewhere.
		/// </summary>
		public  string name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>  
		/// 名词: desc2 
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
