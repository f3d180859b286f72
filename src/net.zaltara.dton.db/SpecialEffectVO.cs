using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_specialEffect
	/// 表格的记录: tab特效
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class SpecialEffectVO : DbBaseData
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
		/// Overrides the base id. Renaming a private field changes the serialized form of this
		/// Serializable row.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: type 
		/// 描述: 类型 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _type;
		/// <summary>
		/// type and isHasDestroy are ints. isHasDestroy is used as a flag, but the setter accepts
		/// any value.
		/// </summary>
		public  int type
		{
			get { return _type; }
			set { _type = value; }
		}
		/// <summary>  
		/// 名称: isHasDestroy 
		/// 描述: isHasDestroy是否有销毁管理 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _isHasDestroy;
		public  int isHasDestroy
		{
			get { return _isHasDestroy; }
			set { _isHasDestroy = value; }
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
		/// 名称: prefab1 
		/// 描述: 预制名1 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _prefab1;
		/// <summary>
		/// prefab1 to prefab3 share the single bundle column, and each may be null independently.
		/// </summary>
		public  string prefab1
		{
			get { return _prefab1; }
			set { _prefab1 = value; }
		}
		/// <summary>  
		/// 名称: prefab2 
		/// 描述: 预制名2 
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
		/// 描述: 预制名3 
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
		/// 名称: EffectTime1 
		/// 描述: 特寫镜头1时间 
		/// 类型: float 
		/// 数据库类型: float
		/// len 2.2  is.null YES  As
		/// </summary>
		private float _EffectTime1;
		/// <summary>
		/// EffectTime1 and effectTime2 are floats, so durations such as 0.1 are stored
		/// approximately. Their capitalisation differs, so match the exact spelling when referring
		/// to either by name.
		/// </summary>
		public  float EffectTime1
		{
			get { return _EffectTime1; }
			set { _EffectTime1 = value; }
		}
		/// <summary>  
		/// 名称: effectTime2 
		/// 描述: 特寫镜头2时间 
		/// 类型: float 
		/// 数据库类型: float
		/// len 2.2  is.null YES  As
		/// </summary>
		private float _effectTime2;
		public  float effectTime2
		{
			get { return _effectTime2; }
			set { _effectTime2 = value; }
		}
		/// <summary>  
		/// 名词: name9 
		/// 描述: 名词类型 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _name9;
		/// <summary>
		/// name9, desc9, desc10 and desc11 are all strings and stay null until set.
		/// </summary>
		public  string name9
		{
			get { return _name9; }
			set { _name9 = value; }
		}
		/// <summary>  
		/// 名称: desc9 
		/// 描述: 描述 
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
		/// <summary>  
		/// 名称: desc10 
		/// 描述: 提示 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _desc10;
		public  string desc10
		{
			get { return _desc10; }
			set { _desc10 = value; }
		}
		/// <summary>  
		/// 名称: desc11 
		/// 描述: 备注 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _desc11;
		public  string desc11
		{
			get { return _desc11; }
			set { _desc11 = value; }
		}
	}

}
