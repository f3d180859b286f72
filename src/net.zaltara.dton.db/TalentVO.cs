using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_talent
	/// 表格的记录: tab天赋表
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class TalentVO : DbBaseData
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
		/// 名称: fight_id 
		/// 描述: 招式id 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _fight_id;
		public  int fight_id
		{
			get { return _fight_id; }
			set { _fight_id = value; }
		}
		/// <summary>  
		/// 名称: rate 
		/// 描述: 花费游戏币 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _rate;
		/// <summary>
		/// rate is a string, so any numeric cost in it has to be parsed before use.
		/// </summary>
		public  string rate
		{
			get { return _rate; }
			set { _rate = value; }
		}
		/// <summary>  
		/// 名称: starSection 
		/// 描述: 消耗天赋碎片1的个数*2消耗天赋碎片2的个数*3消耗天赋碎片3的个数*4星级范围1~2强化等级1，2~3强化等级2，3~4强化等级3 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _starSection;
		/// <summary>
		/// starSection and talentFragment are packed strings. This class stores them whole and
		/// neither splits nor validates them.
		/// </summary>
		public  string starSection
		{
			get { return _starSection; }
			set { _starSection = value; }
		}
		/// <summary>  
		/// 名称: talentFragment 
		/// 描述: 天赋碎片resId分隔符idI连接符类型回合数描述，idI类型时长描述 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _talentFragment;
		public  string talentFragment
		{
			get { return _talentFragment; }
			set { _talentFragment = value; }
		}
		/// <summary>  
		/// 名词: desc9 
		/// 描述: 描述说明 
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
