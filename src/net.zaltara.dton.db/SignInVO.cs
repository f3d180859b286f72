using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_signIn
	/// 表格的记录: tab签到表
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class SignInVO : DbBaseData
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
		/// 名称: num 
		/// 描述: 第几天 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _num;
		public  int num
		{
			get { return _num; }
			set { _num = value; }
		}
		/// <summary>  
		/// 名称: isEnd 
		/// 描述: 是否翻倍(0否1是) 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _isEnd;
		/// <summary>
		/// isEnd is an int flag, and the setter stores any int, not only 0 or 1.
		/// </summary>
		public  int isEnd
		{
			get { return _isEnd; }
			set { _isEnd = value; }
		}
		/// <summary>  
		/// 名称: resID 
		/// 描述: 签到内容(物品Id 物品数量|物品Id 物品数量) 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _resID;
		/// <summary>
		/// resID is kept as one raw string. Nothing in this class splits it into item and count
		/// pairs.
		/// </summary>
		public  string resID
		{
			get { return _resID; }
			set { _resID = value; }
		}
		/// <summary>  
		/// 名称: name9 
		/// 描述: 备注 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _name9;
		public  string name9
		{
			get { return _name9; }
			set { _name9 = value; }
		}
	}

}
