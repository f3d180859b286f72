/*
 * Runs the walk-pet scene from server notices. Start creates the player's own pet at the Main
 * anchor. A begin notice stops that pet and either shows an ask line or loads up to two met pets
 * at the Meet anchors; the arrival of a met pet starts a dialogue coroutine. Finish-interaction
 * sends the answer, and end or stop notices clear the met pets and then resume or halt walking.
 * Pets are tracked both as create infos in WalkPetProxy.PetList and as loaded components in _pets,
 * matched by command name. The proxy's talk state records which player input is awaited.
 */
namespace melbeVo
{
    using System.Collections;
    using System.Collections.Generic;
    using proto;
    using UnityEngine;

    /// <summary>
    /// 遛宠场景: 自己的宠物出门走路; 服务器通知的事件里创建相遇的宠物、播放对话, 提问和碰面时等玩家在聊天里回答, 事件结束后继续走
    /// </summary>
    public class WalkPetScene : SceneBasic
    {
        /// <summary>
        /// One empty child transform per position, created in GameAwake; each loaded pet is
        /// parented under the root for its position.
        /// </summary>
        private Dictionary<WalkPetPet.PetPos, Transform> _posRoots = new Dictionary<WalkPetPet.PetPos, Transform>();
        /// <summary>
        /// Keyed by the pet's command name, which is also the mediator name used when the pet is
        /// created.
        /// </summary>
        private Dictionary<string, WalkPetPet> _pets = new Dictionary<string, WalkPetPet>();
        /// <summary>
        /// Type of the current event, read by MeetTalk after the met pet arrives.
        /// </summary>
        private WALK_EVENT_TYPE _eventType;

        private WalkPetProxy _walkPetProxy;
        /// <summary>
        /// Looked up once from the facade and then cached.
        /// </summary>
        private WalkPetProxy TWalkPetProxy
        {
            get
            {
                if (_walkPetProxy == null)
                {
                    _walkPetProxy = (WalkPetProxy)facade.GetProxy(WalkPetCommand.NAME);
                }
                return _walkPetProxy;
            }
        }

        protected override void GameAwake()
        {
            //站位: 自己在原点, 相遇的宠物在前方左右
            AddPosRoot(WalkPetPet.PetPos.Main, Vector3.zero);
            // The offsets are 0.6 to either side of the centre line, at depth
            // WalkPetProxy.MeetPetPosZ.
            AddPosRoot(WalkPetPet.PetPos.Meet0, new Vector3(-0.6f, 0f, WalkPetProxy.MeetPetPosZ));
            AddPosRoot(WalkPetPet.PetPos.Meet1, new Vector3(0.6f, 0f, WalkPetProxy.MeetPetPosZ));

            facade.AddEvent(Event_Enum.CreatePetOver.ToString(), EventCreatePetOver);
            facade.AddEvent(Event_Enum.WalkPet_Start.ToString(), EventStart);
            facade.AddEvent(Event_Enum.WalkPet_WalkEventBeginNotice.ToString(), EventBeginNotice);
            facade.AddEvent(Event_Enum.WalkPet_WalkEventEndNotice.ToString(), EventEndNotice);
            facade.AddEvent(Event_Enum.WalkPet_WalkStopNotice.ToString(), EventStopNotice);
            facade.AddEvent(Event_Enum.WalkPet_FinishInter.ToString(), EventFinishInter);
            facade.AddEvent(Event_Enum.Chat_Room_Entered.ToString(), EventChatRoomEntered);
        }

        protected override void GameStart()
        {
            // The own pet's info is added to PetList before loading, so EventCreatePetOver can
            // match it when loading ends.
            WalkPetProxy.PetCreateInfo info = TWalkPetProxy.GetPetCreateInfo(TWalkPetProxy.GetWalkMate(true), true);
            TWalkPetProxy.AddPet(info);
            LoadPet(info, WalkPetPet.PetDir.Owner, Vector3.zero);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.CreatePetOver.ToString(), EventCreatePetOver);
            facade.RemoveEvent(Event_Enum.WalkPet_Start.ToString(), EventStart);
            facade.RemoveEvent(Event_Enum.WalkPet_WalkEventBeginNotice.ToString(), EventBeginNotice);
            facade.RemoveEvent(Event_Enum.WalkPet_WalkEventEndNotice.ToString(), EventEndNotice);
            facade.RemoveEvent(Event_Enum.WalkPet_WalkStopNotice.ToString(), EventStopNotice);
            facade.RemoveEvent(Event_Enum.WalkPet_FinishInter.ToString(), EventFinishInter);
            facade.RemoveEvent(Event_Enum.Chat_Room_Entered.ToString(), EventChatRoomEntered);

