using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_show
	/// 表格的记录: tab秀场表show
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class ShowVO : DbBaseData
	{
		/// <summary>  
		/// 名称: id 
		/// 描述: 秀场ID 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _id;
		/// <summary>
		/// Overrides the base id. MapId and lvlId below are ints, so comparing MapId with a string
		/// id such as ShowMapVO.id needs a conversion.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: MapId 
		/// 描述: 地图ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _MapId;
		public  int MapId
		{
			get { return _MapId; }
			set { _MapId = value; }
		}
		/// <summary>  
		/// 名称: lvlId 
		/// 描述: 当前关卡ID 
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
		/// 名称: finishScore 
		/// 描述: 完成分数 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _finishScore;
		/// <summary>
		/// finishScore, actionforce, goldNum and petExp are ints. The setters accept negative
		/// values without a check, and unset values read 0.
		/// </summary>
		public  int finishScore
		{
			get { return _finishScore; }
			set { _finishScore = value; }
		}
		/// <summary>  
		/// 名称: actionforce 
		/// 描述: 消耗体力 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _actionforce;
		public  int actionforce
		{
			get { return _actionforce; }
			set { _actionforce = value; }
		}
		/// <summary>  
		/// 名称: goldNum 
		/// 描述: 游戏币奖励 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _goldNum;
		public  int goldNum
		{
			get { return _goldNum; }
			set { _goldNum = value; }
		}
		/// <summary>  
		/// 名称: petExp 
		/// 描述: 精灵经验 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _petExp;
		public  int petExp
		{
			get { return _petExp; }
			set { _petExp = value; }
		}
		/// <summary>  
		/// 名称: name 
		/// 描述: 关卡名词 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _name;
		public  int name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>  
		/// 名称: BGMusic 
		/// 描述: 背景音乐 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null YES  As
		/// </summary>
		private string _BGMusic;
		/// <summary>
		/// BGMusic is a string and stays null until set.
		/// </summary>
		public  string BGMusic
		{
			get { return _BGMusic; }
			set { _BGMusic = value; }
		}
	}

}
