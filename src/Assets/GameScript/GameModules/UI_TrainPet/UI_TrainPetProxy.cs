/*
 * Holds the state of one pet training session and the lookups its views share. SetActions fixes
 * the task list and count, turning each FIGHT entry into one of three random variants. The task
 * view reads m_TrainAttrs by index and adds to TrainScore as tasks are judged, and TrainScoreStar
 * grades that total. SetAward keeps the reward and compares the returned player's training
 * attributes with the current player's to record how much experience each changed attribute
 * gained. The static helpers resolve display text, asset names and a related id for each action
 * from config tables.
 */
using UnityEngine;
using System.Collections.Generic;
using proto;
using static PetEnum;

namespace melbeVo
{
	public class UI_TrainPetProxy : ProxyBasic
	{
		/// <summary>
		/// One changed training attribute: its level and experience before the reward, and the
		/// total experience gained across any level-ups.
		/// </summary>
		public class ActionAttrChangeData
		{
			public int lev;
			public int exp;
			public int addExp;
			public TRAIN_ATTR actionType;
		}

		public enum ActionInfoType
		{
			CName,
			SName,
			RelateAttrID,
			Bundle,
			Prefab
		}

		public const float TaskAnsTime = 6f;
		public const float RemainPerfect = 3f;
		public const float RemainGreat = 2f;

		/// <summary>
		/// Number of tasks in the session; SetActions overwrites it with the list length and
		/// OnDispose restores 10.
		/// </summary>
		public int TaskCnt = 10;
		public List<TRAIN_ATTR> m_TrainAttrs;
		public List<Res> m_Award;
		public int TrainScore;
		public List<ActionAttrChangeData> m_ActionAttrChangeData;
		public Player m_DiffPlayer;

		public UI_TrainPetProxy(string NAME):base(NAME)
		{
		}
		
		public override void OnCreate()
		{
			TrainScore = 0;
		}
		
		public override void OnDispose()
		{
			TaskCnt = 10;
			TrainScore = 0;
		}

		/// <summary>
		/// Each threshold must be strictly exceeded: 2000 gives 2 stars, 2001 gives 3, and 1000 or
		/// less gives 1.
		/// </summary>
		public int TrainScoreStar
		{
			get
			{
				if(TrainScore > 2000)
				{
					return 3;
				}else if(TrainScore > 1000)
				{
					return 2;
				}
				return 1;
			}
		}
		
		/// <summary>
		/// The list is kept by reference, so the FIGHT replacements also change the caller's list.
		/// Random.Range with int bounds excludes 3, so each FIGHT becomes FIGHT, RECRUIT or THEATRE
		/// with equal chance.
		/// </summary>
		public void SetActions(List<TRAIN_ATTR> actions)
		{
			m_TrainAttrs = actions;
			TaskCnt = m_TrainAttrs.Count;
			for(int i=0, imax=m_TrainAttrs.Count; i<imax; ++i)
			{
				if(m_TrainAttrs[i] == TRAIN_ATTR.FIGHT)
				{
					int flag = Random.Range(0, 3);
					switch(flag)
					{
					case 0:
						m_TrainAttrs[i] = TRAIN_ATTR.FIGHT; break;
					case 1:
						m_TrainAttrs[i] = TRAIN_ATTR.RECRUIT; break;
					case 2:
						m_TrainAttrs[i] = TRAIN_ATTR.THEATRE; break;
					}
				}
			}
		}
		