            // Iterates over a copy because DeletePet removes entries from PetList.
            foreach (WalkPetProxy.PetCreateInfo info in TWalkPetProxy.PetList.ToArray())
            {
                facade.RemoveCmd(info.cmd.ToString());
                TWalkPetProxy.DeletePet(info.mate.id);
            }
        }

        #region 事件
        private bool EventCreatePetOver(params object[] args)
        {
            // args[0] is the created GameObject and args[1] the command name. A name no longer in
            // PetList is ignored, for example when ClearEvent removed a met pet while it was still
            // loading.
            string cmdName = (string)args[1];
            WalkPetProxy.PetCreateInfo info = TWalkPetProxy.PetList.Find(x => x.cmd.ToString() == cmdName);
            if (info == null)
            {
                return true;
            }
            WalkPetPet pet = ((GameObject)args[0]).GetComponent<WalkPetPet>();
            _pets[cmdName] = pet;
            if (info.pos == WalkPetPet.PetPos.Main)
            {
                pet.SetInitFlag(WalkPetPet.PetDir.Owner, info);
                // If walking already started before the model finished loading, the own pet joins
                // in at once.
                if (TWalkPetProxy._isMyPetRuning)
                {
                    pet.Turn(WalkPetPet.PetDir.Right, -1f);
                    pet.Walk();
                }
                facade.DispatchEvent(new GameEvent(Event_Enum.UIWalkPet_ShowOrHideName.ToString(), true, UI_WalkPetProxy.NameType.JustMy));
            }
            else
            {
                pet.SetInitFlag(WalkPetPet.PetDir.Left, info);
                pet.Meet();
                facade.DispatchEvent(new GameEvent(Event_Enum.UIWalkPet_ShowOrHideName.ToString(), true, UI_WalkPetProxy.NameType.Meet));
                // Only the Meet0 pet starts MeetTalk, so the dialogue runs once even when two pets
                // arrive.
                if (info.pos == WalkPetPet.PetPos.Meet0)
                {
                    StartCoroutine(MeetTalk(pet));
                }
            }
            return true;
        }

        private bool EventStart(params object[] args)
        {
            StartWalk();
            return true;
        }

        private bool EventBeginNotice(params object[] args)
        {
            SNS_WALK_EVENT_BEGIN_NOTICE notice = (SNS_WALK_EVENT_BEGIN_NOTICE)args[0];
            // Clearing first removes any pets and coroutine left over from the previous event.
            ClearEvent();
            _eventType = notice.type;
            TWalkPetProxy._petTalkState = WalkPetProxy.PetTalkState.BusyWithEvent;
            StopWalk();
            // With no dialogue chosen, the scene stays stopped in BusyWithEvent until an end or
            // stop notice arrives.
            if (!TWalkPetProxy.RandomEventVO(notice.type))
            {
                return true;
            }

            if (notice.type == WALK_EVENT_TYPE.WALK_ASK)
            {
                //自己的宠物提问, 等玩家在聊天里回答
                WalkPetDialogAskVO ask = TWalkPetProxy._curDialogAsk;
                // A length of -1 is passed; EventFinishInter or ClearEvent hides the line.
                ShowTalk(WalkPetPet.PetPos.Main, ConvertDataMgr.GetTextByID(ask.text, string.Empty), -1f);
                DoAct(WalkPetPet.PetPos.Main, ask.actID);
                ShowTip(ConvertDataMgr.GetTextByID(ask.tip, string.Empty));
                TWalkPetProxy._petTalkState = WalkPetProxy.PetTalkState.WaitPlayerInterAsk;
                return true;
            }

            //相遇/碰面: 对方的宠物从前方走过来
            for (int i = 0; i < notice.mate_list.Count && i < 2; i++)
            {
                WalkPetProxy.PetCreateInfo info = TWalkPetProxy.GetPetCreateInfo(notice.mate_list[i], false, i);
                if (info == null)
                {
                    continue;
                }
                TWalkPetProxy.AddPet(info);
                // The local offset places each met pet MeetPetPosZ beyond its anchor; MeetTalk
                // later waits for its _moveOK.
                LoadPet(info, WalkPetPet.PetDir.Left, new Vector3(0f, 0f, WalkPetProxy.MeetPetPosZ));
            }
            return true;
        }

