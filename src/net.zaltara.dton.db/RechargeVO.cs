using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_recharge
	/// 表格的记录: tab充值
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class RechargeVO : DbBaseData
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
		/// Serializable makes binary serialization follow private field names, so renaming a
		/// backing field such as _id breaks data saved before the rename. This override is the id a
		/// DbBaseData reference returns.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: icon_bundle 
		/// 描述: iconbundle 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _icon_bundle;
		public  string icon_bundle
		{
			get { return _icon_bundle; }
			set { _icon_bundle = value; }
		}
		/// <summary>  
		/// 名称: icon_prefab 
		/// 描述: iconPrefab 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _icon_prefab;
		public  string icon_prefab
		{
			get { return _icon_prefab; }
			set { _icon_prefab = value; }
		}
		/// <summary>  
		/// 名称: output1 
		/// 描述: 获得游戏币1/2/货币 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _output1;
		/// <summary>
		/// output1 and output2 are plain ints, so a null column cannot be told apart from 0 here.
		/// </summary>
		public  int output1
		{
			get { return _output1; }
			set { _output1 = value; }
		}
		/// <summary>  
		/// 名称: output2 
		/// 描述: 获得钻石 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _output2;
		public  int output2
		{
			get { return _output2; }
			set { _output2 = value; }
		}
		/// <summary>  
		/// 名称: cost 
		/// 描述: 消费额度（分） 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null NO  As
		/// </summary>
		private int _cost;
		/// <summary>
		/// cost is a whole-number int, and the setter takes zero or negative values without a
		/// check.
		/// </summary>
		public  int cost
		{
			get { return _cost; }
			set { _cost = value; }
		}
		/// <summary>  
		/// 名称: name 
		/// 描述: name 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _name;
		/// <summary>
		/// name and des hold ints in this table, not text.
		/// </summary>
		public  int name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>  
		/// 名称: des 
		/// 描述: des 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _des;
		public  int des
		{
			get { return _des; }
			set { _des = value; }
		}
	}

}
