using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_title
	/// 表格的记录: tab称号
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class TitleVO : DbBaseData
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
		/// Overrides the base id, so a DbBaseData reference reads this row's key.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: exchangeCost 
		/// 描述: 兑换消耗（需求物品ID&需求物品数量） 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _exchangeCost;
		/// <summary>
		/// exchangeCost is one raw string, and its &amp; parts are not split here.
		/// </summary>
		public  string exchangeCost
		{
			get { return _exchangeCost; }
			set { _exchangeCost = value; }
		}
		/// <summary>  
		/// 名称: output 
		/// 描述: 兑换输出 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _output;
		public  string output
		{
			get { return _output; }
			set { _output = value; }
		}
		/// <summary>  
		/// 名称: name 
		/// 描述: 名称 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null NO  As
		/// </summary>
		private int _name;
		/// <summary>
		/// name is an int key here, not display text.
		/// </summary>
		public  int name
		{
			get { return _name; }
			set { _name = value; }
		}
	}

}