        private bool EventFinishInter(params object[] args)
        {
            // The state goes back to busy before the answer request is sent; the next end notice
            // frees it.
            TWalkPetProxy._petTalkState = WalkPetProxy.PetTalkState.BusyWithEvent;
            ShowTalk(WalkPetPet.PetPos.Main, string.Empty, 0f, false);
            ShowTip(ConvertDataMgr.GetTextByID("543", string.Empty));
            new C2S_SNS_WALK_EVENT_ANSWER_REQ().execute();
            return true;
        }

        private bool EventEndNotice(params object[] args)
        {
            ClearEvent();
            // Walking resumes only while WalkPetProxy.WalkPetRuning is set; otherwise the own pet
            // keeps standing.
            if (WalkPetProxy.WalkPetRuning)
            {
                StartWalk();
            }
            return true;
        }

        private bool EventStopNotice(params object[] args)
        {
            ClearEvent();
            StopWalk();
            // Cleared so that a later load of the own pet does not start walking.
            TWalkPetProxy._isMyPetRuning = false;
            WalkPetPet main = GetPet(WalkPetPet.PetPos.Main);
            if (main != null)
            {
                main.Turn(WalkPetPet.PetDir.Owner);
            }
            return true;
        }

        private bool EventChatRoomEntered(params object[] args)
        {
            TWalkPetProxy._chatRoomEntered = true;
            return true;
        }
        #endregion

        #region 私有
        private void AddPosRoot(WalkPetPet.PetPos pos, Vector3 localPos)
        {
            GameObject go = UGUItools.createObjTo(pos.ToString(), gameObject, true);
            go.transform.localPosition = localPos;
            _posRoots[pos] = go.transform;
        }

        private void LoadPet(WalkPetProxy.PetCreateInfo info, WalkPetPet.PetDir dir, Vector3 localPos)
        {
            // A pet id with no PetVO row creates nothing.
            PetVO vo = DataBase.GetData<PetVO>(info.mate.pet.id.ToString());
            if (vo == null)
            {
                return;
            }
            // mediatorName is set to the command name, which is the key EventCreatePetOver matches
            // against PetList; the scale comes from the PetVO.
            CommonDataMgr.CreateDog(new StructPet
            {
                parent = _posRoots[info.pos].gameObject,
                pos = localPos,
                isLocalPos = true,
                rotate = WalkPetPet.GetRotateByDir(dir),
                isLocalRotate = true,
                scale = Vector3.one * vo.scale,
                mediatorName = info.cmd.ToString(),
                bundle = vo.bundle,
                prefab = vo.prefab,
                petLayer = info.layer,
                shadowType = Shadow.ShadowType.None,
                poseType = ClothMgr.PoseType.LikeAnimal,
                clothIDs = ConvertDataMgr.GetClothIDs(info.mate.pet.equip_slot_list)
            });
        }

        private void StartWalk()
        {
            // The flag is set even if the own pet has not loaded yet; EventCreatePetOver reads it
            // to start walking when the pet arrives.
            TWalkPetProxy._isMyPetRuning = true;
            WalkPetPet main = GetPet(WalkPetPet.PetPos.Main);
            if (main != null)
            {
                main.Turn(WalkPetPet.PetDir.Right);
                main.Walk();
            }
        }

