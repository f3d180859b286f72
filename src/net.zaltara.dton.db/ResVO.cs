using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_res
	/// 表格的记录: tab资源
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class ResVO : DbBaseData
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
		/// Overrides the base id. As with the other Serializable rows, the private field names are
		/// part of the serialized form.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: enumType 
		/// 描述: E宠源宠碎片次数转移概率义宠 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _enumType;
		/// <summary>
		/// enumType is a bare int. Its values are not checked against any enum here, and a null or
		/// unset column reads 0.
		/// </summary>
		public  int enumType
		{
			get { return _enumType; }
			set { _enumType = value; }
		}
		/// <summary>  
		/// 名称: bundle 
		/// 描述: Bundle 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _bundle;
		public  string bundle
		{
			get { return _bundle; }
			set { _bundle = value; }
		}
		/// <summary>  
		/// 名称: prefab1 
		/// 描述: Prefab 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _prefab1;
		/// <summary>
		/// prefab1 through prefab7 are independent strings. Any of them may be null, since unset
		/// reference fields default to null.
		/// </summary>
		public  string prefab1
		{
			get { return _prefab1; }
			set { _prefab1 = value; }
		}
		/// <summary>  
		/// 名称: prefab2 
		/// 描述: 大 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _prefab2;
		public  string prefab2
		{
			get { return _prefab2; }
			set { _prefab2 = value; }
		}
		/// <summary>  
		/// 名称: prefab3 
		/// 描述: 中 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _prefab3;
		public  string prefab3
		{
			get { return _prefab3; }
			set { _prefab3 = value; }
		}
		/// <summary>  
		/// 名称: prefab4 
		/// 描述: 小 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _prefab4;
		public  string prefab4
		{
			get { return _prefab4; }
			set { _prefab4 = value; }
		}
		/// <summary>  
		/// 名称: prefab5 
		/// 描述: 专用一 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _prefab5;
		public  string prefab5
		{
			get { return _prefab5; }
			set { _prefab5 = value; }
		}
		/// <summary>  
		/// 名称: prefab6 
		/// 描述: 专用二 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _prefab6;
		public  string prefab6
		{
			get { return _prefab6; }
			set { _prefab6 = value; }
		}
		/// <summary>  
		/// 名称: prefab7 
		/// 描述: 专用三 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _prefab7;
		public  string prefab7
		{
			get { return _prefab7; }
			set { _prefab7 = value; }
		}
		/// <summary>  
		/// 名称: name 
		/// 描述: 名词类型 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _name;
		/// <summary>
		/// name and name1 are ints, unlike desc and tip, which are strings.
		/// </summary>
		public  int name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>  
		/// 名称: name1 
		/// 描述: 名词二 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _name1;
		public  int name1
		{
			get { return _name1; }
			set { _name1 = value; }
		}
		/// <summary>  
		/// 名称: desc 
		/// 描述: 描述 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _desc;
		/// <summary>
		/// desc and tip are stored exactly as given. The setter does not enforce the 128 length in
		/// the notes.
		/// </summary>
		public  string desc
		{
			get { return _desc; }
			set { _desc = value; }
		}
		/// <summary>  
		/// 名称: tip 
		/// 描述: 提示 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _tip;
		public  string tip
		{
			get { return _tip; }
			set { _tip = value; }
		}
	}

}
