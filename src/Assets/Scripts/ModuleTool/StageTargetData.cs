/*
 * Builds the display text for one battle target from three inputs: its target type, where it is
 * shown (battle tips, ready tips or a reason screen), and the battle mode. The constructor stores
 * the raw name and score, then InitValue may overwrite targetName, score, descTex and descTex1
 * with localized text looked up by id. Callers should therefore read the fields after construction
 * rather than rely on the values they passed in. Graphical targets also load a ParamVO keyed by
 * tagID to get their name.
 */
using System;
using melbeVo;

namespace melbeVo
{
	/// <summary>
	/// 战斗目标数据
	/// </summary>
	public class StageTargetData
	{
		public StageTargetData (String _name, String _score,Enum_TargetType target_type,Enum_TargetEnterType enter_type,Enum_BattleType battle_type,int tag_id=0)
		{
			targetName=_name;
			score=_score;
			targetType=target_type;
			targetEnterType=enter_type;
			battleType=battle_type;
			tagID = tag_id;

			// This has to run last, since every branch reads the type fields assigned above and
			// may replace name and score.
			InitValue ();
		}

		void InitValue()
		{
			if (targetType==Enum_TargetType.ApproachToWin) {
				if (targetEnterType == Enum_TargetEnterType.BattleTips) {
					if (battleType == Enum_BattleType.Single) {
						descTex = ConvertDataMgr.GetTextByID ("140", string.Empty);
					} else {
						descTex = ConvertDataMgr.GetTextByID ("141", string.Empty);
					}
					// The caller's score is discarded, and this display always shows the fixed
					// "x1".
					score = "x1";
				} else if (targetEnterType == Enum_TargetEnterType.ReadyTips) {
					descTex = ConvertDataMgr.GetTextByID ("140", string.Empty);
				} else if (targetEnterType == Enum_TargetEnterType.Reason) {
					if (battleType == Enum_BattleType.DoublePVP) {
						// In double PVP the name uses text 141 and the score uses text 145, so
						// both passed values are replaced.
						targetName = ConvertDataMgr.GetTextByID ("141", string.Empty);
						score = ConvertDataMgr.GetTextByID("145",string.Empty);
					} else {
						targetName = ConvertDataMgr.GetTextByID ("140", string.Empty);
						score = "x1";
					}
				}
			} else if (targetType == Enum_TargetType.TotalScore) {
				if (targetEnterType == Enum_TargetEnterType.BattleTips) {
					descTex = ConvertDataMgr.GetTextByID ("142", string.Empty);
					// The raw score is only prefixed. For example, a score of "3000" gives
					// descTex1 ">3000".
					descTex1 = ">"+score;
				} else if (targetEnterType == Enum_TargetEnterType.ReadyTips) {
					descTex = ConvertDataMgr.GetTextByID ("142", string.Empty);
					descTex1 = ">"+score;
				} else if (targetEnterType == Enum_TargetEnterType.Reason) {
					targetName = ConvertDataMgr.GetTextByID ("142", string.Empty);
				}
			} else if (targetType == Enum_TargetType.Tag) {
				if (targetEnterType == Enum_TargetEnterType.BattleTips) {
					// The tag's own name is joined with text 146. Double PVP shows a fixed "X2"
					// instead of the score.
					descTex = targetName+ConvertDataMgr.GetTextByID ("146", string.Empty);
					if (battleType == Enum_BattleType.DoublePVP) {
						descTex1 = "X2";
					} else {
						descTex1 = ">"+score;
					}
				} else if (targetEnterType == Enum_TargetEnterType.ReadyTips) {
					descTex = targetName+ConvertDataMgr.GetTextByID ("146", string.Empty);
					descTex1 = "X2";
				} else if (targetEnterType == Enum_TargetEnterType.Reason) {
					if (battleType == Enum_BattleType.DoublePVP) {
						score = ConvertDataMgr.GetTextByID ("145", string.Empty);
					}
				}
			}else if (targetType == Enum_TargetType.GoldCup) {
				descTex = ConvertDataMgr.GetTextByID("143",string.Empty);
				score = ConvertDataMgr.GetTextByID("145",string.Empty);
			}else if(targetType==Enum_TargetType.Graphical){
				// tagID is the ParamVO key here. If the default tag_id of 0 is left in place, the
				// lookup uses key "0".
				ParamVO paramVO = DataBase.GetData<ParamVO> (tagID.ToString ());
				targetName = ConvertDataMgr.GetTextByID (paramVO.name9, string.Empty);
				descTex = targetName;
				// For example, a score of "3" becomes "X3".
				descTex1 = "X" + score;
			}else if(targetType==Enum_TargetType.Lock){
				descTex=ConvertDataMgr.GetTextByID("144",string.Empty);
				score = "？？？";
			}else{
				// Any other target type gets a single combined line: text 142 followed by ">" and
				// the score. descTex1 is cleared.
				descTex=ConvertDataMgr.GetTextByID("142",string.Empty)+">"+score;
				descTex1=string.Empty;
			}
		}

		public String targetName;
		public String score;
		public int tagID;
		public String goldCupTips;
		public String descTex;
		public String descTex1;

		public Enum_TargetType targetType;
		public Enum_TargetEnterType targetEnterType;
		public Enum_BattleType battleType;
	}
}