        private void StopWalk()
        {
            WalkPetPet main = GetPet(WalkPetPet.PetPos.Main);
            if (main != null)
            {
                main.Stand();
            }
        }

        //事件结束: 对方的宠物离开, 收起对话和名字
        private void ClearEvent()
        {
            // Stops MeetTalk so that no dialogue line outlives the event.
            StopAllCoroutines();
            foreach (WalkPetProxy.PetCreateInfo info in TWalkPetProxy.PetList.ToArray())
            {
                // Only met pets are removed; the own pet at Main stays.
                if (info.pos == WalkPetPet.PetPos.Meet0 || info.pos == WalkPetPet.PetPos.Meet1)
                {
                    facade.RemoveCmd(info.cmd.ToString());
                    _pets.Remove(info.cmd.ToString());
                    TWalkPetProxy.DeletePet(info.mate.id);
                }
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.UIWalkPet_ShowOrHideName.ToString(), false, UI_WalkPetProxy.NameType.Meet));
            ShowTalk(WalkPetPet.PetPos.Main, string.Empty, 0f, false);
            ShowTalk(WalkPetPet.PetPos.Meet0, string.Empty, 0f, false);
            ShowTalk(WalkPetPet.PetPos.Meet1, string.Empty, 0f, false);
            ShowTip(ConvertDataMgr.GetTextByID("543", string.Empty));
            // Resets the talk state and drops the three dialogue records chosen for the event.
            TWalkPetProxy._petTalkState = WalkPetProxy.PetTalkState.Free;
            TWalkPetProxy._curDialogAuto = null;
            TWalkPetProxy._curDialogAsk = null;
            TWalkPetProxy._curDialogMeet = null;
        }

        //对方的宠物走到面前后: 相遇时两只宠物轮流说话; 碰面时对方打招呼, 等玩家回应
        private IEnumerator MeetTalk(WalkPetPet pet)
        {
            // Also resumes if the pet object is destroyed, since a destroyed Unity object compares
            // equal to null.
            yield return new WaitUntil(() => pet == null || pet._moveOK);
            if (_eventType == WALK_EVENT_TYPE.WALK_PLATE)
            {
                ShowTalk(WalkPetPet.PetPos.Meet0, ConvertDataMgr.GetTextByID(TWalkPetProxy._curDialogMeet.ans, string.Empty), -1f);
                TWalkPetProxy._petTalkState = WalkPetProxy.PetTalkState.WaitPlayerInterMeet;
                yield break;
            }
            List<WalkPetProxy.PetDialog> list = TWalkPetProxy._curDialogAuto.list;
            for (int i = 0; i < list.Count; i++)
            {
                // Even lines go to the met pet and odd lines to the own pet. A length of 0 or less
                // becomes 2 seconds, so lengths 0, 3 and 0 play for 2, 3 and 2 seconds.
                WalkPetPet.PetPos pos = i % 2 == 0 ? WalkPetPet.PetPos.Meet0 : WalkPetPet.PetPos.Main;
                float len = list[i].len > 0 ? list[i].len : 2f;
                ShowTalk(pos, list[i].text, len);
                DoAct(pos, list[i].actID);
                yield return new WaitForSeconds(len);
            }
        }

        private WalkPetPet GetPet(WalkPetPet.PetPos pos)
        {
            // Returns the first live pet whose create info has this position, or null.
            foreach (WalkPetPet pet in _pets.Values)
            {
                if (pet != null && pet._createInfo != null && pet._createInfo.pos == pos)
                {
                    return pet;
                }
            }
            return null;
        }

        private void DoAct(WalkPetPet.PetPos pos, int actID)
        {
            WalkPetPet pet = GetPet(pos);
            if (pet != null)
            {
                pet.DoAct(actID);
            }
        }

        private void ShowTalk(WalkPetPet.PetPos pos, string content, float len, bool isShow = true)
        {
            // Arguments are passed as position number, visibility, text and length, in that order.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIWalkPet_ShowTalk.ToString(), (int)pos, isShow, content, len));
        }

        private void ShowTip(string tip)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.UIWalkPet_ShowTip.ToString(), tip));
        }
        #endregion
    }
}
