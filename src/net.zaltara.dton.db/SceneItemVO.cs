using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_sceneItem
	/// 表格的记录: tab场景物件表
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class SceneItemVO : DbBaseData
	{
		/// <summary>  
		/// 名称: id 
		/// 描述: 主键 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _id;
		/// <summary>
		/// Overrides the base id, so lookups through DbBaseData see this row's key.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: sceneId 
		/// 描述: 场景Id 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _sceneId;
		public  int sceneId
		{
			get { return _sceneId; }
			set { _sceneId = value; }
		}
		/// <summary>  
		/// 名称: sceneLevel 
		/// 描述: 场景等级 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _sceneLevel;
		/// <summary>
		/// sceneId and sceneLevel are non-nullable ints, so a missing value and 0 look the same.
		/// </summary>
		public  int sceneLevel
		{
			get { return _sceneLevel; }
			set { _sceneLevel = value; }
		}
		/// <summary>  
		/// 名称: lvl 
		/// 描述: 场景建筑等级Id 物品1～2 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _lvl;
		public  int lvl
		{
			get { return _lvl; }
			set { _lvl = value; }
		}
		/// <summary>  
		/// 名称: upgradeCost 
		/// 描述: 升级条件物品Id 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null YES  As
		/// </summary>
		private string _upgradeCost;
		/// <summary>
		/// upgradeCost and costGold are strings even though the notes describe IDs and counts.
		/// Callers must parse them before doing arithmetic, and a null or non-numeric value reaches
		/// them unchanged.
		/// </summary>
		public  string upgradeCost
		{
			get { return _upgradeCost; }
			set { _upgradeCost = value; }
		}
		/// <summary>  
		/// 名称: costGold 
		/// 描述: 升级条件物品数量 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null YES  As
		/// </summary>
		private string _costGold;
		public  string costGold
		{
			get { return _costGold; }
			set { _costGold = value; }
		}
		/// <summary>  
		/// 名称: makeTime 
		/// 描述: 建造时间 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null YES  As
		/// </summary>
		private string _makeTime;
		/// <summary>
		/// makeTime is also a string, and this class fixes no unit for it.
		/// </summary>
		public  string makeTime
		{
			get { return _makeTime; }
			set { _makeTime = value; }
		}
		/// <summary>  
		/// 名称: desc 
		/// 描述: 描述 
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
	}

}
