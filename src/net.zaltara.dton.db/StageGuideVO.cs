using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_stageGuide
	/// 表格的记录: tab关卡引导
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class StageGuideVO : DbBaseData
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
		/// 名称: lvlId 
		/// 描述: 关卡ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _lvlId;
		public  int lvlId
		{
			get { return _lvlId; }
			set { _lvlId = value; }
		}
		/// <summary>  
		/// 名称: petId 
		/// 描述: 重要精灵ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null NO  As
		/// </summary>
		private int _petId;
		/// <summary>
		/// petId is marked not-null, but as an int it reads 0 when unset, exactly like an explicit
		/// 0.
		/// </summary>
		public  int petId
		{
			get { return _petId; }
			set { _petId = value; }
		}
		/// <summary>  
		/// 名称: IsUse 
		/// 描述: 是否可用(0禁止1可用) 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _IsUse;
		/// <summary>
		/// The setter does not limit IsUse to 0 or 1.
		/// </summary>
		public  int IsUse
		{
			get { return _IsUse; }
			set { _IsUse = value; }
		}
		/// <summary>  
		/// 名称: actionBank 
		/// 描述: 招式ID排列 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _actionBank;
		public  string actionBank
		{
			get { return _actionBank; }
			set { _actionBank = value; }
		}
		/// <summary>  
		/// 名称: preinstallCard 
		/// 描述: 预装卡组（配置招式ID &分割，几行几列用|分割） 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _preinstallCard;
		/// <summary>
		/// actionBank and preinstallCard are raw strings. The &amp; and | separators are neither
		/// parsed nor checked here.
		/// </summary>
		public  string preinstallCard
		{
			get { return _preinstallCard; }
			set { _preinstallCard = value; }
		}
		/// <summary>  
		/// 名称: guidetip 
		/// 描述: 引导类型01特定拳效02字体提示03多个字体提示 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _guidetip;
		/// <summary>
		/// guidetip is a string even though it holds type codes, so it compares as text: "1" and
		/// "01" are different values.
		/// </summary>
		public  string guidetip
		{
			get { return _guidetip; }
			set { _guidetip = value; }
		}
		/// <summary>  
		/// 名称: pinkie 
		/// 描述: 手指 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _pinkie;
		public  string pinkie
		{
			get { return _pinkie; }
			set { _pinkie = value; }
		}
	}

}
