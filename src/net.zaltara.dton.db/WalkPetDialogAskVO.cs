using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_walkPetDialogAsk
	/// 表格的记录: tab对话ID
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class WalkPetDialogAskVO : DbBaseData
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
		/// 名称: text 
		/// 描述: 文本说明 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _text;
		public  string text
		{
			get { return _text; }
			set { _text = value; }
		}
		/// <summary>  
		/// 名称: actID 
		/// 描述: 动作id 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _actID;
		/// <summary>
		/// actID is an int, so a row with no action reads 0.
		/// </summary>
		public  int actID
		{
			get { return _actID; }
			set { _actID = value; }
		}
		/// <summary>  
		/// 名称: ans 
		/// 描述: 回应IDs 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _ans;
		/// <summary>
		/// ans may hold several response IDs in one string. It is kept whole and not split here.
		/// </summary>
		public  string ans
		{
			get { return _ans; }
			set { _ans = value; }
		}
		/// <summary>  
		/// 名称: tip 
		/// 描述: 提示ID 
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
		/// <summary>  
		/// 名称: ok 
		/// 描述: 确认按钮 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _ok;
		/// <summary>
		/// ok and cancel are strings and stay null until set.
		/// </summary>
		public  string ok
		{
			get { return _ok; }
			set { _ok = value; }
		}
		/// <summary>  
		/// 名称: cancel 
		/// 描述: 取消 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _cancel;
		public  string cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
	}

}
