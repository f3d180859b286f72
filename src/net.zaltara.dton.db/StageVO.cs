using System;
using net.ib.dt.db.vo;
using net.ib.dt.db;


namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_stage
	/// 表格的记录: tab关卡表
	/// int持续类型: 00
	/// </summary>
	[Serializable()]
	public class StageVO : DbBaseData
	{
		/// <summary>  
		/// 名称: id 
		/// 描述: 主键 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As ID
		/// </summary>
		private string _id;
		/// <summary>
		/// Overrides the base id, so a DbBaseData reference reads this stage's key. Serializable
		/// ties the saved form to the private field names, so renaming any of the many backing
		/// fields below breaks earlier serialized data.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>  
		/// 名称: prevStageId 
		/// 描述: 前置关卡ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _prevStageId;
		/// <summary>
		/// prevStageId and postId link stages by int while id is a string, so following a link
		/// means converting between the two forms. An unset link reads 0.
		/// </summary>
		public  int prevStageId
		{
			get { return _prevStageId; }
			set { _prevStageId = value; }
		}
		/// <summary>  
		/// 名称: postId 
		/// 描述: 后置关卡ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _postId;
		public  int postId
		{
			get { return _postId; }
			set { _postId = value; }
		}
		/// <summary>  
		/// 名称: lineId 
		/// 描述: 关卡线路ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _lineId;
		public  int lineId
		{
			get { return _lineId; }
			set { _lineId = value; }
		}
		/// <summary>  
		/// 名称: difficultyLevel 
		/// 描述: 难度(01普通.简单、02困难) 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _difficultyLevel;
		/// <summary>
		/// difficultyLevel is a bare int, and the setter does not restrict it to the listed codes.
		/// </summary>
		public  int difficultyLevel
		{
			get { return _difficultyLevel; }
			set { _difficultyLevel = value; }
		}
		/// <summary>  
		/// 名称: chapterId 
		/// 描述: 章节ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _chapterId;
		public  int chapterId
		{
			get { return _chapterId; }
			set { _chapterId = value; }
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
		/// 名称: finishScore 
		/// 描述: 完成分数 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _finishScore;
		public  int finishScore
		{
			get { return _finishScore; }
			set { _finishScore = value; }
		}
		/// <summary>  
		/// 名称: sceneId 
		/// 描述: 场景预制 
		/// 类型: int 
		/// 数据库类型: int
		/// len 64  is.null NO  As
		/// </summary>
		private int _sceneId;
		/// <summary>
		/// sceneId is held as an int, not as a prefab name string.
		/// </summary>
		public  int sceneId
		{
			get { return _sceneId; }
			set { _sceneId = value; }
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
		/// 名称: roleExp 
		/// 描述: 角色经验 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _roleExp;
		public  int roleExp
		{
			get { return _roleExp; }
			set { _roleExp = value; }
		}
		/// <summary>  
		/// 名称: isBoss 
		/// 描述: 是否是BOSS(1是0否) 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _isBoss;
		/// <summary>
		/// isBoss and isTiming are int flags, and any other value is stored unchanged.
		/// </summary>
		public  int isBoss
		{
			get { return _isBoss; }
			set { _isBoss = value; }
		}
		/// <summary>  
		/// 名称: challengeNumberLimit 
		/// 描述: 挑战次数限制(部分区域限制) 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _challengeNumberLimit;
		/// <summary>
		/// challengeNumberLimit and roundNumber read 0 when unset, the same as an explicit 0.
		/// </summary>
		public  int challengeNumberLimit
		{
			get { return _challengeNumberLimit; }
			set { _challengeNumberLimit = value; }
		}
		/// <summary>  
		/// 名称: roundNumber 
		/// 描述: 回合限制次数 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _roundNumber;
		public  int roundNumber
		{
			get { return _roundNumber; }
			set { _roundNumber = value; }
		}
		/// <summary>  
		/// 名称: specialEffect 
		/// 描述: 关卡特效 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null YES  As
		/// </summary>
		private string _specialEffect;
		/// <summary>
		/// specialEffect and specialEffectRange are raw strings, and the range is not parsed here.
		/// </summary>
		public  string specialEffect
		{
			get { return _specialEffect; }
			set { _specialEffect = value; }
		}
		/// <summary>  
		/// 名称: specialEffectRange 
		/// 描述: 特殊物件范围 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _specialEffectRange;
		public  string specialEffectRange
		{
			get { return _specialEffectRange; }
			set { _specialEffectRange = value; }
		}
		/// <summary>  
		/// 名称: isTiming 
		/// 描述: 有无计时功能(1有0无) 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _isTiming;
		public  int isTiming
		{
			get { return _isTiming; }
			set { _isTiming = value; }
		}
		/// <summary>  
		/// 名称: displayAttributeLabel 
		/// 描述: 展示滑动条属性类型分割&balance力量&handy灵巧&fond喜爱灵巧&temper易怒&charm魅力&speed耐力 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _displayAttributeLabel;
		/// <summary>
		/// displayAttributeLabel and LabeScore are separate strings. Nothing here checks that both
		/// split into the same number of &amp; entries.
		/// </summary>
		public  string displayAttributeLabel
		{
			get { return _displayAttributeLabel; }
			set { _displayAttributeLabel = value; }
		}
		/// <summary>  
		/// 名称: LabeScore 
		/// 描述: 滑动条属性对应分数从左到右分割&precision 
		/// 类型: string 
		/// 数据库类型: string
		/// len 64  is.null NO  As
		/// </summary>
		private string _LabeScore;
		public  string LabeScore
		{
			get { return _LabeScore; }
			set { _LabeScore = value; }
		}
		/// <summary>  
		/// 名称: shape 
		/// 描述: 关卡形状 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _shape;
		/// <summary>
		/// shape and backGoundMusic are marked not-null, but as strings they still default to null.
		/// </summary>
		public  string shape
		{
			get { return _shape; }
			set { _shape = value; }
		}
		/// <summary>  
		/// 名称: monsterAiId 
		/// 描述: 怪物招式ai 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _monsterAiId;
		/// <summary>
		/// monsterAiId is an int and resid is a string, so the two move sources come in different
		/// types.
		/// </summary>
		public  int monsterAiId
		{
			get { return _monsterAiId; }
			set { _monsterAiId = value; }
		}
		/// <summary>  
		/// 名称: resid 
		/// 描述: 后备怪物招式ID 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _resid;
		public  string resid
		{
			get { return _resid; }
			set { _resid = value; }
		}
		/// <summary>  
		/// 名称: firstDrop 
		/// 描述: O级拳套掉落 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _firstDrop;
		/// <summary>
		/// firstDrop is an int, so an unset value reads 0.
		/// </summary>
		public  int firstDrop
		{
			get { return _firstDrop; }
			set { _firstDrop = value; }
		}
		/// <summary>  
		/// 名称: backGoundMusic 
		/// 描述: 背景音乐 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null NO  As
		/// </summary>
		private string _backGoundMusic;
		public  string backGoundMusic
		{
			get { return _backGoundMusic; }
			set { _backGoundMusic = value; }
		}
		/// <summary>  
		/// 名称: name 
		/// 描述: 地图名词 
		/// 类型: string 
		/// 数据库类型: string
		/// len 128  is.null YES  As
		/// </summary>
		private string _name;
		/// <summary>
		/// name is text here, while several other tables use an int name.
		/// </summary>
		public  string name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>  
		/// 名词: desc9 
		/// 描述: 备注 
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
		/// <summary>  
		/// 名称: triggerStart 
		/// 描述: 初始掉落ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _triggerStart;
		/// <summary>
		/// triggerStart, dialogStart, triggerEnd and dialogEnd are independent ints. Each reads 0
		/// when unset.
		/// </summary>
		public  int triggerStart
		{
			get { return _triggerStart; }
			set { _triggerStart = value; }
		}
		/// <summary>  
		/// 名称: dialogStart 
		/// 描述: 剧情出现对话ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _dialogStart;
		public  int dialogStart
		{
			get { return _dialogStart; }
			set { _dialogStart = value; }
		}
		/// <summary>  
		/// 名称: triggerEnd 
		/// 描述: 结束掉落ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _triggerEnd;
		public  int triggerEnd
		{
			get { return _triggerEnd; }
			set { _triggerEnd = value; }
		}
		/// <summary>  
		/// 名称: dialogEnd 
		/// 描述: 剧情结束对话ID 
		/// 类型: int 
		/// 数据库类型: int
		/// len 11  is.null YES  As
		/// </summary>
		private int _dialogEnd;
		public  int dialogEnd
		{
			get { return _dialogEnd; }
			set { _dialogEnd = value; }
		}
	}

}
