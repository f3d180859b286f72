using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_shop
	/// 表格的记录: tab库存上架表
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class ShopVO : DbBaseData
	{
		/// <summary>  
		/// 名称: id 
		/// 描述: ID 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _id;
		/// <summary>
		/// Overrides the base id. The notes give this key a length of 64, but the setter does not
		/// check it.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: shopType 
		/// 描述: shopType 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _shopType;
		public  int shopType
		{
			get { return _shopType; }
			set { _shopType = value; }
		}
		/// <summary>  
		/// 名称: resId 
		/// 描述: 商品Id 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _resId;
		/// <summary>
		/// resId is a string here, so comparing it with int IDs needs a conversion.
		/// </summary>
		public  string resId
		{
			get { return _resId; }
			set { _resId = value; }
		}
		/// <summary>  
		/// 名称: saleCost 
		/// 描述: 售卖物品ID及数量（数量-物品ID，中间&或I连接，例如售卖猫粮#猫毛） 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _saleCost;
		/// <summary>
		/// saleCost and factor are raw strings. The setter neither splits nor checks their format,
		/// so a malformed value shows up only where it is parsed.
		/// </summary>
		public  string saleCost
		{
			get { return _saleCost; }
			set { _saleCost = value; }
		}
		/// <summary>  
		/// 名称: costNumber 
		/// 描述: 解锁商城物品是否需要消耗物品ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _costNumber;
		/// <summary>
		/// costNumber is an int, so an unset column reads as 0.
		/// </summary>
		public  int costNumber
		{
			get { return _costNumber; }
			set { _costNumber = value; }
		}
		/// <summary>  
		/// 名称: factor 
		/// 描述: 解锁条件 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _factor;
		public  string factor
		{
			get { return _factor; }
			set { _factor = value; }
		}
		/// <summary>  
		/// 名称: annotation 
		/// 描述: 备注 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null YES  As
		/// </summary>
		private string _annotation;
		public  string annotation
		{
			get { return _annotation; }
			set { _annotation = value; }
		}
	}

}
