using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_synthesis
	/// 表格的记录: tab合成配置
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class SynthesisVO : DbBaseData
	{
		/// <summary>  
		/// 名称: id 
		/// 描述: 主键出品物品次数转移概率 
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
		/// 名称: export 
		/// 描述: 产出道具 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _export;
		/// <summary>
		/// export, costGold and costItems are raw strings, and none of them is parsed or checked
		/// here.
		/// </summary>
		public  string export
		{
			get { return _export; }
			set { _export = value; }
		}
		/// <summary>  
		/// 名称: costGold 
		/// 描述: 消耗道具 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _costGold;
		public  string costGold
		{
			get { return _costGold; }
			set { _costGold = value; }
		}
		/// <summary>  
		/// 名称: costItems 
		/// 描述: 消耗物品数量 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _costItems;
		public  string costItems
		{
			get { return _costItems; }
			set { _costItems = value; }
		}
		/// <summary>  
		/// 名称: tabId 
		/// 描述: TabId1宠源，2宠碎。3义宠 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _tabId;
		/// <summary>
		/// tabId and enumType are ints, and the setters do not limit them to the codes listed in
		/// the notes.
		/// </summary>
		public  int tabId
		{
			get { return _tabId; }
			set { _tabId = value; }
		}
		/// <summary>  
		/// 名称: enumType 
		/// 描述: 转换类型1产主2产次转3产 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _enumType;
		public  int enumType
		{
			get { return _enumType; }
			set { _enumType = value; }
		}
		/// <summary>  
		/// 名称: desc9 
		/// 描述: 备注 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _desc9;
		public  string desc9
		{
			get { return _desc9; }
			set { _desc9 = value; }
		}
	}

}
