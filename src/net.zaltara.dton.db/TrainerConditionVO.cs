using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_trainerCondition
	/// 表格的记录: tab训练师条件
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class TrainerConditionVO : DbBaseData
	{
		/// <summary>  
		/// 名称: id 
		/// 描述: 名称 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _id;
		/// <summary>
		/// Overrides the base id. name and desc are the only other columns, and both stay null
		/// until set.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: name 
		/// 描述: 名称 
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
