using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_scene
	/// 表格的记录: tab场景
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class SceneVO : DbBaseData
	{
		/// <summary>  
		/// 名称: id 
		/// 描述: id 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As ID
		/// </summary>
		private string _id;
		/// <summary>
		/// Overrides the base id. bundle, scene and desc9 are the only other columns, and all three
		/// stay null until set.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: bundle 
		/// 描述: 场景bundle名字 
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
		/// 名称: scene 
		/// 描述: unity预制体名字 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As 
		/// </summary>
		private string _scene;
		public  string scene
		{
			get { return _scene; }
			set { _scene = value; }
		}
		/// <summary>  
		/// 名词: desc9 
		/// 描述: 备注 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As 
		/// </summary>
		private string _desc9;
		public  string desc9
		{
			get { return _desc9; }
			set { _desc9 = value; }
		}
	}

}