		/// <summary>
		/// The change list is recreated before the null checks, so a reward without attribute data
		/// leaves it empty rather than stale. Attributes missing from the current player, or with
		/// the same level and experience, are skipped.
		/// </summary>
		public void SetAward(List<Res> resList, Player diffPlayer)
		{
			m_Award = resList;
			m_DiffPlayer = diffPlayer;
			m_ActionAttrChangeData = new List<ActionAttrChangeData>();
			if(diffPlayer == null || diffPlayer.pet == null || diffPlayer.pet.train_attr == null || diffPlayer.pet.train_attr.attrs == null)
			{
				return;
			}
			TrainAttr.Attr addAttr;
			foreach(var e in diffPlayer.pet.train_attr.attrs)
			{
				addAttr = e;
				TrainAttr.Attr oldAttr = GameProxy.m_PlayerInfo.playervo.pet.train_attr.attrs.Find(x => x.type == addAttr.type);
				if(oldAttr == null)
				{
					continue;
				}
				if(oldAttr.lev == addAttr.lev && oldAttr.exp == addAttr.exp)
				{
					continue;
				}
				var addData = new ActionAttrChangeData();
				addData.actionType = oldAttr.type;
				addData.lev = oldAttr.lev;
				addData.exp = oldAttr.exp;
				// Across a level-up the gain is the rest of the old level, plus every full level
				// in between, plus the new experience. From level 3 with 40 exp to level 5 with 10
				// exp, it is 10 + (level 3 trainLevelExp - 40) + level 4 trainLevelExp.
				if(oldAttr.lev == addAttr.lev)
				{
					addData.addExp = addAttr.exp - oldAttr.exp;
				}
				else
				{
					addData.addExp = addAttr.exp;
					PetLevelVO tVO = DataBase.GetData<PetLevelVO>(oldAttr.lev.ToString());
					addData.addExp += tVO.trainLevelExp - oldAttr.exp;
					for(int i=oldAttr.lev+1; i<addAttr.lev; ++i)
					{
						tVO = DataBase.GetData<PetLevelVO>(i.ToString());
						addData.addExp += tVO.trainLevelExp;
					}
				}
				m_ActionAttrChangeData.Add(addData);
			}
		}

		/// <summary>
		/// Unmatched combinations return the empty string, such as RelateAttrID for an action not
		/// listed. The config row is read by the action's hash code as text before the switch,
		/// whatever info type is asked for.
		/// </summary>
		public static string GetActionInfoByType(TRAIN_ATTR act, ActionInfoType type)
		{
			string str = string.Empty;
			ResVO actVO = DataBase.GetData<ResVO>(act.GetHashCode().ToString());
			switch(type)
			{
			case ActionInfoType.CName:
				if(act == TRAIN_ATTR.FIGHT)
				{
					str = ConvertDataMgr.GetTextByID("578");
				}else{
					str = ConvertDataMgr.GetTextByID(actVO.name.ToString());
				}
				break;
			case ActionInfoType.SName:
				if(act == TRAIN_ATTR.FIGHT || act == TRAIN_ATTR.RECRUIT || act == TRAIN_ATTR.THEATRE)
				{
					str = ConvertDataMgr.GetTextByID("771");
				}else{
					str = ConvertDataMgr.GetTextByID(actVO.name.ToString());
				}
				break;
			case ActionInfoType.Bundle:
				str = actVO.bundle;
				break;
			case ActionInfoType.Prefab:
				str = actVO.prefab1;
				break;
			case ActionInfoType.RelateAttrID:
				switch(act)
				{
				case TRAIN_ATTR.FIGHT:
				case TRAIN_ATTR.RECRUIT:
				case TRAIN_ATTR.THEATRE:
					str = "101";
					break;
				case TRAIN_ATTR.INCOME:
					str = "102";
					break;
				case TRAIN_ATTR.HALL:
					str = "103";
					break;
				case TRAIN_ATTR.EXPLORE:
					str = "104";
					break;
				case TRAIN_ATTR.DISK:
					str = "105";
					break;
				case TRAIN_ATTR.TALENT:
					str = "106";
					break;
				}
				break;
			}
			return str;
		}

		/// <summary>
		/// Defaults to true and returns false only when the current pet's yard config names exactly
		/// that FSM template, so missing pet or config data also gives true.
		/// </summary>
		public bool IsCurPetFullFsm()
		{
			bool ifFullFsm = true;
			PetVO petVO = DataBase.GetData<PetVO>(GameProxy.m_PlayerInfo.GetCurPet().id.ToString());
			if(petVO != null)
			{
				PetYardConfigVO petConfigVO = DataBase.GetData<PetYardConfigVO>(petVO.YardConfigID.ToString());
				if(petConfigVO != null && petConfigVO.fsmName.Equals("FSMTemplate/template_InterAct_NonFull"))
				{
					ifFullFsm = false;
				}
			}
			return ifFullFsm;
		}
	}
}
