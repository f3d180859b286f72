using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_stagePlot
	/// 表格的记录: tab关卡剧本
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class StagePlotVO : DbBaseData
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
		/// Overrides the base id, so a DbBaseData reference reads this row's key.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: frontDialogueID 
		/// 描述: 关卡开始前对话ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _frontDialogueID;
		/// <summary>
		/// frontDialogueID and postDialogueID are ints, so an unset value reads 0 rather than null.
		/// </summary>
		public  int frontDialogueID
		{
			get { return _frontDialogueID; }
			set { _frontDialogueID = value; }
		}
		/// <summary>  
		/// 名称: postDialogueID 
		/// 描述: 关卡结束后对话ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _postDialogueID;
		public  int postDialogueID
		{
			get { return _postDialogueID; }
			set { _postDialogueID = value; }
		}
		/// <summary>  
		/// 名称: petAction 
		/// 描述: 上阵重要角色招式序号 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _petAction;
		public  int petAction
		{
			get { return _petAction; }
			set { _petAction = value; }
		}
		/// <summary>  
		/// 名称: isSelf 
		/// 描述: 是否自由出招 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _isSelf;
		/// <summary>
		/// isSelf is an int used as a yes/no value, and the setter accepts any int.
		/// </summary>
		public  int isSelf
		{
			get { return _isSelf; }
			set { _isSelf = value; }
		}
		/// <summary>  
		/// 名称: tipText 
		/// 描述: 自由出招提示文字描述 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _tipText;
		public  string tipText
		{
			get { return _tipText; }
			set { _tipText = value; }
		}
		/// <summary>  
		/// 名称: dialogPos 
		/// 描述: 特殊对话气泡位置 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _dialogPos;
		/// <summary>
		/// dialogPos is a raw string, so any position inside it must be parsed by the reader.
		/// </summary>
		public  string dialogPos
		{
			get { return _dialogPos; }
			set { _dialogPos = value; }
		}
		/// <summary>  
		/// 名称: des 
		/// 描述: 来源关卡 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _des;
		/// <summary>
		/// des and des1 are marked not-null, but as strings they default to null until set.
		/// </summary>
		public  string des
		{
			get { return _des; }
			set { _des = value; }
		}
		/// <summary>  
		/// 名词: des1 
		/// 描述: 备注 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _des1;
		public  string des1
		{
			get { return _des1; }
			set { _des1 = value; }
		}
	}

}
