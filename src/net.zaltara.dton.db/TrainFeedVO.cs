using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_trainFeed
	/// 表格的记录: tab亲密度道具
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class TrainFeedVO : DbBaseData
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
		/// Overrides the base id, so a DbBaseData reference reads this row's key.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: resId1 
		/// 描述: 道具1 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _resId1;
		/// <summary>
		/// resId1 and resId2 are ints, so an empty slot reads 0. output is also an int with no
		/// range check.
		/// </summary>
		public  int resId1
		{
			get { return _resId1; }
			set { _resId1 = value; }
		}
		/// <summary>  
		/// 名称: resId2 
		/// 描述: 道具2 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _resId2;
		public  int resId2
		{
			get { return _resId2; }
			set { _resId2 = value; }
		}
		/// <summary>  
		/// 名称: output 
		/// 描述: 亲密度增长 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null NO  As
		/// </summary>
		private int _output;
		public  int output
		{
			get { return _output; }
			set { _output = value; }
		}
	}

}
