/*
 * Keeps the action data for the pet UI. The data is every motion definition from the database, a
 * list of ActionItemData built by merging those definitions with the server's motion list, and a
 * static summary for the current pet. The summary is derived from that list and the pet info
 * proxy's current pet. updatePetData reads actionsData, so it has to run after InitActionDatas has
 * filled the list. Static fields outlive the instance, and OnDispose resets isFirstUpdate so the
 * next fill recomputes the summary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using melbeVo.Net;
using proto;

namespace melbeVo
{
	public class UI_ActionProxy : ProxyBasic
	{
		/// <summary>
		/// Static, so it is shared across proxy instances. It is set only by updatePetData and read
		/// by GetCurPetData and the rename method.
		/// </summary>
		public static ActionTypeData curActionPetData;

		public Dictionary<string,PetMotionVO> totalPetMotion; //全部

		public List<ActionItemData> actionsData = new List<ActionItemData>();

		//进入详情枚举类型
		public static Enum_EnterActionType enterType;
		//判断进入详情的来源
		public static bool IsEnterFromAction;

		//当前显示索引
		public static int curShowIndex;

		/// <summary>
		/// Static. It is cleared after the first non-empty fill and set true again in OnDispose.
		/// </summary>
		public static bool isFirstUpdate = true;

		public List<Pet> petList = new List<Pet>();

		public int[] talentArray;

		public Material m_HighlightMat;
		public Material m_GrayMat;

		private StageProxy stageProxy;
        private HomeProxy homeProxy;

		public UI_ActionProxy (string NAME) : base (NAME) {
			totalPetMotion = DataBase.GetDataDictionary<PetMotionVO> ();
		}

		/// <summary>
		/// Copies the dictionary values into an indexable list whose order follows the dictionary's
		/// enumeration.
		/// </summary>
		private List<PetMotionVO> getTotalPetMotion()
		{
			List<PetMotionVO> total = new List<PetMotionVO> ();
			foreach (KeyValuePair<string , PetMotionVO> pair in totalPetMotion) {
				total.Add (pair.Value);
			}
			return total;
		}

		/// <summary>
		/// UI_ActionPet 界面  得到当前宠物的信息
		/// </summary>
		/// <returns>The cur pet data.</returns>
		public ActionTypeData GetCurPetData()
		{
			ActionTypeData act_data = curActionPetData;
			// Also refreshes talentArray as a side effect. It needs curActionPetData to have been
			// set by updatePetData.
			talentArray = ConvertDataMgr.GetTalentArray (act_data.pet);
			return act_data;
		}

		public void InitActionDatas(List<Motion> motion_list)
		{
            // The list is rebuilt on every response. A null or empty motion list therefore leaves
            // it empty.
            if (actionsData.Count > 0)
            {
                actionsData.Clear();
            }

            int[] hasActionIDArr;
            List<int> hasActionIDList = new List<int>();
            if (motion_list != null)
            {
                for (int h = 0; h < motion_list.Count; h++)
                {
                    hasActionIDList.Add(Convert.ToInt32(motion_list[h].id));
                }
            }
            hasActionIDArr = hasActionIDList.ToArray();

            List<PetMotionVO> totalPetMotion = getTotalPetMotion();

			// Returning here leaves actionsData empty and does not change isFirstUpdate.
			if(motion_list == null || motion_list.Count == 0)
			{
				return;
			}

            for (int j = 0; j < totalPetMotion.Count; j++)
            {
                int index = 0;
                bool isFind = false;
                // index is the position of the match in hasActionIDArr, and it is used directly on
                // motion_list. This works because the array was built from motion_list in the same
                // order.
                ActionItemData item = ConvertDataMgr.InitOneActionData(totalPetMotion[j], hasActionIDArr, out index, out isFind);

				if(isFind == true)
				{
					// Only motions the server lists get level, chip count, upgrade flag and new
					// flag. Other motions are added with whatever InitOneActionData set.
					item.curLevel = motion_list[index].lev;
					item.chipCount = motion_list[index].amount;
					item.isCanUpdate = ConvertDataMgr.IsActionCanUpdate(item,getGameProxy ().me.playervo.gold);
					item.isNew = !motion_list[index].viewed;
                }

				actionsData.Add (item);
            }

			// Only the first fill computes the pet summary. Later fills rely on SwitchPet or
			// UpdateActionByID to refresh it.
			if(isFirstUpdate)
			{
				updatePetData();
				isFirstUpdate = false;
			}

		}

		private UI_PetInfoProxy petInfoProxy()
		{
			return (UI_PetInfoProxy)Facade.instance.GetProxy (UI_PetInfoCommand.NAME);
		}

		public void updatePetData()
		{
			ActionTypeData act_data;
			UI_PetInfoProxy.PetInfo pet_data = this.petInfoProxy().CurPetInfo;
			act_data = ConvertDataMgr.GetPetActionData (actionsData,pet_data);

            curActionPetData = act_data;
		}

		public ActionTypeData GetPetActionDataByPetID(int pet_id)
		{
			return null;
		}



		public void UpdatePetDataByChangeName(int pet_id,string pet_name)
		{
			curActionPetData.pet.name = pet_name;
		}

		private static GameProxy getGameProxy() {
			return (GameProxy)Facade.instance.GetProxy (GameCommand.NAME);
		}

		public override void OnCreate() {
		}

		public void UpdateActionByID(string _id)
		{
			// Clears isNew on every entry with the given string id, then recomputes the pet
			// summary so it reflects the change. An empty list returns early and skips the
			// recompute.
			if (actionsData.Count == 0) return;
			for (int i = 0; i < actionsData.Count; i++)
			{
				if (actionsData [i].petMotion.id.Equals (_id))
				{
					actionsData [i].isNew = false;
				}
			}
			updatePetData ();
        }

        public override void OnDispose()
        {
            isFirstUpdate = true;
        }
    }
}
