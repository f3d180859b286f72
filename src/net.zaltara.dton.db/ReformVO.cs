using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_reform
	/// 表格的记录: tab转职
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class ReformVO : DbBaseData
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
		/// Overrides the base id, so a DbBaseData reference reads this row's key. Renaming _id
		/// changes the field name that binary serialization relies on.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: upPuy1 
		/// 描述: 升级所需装备碎片（物品ID） 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _upPuy1;
		public  int upPuy1
		{
			get { return _upPuy1; }
			set { _upPuy1 = value; }
		}
		/// <summary>  
		/// 名称: upPuy2 
		/// 描述: 升级所需装备数量 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _upPuy2;
		public  int upPuy2
		{
			get { return _upPuy2; }
			set { _upPuy2 = value; }
		}
		/// <summary>  
		/// 名称: reformPlus 
		/// 描述: 属性增幅 
		/// 类型: float 
		/// 数据库类型: float
		/// len 2.2  is.null YES  As
		/// </summary>
		private float _reformPlus;
		/// <summary>
		/// reformPlus is a float, so table decimals are held approximately. Compare it with a
		/// tolerance rather than ==.
		/// </summary>
		public  float reformPlus
		{
			get { return _reformPlus; }
			set { _reformPlus = value; }
		}
	}

}
