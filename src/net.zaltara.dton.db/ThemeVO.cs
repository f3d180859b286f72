using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_theme
	/// 表格的记录: tab主题
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class ThemeVO : DbBaseData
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
		/// Overrides the base id. Renaming a backing field changes the serialized form of this
		/// Serializable row.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: isnight 
		/// 描述: 时间段 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _isnight;
		/// <summary>
		/// isnight and theme are ints, so a null column and 0 look the same here.
		/// </summary>
		public  int isnight
		{
			get { return _isnight; }
			set { _isnight = value; }
		}
		/// <summary>  
		/// 名称: theme 
		/// 描述: 主体 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _theme;
		public  int theme
		{
			get { return _theme; }
			set { _theme = value; }
		}
		/// <summary>  
		/// 名称: bundle 
		/// 描述: Bundle包名 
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
		/// 名称: isdoublemat 
		/// 描述: 是否有夜晚材质 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null NO  As
		/// </summary>
		private int _isdoublemat;
		/// <summary>
		/// isdoublemat is a not-null int flag, and the setter accepts any int.
		/// </summary>
		public  int isdoublemat
		{
			get { return _isdoublemat; }
			set { _isdoublemat = value; }
		}
		/// <summary>  
		/// 名称: path 
		/// 描述: 天空盒路径 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _path;
		/// <summary>
		/// path and material are strings and stay null until set. No path check is made.
		/// </summary>
		public  string path
		{
			get { return _path; }
			set { _path = value; }
		}
		/// <summary>  
		/// 名称: material 
		/// 描述: 预制路径 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _material;
		public  string material
		{
			get { return _material; }
			set { _material = value; }
		}
		/// <summary>  
		/// 名称: desc9 
		/// 描述: 注释 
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
