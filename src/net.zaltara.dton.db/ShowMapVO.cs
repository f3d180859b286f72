using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_showMap
	/// 表格的记录: tab秀场表show地图
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class ShowMapVO : DbBaseData
	{
		/// <summary>  
		/// 名称: id 
		/// 描述: 地图ID 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _id;
		/// <summary>
		/// Overrides the base id, so a DbBaseData reference reads this map's key.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: maxId 
		/// 描述: 最大关卡ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _maxId;
		/// <summary>
		/// maxId and lvLimit are ints, so an unset value reads 0 rather than null.
		/// </summary>
		public  int maxId
		{
			get { return _maxId; }
			set { _maxId = value; }
		}
		/// <summary>  
		/// 名称: bundle 
		/// 描述: 场景名字 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null YES  As
		/// </summary>
		private string _bundle;
		public  string bundle
		{
			get { return _bundle; }
			set { _bundle = value; }
		}
		/// <summary>  
		/// 名称: prefab 
		/// 描述: 预制名 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null YES  As
		/// </summary>
		private string _prefab;
		public  string prefab
		{
			get { return _prefab; }
			set { _prefab = value; }
		}
		/// <summary>  
		/// 名称: lvLimit 
		/// 描述: 等级限定(玩家等级) 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _lvLimit;
		public  int lvLimit
		{
			get { return _lvLimit; }
			set { _lvLimit = value; }
		}
		/// <summary>  
		/// 名称: dropShow 
		/// 描述: 掉落展示 
		/// 类型: string 
		/// 数据库类型: string
		/// len 255  is.null YES  As
		/// </summary>
		private string _dropShow;
		/// <summary>
		/// dropShow has the largest length in the notes (255), but the setter still does not check
		/// it.
		/// </summary>
		public  string dropShow
		{
			get { return _dropShow; }
			set { _dropShow = value; }
		}
		/// <summary>  
		/// 名称: name 
		/// 描述: 地图名词 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _name;
		/// <summary>
		/// name and desc are int keys, while desc1 is text, so the two kinds cannot be swapped.
		/// </summary>
		public  int name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>  
		/// 名称: desc 
		/// 描述: 地图名词描述 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _desc;
		public  int desc
		{
			get { return _desc; }
			set { _desc = value; }
		}
		/// <summary>  
		/// 名称: desc1 
		/// 描述: 地图描述 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _desc1;
		public  string desc1
		{
			get { return _desc1; }
			set { _desc1 = value; }
		}
		/// <summary>  
		/// 名称: bundle1 
		/// 描述: 秀场房间 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _bundle1;
		/// <summary>
		/// bundle1 and prefab1 form a second bundle/prefab pair alongside bundle and prefab. Each
		/// string is set on its own.
		/// </summary>
		public  string bundle1
		{
			get { return _bundle1; }
			set { _bundle1 = value; }
		}
		/// <summary>  
		/// 名称: prefab1 
		/// 描述: ---> 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _prefab1;
		public  string prefab1
		{
			get { return _prefab1; }
			set { _prefab1 = value; }
		}
	}

}
