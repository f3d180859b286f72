using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_suit
	/// 表格的记录: tab步长与值表
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class SuitVO : DbBaseData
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
		/// 名称: attributePool 
		/// 描述: 属性池 
		/// 类型: float 
		/// 数据库类型: float
		/// len 2.2  is.null NO  As
		/// </summary>
		private float _attributePool;
		/// <summary>
		/// attributePool is a float, so table decimals are approximate. Compare it with a tolerance
		/// rather than ==.
		/// </summary>
		public  float attributePool
		{
			get { return _attributePool; }
			set { _attributePool = value; }
		}
		/// <summary>  
		/// 名称: name 
		/// 描述: 套装名称 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _name;
		public  string name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>  
		/// 名称: clothId 
		/// 描述: 款式ID 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _clothId;
		/// <summary>
		/// clothId is a string marked not-null, yet it stays null until set.
		/// </summary>
		public  string clothId
		{
			get { return _clothId; }
			set { _clothId = value; }
		}
		/// <summary>  
		/// 名称: desc9 
		/// 描述: 备注 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _desc9;
		public  string desc9
		{
			get { return _desc9; }
			set { _desc9 = value; }
		}
	}

}
