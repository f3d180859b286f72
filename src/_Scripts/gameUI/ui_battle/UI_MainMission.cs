/*
 * Panel for the current main mission. It shows the pet, description, up to two rewards, and a goal
 * line with progress, plus a go or claim button depending on state. GameAwake caches child nodes,
 * wires the buttons and subscribes to three facade events, which GameOnDestroy removes.
 * RefreshData reads the current mission and index from UI_MainMissionTip and rebuilds the view
 * only when the index changes. FillTarget parses the mission's goal string to decide the text and
 * what the go button does.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    public class UI_MainMission : ViewBasic
    {
        Transform m_Main;

        Transform _petHead;
        Text _petName;
        Text _missionText;

        Transform _out0icon;
        Text _out0text;

        Transform _out1icon;
        Text _out1text;

        Transform _collectItem;
        Transform _collectItemIcon;
        Text _collectItemPro;
        Text _collectContent;
        Transform _collectDone;

        Transform _goBtn,_awardBtn;

        Transform _AwardNode;

        bool _awaked;
        /// <summary>
        /// Starts at -1, so the first refresh after awake goes ahead unless the tip's index is also
        /// -1.
        /// </summary>
        int _refreshDataIdx = -1;

        /// <summary>
        /// curLinkPar, curLinkId and curNoLinkTip are set by FillTarget and read by the go button.
        /// A link id of 0 shows curNoLinkTip instead of navigating.
        /// </summary>
        string curLinkPar = string.Empty;
        int curLinkId;
        string curNoLinkTip = string.Empty;

        Mission curMission;

        protected override void GameAwake()
        {
            m_Main = transform.FindChild("MainMission");
            _AwardNode = transform.FindChild("AwardNode");
            _petHead = m_Main.FindChild("Content/PetHead");
            _petName = m_Main.FindChild("Content/PetName/PetName").GetComponent<Text>();
            _missionText = m_Main.FindChild("Content/Content").GetComponent<Text>();

            _out0icon = m_Main.FindChild("Content/Out0/icon");
            _out0text = m_Main.FindChild("Content/Out0/num").GetComponent<Text>();

            _out1icon = m_Main.FindChild("Content/Out1/icon");
            _out1text = m_Main.FindChild("Content/Out1/num").GetComponent<Text>();

            _collectContent = m_Main.FindChild("Target/Content").GetComponent<Text>();
            _collectItem = m_Main.FindChild("Target/CollectItem");
            _collectItemIcon = _collectItem.FindChild("Icon");
            _collectItemPro = _collectItem.FindChild("Progress").GetComponent<Text>();

            _collectContent.gameObject.SetActive(false);
            _collectItem.gameObject.SetActive(false);
        

            _collectDone = m_Main.FindChild("Target/Done");

            _goBtn = m_Main.FindChild("Ctr/GoBtn");
            _awardBtn = m_Main.FindChild("Ctr/AwardBtn");

            PrefabInPrefab.GetChild(_goBtn, x => {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() {
                    text="立即前往",
                    clickEvent= (go)=> {
                        // Ignores clicks while UI_LevUpMediator reports a pending level-up.
                        if (UI_LevUpMediator.IsLevUpDirty()) return;
                        if(curLinkId==0)
                            MessageBox.SendSimpleMsg(curNoLinkTip);
                        else
                        {
                            CommonDataMgr.EnterModelByType(new EnterModelData() { linkID = curLinkId, value = curLinkPar });
                            // Link id 6 keeps this UI open; every other linked target closes it
                            // through OrderMission_CloseUI.
                            if(curLinkId !=6)
                                facade.DispatchEvent(new GameEvent(Event_Enum.OrderMission_CloseUI.ToString(), null));
                        }
                    }
                });
            });

            PrefabInPrefab.GetChild(_awardBtn, x => {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    text = "领取奖励",
                    clickEvent = (go) => {
                        // Clicks before any mission has loaded do nothing.
                        if (curMission == null) return;
                        new C2S_MISSION_FETCH_REWARDS_REQ().execute(
                            new C2S_MISSION_FETCH_REWARDS_REQ.TaskReqData()
                            {
                                id = curMission.id,
                                taskType = Enum_taskType.MainMission
                            });
                    }
                });
            });

            facade.AddEvent(Event_Enum.MainMission_ShowOrHide.ToString(), EventShowOrHide);
            facade.AddEvent(Event_Enum.MainMission_AwardRsp.ToString(), EventAwardRsp);
            facade.AddEvent(Event_Enum.MainMission_DataReady.ToString(), EventDataReady);

            TranslateStaticLabel();
            // Set before RefreshData, because RefreshData returns early until awake has finished.
            _awaked = true;
            RefreshData();
        }
        protected override void GameStart() { }
        protected override void GameUpdate() { }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.MainMission_ShowOrHide.ToString(), EventShowOrHide);
            facade.RemoveEvent(Event_Enum.MainMission_AwardRsp.ToString(), EventAwardRsp);
            facade.RemoveEvent(Event_Enum.MainMission_DataReady.ToString(), EventDataReady);
        }

        bool EventDataReady(object[] args)
        {
            RefreshData();
            return true;
        }

        bool EventAwardRsp(object[] args)
        {
            // The handler expects exactly one argument, a List<Res>; anything else is ignored.
            if (args == null || args.Length != 1) return true;
            CommonDataMgr.GetNormalReward(new GetRewardData()
            {
                drop_list = ConvertDataMgr.Res2DropData((List<Res>)args[0]),
                pos = UIHelper.CalUIPosRelateToCanvas(_AwardNode, true),
                isAutoQuit = true,
                quitTime = 1,
                isFlyToUp = true
            });

            return true;
        }

        bool EventShowOrHide(object[] args)
        {
            if (args == null || args.Length != 1) return true;
            // args[0] must be a bool; showing the panel also sends a main-mission query to the
            // server.
            bool isShow = (bool)args[0];
            if (isShow)
            {
                m_Main.gameObject.SetActive(true);
                new C2S_MISSION_QUERY_REQ().execute(new C2S_MISSION_QUERY_REQ.TaskQueryData()
                {
                    taskType = Enum_taskType.MainMission,
                    majorSeries = 999,
                });
            }
            else m_Main.gameObject.SetActive(false);

            return true;
        }

        void RefreshData()
        {
            if (!_awaked) return;
            // Skips the rebuild when the tip's mission index has not changed since the last
            // refresh. The index is stored before the null check, so a null mission is not retried
            // until the index changes.
            if (_refreshDataIdx == UI_MainMissionTip._curMainMissionIdx) return;
            _refreshDataIdx = UI_MainMissionTip._curMainMissionIdx;

            curMission = UI_MainMissionTip._curMainMission;
            if(curMission == null) return;

            // Not fulfilled shows the go button, fulfilled shows the claim button and the done
            // mark, and rewarded hides all three. Other states leave them as they were.
            switch (curMission.state)
            {
                case MISSION_STATE.state_not_fulfill:
                    _goBtn.gameObject.SetActive(true);
                    _awardBtn.gameObject.SetActive(false);
                    _collectDone.gameObject.SetActive(false);
                    break;
                case MISSION_STATE.state_fulfilled:
                    _goBtn.gameObject.SetActive(false);
                    _awardBtn.gameObject.SetActive(true);
                    _collectDone.gameObject.SetActive(true);
                    break;
                case MISSION_STATE.state_rewarded:
                    _goBtn.gameObject.SetActive(false);
                    _awardBtn.gameObject.SetActive(false);
                    _collectDone.gameObject.SetActive(false);
                    break;
            }
            MissionVO missionVO = DataBase.GetData<MissionVO>(curMission.id.ToString());
            FillMissionVO(missionVO);
            MainlineTaskVO vo = DataBase.GetData<MainlineTaskVO>(curMission.id.ToString());
            FillMainlineTaskVO(vo, missionVO, curMission);
        }

        void FillMainlineTaskVO(MainlineTaskVO vo ,MissionVO mvo, Mission m)
        {
            if (vo == null || mvo == null) return;

            // The pet prefab loads asynchronously and is cloned under _petHead when it arrives.
            UGUItools.LoadAssetByAssetBundle(vo.bundle, vo.prefab, (GameObject obj) =>
            {
                if (_collectItemIcon != null)
                    UIHelper.CloneGo(_petHead, obj);
            });
            _petName.text = ConvertDataMgr.GetTextByID(vo.petName.ToString());
            _missionText.text = ConvertDataMgr.GetTextByID(vo.name2.ToString());
            FillTarget(vo, mvo, m);
        }

        void FillTarget(MainlineTaskVO vo, MissionVO mvo ,Mission m)
        {
            // Strips the braces and splits on '^'. For example, "{42^1001^5}" gives ["42", "1001",
            // "5"]. The first part is the goal type, and fewer than two parts leaves the goal
            // untouched.
            string[] datas = UIHelper.StringToTArray<string>(mvo.taskGoal.TrimStart('{').TrimEnd('}'),'^');
            if (datas == null || datas.Length <= 1) return;

            // The link state is reset before each parse, so nothing carries over from the previous
            // mission.
            curLinkId = 0;
            curLinkPar = string.Empty;
            curNoLinkTip = string.Empty;
            if (datas[0] == "42")
            {//获取道具，特殊处理 
                curLinkId = 0;
                curNoLinkTip = ConvertDataMgr.GetTextByID("2070");
                _collectContent.gameObject.SetActive(false);
                _collectItem.gameObject.SetActive(true);

                // An item goal needs type, item id and target count. With any other length, only
                // the item row is shown, with no icon or progress.
                if (datas.Length != 3) return;
                ResVO resvo = DataBase.GetData<ResVO>(datas[1]);
                if (resvo != null)
                {
                    UGUItools.LoadAssetByAssetBundle(resvo.bundle, resvo.prefab1, (GameObject obj) =>
                    {
                        if (_collectItemIcon != null)
                            UIHelper.CloneGo(_collectItemIcon, obj);
                    });
                }
                _collectItemPro.text = AddPro(m.progress.ToString(), datas[2], m.state);
                // The old click handler is cleared first, so repeated refreshes do not stack tips
                // for earlier items.
                UGUIEventListener.Get(_collectItem.gameObject).onClick = null;
                UGUIEventListener.Get(_collectItem.gameObject).onClick += (go) =>
                {
                    UI_ItemTipMediator.ShowTip(new UI_ItemTip.ItemTipInitData()
                    {
                        item_id = datas[1],
                    });
                };
            }
            else
            {
                _collectContent.gameObject.SetActive(true);
                _collectItem.gameObject.SetActive(false);

                string proStr = string.Empty;
                string contentStr = string.Empty;

                if (datas[0] == "12")
                {
                    curLinkId = 0;
                    curNoLinkTip = ConvertDataMgr.GetTextByID("2069");
                }
                else
                {
                    curLinkId = mvo.linkId;
                    curNoLinkTip = string.Empty;
                }

                if (datas.Length == 2)
                {//只有完成进度
                    proStr = datas[1];
                    // Types 3 and 4 show text looked up by the id in the goal, and pass that id as
                    // the link parameter.
                    if (datas[0] == "3" || datas[0] == "4")//直接显示数据表字符
                    {
                        curLinkPar = datas[1];
                        contentStr = ConvertDataMgr.GetTextByID(datas[1]);
                    }
                    else if (datas[0] == "54")//直接显示连招动作
                    {
                        ComboVO comboVO = DataBase.GetData<ComboVO>(datas[1]);
                        contentStr = CommonDataMgr.GetTrainer(Convert.ToInt32(comboVO.id));
                        // Combo goals show the trainer text colored by state, without a progress
                        // count.
                        contentStr = AddPro(contentStr, m.state);
                    }
                    else
                    {
                        // Other two-part goals show progress against the target, for example "3"
                        // of "5" gives "<color=red>3</color>/5" while not fulfilled.
                        proStr = AddPro(m.progress.ToString(), proStr, m.state);
                        contentStr = UIHelper.BuildReplaceContent(proStr);
                    }

                }
                else if (datas.Length == 3)
                {//有子类型
                    proStr = datas[2];
                    proStr = AddPro(m.progress.ToString(), proStr, m.state);
                    contentStr = UIHelper.BuildReplaceContent(proStr, datas[1]);
                }

                // The built text is inserted into the mission's name1 template.
                _collectContent.text = ConvertDataMgr.GetTextByID(vo.name1.ToString(), contentStr);
            }
        }

        string AddPro(string pro, string para, MISSION_STATE state)
        {
            // Prefixes the colored progress to the target: green when fulfilled and red when not.
            // Rewarded and other states return the target unchanged, with no progress shown.
            switch (state)
            {
                case MISSION_STATE.state_fulfilled:
                    para = "<color=green>" + pro + "</color>/" + para;
                    break;
                case MISSION_STATE.state_not_fulfill:
                    para = "<color=red>" + pro + "</color>/" + para;
                    break;
            }
            return para;
        }

        string AddPro(string pro, MISSION_STATE state)
        {
            // Colors the whole text by state, in the same way as the two-argument overload.
            switch (state)
            {
                case MISSION_STATE.state_fulfilled:
                    pro = "<color=green>" + pro + "</color>";
                    break;
                case MISSION_STATE.state_not_fulfill:
                    pro = "<color=red>" + pro + "</color>";
                    break;
            }
            return pro;
        }

        void FillMissionVO(MissionVO vo)
        {
            if (vo == null) return;

            // Only the first two rewards get a slot; an empty or null list leaves the previous
            // texts and icons in place.
            List<Res> ress = UIHelper.String2ResList(vo.taskReward);
            if (ress != null)
            {
                if (ress.Count > 0)
                {
                    _out0text.text = ress[0].amount.ToString();
                    ResVO resVO = DataBase.GetData<ResVO>(ress[0].id.ToString());
                    if (resVO != null)
                    {
                        UGUItools.LoadAssetByAssetBundle(resVO.bundle, resVO.prefab1, (GameObject obj) =>
                        {                           
                            UIHelper.CloneGo(_out0icon, obj);
                        });
                    }
                }

                if (ress.Count > 1)
                {
                    _out1text.text = ress[1].amount.ToString();
                    ResVO resVO = DataBase.GetData<ResVO>(ress[1].id.ToString());
                    if (resVO != null)
                    {
                        UGUItools.LoadAssetByAssetBundle(resVO.bundle, resVO.prefab1, (GameObject obj) =>
                        {
                            UIHelper.CloneGo(_out1icon, obj);
                        });
                    }
                }
            }
        }

        UI_HomeProxy TUIHomeProxy
        {
            get
            {
                // Looked up from the facade on first access and cached in _uiHomeProxy after that.
                if (_uiHomeProxy == null)
                {
                    _uiHomeProxy = (UI_HomeProxy)facade.GetProxy(UI_HomeCommand.NAME);
                }
                return _uiHomeProxy;
            }
        }

        UI_HomeProxy _uiHomeProxy;

        void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(transform, "2068", string.Empty, "OrderMission/Tip/Text");
        }
    }
}
