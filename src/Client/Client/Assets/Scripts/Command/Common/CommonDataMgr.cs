/*
 * Acts as a static hub of shared client helpers: it opens UI panels and scenes by registering and
 * executing commands on the global Facade, sends shop, dialog-mark and log requests, queues reward
 * popups, scores a pet's equipped clothes from database tables, assigns card groups to battle dog
 * lists, and loads prefabs and audio from asset bundles. Most panel openers follow one pattern: if
 * the command name is already registered they call its execute directly, otherwise they register
 * the command type and fire ExecuteCmd with the same payload. State is shared through static
 * fields on GameProxy and other proxies, and through rewardQueue, which GetReward fills and the
 * timer set up by QueueReward drains. Asset loads are callback based, so loaded objects reach
 * callers through Action parameters rather than through return values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using AssetBundles;

using melbeVo.Utils;
using melbeVo.UI_Module;
using proto;

namespace melbeVo
{
    /* 
    * Summary：通用的数据处理(来源请求，订阅)
    */
    public class CommonDataMgr
    {
        /// <summary>
        /// Looks up the GameProxy registered under GameCommand.NAME on every call; the callers
        /// below call it repeatedly instead of caching it, so each call sees whatever proxy is
        /// registered at that moment.
        /// </summary>
        private static GameProxy gameProxy()
        {
            return (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
        }
        #region COMMOND
        /// <summary>
        /// Buy
        /// </summary>
        /// <param name="buy_data"></param>
        public static void Buy(BuyData buy_data)
        {
            // Nothing is checked on the client before the request is built; the values go to
            // checkIsEnough, which only fills and sends the shop buy request, with goods_id as the
            // entry id and count as the quantity.
            int shop_id = buy_data.goods_id;
            int buy_type = buy_data.buy_type;
            int price = buy_data.price;
            int price_index = buy_data.price_index;
            checkIsEnough(price_index, shop_id, buy_data.count);
        }
        /// <summary>
        /// 检测是否足够购买
        /// </summary>
        private static void checkIsEnough(int price_index, int shop_id, int buy_num)
        {
            // Despite its name, this performs no balance check: it fills a C2S_SHOP_BUY_REQ
            // payload and sends it at once. shop_id is cast to uint, so a negative id wraps to a
            // large unsigned value, for example -1 becomes 4294967295.
            C2S_SHOP_BUY_REQ buy = new C2S_SHOP_BUY_REQ();
            C2S_SHOP_BUY_REQ.ShopBuyReqData data = new C2S_SHOP_BUY_REQ.ShopBuyReqData()
            {
                id = (uint)shop_id,
                priceIndex = price_index,
                count = buy_num
            };
            buy.execute(data);
        }
        #endregion

        #region 队列领取奖励
        /// <summary>
        /// Pending reward popups, shared between GetReward, which enqueues while a reward panel
        /// command is already registered, and the timer callback set up in QueueReward, which
        /// dequeues one entry per run. Public and static, so any caller can add to it directly.
        /// </summary>
        public static Queue<GetRewardData> rewardQueue = new Queue<GetRewardData>();
        /// <summary>
        /// 领取奖励
        /// </summary>
        static IEnumerator GetReward(GetRewardData _data)
        {
            // Coroutine started by the three Get*Reward entry points. If the reward panel command
            // is already registered, the data is queued and a GetReward_Fly event is broadcast
            // instead of opening a second panel; otherwise the command is registered and executed
            // with the data as its only payload element.
            if (Facade.instance.HasCmd(UI_GetRewardCommand.NAME))
            {
                rewardQueue.Enqueue(_data);
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GetReward_Fly.ToString(), null));
                // Yields once, so the coroutine ends after the frame has rendered; the register
                // branch has no yield at all, so on that path the coroutine finishes on its first
                // step.
                yield return new WaitForEndOfFrame();
            }
            else
            {
                // Registration happens only on this path, so the first reward opens the panel and
                // later rewards wait in rewardQueue for as long as the command stays registered.
                Facade.instance.RegisterCmd(typeof(UI_GetRewardCommand), UI_GetRewardCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_GetReward.ToString(), new object[1] { _data }));
            }
        }
    
        /// <summary>
        /// 定时检判断队列是否有需要弹出的奖励
        /// </summary>
        public static void QueueReward()
        {
            // The timer key embeds the queue length at registration time; for example, three
            // pending entries give "QueueReward3". Each run of the callback dequeues at most one
            // entry and routes it by enterType, and an entry with any other enterType is dropped
            // once dequeued. Routing goes back through GetReward, so if the reward panel command
            // is still registered, the entry is put back on the queue.
            TimerMgr.Register("QueueReward" + CommonDataMgr.rewardQueue.Count, 0.02f, () =>
                { 
                    GetRewardData rData = rewardQueue.Count > 0 ? rewardQueue.Dequeue() : null;
                    if (rData != null)
                    {
                        if (rData.enterType == Enum_RewardEnterType.CommonReward)
                        {
                            GetNormalReward(rData);
                        }
                        else if (rData.enterType == Enum_RewardEnterType.CommonRewardTips)
                        {
                            GetRewardTips(rData);
                        }
                        else if (rData.enterType == Enum_RewardEnterType.TrainDance)
                        {
                            GetSocialReward(rData);
                        }
                    }
                }, null);
        }

        /// <summary>
        /// 有奖励且需要弹tips
        /// </summary>
        /// <param name="_data"></param>
        public static void GetRewardTips(GetRewardData _data)
        {
            // isShowEffect is true only when drop_list has at least one entry; a null or empty
            // list turns the effect off. enterType is then forced to CommonRewardTips so that, if
            // GetReward re-queues the data, QueueReward routes it back to this method.
            if (_data.drop_list != null && _data.drop_list.Count > 0)
            {
                _data.isShowEffect = true;
            }
            else
            {
                _data.isShowEffect = false;
            }
            _data.enterType = Enum_RewardEnterType.CommonRewardTips;
            // The coroutine is run through AssetBundleManager's StartCoroutine, since a static
            // class cannot run a coroutine on its own.
            AssetBundleManager.StartCoroutine(CommonDataMgr.GetReward(_data));
        }

        public static void GetSocialReward(GetRewardData _data)
        {
            // Tags the data as TrainDance, the value QueueReward checks to send a re-queued entry
            // back to this method, then hands it to GetReward.
            _data.enterType = Enum_RewardEnterType.TrainDance;
            AssetBundleManager.StartCoroutine(CommonDataMgr.GetReward(_data));
        }

        public static void GetNormalReward(GetRewardData _data)
        {
            GetRewardData data = _data;
            // Tags the entry as CommonReward, the value QueueReward checks to route a re-queued
            // entry back here, then hands it to GetReward.
            data.enterType = Enum_RewardEnterType.CommonReward;
            AssetBundleManager.StartCoroutine(CommonDataMgr.GetReward(data));
        }
        #endregion

        /// <summary>
        /// 发请求创建Dog
        /// </summary>
        /// <param name="struct_pet"></param>
        public static void CreateDog(StructPet struct_pet)
        {
            // Any command already registered under the mediator name is removed first, so a second
            // CreateDog with the same name replaces the old PetCommand instead of finding it
            // already registered. mediatorName serves as both the command key and the event name,
            // and the StructPet is the event's only payload element.
            if (Facade.instance.HasCmd(struct_pet.mediatorName))
            {
                Facade.instance.RemoveCmd(struct_pet.mediatorName);
            }
            Facade.instance.RegisterCmd(typeof(PetCommand), struct_pet.mediatorName);
            Facade.instance.ExecuteCmd(new GameEvent(struct_pet.mediatorName, new object[1] { struct_pet }));
        }

        public static StructPet InitStructPetData(GameObject _parent, Vector3 _pos, Vector3 _rotate, Vector3 _scale, string _mediator,
                                                  string _bundle, string _prefab, uint[] cloth_ids = null, ClothMgr.PoseType pos_type = ClothMgr.PoseType.LikeHuman, Enum_Layer _layer = Enum_Layer.UI,
                                                  Shadow.ShadowType shadowType = Shadow.ShadowType.None, int shadow_index = 0, Enum_Layer shadow_layer = Enum_Layer.Default,
                                                  bool refresh_pos = false, bool refresh_pos_y = false)
        {
            // Only packs the arguments into a new StructPet; nothing is loaded or registered until
            // the result is passed to CreateDog. The optional parameters default to a LikeHuman
            // pose on the UI layer with no shadow (shadow index 0 on the Default layer) and no
            // position refresh.
            StructPet struct_pet = new StructPet()
            {
                parent = _parent,
                pos = _pos,
                rotate = _rotate,
                scale = _scale,
                mediatorName = _mediator,
                bundle = _bundle,
                prefab = _prefab,
                petLayer = _layer,
                shadowType = shadowType,
                shadowLayer = shadow_layer,
                shadowIndex = shadow_index,
                shadowRefreshPos = refresh_pos,
                shadowRefreshPosY = refresh_pos_y,
                clothIDs = cloth_ids,
                poseType = pos_type
            };
            return struct_pet;
        }
        /// <summary>
        /// 获取目标
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<StageTargetData> GetTargetList(Enum_TargetEnterType type, int[] need_TagArray = null, int[] tagScore_Array = null)
        {
            // ViewTag and tagScore stay null, overallScore stays 0 and shape stays empty for PVP
            // battles; only other battle types read these values from the selected stage.
            int[] ViewTag = null, tagScore = null;

            int overallScore = 0;
            List<StageTargetData> mList = new List<StageTargetData>();
            string shape = string.Empty;
            // A PvpType of PVP or Robot overrides the proxy's battle type with DoublePVP, so robot
            // matches also skip the stage lookup. For example, a curBattleType of PVE with PvpType
            // Robot is treated as DoublePVP.
            Enum_BattleType cur_battle_type = gameProxy().curBattleType;
            if ((GameProxy.PvpType == Enum_PvpType.PVP) || GameProxy.PvpType == Enum_PvpType.Robot)
            {
                cur_battle_type = Enum_BattleType.DoublePVP;
            }
            if (cur_battle_type != Enum_BattleType.DoublePVP && cur_battle_type != Enum_BattleType.PVPChallenge)
            {
                // These reads dereference curSelectStageItemData, so a battle type other than
                // DoublePVP or PVPChallenge requires a selected stage. The label and score strings
                // are split into int arrays by UIHelper.StringToTArray, and everything is passed,
                // together with the caller's type, to ConvertDataMgr.createTotalTarget.
                ViewTag = UIHelper.StringToTArray<int>(gameProxy().curSelectStageItemData.stageVoData.displayAttributeLabel);
                tagScore = UIHelper.StringToTArray<int>(gameProxy().curSelectStageItemData.stageVoData.LabeScore);
                overallScore = gameProxy().curSelectStageItemData.stageVoData.finishScore;
                shape = gameProxy().curSelectStageItemData.stageVoData.shape;
            }
            mList = ConvertDataMgr.createTotalTarget(ViewTag, cur_battle_type, tagScore, overallScore, type, shape);
            return mList;
        }

        /// <summary>
        /// 加载特效预制体
        /// </summary>
        /// <param name="_id"></param>
        /// <param name="_call_back"></param>
        public static string GetParamPrf(string _id, Action<GameObject> _call_back = null)
        {
            // Looks up the ParamVO row for _id and starts loading its bundle and prefab1 asset.
            // The loaded GameObject reaches the callback later, while the prefab name is returned
            // at once, before any load has completed.
            ParamVO prarmvo = DataBase.GetData<ParamVO>(_id);

            CommonDataMgr.GetBundlePrefab(prarmvo.bundle, prarmvo.prefab1, (obj) =>
            {
                _call_back.Invoke(obj);
            });

            return prarmvo.prefab1;			
        }

        /// <summary>
        /// 获取宠物属性值
        /// </summary>
        /// <returns></returns>
        public static int GetPetFeedAttrVal(proto.Pet pet, proto.FEED_ATTR attr)
        {
            // Returns 0 when the pet, its feed attribute block or its attribute list is missing,
            // and also when no entry matches attr, so 0 cannot tell a missing attribute from a
            // stored value of 0. If the list holds duplicates, Find returns the first entry of
            // that type.
            if (pet == null || pet.feed_attr == null || pet.feed_attr.attrs == null)
            {
                return 0;
            }
            proto.FeedAttr.Attr _attr = pet.feed_attr.attrs.Find(x => x.type == attr);
            if (_attr == null)
            {
                return 0;
            }
            return _attr.val;
        }

        /// <summary>
        /// 跟随宠物获取宠物属性值
        /// </summary>
        /// <returns></returns>
        public static int GetFollowPetFeedAttrVal(proto.FEED_ATTR attr)
        {
            // Same as GetPetFeedAttrVal for the player's own pet, returning 0 while the player
            // info or its player record is not loaded.
            if (GameProxy.m_PlayerInfo == null || GameProxy.m_PlayerInfo.playervo == null)
            {
                return 0;
            }
            return GetPetFeedAttrVal(GameProxy.m_PlayerInfo.playervo.pet, attr);
        }
        
        public static void GetClothScore(proto.Pet pet, out float cloth, out float upgrade, out float suit)
        {
            // All three outputs start at 0, so the early return for a null pet still gives zero
            // scores. cloth sums the ClothVO attributePool of worn items, upgrade sums ReformVO
            // reformPlus looked up by slot level, and suit adds a SuitVO attributePool.
            cloth = 0;
            upgrade = 0;
            suit = 0;
            
            if (pet == null)
            {
                return;
            }

            // The first pass looks only at the first suit-position slot. An occupied suit slot
            // sets has_suit and contributes its own level, cloth and suit score; the break ends
            // the scan at that slot whether or not it was occupied.
            bool has_suit = false;
            foreach (Pet.EquipSlot slot in pet.equip_slot_list)
            {
                if (slot.pos == proto.EQUIP_POS.EQUIP_POS_SUIT)
                {
                    // An empty suit slot (no equip, or id 0) leaves has_suit false, so scoring
                    // falls back to the individual pieces in the second pass.
                    if (slot.equip != null && slot.equip.id != 0)
                    {
                        has_suit = true;
                        upgrade += EquipSlotScore(slot.lev);
                        cloth += EquipScore(slot.equip.id);
                        // Called with a single id, SuitScore scores only when the suit's set list
                        // holds just that id, because HaveOneSuit rejects any set longer than the
                        // array it receives.
                        suit += SuitScore(slot.equip.id);
                    }
                    break;
                }
            }
            var cloth_ids = new List<uint>();
            // Second pass over the other slots. With a suit worn, each non-suit slot adds only its
            // level bonus, even when it is empty, and its clothes are ignored. Without a suit,
            // only occupied slots count: each adds its level and cloth score and records its id
            // for the set check. Example: no suit, slot A at level 2 with item 101, slot B at
            // level 0 with item 102, slot C empty at level 3 gives upgrade = reform(2) + 0 and
            // cloth = cloth(101) + cloth(102); slot C adds nothing.
            foreach (Pet.EquipSlot slot in pet.equip_slot_list)
            {
                if (slot.pos == proto.EQUIP_POS.EQUIP_POS_SUIT)
                {
                    continue;
                }
                else if (has_suit)
                {
                    upgrade += EquipSlotScore(slot.lev);
                    continue;
                }
                if (slot.equip != null && slot.equip.id != 0)
                {
                    upgrade += EquipSlotScore(slot.lev);
                    cloth += EquipScore(slot.equip.id);
                    cloth_ids.Add(slot.equip.id);
                }
            }

            // A set bonus needs at least two separate pieces; with one piece, or when a suit item
            // is worn, this step is skipped. SuitScore takes the first worn item whose set is
            // fully covered by the worn ids.
            if (!has_suit && cloth_ids.Count > 1)
            {
                suit += SuitScore(cloth_ids.ToArray());
            }
        }

        private static float HaveOneSuit(uint id1, params uint[] cid)
        {
            // Returns -1 as a no-set marker when id1 is 0, cid is null, id1 has no ClothVO row,
            // its suitId is 0, or the SuitVO row is missing. Otherwise the set's clothId string is
            // parsed into ids, and every one of them must appear in cid, which includes id1
            // itself.
            if (id1 == 0 || cid == null)
            {
                return -1f;
            }
            ClothVO cloth1 = DataBase.GetData<ClothVO>(id1.ToString());
            if (cloth1 == null || cloth1.suitId == 0)
            {
                return -1f;
            }
            SuitVO suit1 = DataBase.GetData<SuitVO>(cloth1.suitId.ToString());
            if (suit1 == null)
            {
                return -1f;
            }
            uint[] ci1 = UIHelper.StringToTArray<uint>(suit1.clothId);
            // Having fewer worn ids than set entries rejects the set at once. For example, a set
            // listing 101, 102 and 103 checked against worn ids [101, 102] returns -1 here.
            if (cid.Length < ci1.Length)
            {
                return -1f;
            }
            // cid is copied into a list only to use Contains. The match ignores order and extra
            // worn items, so [103, 101, 102, 200] still covers the set 101, 102, 103 and yields
            // the set's attributePool.
            List<uint> All = new List<uint>(cid);
            foreach (uint id in ci1)
            {
                if (!All.Contains(id))
                {
                    return -1f;
                }
            }
            return suit1.attributePool;
        }
        
        public static float SuitScore(params uint[] clothId)
        {
            // Tries each worn id in order and returns the first non-negative set score, so when
            // the pieces of two complete sets are worn, only the set of the earlier id counts.
            // Returns 0 when no id completes a set, including for an empty array. A set whose
            // attributePool is 0 still ends the search, because the test is s >= 0.
            float s;
            for (uint i = 0; i < clothId.Length; ++i)
            {
                s = HaveOneSuit(clothId[i], clothId);
                if (s >= 0f)
                {
                    return s;
                }
            }
            return 0f;
        }
        private static float EquipScore(uint id)
        {
            // Id 0 marks an empty slot and scores 0 without a lookup; an id without a ClothVO row
            // also scores 0.
            if (id == 0)
                return 0f;
            ClothVO cloth = DataBase.GetData<ClothVO>(id.ToString());
            if (cloth == null)
            {
                return 0f;
            }
            return cloth.attributePool;
        }
        private static float EquipSlotScore(int lev)
        {
            // The slot level is used as the ReformVO key; level 0 and levels without a row give no
            // bonus.
            if (lev == 0)
            {
                return 0f;
            }
            ReformVO reform = DataBase.GetData<ReformVO>(lev.ToString());
            if (reform == null)
            {
                return 0f;
            }
            return reform.reformPlus;
        }
        public static List<uint> GetPetWearCloth(proto.Pet pet)
        {
            // Returns a fresh list even for a null pet or slot list, so callers can iterate
            // without null checks. Each occupied slot adds its id, the suit slot included, in
            // slot-list order.
            List<uint> cloths = new List<uint>();

            if (pet == null || pet.equip_slot_list == null)
            {
                return cloths;
            }
            foreach (Pet.EquipSlot slot in pet.equip_slot_list)
            {
                if (slot.equip != null && slot.equip.id != 0)
                {
                    cloths.Add(slot.equip.id);
                }
            }
            return cloths;
        }

        public static List<uint> GetFollowPetWearCloth()
        {
            // Returns an empty list while player info is not loaded; otherwise returns the worn
            // ids of the player's own pet.
            if (GameProxy.m_PlayerInfo == null || GameProxy.m_PlayerInfo.playervo == null)
            {
                return new List<uint>();
            }
            return GetPetWearCloth(GameProxy.m_PlayerInfo.playervo.pet);
        }

        public static List<DogBattleData> UpdateGroup(List<DogBattleData> dog_list)
        {
            // Converts each dog's cardType to one byte, lets AnalysisCard find the groups, orders
            // the groups by startIndex, and writes group membership back. The dog entries are
            // changed in place and the same list object comes back from UpdateDogListByGroup, so
            // the returned list is dog_list itself.
            byte[] cardArray = GetCardArray(dog_list);
			AnalysisCard check = new AnalysisCard();
			check.Analysis (cardArray);
            // The comparer puts the lower startIndex first, and the group index i assigned later
            // follows this order: group 0 is the leftmost group.
            check.groupDataList.Sort((a, b) => { return (a.startIndex < b.startIndex) ? -1 : 1; });
            List<DogBattleData> update_dog_list = UpdateDogListByGroup(check.groupDataList, dog_list);
            if (update_dog_list == null || update_dog_list.Count == 0)
            {
                return dog_list;
            }
            return update_dog_list;
        }

        /// <summary>
        /// 获取排列后的卡牌byte数组
        /// </summary>
        /// <returns>The card array.</returns>
        /// <param name="dog_datas">Dog datas.</param>
        private static byte[] GetCardArray(List<DogBattleData> dog_datas)
        {
            // One byte per dog in list order, so position i of the array is dog i; the explicit
            // byte cast keeps only the low 8 bits of cardType.
            byte[] card_arry = new byte[dog_datas.Count];
            for (int i = 0; i < dog_datas.Count; ++i)
            {
                card_arry[i] = (byte)dog_datas[i].cardType;
            }
            return card_arry;
        }

        /// <summary>
        /// 按照组信息更新dog list数据
        /// </summary>
        /// <param name="group_card_list">Group card list.</param>
        /// <param name="dog_actions_list">Dog actions list.</param>
        private static List<DogBattleData> UpdateDogListByGroup(List<GroupCardData> group_card_list, List<DogBattleData> dog_actions_list)
        {
            // Writes group membership, the group's shared function type and the main-card flags
            // onto the dog entries in place, then returns the same list.
            if (group_card_list == null && group_card_list.Count == 0)
            {
                return dog_actions_list;
            }

            //组信息赋值
            for(int j = 0; j < dog_actions_list.Count; j++)
            {
                //将所有无组数据置空
                dog_actions_list[j].SetGroupNone();
            }

            // Each group marks its run of consecutive dogs starting at startIndex: the first dog
            // is flagged as first, the last as last, and all of them get the group's index i in
            // the sorted list and its size, from 2 to 6 depending on the type. Groups of any other
            // type leave their dogs in the state set by SetGroupNone. The writes require
            // startIndex plus the size to stay within the list.
            for (int i = 0; i < group_card_list.Count; i++)
            {
                GroupCardData temp_card = group_card_list[i];
                if (temp_card.groupType == Enum_CardType.CT_DOUBLE_SAME_COLOR)
                {
                    int start_index = temp_card.startIndex;

                    dog_actions_list[start_index].SetGroupData(temp_card.groupType, true, false, i, 2);//首位
                    dog_actions_list[start_index + 1].SetGroupData(temp_card.groupType, false, true, i, 2);//末位
                }
                else if (temp_card.groupType == Enum_CardType.CT_3_SAME_COLOR ||
                         temp_card.groupType == Enum_CardType.CT_3_LINE_SAME_COLOR)
                {
                    int start_index = temp_card.startIndex;
                    dog_actions_list[start_index].SetGroupData(temp_card.groupType, true, false, i, 3);//首位
                    dog_actions_list[start_index + 1].SetGroupData(temp_card.groupType, false, false, i, 3);//中间
                    dog_actions_list[start_index + 2].SetGroupData(temp_card.groupType, false, true, i, 3);//末位
                }
                else if (temp_card.groupType == Enum_CardType.CT_4_SAME_COLOR ||
                         temp_card.groupType == Enum_CardType.CT_4_LINE_SAME_COLOR)
                {
                    int start_index = temp_card.startIndex;
                    dog_actions_list[start_index].SetGroupData(temp_card.groupType, true, false, i, 4);//首位
                    dog_actions_list[start_index + 1].SetGroupData(temp_card.groupType, false, false, i, 4);//中间
                    dog_actions_list[start_index + 2].SetGroupData(temp_card.groupType, false, false, i, 4);//中间
                    dog_actions_list[start_index + 3].SetGroupData(temp_card.groupType, false, true, i, 4);//末位
                }
                else if (temp_card.groupType == Enum_CardType.CT_5_SAME_COLOR)
                {
                    int start_index = temp_card.startIndex;
                    dog_actions_list[start_index].SetGroupData(temp_card.groupType, true, false, i, 5);//首位
                    dog_actions_list[start_index + 1].SetGroupData(temp_card.groupType, false, false, i, 5);//中间
                    dog_actions_list[start_index + 2].SetGroupData(temp_card.groupType, false, false, i, 5);//中间
                    dog_actions_list[start_index + 3].SetGroupData(temp_card.groupType, false, false, i, 5);//中间
                    dog_actions_list[start_index + 4].SetGroupData(temp_card.groupType, false, true, i, 5);//末位
                }
                else if (temp_card.groupType == Enum_CardType.CT_6_SAME_COLOR)
                {
                    int start_index = temp_card.startIndex;
                    dog_actions_list[start_index].SetGroupData(temp_card.groupType, true, false, i, 6);//首位
                    dog_actions_list[start_index + 1].SetGroupData(temp_card.groupType, false, false, i, 6);//中间
                    dog_actions_list[start_index + 2].SetGroupData(temp_card.groupType, false, false, i, 6);//中间
                    dog_actions_list[start_index + 3].SetGroupData(temp_card.groupType, false, false, i, 6);//中间
                    dog_actions_list[start_index + 4].SetGroupData(temp_card.groupType, false, false, i, 6);//中间
                    dog_actions_list[start_index + 5].SetGroupData(temp_card.groupType, false, true, i, 6);//末位
                }
            }

            //更新功能排序（卡组和组数量已经更新过来就可以了，找到有组的首位更新功能）
            for (int i = 0; i < dog_actions_list.Count; i++)
            {
                // Only group heads enter this branch; the groupNum written above tells how many
                // dogs from this position belong to the group.
                if (dog_actions_list[i].isFirstIndex)
                {
                    //遍历该组的所有功能
                    List<Enum_FunEffectType> all_fun_Type = new List<Enum_FunEffectType>();
                    // Collects the non-None function types of the group's dogs in order. Example:
                    // a three-dog group with funType A, None, B gives [A, B].
                    for (int index = dog_actions_list[i].groupNum, j = i; j < i + index; j++)
                    {
                        if (dog_actions_list[j].funType != Enum_FunEffectType.None)
                        {
                            all_fun_Type.Add(dog_actions_list[j].funType);
                        }
                    }

                    // A group in which every dog has funType None is skipped and keeps whatever
                    // groupFunType and permutationType its dogs already had.
                    if (all_fun_Type.Count <= 0)
                    {
                        continue;
                    }

                    bool isSameSingleShow = false;
                    bool isSameMutipleShow = false;
                    Enum_FunEffectType groupFunType = Enum_FunEffectType.None;
                    Enum_FunEffectType other_FunType = Enum_FunEffectType.None;
                    Enum_FunEffectPermutationType permutationType = Enum_FunEffectPermutationType.None;
                    // type is the SpecialEffectVO type of the first function, the reference each
                    // later function is compared with. Every row is looked up using the function's
                    // integer enum value as the key.
                    int type = DataBase.GetData<SpecialEffectVO>(((int)all_fun_Type[0]).ToString()).type;
                    // After the loop, isSameSingleShow is true only when every function shares the
                    // first one's effect type, and isSameMutipleShow is true only when, in
                    // addition, that shared type is 1; it is recomputed on each pass, so the last
                    // pass decides. other_FunType keeps the first function whose type is 1, or
                    // None. Example: [A type 1, B type 1] sets both flags with other_FunType A,
                    // while [A type 2, B type 1] clears both with other_FunType B.
                    for (int j = 0; j < all_fun_Type.Count; j++)
                    {
                        int t1 = DataBase.GetData<SpecialEffectVO>(((int)all_fun_Type[j]).ToString()).type;
                        if (t1 == 1 && other_FunType == Enum_FunEffectType.None)
                        {
                            other_FunType = all_fun_Type[j];
                        }
                        isSameSingleShow = (j == 0 || isSameSingleShow) && type == t1 ? true : false;
                        isSameMutipleShow = isSameSingleShow && t1 == 1 ? true : false;//是单次修饰效果
                    }

                    // With several functions: all of type 1 gives AllGroup led by the first type-1
                    // function; all sharing another type gives AllSingle with no group function;
                    // mixed types give Other led by the first type-1 function, which is None when
                    // no function has type 1. A single function becomes the group function itself,
                    // with AllGroup if its type is 1 and AllSingle otherwise, since one entry
                    // always matches itself.
                    if (all_fun_Type.Count > 1)
                    {
                        if (isSameMutipleShow)
                        {
                            groupFunType = other_FunType;
                            permutationType = Enum_FunEffectPermutationType.AllGroup;
                        }
                        else if (isSameSingleShow)
                        {
                            groupFunType = Enum_FunEffectType.None;
                            permutationType = Enum_FunEffectPermutationType.AllSingle;
                        }
                        else
                        {
                            groupFunType = other_FunType;
                            permutationType = Enum_FunEffectPermutationType.Other;
                        }
                    }
                    else
                    {
                        groupFunType = all_fun_Type[0];
                        if (isSameMutipleShow)
                        {
                            permutationType = Enum_FunEffectPermutationType.AllGroup;
                        }
                        else if (isSameSingleShow)
                        {
                            permutationType = Enum_FunEffectPermutationType.AllSingle;
                        }
                    }

                    // Copies the group decision onto every dog of the group and decides which dogs
                    // show as main cards.
                    int main_num = 0;//主卡组显示
                    for (int j = i; j < dog_actions_list[i].groupNum + i; j++)
                    {
                        dog_actions_list[j].groupFunType = groupFunType;
                        dog_actions_list[j].permutationType = permutationType;

                        //处理各种情况下的主卡组显示
                        if (dog_actions_list[j].permutationType == Enum_FunEffectPermutationType.AllGroup)
                        {
                            // AllGroup: only the first dog whose own funType equals the group
                            // function is main, and main_num blocks later matches. Example:
                            // funTypes A, None, A with group function A mark only the first dog.
                            if (dog_actions_list[j].groupFunType == dog_actions_list[j].funType)
                            {
                                if (main_num > 0)
                                {
                                    dog_actions_list[j].isMainCard = false;
                                }
                                else
                                {
                                    dog_actions_list[j].isMainCard = true;
                                    main_num = 1;
                                }
                            }
                            else
                            {
                                dog_actions_list[j].isMainCard = false;
                            }

                        }
                        else if (dog_actions_list[j].permutationType == Enum_FunEffectPermutationType.Other)
                        {
                            // Other: every dog whose funType equals the group function is main.
                            // When that function is None, the dogs without a function are the main
                            // ones. Example: funTypes A (type 2), None, B (type 3) give group
                            // function None, so only the middle dog is main.
                            if (dog_actions_list[j].funType == dog_actions_list[j].groupFunType)
                            {
                                dog_actions_list[j].isMainCard = true;
                            }
                            else
                            {
                                dog_actions_list[j].isMainCard = false;
                            }
                        }
                        else
                        {
                            // AllSingle, and any other permutation value, shows every dog of the
                            // group as main.
                            dog_actions_list[j].isMainCard = true;
                        }
                    }
                }
            }
            return dog_actions_list;
        }

        public static void TestForCardGroup()
        {
            // Debug helper: runs AnalysisCard on two fixed six-card arrays and logs the type and
            // start index of each group, sorted the same way as in UpdateGroup; it changes no game
            // state.
            List<byte[]> arry_list = new List<byte[]>()
            {
                new byte[] { (byte)1, (byte)2, (byte)2, (byte)3, (byte)0, (byte)4},
                new byte[] { (byte)2, (byte)3, (byte)3, (byte)4, (byte)1, (byte)2}
            };
            DebugTool.LogGreen("-------------------------------- start --------------------------------");

            for (int i = 0; i < arry_list.Count; ++i)
            {
                DebugTool.LogGreen("----------------" + i + "----------------");
                AnalysisCard check = new AnalysisCard();
				check.Analysis (arry_list[i]);
				check.groupDataList.Sort ((a, b) => { return (a.startIndex < b.startIndex) ? -1 : 1; });
				for (int j = 0; j < check.groupDataList.Count; ++j)
                {
                    DebugTool.LogGreen("UpdateGroup--- groupType: " + check.groupDataList[j].groupType + "   startIndex : " +
                        check.groupDataList[j].startIndex + "");
                }
            }
            DebugTool.LogGreen("---------------------------------- end ----------------------------------");
        }
        public static void CreatePetName(GameObject _go, string player_nick_name, ShowMate _player,
                bool is_header, bool is_self, bool is_self_is_header, Enum_PetOutType dance_type, uint _title)
        {
            // The name tag is created under the global canvas, not under _go; _go is only passed
            // as target in the data. SetAsFirstSibling puts the tag first among the canvas
            // children, which UGUI draws first, so it sits behind later siblings. A null _player
            // gives level 1, id 0 and trainer layer 0.
            GetBundlePrefab(Enum_Bundle.ui_bundle.ToString(), "UI_PetName", (obj) =>
                    {
                        var mCompAttachDog = UGUItools.createCompByPrefab<UI_PetHeadName>(obj, GameConfig.CANVAS.gameObject, true, false);
                        mCompAttachDog.transform.SetAsFirstSibling();
                        var petHeadName = new PetHeadNameDataUI()
                        {
                            lv = _player == null ? 1 : _player.lev,
                            name = player_nick_name,
                            target = _go,
                            isHeader = is_header,
                            isSelf = is_self,
                            playerID = _player == null ? 0 : _player.id,
                            danceType = dance_type,
                            isSelfIsHeader = is_self_is_header,
                            petTitle = (int)_title,
							trainerLayer = _player == null ? 0 : _player.trainer_stage
                        };
                        mCompAttachDog.InitData(petHeadName);
                    });
        }

        public static void CreateTrainerHead(TrainerHead _data)
        {
            // createPrefab's default is_delete_childrens is true, so every existing child of
            // _data.parent is destroyed before the head is loaded. The UI_TrainerHead component is
            // added to the new instance and initialised with the same data object.
            createPrefab(_data.parent, Enum_Bundle.ui_bundle.ToString(), "UI_TrainerHead", (x) =>
                {
                    var comp = UGUItools.addCompTo<UI_TrainerHead>(x);
                    comp.InitData(_data);
                });
        }
        /// <summary>
        /// 训练师按钮
        /// </summary>
        /// <param name="_go"></param>
        public static void UpdateTrainerBtn(GameObject _go)
        {
            if (_go == null)
                return;
            // Trainer stages below 1 are clamped to 1, so a player at stage 0 shows layer 1.
            var layer = GameProxy.m_PlayerInfo.playervo.trainer_stage < 1 ? 1 : (int)GameProxy.m_PlayerInfo.playervo.trainer_stage;
            var combinedata = DataBase.GetData<ComboVO>(layer.ToString());
            var _data = new TrainerHead()
            {
                layer = (uint)layer
            };
            // Reuses an existing UI_TrainerHead on _go and adds one only when it is missing, so
            // repeated calls refresh the same component; the object is activated before InitData.
            var comp = _go.GetComponent<UI_TrainerHead>();
            if (comp == null)
            {
                comp = UGUItools.addCompTo<UI_TrainerHead>(_go);
            }
            if (comp != null)
            {
                UIHelper.SetActive(true, comp.gameObject);
                comp.InitData(_data);
            }
        }


        /// <summary>
        /// 好友社交
        /// </summary>
        public static void RegisterCommonSocial(CommonSocialDataUI _data) {
            // The first use registers UI_CommonSocialCommand and runs it through the Facade; later
            // calls execute the already registered instance directly with the same event name and
            // payload. Most openers below follow the same two-branch pattern.
            if (Facade.instance.HasCmd(UI_CommonSocialCommand.NAME)) {
                ((UI_CommonSocialCommand)Facade.instance.GetCmd(UI_CommonSocialCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_CommonSocial.ToString(), new object[1] { _data }));
            } else {
                Facade.instance.RegisterCmd(typeof(UI_CommonSocialCommand), UI_CommonSocialCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_CommonSocial.ToString(), new object[1] { _data }));
            }
        }
        /// <summary>
        /// 穿搭
        /// </summary>
        /// <param name="tag_ids">Tag ids.</param>
        public static void RegisterChangeSet(int[] tag_ids)
        {
            // Registers without a HasCmd check, like several openers below, then executes with the
            // tag id array as the only payload element.
            Facade.instance.RegisterCmd(typeof(UI_ChangeSetCommand), UI_ChangeSetCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_ChangeSet.ToString(), new object[1] { tag_ids }));
        }

        /// <summary>
        /// 回起始界面
        /// </summary>
        public static void BackHome()
        {
			//TrainDance
			if (Facade.instance.HasCmd(UI_TrainDanceCommand.NAME))
			{
				// At most one of the three scene commands is removed, checked in this order; if
				// the train-dance command is registered, the other two stay registered.
				Facade.instance.RemoveCmd(UI_TrainDanceCommand.NAME);
			}
			else if (Facade.instance.HasCmd(UI_TeamDanceCommand.NAME))
			{
				Facade.instance.RemoveCmd(UI_TeamDanceCommand.NAME);
			}
			else if (Facade.instance.HasCmd(WalkPetCommand.NAME))
			{
				Facade.instance.RemoveCmd(WalkPetCommand.NAME);
			}
            // HomeCommand is registered, and the first entry of GameProxy.myScene supplies the
            // bundle and scene name, which BundleKit.CreateScene loads under CMD_Enum.HomeScene.
            Facade.instance.RegisterCmd(typeof(HomeCommand), HomeCommand.NAME);
            GameProxy game_proxy = (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
            SceneVO scene = game_proxy.myScene[0];
            BundleKit.CreateScene(typeof(HomeCommand), scene.bundle, scene.scene, CMD_Enum.HomeScene);
        }

        /// <summary>
        /// 和宠物相关
        /// </summary>
        public static void RegisterCommonPetUIModel(UI_PetInfo.PetInfoData data)
        {
            // The payload is the PetInfoData, and in both branches the event name is
            // UI_PetInfoCommand.NAME rather than a CMD_Enum value.
            if (Facade.instance.HasCmd(UI_PetInfoCommand.NAME))
            {
                ((UI_PetInfoCommand)Facade.instance.GetCmd(UI_PetInfoCommand.NAME)).execute(new GameEvent(UI_PetInfoCommand.NAME, new object[1] { data }));
            }
            else
            {
                Facade.instance.RegisterCmd(typeof(UI_PetInfoCommand), UI_PetInfoCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(UI_PetInfoCommand.NAME, new object[1] { data }));
            }
        }

        /// <summary>
        /// 训练
        /// </summary>
        /// <param name="pet_id"></param>
        public static void RegisterTrainCommand(uint pet_id)
        {
            // The pet id is carried as a boxed uint, the only element of the payload array.
            if (Facade.instance.HasCmd(UI_TrainCommand.NAME)) {
                ((UI_TrainCommand)Facade.instance.GetCmd(UI_TrainCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_Train.ToString(), new object[1] { pet_id }));
            } else {
                Facade.instance.RegisterCmd(typeof(UI_TrainCommand), UI_TrainCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_Train.ToString(), new object[1] { pet_id }));
            }
        }

        /// <summary>
        /// 跳舞
        /// </summary>
        public static void RegisterActionCommond(bool is_from_action_enter = false)
        {
            // Both branches send a two-element payload: Dance as the enter type first and the
            // caller's flag second.
            if (Facade.instance.HasCmd(UI_ActionCommand.NAME)) {
                ((UI_ActionCommand)Facade.instance.GetCmd(UI_ActionCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_Action.ToString(), new object[2] { Enum_EnterActionType.Dance, is_from_action_enter }));
            } else {
                Facade.instance.RegisterCmd(typeof(UI_ActionCommand), UI_ActionCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_Action.ToString(), new object[2] { Enum_EnterActionType.Dance, is_from_action_enter }));
            }
        }

        /// <summary>
        /// 庭院的换装
        /// </summary>
        /// <param name="_type">Type.</param>
        public static void RegisterYardClothCommond(UI_YardCloth.YardClothType _type)
        {
            // The yard cloth type is the only payload element in both branches.
            if (Facade.instance.HasCmd(UI_YardClothCommand.NAME)) {
                ((UI_YardClothCommand)Facade.instance.GetCmd(UI_YardClothCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_YardCloth.ToString(), new object[1] { _type }));
            } else {
                Facade.instance.RegisterCmd(typeof(UI_YardClothCommand), UI_YardClothCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_YardCloth.ToString(), new object[1] { _type }));
            }
        }

        /// <summary>
        /// 创建飞废效果
        /// </summary>
        /// <param name="datas">Datas.</param>
        /// <param name="_target">Target.</param>
        /// <param name="_from">From.</param>
        public static void CreateFlyEffect(List<dropData> datas, Transform _target, Transform _from)
        {
            // Does nothing for a null or empty list or a null target, and skips entries without a
            // resVO. For Action drops, the effect prefab is prefab3 of the ParamVO keyed by the
            // motion's actionStar, found through the PetMotionVO keyed by dropItemID; other drops
            // use the resource's prefab1. The bundle comes from resVO in both cases.
            if (datas == null || datas.Count == 0)
            {
                return;
            }

            if (_target != null)
            {
                for (int i = 0; i < datas.Count; i++)
                {
                    if (datas[i].resVO != null)
                    {
                        string _prefab3 = string.Empty;
                        if (datas[i].dropType == Enum_DropType.Action)
                        {
                            PetMotionVO _actionVO = DataBase.GetData<PetMotionVO>(datas[i].dropItemID.ToString());
                            _prefab3 = DataBase.GetData<ParamVO>(_actionVO.actionStar.ToString()).prefab3;
                        }
                        else
                        {
                            _prefab3 = datas[i].resVO.prefab1;
                        }
                        UI_Currency.ShowGet_Item_Effect(datas[i].resVO.bundle, _prefab3, _from,
                                                        _target, false, 0, true);
                    }

                }
            }
        }
        /// <summary>
        /// 执行往上飞的效果
        /// </summary>
        /// <param name="datas">Datas.</param>
        /// <param name="_from">From.</param>
        public static void CreateFlyToUpEffect(List<dropData> datas, Transform _from)
        {
            if (datas == null || datas.Count == 0)
            {
                return;
            }

            // Entries with dropItemID 0 are skipped. IDs 1 to 4 play the dedicated gold, diamond,
            // voucher and SP effects from _from; any other id plays an item effect with no target,
            // choosing the prefab the same way as CreateFlyEffect.
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i].dropItemID != 0)
                {
                    if (datas[i].dropItemID == 1)
                    {
                        UI_Currency.ShowGet_GOLD_Effect(_from, -1, false, 0, true);
                    }
                    else if (datas[i].dropItemID == 2)
                    {
                        UI_Currency.ShowGet_DIAMOND_Effect(_from, -1, false, 0, true);
                    }
                    else if (datas[i].dropItemID == 3)
                    {
                        UI_Currency.ShowGet_VOUCHER_Effect(_from, -1, false, 0, true);
                    }
                    else if (datas[i].dropItemID == 4)
                    {
                        UI_Currency.ShowGet_SP_Effect(_from, -1, false, 0, true);
                    }
                    else
                    {
                        string _prefab3 = string.Empty;
                        if (datas[i].dropType == Enum_DropType.Action)
                        {
                            PetMotionVO _actionVO = DataBase.GetData<PetMotionVO>(datas[i].dropItemID.ToString());
                            _prefab3 = DataBase.GetData<ParamVO>(_actionVO.actionStar.ToString()).prefab3;
                        }
                        else
                        {
                            _prefab3 = datas[i].resVO.prefab1;
                        }
                        UI_Currency.ShowGet_Item_Effect(datas[i].resVO.bundle, _prefab3, _from,
                                                        null, false, 0, true);
                    }
                }
            }
        }

        /// <summary>
        /// 加载舞蹈资源
        /// </summary>
        public static void LoadDanceAudio(Enum_BgMusicType _type, string _id = "1", Action<AudioClip> call_back = null)
        {
            // Clears the cached battle clip first, so until the new load calls back,
            // ResMgr.battleBGMusic is null rather than the previous track.
            ResMgr.battleBGMusic = null;
            string dance_id = string.Empty;
            // Resolves the BGAudioVO key by type. PVP picks one entry at random from the PvpVO's
            // music list; Random.Range with int arguments excludes the maximum, so a three-entry
            // list yields index 0, 1 or 2. PVE uses the selected stage's music, and a Robot match
            // treats that value as a list and picks from it the same way. TeamDance reads the
            // ShowVO's BGMusic, and PVPChallenge, TrainDance and every other type use _id
            // directly.
            if (_type == Enum_BgMusicType.PVP)
            {
                PvpVO pvp_data = DataBase.GetData<PvpVO>(_id);
                string[] pvpMusic_list = UIHelper.StringToTArray<string>(pvp_data.backGoundMusic);
                int rand_index = UnityEngine.Random.Range(0, pvpMusic_list.Length);
                dance_id = pvpMusic_list[rand_index];
            }
            else if (_type == Enum_BgMusicType.PVPChallenge)
            {
                dance_id = _id;
            }
            else if (_type == Enum_BgMusicType.PVE)
            {
                dance_id = gameProxy().curSelectStageItemData.stageVoData.backGoundMusic;
                if (GameProxy.PvpType == Enum_PvpType.Robot)
                {
                    string[] pvpMusic_list = UIHelper.StringToTArray<string>(dance_id);
                    int rand_index = UnityEngine.Random.Range(0, pvpMusic_list.Length);
                    dance_id = pvpMusic_list[rand_index];
                }
            }
            else if (_type == Enum_BgMusicType.TrainDance)
            {
                dance_id = _id;
            }
            else if (_type == Enum_BgMusicType.TeamDance)
            {
                ShowVO show_data = DataBase.GetData<ShowVO>(_id);
                dance_id = show_data.BGMusic;
            }
            else
            {
                dance_id = _id;
            }
            // The clip is stored in ResMgr.battleBGMusic before the optional callback runs. The
            // catch logs exceptions thrown while the load is being started; the BGAudioVO lookup
            // sits outside it.
            BGAudioVO aduioVO = DataBase.GetData<BGAudioVO>(dance_id);
            try {
                UGUItools.LoadAssetByAssetBundle<AudioClip>(aduioVO.bundle, aduioVO.id, (back1) => {
                    ResMgr.battleBGMusic = back1;
                    if (call_back != null) {
                        call_back.Invoke(back1);
                    }
                });
            } catch(Exception e) {
                DebugTool.LogError("e.Message : " + e.Message);
            }
        }

        /// <summary>
        /// 检查是否足够
        /// </summary>
        public static void CheckIsEnoughBuy(ushort error_code)
        {
            // Maps a server error code to a key in the ResVO table; the resource's localised name
            // is placed before the shortage text in a simple message box. Codes not listed leave
            // the key empty and show nothing.
            string info = string.Empty, t_id = string.Empty;
            switch (error_code)
            {
                case (ushort)proto.RET_PLAYER.RET_PLAYER_COIN_NOT_ENOUGH:
                    {
                        t_id = "1";
                    }
                    break;
                case (ushort)proto.RET_PLAYER.RET_PLAYER_DIAMOND_NOT_ENOUGH:
                    {
                        t_id = "2";
                    }
                    break;
                case (ushort)proto.RET_PLAYER.RET_PLAYER_HEART_NOT_ENOUGH:
                    {
                        t_id = "4";
                    }
                    break;
                case (ushort)proto.RET_PLAYER.RET_PLAYER_SP_NOT_ENOUGH:
                    {
                        t_id = "3";
                    }
                    break;
				case (ushort)proto.RET_PLAYER.RET_PLAYER_VOUCHER_COIN_NOT_ENOUGH:
					{
						t_id = "12";
					}
					break;
                default: break;
            }
            if (string.IsNullOrEmpty(t_id) == false)
            {
                info = ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>(t_id).name.ToString());
                MessageBox.SendSimpleMsg(info + "不足", null);
            }
        }

        /// <summary>
        /// 进入战斗
        /// </summary>
        /// <param name="_scene_id"></param>
        public static void RegisterBattle(string _scene_id)
        {
            // Frees the current battle command or, if there is none, the home command before
            // loading; at most one is removed. The SceneVO keyed by _scene_id supplies the bundle
            // and scene for BundleKit.
            if (Facade.instance.HasCmd(BattleCommand.NAME))
            {
                Facade.instance.RemoveCmd(BattleCommand.NAME);
            }
            else if (Facade.instance.HasCmd(HomeCommand.NAME))
            {
                Facade.instance.RemoveCmd(HomeCommand.NAME);
            }
            SceneVO scene = DataBase.GetData<SceneVO>(_scene_id);

            Facade.instance.RegisterCmd(typeof(BattleCommand), BattleCommand.NAME);
            BundleKit.CreateScene(typeof(BattleCommand), scene.bundle, scene.scene, CMD_Enum.Battle);
        }
        /// <summary>
        /// 进入舞蹈场景
        /// </summary>
        public static void ToCommonDance(CommonDanceData _data)
        {
            // The dance data is stored in a static proxy field before either branch runs; a
            // re-executed command receives a null payload, and a new registration loads the
            // TrainDance scene from the walk-pet bundle.
            CommonDanceSceneProxy._commonDanceData = _data;
            if (Facade.instance.HasCmd(CommonDanceSceneCommond.NAME))
            {
                ((CommonDanceSceneCommond)Facade.instance.GetCmd(CommonDanceSceneCommond.NAME)).execute(
                    new GameEvent(CMD_Enum.CommonDanceScene.ToString(), null));
            }
            else
            {
                Facade.instance.RegisterCmd(typeof(CommonDanceSceneCommond), CommonDanceSceneCommond.NAME);
                BundleKit.CreateScene(typeof(CommonDanceSceneCommond), Enum_Bundle.walkpetscene_bundle.ToString(), "TrainDance",
                                      CMD_Enum.CommonDanceScene);
            }
        }


        /// <summary>
        /// 训练舞步场景
        /// </summary>
        public static void RegisterTrainDance()
        {
            // Registers and fires the train-dance scene command with no payload and no HasCmd
            // check.
            Facade.instance.RegisterCmd(typeof(TrainDanceSceneCommond), TrainDanceSceneCommond.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.TrainDanceScene.ToString(), null));
        }
        /// <summary>
        /// 展示
        /// </summary>
        public static void RegisterShow(proto.ChatData.ShowData _show_data)
        {
            // The show data is stored in GameProxy.enterTeamData and the social centre is told to
            // hide (payload false) before the team dance command is registered and run.
            GameProxy.enterTeamData = _show_data;
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Social_ShowOrHideCenter.ToString(), new object[1] { false }));
            Facade.instance.RegisterCmd(typeof(TeamDanceCommond), TeamDanceCommond.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.TeamDance.ToString(), null));
        }

        /// <summary>
        /// 遛狗
        /// </summary>
        public static void RegisterWalkPet()
        {
            // The scene name comes from WalkPetProxy.SceneName, and the command type is passed to
            // CreateScene together with CMD_Enum.WalkPet.
            Facade.instance.RegisterCmd(typeof(WalkPetCommand), WalkPetCommand.NAME);
            BundleKit.CreateScene(typeof(WalkPetCommand), Enum_Bundle.walkpetscene_bundle.ToString(), WalkPetProxy.SceneName, CMD_Enum.WalkPet);
        }

        /// <summary>
        /// 遛狗完成返回界面
        /// </summary>
        public static void RegisterGetTipCommand(InitHelpData _data = null)
        {
            // Stores the optional help data, which may be null, in UI_GetTipProxy.initHelpData
            // before the command is registered and executed with no payload.
            UI_GetTipProxy.initHelpData = _data;
            Facade.instance.RegisterCmd(typeof(UI_GetTipCommand), UI_GetTipCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_GetTipPanel.ToString(), null));
        }

        /// <summary>
        /// 点击stage button
        /// </summary>
        public static void RegisterStageCommond(Enum_StageDiffcult _type = Enum_StageDiffcult.None, string stage_id = "")
        {
            // Like RegisterBattle, removes at most one of the battle and home commands before
            // loading the stage scene.
            if (Facade.instance.HasCmd(BattleCommand.NAME))
            {
                Facade.instance.RemoveCmd(BattleCommand.NAME);
            }
            else if (Facade.instance.HasCmd(HomeCommand.NAME))
            {
                Facade.instance.RemoveCmd(HomeCommand.NAME);
            }
            Facade.instance.RegisterCmd(typeof(StageCommand), StageCommand.NAME);
            BundleKit.CreateScene(typeof(StageCommand), Enum_Bundle.stage_bundle.ToString(), "StageScene",
                                  CMD_Enum.Stage);
            // A given stage id replaces the current selection with a new StageItemData built from
            // fixed values (see the inline note) and requests the stage detail view;
            // Convert.ToInt32 throws FormatException for a non-numeric id. This runs after
            // CreateScene has already been called.
            bool _is_have_id = !string.IsNullOrEmpty(stage_id);
            if (_is_have_id)
            {
                StageItemData data = new StageItemData();//id,第几小关卡，做大关卡，是否通关,boss，存在次数,战斗结果
                data.InitValue(Convert.ToInt32(stage_id), 1, 1, true, true, 1, Battle_Result.None);
                gameProxy().curSelectStageItemData = data;
                StageProxy.IsNeedToStageDetial = true;
            }
            // An explicit difficulty wins. None falls back to the selection's difficulty, or to
            // ordinary when nothing is selected. Example: _type None with an elite selection gives
            // elite, and _type elite gives elite regardless of the selection.
            if (gameProxy().curSelectStageItemData == null)
            {
                StageProxy.CurStageType = _type == Enum_StageDiffcult.None ? Enum_StageDiffcult.ordinary : _type;
            }
            else
            {
                Enum_StageDiffcult cur_diff_type = gameProxy().curSelectStageItemData.stageDiffType;

                StageProxy.CurStageType = (_type == Enum_StageDiffcult.None) ? cur_diff_type : _type;
            }
        }

        /// <summary>
        /// 进入任务
        /// </summary>
        /// <param name="_type"></param>
        public static void RegisterTaskByType(Enum_taskType _type = 0)
        {
            // curTaskType is stored before dispatch. Daily tasks go to their own command, while
            // all other types share UI_TaskCommand, and each receives the type as its payload.
            GameProxy.curTaskType = _type;
            if (_type == Enum_taskType.Daily)  //日常任务比较特殊，要用到老父的ui script，显得有点乱，所以也分开两个cmd
            {
                if (Facade.instance.HasCmd(UI_DailyTaskCommand.NAME))
                {
                    ((UI_DailyTaskCommand)Facade.instance.GetCmd(UI_DailyTaskCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_DailyTask.ToString(), new object[1] { _type }));
                }
                else {
                    Facade.instance.RegisterCmd(typeof(UI_DailyTaskCommand), UI_DailyTaskCommand.NAME);
                    Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_DailyTask.ToString(), new object[1] { _type }));
                }
            }
            else {
                if (Facade.instance.HasCmd(UI_TaskCommand.NAME))
                {
                    ((UI_TaskCommand)Facade.instance.GetCmd(UI_TaskCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_Task.ToString(), new object[1] { _type }));
                }
                else {
                    Facade.instance.RegisterCmd(typeof(UI_TaskCommand), UI_TaskCommand.NAME);
                    Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_Task.ToString(), new object[1] { _type }));
                }
            }
        }
        /// <summary>
        /// 训练药剂 
        /// </summary>
        public static void RegisterTrainingPotion()
        {
            // Neither branch sends a payload.
            if (Facade.instance.HasCmd(UI_TrainingPotionCommand.NAME)) {
                ((UI_TrainingPotionCommand)Facade.instance.GetCmd(UI_TrainingPotionCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_TrainingPotion.ToString(), null));
            } else {
                Facade.instance.RegisterCmd(typeof(UI_TrainingPotionCommand), UI_TrainingPotionCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_TrainingPotion.ToString(), null));
            }
        }

        /// <summary>
        /// 头衔
        /// </summary>
        public static void RegisterPetTitle()
        {
            if (Facade.instance.HasCmd(UI_PetTitleCommand.NAME)) {
                ((UI_PetTitleCommand)Facade.instance.GetCmd(UI_PetTitleCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_PetTitle.ToString(), null));
            } else {
                Facade.instance.RegisterCmd(typeof(UI_PetTitleCommand), UI_PetTitleCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_PetTitle.ToString(), null));
            }
        }
        /// <summary>
        /// 挑战赛-训练师决斗场
        /// </summary>
        public static void ToArena(Enum_SecondUIType _second_type)
        {
            // The second-level UI type is the only payload element; EnterModelByType passes Match
            // or ChallengePVP.
            if (Facade.instance.HasCmd(UI_ArenaCommand.NAME))
            {
                ((UI_ArenaCommand)Facade.instance.GetCmd(UI_ArenaCommand.NAME)).execute(
                    new GameEvent(CMD_Enum.UI_Arena.ToString(), new object[1] { _second_type }));
            }
            else
            {
                Facade.instance.RegisterCmd(typeof(UI_ArenaCommand), UI_ArenaCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_Arena.ToString(), new object[1] { _second_type }));
            }
        }
        /// <summary>
        /// 跳转到过关结算界面
        /// </summary>
        /// <param name="_data"></param>
        public static void ToPassStagePanel(PassStagePanelDataUI _data)
        {
            if (Facade.instance.HasCmd(UI_PassStageCommand.NAME))
            {
                ((UI_PassStageCommand)Facade.instance.GetCmd(UI_PassStageCommand.NAME)).execute(
                    new GameEvent(CMD_Enum.UI_PassStagePanel.ToString(), new object[1] { _data }));
            }
            else
            {
                Facade.instance.RegisterCmd(typeof(UI_PassStageCommand), UI_PassStageCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_PassStagePanel.ToString(), new object[1] { _data }));
            }
        }

        /// <summary>
        /// 跳转商店
        /// </summary>
        public static void ToShop(EnterShopData _enter_shop_data)
        {
            // The shop entry data carries the shop type and an optional second type, as built in
            // EnterModelByType cases 14 and 17.
            if (Facade.instance.HasCmd(UI_ShopCommand.NAME))
            {
                ((UI_ShopCommand)Facade.instance.GetCmd(UI_ShopCommand.NAME)).execute(
                    new GameEvent(CMD_Enum.UI_Shop.ToString(), new object[1] { _enter_shop_data }));
            }
            else
            {
                Facade.instance.RegisterCmd(typeof(UI_ShopCommand), UI_ShopCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_Shop.ToString(), new object[1] { _enter_shop_data }));
            }
        }
        /// <summary>
        /// 好友助力
        /// </summary>
        /// <param name="_parent"></param>
        public static void RegisterPassFriend(Transform _parent, int score)
        {
            // Opens only for a PVPChallenge battle or a boss stage; in any other case nothing
            // happens. The payload is the parent transform followed by the score.
            if (gameProxy().curBattleType == Enum_BattleType.PVPChallenge || (gameProxy().curSelectStageItemData != null && gameProxy().curSelectStageItemData.isBoss))
            {
                if (Facade.instance.HasCmd(UI_PassFriendCommand.NAME))
                {
                    ((UI_PassFriendCommand)Facade.instance.GetCmd(UI_PassFriendCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_PassFriendPanel.ToString(),
                        new object[2] { _parent, score }));
                }
                else
                {
                    Facade.instance.RegisterCmd(typeof(UI_PassFriendCommand), UI_PassFriendCommand.NAME);
                    Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_PassFriendPanel.ToString(), new object[2] { _parent, score }));
                }
            }
        }
        /// <summary>
        /// 道具详细
        /// </summary>
        /// <param name="_data"></param>
        public static void OpenPropDetialPanel(PropItemDataUI _data)
        {
            if (Facade.instance.HasCmd(UI_PropDetial1Command.NAME))
            {
                ((UI_PropDetial1Command)Facade.instance.GetCmd(UI_PropDetial1Command.NAME)).execute(new GameEvent(CMD_Enum.UI_PropDetialPanel.ToString(), new object[1] { _data }));
            }
            else
            {
                Facade.instance.RegisterCmd(typeof(UI_PropDetial1Command), UI_PropDetial1Command.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_PropDetialPanel.ToString(), new object[1] { _data }));
            }
        }
        /// <summary>
        /// 道具栏
        /// </summary>
        /// <param name="_prop_data"></param>
        public static void RegisterPropPanel(PropItemDataUI _prop_data)
        {
            if (Facade.instance.HasCmd(UI_PropPanelCommand.NAME))
            {
                ((UI_PropPanelCommand)Facade.instance.GetCmd(UI_PropPanelCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_PropPanel.ToString(), new object[1] { _prop_data }));
            }
            else
            {
                Facade.instance.RegisterCmd(typeof(UI_PropPanelCommand), UI_PropPanelCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_PropPanel.ToString(), new object[1] { _prop_data }));
            }
        }

        /// <summary>
        /// 打开宠物蛋窗口道具
        /// </summary>
        /// <param name="egg_type"></param>
        public static void OpenEggPanel(Enum_EggType egg_type)
        {
            // Registers without a HasCmd check and passes the egg type as the only payload
            // element.
            Facade.instance.RegisterCmd(typeof(UI_OpenEggCommand), UI_OpenEggCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_OpenEggPanel.ToString(), new object[1] {egg_type }));
        }

        /// <summary>
        /// 跳转排行榜界面
        /// </summary>
        /// <param name="_data"></param>
        public static void RegisterArenaRank(ArenaRankDataUI _data)
        {
            if (Facade.instance.HasCmd(UI_ArenaRankCommand.NAME))
            {
                ((UI_ArenaRankCommand)Facade.instance.GetCmd(UI_ArenaRankCommand.NAME)).execute(
                    new GameEvent(CMD_Enum.UI_ArenaRank.ToString(), new object[1] { _data }));
            }
            else
            {
                Facade.instance.RegisterCmd(typeof(UI_ArenaRankCommand), UI_ArenaRankCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_ArenaRank.ToString(), new object[1] { _data }));
            }
        }

        /// <summary>
        /// 帮助说明
        /// </summary>
        /// <param name="_type"></param>
        public static void RegisterHelpDescribePanel(Enum_DescribeType _type)
        {
            if (Facade.instance.HasCmd(UI_HelpDescribePanelCommand.NAME))
            {
                ((UI_HelpDescribePanelCommand)Facade.instance.GetCmd(UI_HelpDescribePanelCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_HelpDescribePanel.ToString(),
                    new object[1] { _type }));
            }
            else
            {
                Facade.instance.RegisterCmd(typeof(UI_HelpDescribePanelCommand), UI_HelpDescribePanelCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_HelpDescribePanel.ToString(), new object[1] { _type }));
            }
        }
        /// <summary>
        /// 购买c
        /// </summary>
        /// <param name="has_buy_time"></param>
        public static void RegisterCommonBuy(int has_buy_time = 0)
        {
            // An already registered command is executed with a null payload, so has_buy_time
            // reaches the command only on first registration.
            if (Facade.instance.HasCmd(UI_CommonBuyCommand.NAME))
            {
                ((UI_CommonBuyCommand)Facade.instance.GetCmd(UI_CommonBuyCommand.NAME)).execute(new GameEvent(CMD_Enum.CommonBuy.ToString(), null));
            }
            else
            {
                Facade.instance.RegisterCmd(typeof(UI_CommonBuyCommand), UI_CommonBuyCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.CommonBuy.ToString(), new object[1] { has_buy_time }));
            }
        }

        /// <summary>
        /// 首尔对战
        /// </summary>
        public static void RegisterPVPChallenge()
        {
            // Sets the battle type to PVPChallenge before the panel opens; GetTargetList and
            // RegisterPassFriend read this value later.
            gameProxy().curBattleType = Enum_BattleType.PVPChallenge;
            if (Facade.instance.HasCmd(UI_PVPChallengeCommand.NAME))
            {
                ((UI_PVPChallengeCommand)Facade.instance.GetCmd(UI_PVPChallengeCommand.NAME)).execute(new GameEvent(CMD_Enum.UI_PVPChallengePanel.ToString(), null));
            }
            else
            {
                Facade.instance.RegisterCmd(typeof(UI_PVPChallengeCommand), UI_PVPChallengeCommand.NAME.ToString());
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_PVPChallengePanel.ToString(), null));
            }
        }
        /// <summary>
        /// 获取随机蛋
        /// </summary>
        /// <param name="_parent">父对象</param>
        /// <param name="is_roll">是否旋转</param>
        /// <param name="call_back">返回生成的回调</param>
        public static void GetRandomEgg(GameObject _parent,Action<GameObject> call_back=null, bool is_roll = false)
        {
            // A fixed ResVO row supplies the bundle and the prefab2 to prefab6 names used below.
            ResVO res_null_egg_vo = DataBase.GetData<ResVO>("500036");
            System.Random ra = new System.Random();
            // Next(1,7) returns a value from 1 to 6. Value 1 falls through to default, so prefab6
            // is picked for two of the six values (1 in 3), and prefab2 to prefab5 for one value
            // each.
            int _index =ra.Next(1,7);
            string _prefab_name = string.Empty;
            //这里走的是HomeScene的平行世界蛋，0没用
            switch(_index)
            {
                case 2:
                    _prefab_name = res_null_egg_vo.prefab2;
                    break;
                case 3:
                    _prefab_name = res_null_egg_vo.prefab3;
                    break;
                case 4:
                    _prefab_name = res_null_egg_vo.prefab4;
                    break;
                case 5:
                    _prefab_name = res_null_egg_vo.prefab5;
                    break;
                case 6:
                    _prefab_name = res_null_egg_vo.prefab6;
                    break;
                default :
                    _prefab_name = res_null_egg_vo.prefab6;
                    break;
            }
            // createPrefab clears _parent's children first. When the load completes, the shaders
            // are reassigned, the caller's callback runs, and, if requested, the roll coroutine
            // starts on the egg's transform around the up axis.
            CommonDataMgr.createPrefab(_parent, res_null_egg_vo.bundle,_prefab_name, (obj) =>
                 {
                    ShaderTools.ForceShaderSpecifyObj(obj);//特殊修改farmScene 预制体shader 不统一
					if (call_back != null)
					{
						call_back.Invoke(obj);
					}
                     if(is_roll)
                         AssetBundleManager.StartCoroutine(UIHelper.RollBox(obj.transform, obj.transform.localEulerAngles, Vector3.up));
                    
                 });
        }

        /// <summary>
        /// 计算天赋星数
        /// </summary>
        /// <returns>The talent star.</returns>
        /// <param name="base_id">Base identifier.</param>
        /// <param name="val">Value.</param>
        public static int CalTalentStar(uint base_id, int val)
        {
            // Returns 0 for base id 0, a missing TalentVO, or a value outside every range.
            // starSection is parsed into entries whose id and amount act as inclusive lower and
            // upper bounds, and the star count is the 1-based position of the first range that
            // holds val. Example: ranges 0-10, 11-20 and 21-30 with val 15 give 2 stars.
            int _star = 0;
            if (base_id == 0)
            {
                return _star;
            }
            TalentVO talentVo = DataBase.GetData<TalentVO>(base_id.ToString());
            if (talentVo != null)
            {
                var talentList = UIHelper.String2ResList(talentVo.starSection);
                for (int i = 0; i < talentList.Count; i++)
                {
                    if (val >= talentList[i].id && val <= talentList[i].amount)
                    {
                        _star = i + 1;
                        break;
                    }
                }
            }
            return _star;
        }

        /// <summary>
        ///     拉起工作界面
        /// </summary>
        public static void ShowWork(bool isAutoPop = false)
        {
            // Opens the work panel in Home mode, passing isAutoPop through in the UIWorkData
            // payload, without a HasCmd check.
            Facade.instance.RegisterCmd(typeof(UI_WorkCommand), UI_WorkCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_WorkCommand.NAME, new object[]
            {
                new UI_WorkProxy.UIWorkData()
                {
                    type = UI_WorkProxy.UIWorkType.Home,
                    isAutoPop = isAutoPop,
                }
            }));
        }

        /// <summary>
        ///     拉起仓库界面
        /// </summary>
        public static void ShowStoreHouse()
        {
            Facade.instance.RegisterCmd(typeof(UI_StoreHouseCommand), UI_StoreHouseCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_StoreHouseCommand.NAME, null));
        }
        /// <summary>
        /// 是否打开的是stage庭院
        /// </summary>
        public static bool IsCurSceneYard()
        {
            // Compares the loaded level name with CMD_Enum.HomeScene's name using ordinal,
            // case-sensitive equality; IsCurScene does the same for any CMD_Enum value.
            if (GameConfig.CurWasLoadedLevelName.Equals(CMD_Enum.HomeScene.ToString()))
            {
                return true;
            }
            return false;
        }

        /// 是否打开的是fram庭院
        public static bool IsCurScene(CMD_Enum type)
        {
            if (GameConfig.CurWasLoadedLevelName.Equals(type.ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This and the three helpers below are fixed cases of IsCurScene for the common dance,
        /// train dance, walk pet and visit friend scenes.
        /// </summary>
        public static bool IsCurSceneCommonDance()
        {
            if (GameConfig.CurWasLoadedLevelName.Equals(CMD_Enum.CommonDanceScene.ToString()))
            {
                return true;
            }
            return false;
        }

        public static bool IsCurSceneTrainDance()
        {
            if (GameConfig.CurWasLoadedLevelName.Equals(CMD_Enum.TrainDanceScene.ToString()))
            {
                return true;
            }
            return false;
        }

        public static bool IsCurSceneWalkPet()
        {
            if (GameConfig.CurWasLoadedLevelName.Equals(CMD_Enum.WalkPet.ToString()))
            {
                return true;
            }
            return false;
        }

        public static bool IsCurSceneFriend()
        {
            if (GameConfig.CurWasLoadedLevelName.Equals(CMD_Enum.VisitFriend.ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///     拉起领养宝宝界面
        /// </summary>
        public static void ShowGetPet(UI_GetPet.GetPetInitData data)
        {
            // Sets PetProxy.IsReadyToPlayHomeShow before opening the adopt panel with the init
            // data.
            PetProxy.IsReadyToPlayHomeShow = true;
            Facade.instance.RegisterCmd(typeof(UI_GetPetCommand), UI_GetPetCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_GetPetCommand.NAME, new object[] { data }));
        }

        public static void OpenLeaderBoard()
        {
            // An existing command receives LeaderBoardCommand.NAME as its event name, while a new
            // registration is fired with CMD_Enum.UI_LeaderBoard.
            if (Facade.instance.HasCmd(LeaderBoardCommand.NAME)) {
                ((LeaderBoardCommand)Facade.instance.GetCmd(LeaderBoardCommand.NAME)).execute(new GameEvent(LeaderBoardCommand.NAME, null));
            } else {
                Facade.instance.RegisterCmd(typeof(LeaderBoardCommand), LeaderBoardCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_LeaderBoard.ToString(), null));
            }
        }

        public static void OpenScoreTip()
        {
            // Does nothing unless score tip data exists and is flagged for display. After a 0.2
            // delay, the timer shows GameProxy.m_scoreTipData as it is at that moment and then
            // clears isNeedShow, so later calls return early until the flag is set again.
            if (GameProxy.m_scoreTipData == null || GameProxy.m_scoreTipData.isNeedShow == false)
                return;
            TimerMgr.Register("OpenScoreTip", 0.2f, () => { 
                if (Facade.instance.HasCmd(UI_ScoreTipCommand.NAME)) {
                    ((UI_ScoreTipCommand)Facade.instance.GetCmd(UI_ScoreTipCommand.NAME)).execute(new GameEvent(UI_ScoreTipCommand.NAME, new object[1] { GameProxy.m_scoreTipData }));
                } else {
                    Facade.instance.RegisterCmd(typeof(UI_ScoreTipCommand), UI_ScoreTipCommand.NAME);
                    Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_ScoreTip.ToString(), new object[1] { GameProxy.m_scoreTipData }));
                }
                GameProxy.m_scoreTipData.isNeedShow = false;
            }, null);
        }
        public static void ToFriendWar()
        {
            // Registers without a HasCmd check and fires with no payload.
            Facade.instance.RegisterCmd(typeof(UI_FriendWarCommand), UI_FriendWarCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_FriendWarCommand.NAME, null));
        }
        /// <summary>
        /// 跳转到具体某个界面
        /// </summary>
        public static void EnterModelByType(EnterModelData _data,Action _action=null)
        {
            // Returns with no effect for null data, link id 0, or an id without a GetTipVO row;
            // HasData is checked first, so GetData runs only for rows that exist.
            if (_data == null  || _data.linkID == 0)
            {
                return;
            }
            DebugTool.LogGreen("linkID : " + _data.linkID);
			var getTip = DataBase.HasData<GetTipVO>(_data.linkID.ToString())?DataBase.GetData<GetTipVO>(_data.linkID.ToString()):null;
            if (getTip == null)
            {
                return;
            }
            bool _can_do_it = false;
            bool is_player = true;//宠物或训练师级别
            // Rows with isGoto 0 do not navigate: the text keyed by desc1 is shown, and the method
            // returns before any level check or callback.
            if (getTip.isGoto == 0)
            {
                int id = getTip.desc1;
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID(id.ToString()), null);
                return;
            }
            //可以跳转时候，判断是否满主宠等级
            if (getTip.isPet == 0)//玩家等级
            {
                // isPet 0 compares the row's level with the player's level; any other value
                // compares it with the pet's level. Equal levels pass; for example, a required
                // level of 10 passes at level 10 and fails at 9.
                is_player = true;
                if (getTip.level <= gameProxy().me.playervo.lev)
                {
                    _can_do_it = true;
                }
            }
            else//宠物等级
            {
                is_player = false;
                if (getTip.level <= gameProxy().me.playervo.pet.lev)
                {
                    _can_do_it = true;
                }
            }

            // A failed level check shows one of two fixed texts, for pet or player, formatted with
            // the required level, and returns before the switch, so _action never runs for a
            // blocked link.
            if (_can_do_it == false)//级别不够
            {
                if (is_player == false)
                {
                    string i = "1121";
                    int level = getTip.level;
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID(i, level.ToString()), null);
                }
                else
                {
                    string i = "357";
                    int level = getTip.level;
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID(i, level.ToString()), null);
                }
                return;
            }
            // Dispatches by link id. An id without a case, such as 9, falls to default and opens
            // nothing, but _action still runs afterwards.
            switch (_data.linkID)
            {
                   case 1://喂食
                    {
                        // Feeding opens directly only in the home scene; elsewhere a ToFeed
                        // back-to state is stored on the player info and BackHome reloads the home
                        // scene.
                        if (IsCurScene(CMD_Enum.HomeScene))
                        {
                            UI_RaisePet.RaisePetInitData data0 = new UI_RaisePet.RaisePetInitData();
                            data0.enter_type = UI_RaisePetProxy.RaiseState.Enter;
                            data0.extra_par = UI_RaisePetProxy.ExtraPar.None;
                            UI_RaisePetMediator.RegisterRaise(data0);
                        }
                        else
                        {
                            GameProxy.m_PlayerInfo.m_backToData = new BackToData();
                            GameProxy.m_PlayerInfo.m_backToData.curBackToState = Enum_BackToState.ToFeed;
                            BackHome();
                        }
                    }
                    break;
                case 2://遛狗
                    {
                        RegisterWalkPet();
                    }
                    break;
                case 3://兼容老式的界面(舞蹈待机):宠物state进入命令
                    {
                        // Cases 3 and 5 do the same thing: enter the common dance scene with
                        // CommonDance as the enter type.
                        ToCommonDance(new CommonDanceData()
                                      {
                                          enterType = Enum_PetOutType.CommonDance
                                      });
                    }
                    break;
                case 4:
                    {
                        RegisterCommonPetUIModel(new UI_PetInfo.PetInfoData()
                                                 {
                                                     enterType = UI_PetInfoProxy.StateType.DanceAction,
                                                     isFromActionEnter=true
                                        
                                                 });
                    }
                    break;
                case 5://待机
                    {
                        ToCommonDance(new CommonDanceData()
                                      {
                                          enterType = Enum_PetOutType.CommonDance
                                      });
                    }
                    break;
                case 6://任务
                    {
                        UI_OrderMissionCtrMediator.OpenOrderMission(UI_OrderMissionCtrProxy.TabType.OrderMission);
                    }
                    break;
                case 7:
                    {
                        // Passes the link's value as the stage id, so RegisterStageCommond selects
                        // that stage; case 19 does the same with elite difficulty.
                        RegisterStageCommond(Enum_StageDiffcult.None, _data.value);
                    }
                    break;
                case 8://每日任务
                    {
                      RegisterTaskByType(Enum_taskType.Daily);
                    }
                    break;
                case 10://训练
                    {
                        // Same home-scene split as case 1, using the Train raise state and the
                        // ToTrain back-to state.
                        if (IsCurScene(CMD_Enum.HomeScene))
                        {
                            UI_RaisePet.RaisePetInitData data0 = new UI_RaisePet.RaisePetInitData();
                            data0.enter_type = UI_RaisePetProxy.RaiseState.Train;
                            data0.extra_par = UI_RaisePetProxy.ExtraPar.None;
                            UI_RaisePetMediator.RegisterRaise(data0);
                        }
                        else {
                            GameProxy.m_PlayerInfo.m_backToData = new BackToData();
                            GameProxy.m_PlayerInfo.m_backToData.curBackToState = Enum_BackToState.ToTrain;
                            CommonDataMgr.BackHome();
                        }
                    }
                    break;
                case 11:
                    {
                        RegisterCommonPetUIModel(new UI_PetInfo.PetInfoData()
                                                 {
                                                     enterType = UI_PetInfoProxy.StateType.Train
                        
                                                 });
                    }
                    break;
                case 12://换装
                    {
                        RegisterCommonPetUIModel(new UI_PetInfo.PetInfoData()
                        {
                            enterType = UI_PetInfoProxy.StateType.FittingRoom
                        });
                    }
                    break;
                case 13:
                    {
                        RegisterCommonPetUIModel(new UI_PetInfo.PetInfoData()
                        {
                            enterType = UI_PetInfoProxy.StateType.Attr
                        });
                    }
                    break;
                 case 14:
                    {
                        EnterShopData shopdata14 = new EnterShopData();
                        shopdata14.enter_type = Enum_ShopType.ClothShop;
                        CommonDataMgr.ToShop(shopdata14);
					}

                    break;
				case 15: // 宠物衣柜（自动打开升级窗口）
					RegisterCommonPetUIModel (new UI_PetInfo.PetInfoData () {
						enterType = UI_PetInfoProxy.StateType.FittingRoom,
						extendCmd = UI_PetInfoProxy.ExtendCmd.AutoOpenUpgradeCloth
					});
					break;
				case 16: // 匹配
					ToArena (Enum_SecondUIType.Match);
					break;
				case 17: // 扭蛋
					var shopdata17 = new EnterShopData ();
					shopdata17.enter_type = Enum_ShopType.RaiseShop;
					shopdata17.second_type = Enum_SecondUIType.BoxDetial;
					ToShop (shopdata17);
					break;
				case 18: // 普通任务
					RegisterTaskByType (Enum_taskType.Normal);
					break;
				case 19: // 精英stage
					RegisterStageCommond (Enum_StageDiffcult.elite, _data.value);
					break;
				case 20: // 天赋领取（自动打开天赋窗口和炼成窗口）
					RegisterCommonPetUIModel (new UI_PetInfo.PetInfoData () {
						enterType = UI_PetInfoProxy.StateType.Attr,
						extendCmd = UI_PetInfoProxy.ExtendCmd.AutoOpenTalent
					});
					break;
				case 21: // 头衔
					// Case 21 opens the title view only inside the home scene; elsewhere this link
					// does nothing, though _action still runs.
					if (IsCurScene (CMD_Enum.HomeScene)) {
						RegisterCommonPetUIModel (new UI_PetInfo.PetInfoData () {
							enterType = UI_PetInfoProxy.StateType.Attr,
							extendCmd = UI_PetInfoProxy.ExtendCmd.AutoOpenPetTitle
						});
					}
					break;
				case 22: // 工作系统（自动打开领取奖励）
					ShowWork (false);
					break;
				case 23: // 好友
					UI_FriendMediator.DoRegister ();
					break;
				case 24: // 综合pvp
					ToArena (Enum_SecondUIType.ChallengePVP);
					break;
				case 25: // 打开庄园(不回家)
					// Cases 25 and 26 skip loading when that scene is already the current one.
					if (!IsCurScene (CMD_Enum.FarmScene)) {
						Facade.instance.RegisterCmd (typeof(FarmCommand), FarmCommand.NAME);
						BundleKit.CreateScene (typeof(FarmCommand), Enum_Bundle.farm_bundle.ToString (), "Farm", CMD_Enum.FarmScene);
					}
					break;
				case 26: // 打开自己的房间
					if (!IsCurScene (CMD_Enum.RoomScene)) {
						RoomMediator.DoRegister(new RoomProxy.RegisterData () {
							is_mine = true
						});
					}
					break;
				case 27: // 打开转盘
					Facade.instance.RegisterCmd (typeof(UI_LuckyTurnTableCommand), UI_LuckyTurnTableCommand.NAME);
					Facade.instance.ExecuteCmd (new GameEvent (UI_LuckyTurnTableCommand.NAME, null));
					break;
				case 28: // 让宠物页签更新到训练师页签上（在宠物天赋界面会自动弹出训练师界面，所以此处不用处理）
					TrainerMediator.ShowTrainer ();
					break;
				case 29: // 合成食物
					// Cases 29 to 33 open the combine UI through EnterRoomByType. A link that
					// carries withData uses it as is; otherwise a default CombineInitData of the
					// case's type is built.
					if (_data.withData != null) {
						EnterRoomByType (_data.withData);
					} else {
						EnterRoomByType (new UI_Combine.CombineInitData(){ type = UI_CombineProxy.CombineType.Food });
					}
					break;
				case 30: // 合成药水
					if (_data.withData != null) {
						EnterRoomByType (_data.withData);
					} else {
						EnterRoomByType (new UI_Combine.CombineInitData(){ type = UI_CombineProxy.CombineType.Water });
					}
					break;
				case 31: // 合成洗浴用品
					if (_data.withData != null) {
						EnterRoomByType (_data.withData);
					} else {
						EnterRoomByType (new UI_Combine.CombineInitData(){ type = UI_CombineProxy.CombineType.MoodClean });
					}
					break;
				case 32: // 装修
					if (_data.withData != null) {
						EnterRoomByType (_data.withData);
					} else {
						EnterRoomByType (new UI_Combine.CombineInitData (){ type = UI_CombineProxy.CombineType.Furniture });
					}
					break;
				case 33: // 织布
					if (_data.withData != null) {
						EnterRoomByType (_data.withData);
					} else {
						EnterRoomByType (new UI_Combine.CombineInitData (){ type = UI_CombineProxy.CombineType.Cloth });
					}
					break;
                default: break;
            }
            //是否能点击跳转判读
            if (_can_do_it)
            {
                // _can_do_it is true whenever execution reaches this point, since every failing
                // path has already returned; the callback runs after the navigation call has been
                // made.
                if (_action != null)
                {
                    _action.Invoke();
                }
            }
        }

        public static void EnterRoomByType(UI_Combine.CombineInitData _data) {
            // Inside the room scene, the combine panel is shown directly with the data; elsewhere
            // the player's own room is opened with the combine data in its register data.
            if (IsCurScene(CMD_Enum.RoomScene)) {
                UI_CombineMediator.ShowCombine(_data, false);
            } else {
                RoomMediator.DoRegister (new RoomProxy.RegisterData () {
                    is_mine = true,
                    combineData = _data
                });
                     
            }
        }

        /// <summary>
        /// 检查是否需要播放对白
        /// </summary>
        public static bool CheckIsNeedDialog(bool is_start_trigger = true)
        {
            // Only an unplayed ordinary or elite stage can trigger a dialog. The start or end
            // trigger flag must be 1 and the matching dialog id must be non-zero; then a
            // query-and-mark request is sent for that id and true is returned. A flag of 1 with
            // dialog id 0 returns false and sends nothing.
            bool is_play_dialog = false;
            if (gameProxy().curSelectStageItemData != null && !gameProxy().curSelectStageItemData.isPlayed)
            {
                if (gameProxy().curSelectStageItemData.stageDiffType == Enum_StageDiffcult.elite || gameProxy().curSelectStageItemData.stageDiffType == Enum_StageDiffcult.ordinary)
                {
                    int dialog_index = 0;
                    if (is_start_trigger)
                    {
                        if (gameProxy().curSelectStageItemData.stageVoData.triggerStart == 1)
                        {
                            is_play_dialog = true;
                            dialog_index = gameProxy().curSelectStageItemData.stageVoData.dialogStart;
                        }
                    }
                    else
                    {
                        if (gameProxy().curSelectStageItemData.stageVoData.triggerEnd == 1)
                        {
                            is_play_dialog = true;
                            dialog_index = gameProxy().curSelectStageItemData.stageVoData.dialogEnd;
                        }

                    }
                    if (dialog_index != 0)
                    {
                        C2S_SPOT_QUERY_AND_MARK_REQ mark_dialog = new C2S_SPOT_QUERY_AND_MARK_REQ();
                        mark_dialog.execute(new C2S_SPOT_QUERY_AND_MARK_REQ.DialogMark() { id = (uint)dialog_index });
                    }
                    else
                    {
                        is_play_dialog = false;
                    }
                }
            }
            return is_play_dialog;
        }



        /// <summary>
        /// 播放宠物战斗音效
        /// </summary>
        public static void PlayPetBattleAudio(GameObject _go, PetAudioVO _vo, int action_id)
        {
            // Maps the PVE action id to a clip name from the PetAudioVO; any other action id
            // leaves the name empty and plays nothing. The clip is played on _go from the VO's
            // bundle at volume 0.8.
            string audio_name = string.Empty;
            switch (action_id)
            {
                case (int)Enum_PveActionType.PROVOKE://威逼	
                    {
                        audio_name = _vo.battleProvoke;
                    }
                    break;
                case (int)Enum_PveActionType.FAIL://失败
                    {
                        audio_name = _vo.battleFail;
                    }
                    break;
                case (int)Enum_PveActionType.WIN://胜利	
                    {
                        audio_name = _vo.battleWin;
                    }
                    break;
                default: break;
            }
            if (!string.IsNullOrEmpty(audio_name))
            {
                BackGroundMusic.PlayEffectSoundFromBundle(_go, _vo.bundle, audio_name, 0.8f);
            }

        }
        /// <summary>
        /// 引导日志
        /// </summary>
        public static void GuiderLog(long id)
        {
            // Sends one client log entry with a fixed log id and the guide step id as its only
            // argument.
            C2S_CLIENT_LOG_REQ cs_guilder_log_reg = new C2S_CLIENT_LOG_REQ();
            C2S_CLIENT_LOG_REQ.ClientLogReqData data = new C2S_CLIENT_LOG_REQ.ClientLogReqData()
            {
                id = 1,
                args = new List<long>() { id }
            };
            cs_guilder_log_reg.execute(data);
        }

        /// <summary>
        ///获取加载的预制体
        /// 不删除原始下子节点
        /// </summary>
        public static void GetBundlePrefab(string bundle_name, string prefab_name, Action<GameObject> back = null)
        {
            try
            {
                // Empty names return at once without calling back. Otherwise the loaded asset is
                // handed to back as it is, neither instantiated nor parented, and only when both
                // the asset and the callback are non-null. The catch covers exceptions thrown
                // while the load is being started.
                if (string.IsNullOrEmpty(prefab_name)|| string.IsNullOrEmpty(bundle_name))
                {
                    return;
                }

                UGUItools.LoadAssetByAssetBundle<GameObject>(bundle_name, prefab_name, (obj) =>
                {
                    if (obj != null && back!=null)
                        back.Invoke(obj);
                });
            }
            catch (Exception e)
            {
                DebugTool.LogError(e.Message);
            }
        }

        /// <summary>
        ///根据bundle创建预制体
        /// </summary>
        public static GameObject createPrefab(GameObject parent, string bundle_name, string prefab_name, Action<GameObject> back = null, bool is_delete_childrens = true)
        {
            // A null parent or empty names return null and leave the parent untouched. Children
            // are destroyed before the load starts, so the parent stays empty until the callback
            // creates the prefab instance under it.
            if (parent == null || string.IsNullOrEmpty(bundle_name) || string.IsNullOrEmpty(prefab_name))
            {
                return null;
            }
            //删除原父节点下子节点
            if (is_delete_childrens)
            {
                UIHelper.DestroyAllChildren(parent.transform);
            }
            // new_go is assigned inside the load callback, so the returned value is the instance
            // only if the loader calls back before returning; otherwise it is null, and the
            // instance reaches callers only through back.
            GameObject new_go = null;
            try
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(bundle_name, prefab_name, (obj) =>
                {
                    new_go = UGUItools.CreateCompByPrefab(obj, parent, false,false);
                    if (back != null) back.Invoke(new_go);
                });
            }
            catch (Exception e)
            {
                DebugTool.LogError(e.Message);
            }
            DebugTool.LogCyan("createPrefab::bundle_name:" + bundle_name);
            return new_go;
        }

        /// <summary>
        /// id替换
        /// </summary>
        /// <returns>The trainer.</returns>
        /// <param name="layer">Layer.</param>
        public static string GetTrainer(int layer,GameObject _parent=null)
        {
            // Layers below 1 are clamped to 1. The ComboVO's star value and its name text are
            // joined with a comma and passed as the arguments of a fixed text id.
            if (layer <= 1)
                layer = 1;
            ComboVO comboVO = DataBase.GetData<ComboVO>(layer.ToString());
			return ConvertDataMgr.GetTextByID("2074", String.Format("{0},{1}", comboVO.star, ConvertDataMgr.GetTextByID(comboVO.name)));

        }
        /// <summary>
        /// 获取训练师排名
        /// </summary>
        /// <param name="layer"></param>
        public static string UpdateTrainerRankTex(int layer, bool is_self)
        {

            // Only the player's own rank is resolved: a rank of 0 or below selects a fixed no-rank
            // text, and a positive rank selects a text formatted with that rank. Callers passing
            // is_self false get null.
            if (is_self)
            {
                ComboVO comboVO = DataBase.GetData<ComboVO>(layer.ToString());

                int rank = GameProxy.m_PlayerInfo.GetTrainerRank();
                string trainer_rank_name = rank <= 0 ? ConvertDataMgr.GetTextByID("2138") : ConvertDataMgr.GetTextByID("2139", rank.ToString());
                return trainer_rank_name;
            }
            return null;

        }
        public static bool isHasGuideMask()
        {
            // True only when an object named StoryMask is found and is active in the hierarchy.
            GameObject mask = GameObject.Find("StoryMask");
            if (mask != null && mask.activeInHierarchy)
            {
                return true;
            }
            return false;
        }

        public static void UpdateRedPoint(ClientRedPoint _client_point, ATLAS_STATE _red_point = ATLAS_STATE.ATLAS_STATE_NULL)
        {
            ClientRedPoint.RedPointData _client_point_data = new ClientRedPoint.RedPointData();
            // LOCK and HAS map to a green point, FETCH to a red one, and any other state,
            // including the NULL default, to none. A null ClientRedPoint returns after the mapping
            // without changing anything.
            if (_red_point == ATLAS_STATE.ATLAS_STATE_LOCK
                || _red_point == ATLAS_STATE.ATLAS_STATE_HAS)
            {
                _client_point_data.type = ClientRedPoint.RedPointType.Green;
            }
            else if (_red_point == ATLAS_STATE.ATLAS_STATE_FETCH)
            {
                _client_point_data.type = ClientRedPoint.RedPointType.Red;
            }
            else
            {
                _client_point_data.type = ClientRedPoint.RedPointType.None;
            }
            if (_client_point == null)
                return;
            if (_client_point_data != null)
                _client_point.SetState(_client_point_data);
        }

        public static bool FollowPetInBadAttr()
        {
            // Returns false when there is no player info, no current pet, or no feed attributes.
            // Otherwise returns true as soon as any attribute's value is at or below the badMood
            // threshold of its ConsumpitonAttributeVO row, looked up by the enum's hash code as
            // text; attributes without a row are ignored. Example: a value of 20 against a badMood
            // of 20 counts as bad.
            if (GameProxy.m_PlayerInfo == null || GameProxy.m_PlayerInfo.GetCurPet() == null)
            {
                return false;
            }
            proto.Pet pet = GameProxy.m_PlayerInfo.GetCurPet();
            if (pet.feed_attr == null || pet.feed_attr.attrs == null)
            {
                return false;
            }
            foreach (var attr in pet.feed_attr.attrs)
            {
                var consumptionAttributeVO = DataBase.GetData<ConsumpitonAttributeVO>(attr.type.GetHashCode().ToString());
                if (consumptionAttributeVO != null && attr.val <= consumptionAttributeVO.badMood)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
