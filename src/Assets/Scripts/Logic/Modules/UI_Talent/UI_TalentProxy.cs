/*
 * This proxy holds the talent-screen state for the current pet: its three slots, the selected slot
 * index, the owned talent items and the piece count. OnCreate reads the pet from the pet-info
 * proxy, pads the slots to three, selects slot 0 and subscribes to four server-response events;
 * OnDispose removes them. Each response handler replaces or extends the stored data, then
 * dispatches Talent_RefreshPack so views redraw. Placing a talent also dispatches
 * Talent_RefreshTalentNode. Requests go out through QueryPack, and through UseOneTalentItem, which
 * places an item into slot CurIdx of pet CurPetID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using proto;

namespace melbeVo
{
    public class UI_TalentProxy : ProxyBasic
    {
	    /// <summary>
	    /// These are the pet levels that unlock slots 0, 1 and 2; TalentNodeData copies them per
	    /// index.
	    /// </summary>
	    public const int TalentOpenLev0 = 12;
        public const int TalentOpenLev1 = 30;
        public const int TalentOpenLev2 = 40;

        /// <summary>
        /// CurIdx is the selected slot, and it is the slot that UseOneTalentItem targets and
        /// RefreshHideTalent leaves out.
        /// </summary>
        public int CurIdx;
        public uint CurPetID;
        public int talentPieces;

        /// <summary>
        /// This list is rebuilt on each GetTalentItems call; it holds the base ids of talents
        /// placed in slots other than CurIdx.
        /// </summary>
        public List<uint> hideTalentBaseID = new List<uint>(); 

        /// <summary>
        /// 天赋数据
        /// </summary>
        public List<Talent> talentData = new List<Talent>();
        /// <summary>
        /// After RefreshCurTalentSlot this list holds at least three entries; padded entries have a
        /// null talent.
        /// </summary>
        public List<Pet.TalentSlot> talentSlot = new List<Pet.TalentSlot>();
        private UI_PetInfoProxy _uiPetInfoProxy;

        public UI_TalentProxy(string NAME) : base(NAME)
        {

        }

        public static bool IsDebug = false;

        public override void OnCreate()
        {
            // The pet-info proxy must already be registered and hold a current pet, or these
            // lookups fail.
            CurPetID = TUIPetInfoProxy.CurPetInfo.ID;
            RefreshCurTalentSlot();

            // Selecting slot 0 dispatches both refresh events before this proxy subscribes to its
            // own response events below.
            SeletcOneTalentNode(0);

            facade.AddEvent(Event_Enum.Talent_QueryPackRsp.ToString(), EventQueryPackRsp);
            facade.AddEvent(Event_Enum.Talent_UseOneTalentItemRsp.ToString(), EventUseOneTalentItemRsp);
            facade.AddEvent(Event_Enum.Talent_BreakTalentRsp.ToString(), EventBreakTalentRsp);
            facade.AddEvent(Event_Enum.Talent_BuyEggRsp.ToString(), EventBuyEggRsp);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Talent_QueryPackRsp.ToString(), EventQueryPackRsp);
            facade.RemoveEvent(Event_Enum.Talent_UseOneTalentItemRsp.ToString(), EventUseOneTalentItemRsp);
            facade.RemoveEvent(Event_Enum.Talent_BreakTalentRsp.ToString(), EventBreakTalentRsp);
            facade.RemoveEvent(Event_Enum.Talent_BuyEggRsp.ToString(), EventBuyEggRsp);
        }

        public Pet.TalentSlot GetTalentSlotByIdx(int idx)
        {
            Pet.TalentSlot back = null;

            // An index past the end gives null, which callers treat as an empty slot; a negative
            // index is not checked and would throw.
            if (idx < talentSlot.Count)
            {
                back = talentSlot[idx];
            }

            return back;
        }

        /// <summary>
        /// For example, with slot 0 holding base 5, slot 1 holding base 7 and CurIdx 0, only base 7
        /// is hidden. Items of base 7 are then left out, while items of base 5 are still listed.
        /// </summary>
        public List<Talent> GetTalentItems()
        {
            RefreshHideTalent();
            List<Talent> back = new List<Talent>();

            foreach (Talent talentGo in talentData)
            {
                if (!hideTalentBaseID.Contains(talentGo.base_id))
                {
                    back.Add(talentGo);
                }
            }

            return back;
        }

        public void SeletcOneTalentNode(int idx)
        {
            CurIdx = idx;

            // The pack refresh matters here because the item list depends on CurIdx through
            // RefreshHideTalent.
            facade.DispatchEvent(new GameEvent(Event_Enum.Talent_RefreshPack.ToString()));
            facade.DispatchEvent(new GameEvent(Event_Enum.Talent_SelectOneTalentNode.ToString()));
        }

        public void UseOneTalentItem(UI_TalentItem.TalentItemData data)
        {
            // A null item sends no request.
            if (null == data)
            {
                return;
            }

            new C2S_PLACE_TALENT_REQ().execute(new C2S_PLACE_TALENT_REQ.PlaceTalentReqData()
            {
                 pet_id = CurPetID,
                 idx = CurIdx,
                 talent_id = data.talent.id,
            });
        }

        /// <summary>
        /// 获取当前正在操作的宠物上的
        /// </summary>
        private void RefreshCurTalentSlot()
        {
            // The slots are replaced only for an owned pet with data; otherwise the previous list
            // is kept.
            if (TUIPetInfoProxy.CurPetInfo.State == UI_PetInfoProxy.PetState.Have
                && null != TUIPetInfoProxy.CurPetInfo.PetData)
            {
                talentSlot = TUIPetInfoProxy.CurPetInfo.PetData.talent_slot_list;
            }

            if (null == talentSlot)
            {
                talentSlot = new List<Pet.TalentSlot>();
            }

            // For example, a pet with 1 slot gets 2 empty ones appended; with 3 or more slots
            // disNum is zero or negative and nothing is added.
            int disNum = 3 - talentSlot.Count;
            for (int i = 0; i < disNum; ++i)
            {
                talentSlot.Add(new Pet.TalentSlot()
                {
                    talent = null,
                });
            }
        }

        public void QueryPack()
        {
            new C2S_QUERY_TALENT_REQ().execute();
        }

        #region 消息

        /// <summary>
        /// 初始化服务端发来的天赋数据， 以及查询碎片的数量
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool EventQueryPackRsp(object[] args)
        {
            //-------------天赋数据处理
            if (null == args || args.Length != 2) return true;

            // The server list replaces the cached items wholesale, and args[1] is the piece count.
            talentData = (List<Talent>)args[0];
            talentPieces = (int)args[1];

            facade.DispatchEvent(new GameEvent(Event_Enum.Talent_RefreshPack.ToString()));
            return true;
        }

        /// <summary>
        /// 使用一个天赋物品
        /// </summary>
        public bool EventUseOneTalentItemRsp(object[] args)
        {
            if (null == args || args.Length != 2) return true;
            talentData = (List<Talent>)args[0];
            // The updated Pet goes to the pet-info proxy first, so the slot list re-read below
            // reflects the placement.
            TUIPetInfoProxy.TalentChange((Pet)args[1]);
            RefreshCurTalentSlot();

            // Nodes redraw their slot contents, then the pack redraws with the new hidden set.
            facade.DispatchEvent(new GameEvent(Event_Enum.Talent_RefreshTalentNode.ToString()));
            facade.DispatchEvent(new GameEvent(Event_Enum.Talent_RefreshPack.ToString()));
            return true;
        }

        /// <summary>
        /// 购买输出
        /// </summary>
        public bool EventBuyEggRsp(object[] args)
        {
            if (null == args || args.Length != 2) return true;

            Talent addTalent = (Talent)args[0];
            // Only the single bought talent is appended; the rest of the list is kept.
            talentData.Add(addTalent);
            talentPieces = (int)args[1];

            facade.DispatchEvent(new GameEvent(Event_Enum.Talent_RefreshPack.ToString()));
            return true;
        }

        /// <summary>
        /// 天赋分解输出
        /// </summary>
        public bool EventBreakTalentRsp(object[] args)
        {
            if (null == args || args.Length != 2) return true;

            // Breaking a talent replaces the whole item list and updates the piece count.
            talentData = (List<Talent>)args[0];
            talentPieces = (int)args[1];
            facade.DispatchEvent(new GameEvent(Event_Enum.Talent_RefreshPack.ToString()));
            return true;
        }
        #endregion

        /// <summary>
        /// 刷新隐藏天赋数据
        /// </summary>
        private void RefreshHideTalent()
        {
            hideTalentBaseID.Clear();

            // The selected slot is skipped, and a base id found in two other slots is added only
            // once.
            for (int i = 0, count = talentSlot.Count; i < count; ++i)
            {
                if (i == CurIdx)
                {
                    continue;
                }
                
                if (talentSlot[i] != null && talentSlot[i].talent !=null)
                {
                    if (!hideTalentBaseID.Contains(talentSlot[i].talent.base_id))
                    {
                        hideTalentBaseID.Add(talentSlot[i].talent.base_id);
                    }
                }
            }
        }

        /// <summary>
        /// The proxy lookup is cached on first access, and it is shared by OnCreate,
        /// RefreshCurTalentSlot and EventUseOneTalentItemRsp.
        /// </summary>
        private UI_PetInfoProxy TUIPetInfoProxy
        {
            get
            {
                if (null == _uiPetInfoProxy)
                {
                    _uiPetInfoProxy = facade.GetProxy(UI_PetInfoCommand.NAME) as UI_PetInfoProxy;
                }
                return _uiPetInfoProxy;
            }
        }
    }
}
