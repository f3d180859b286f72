/*
 * Treasury screen for either the player's own home or a visited friend's home. Initialization
 * sends a treasury query, and showing is held back until a refresh event first reaches
 * RefreshData. That call marks the query as back and retries the show, and the show then calls
 * RefreshData again to fill labels, buttons, helper slots and pet slots. Button handlers send
 * fetch, rob or help requests. Fetch and rob responses play a two-second effect before a reward
 * popup, and the rob path then tries to close the screen.
 */
using proto;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_Work : UI_AniView
    {
        private Transform _closeBtn;
        private Transform _petContent;
        private Transform _petHelp;
        private Transform _petPrefab;
        private Transform _petPrefabEmpty;
        private Text _petWorkTime;
        private Text _workRate;
        private Text _workMoney;
        private Transform _friendPrefab;
        private Transform _friendEmptyPrefab;
        private Transform _friendContent;
        private Transform _replaceBtn;
        private Transform _noteBtn;
        private Transform _assistBtn;
        private Transform _afterAssistBtn;
        private Transform _getBtn;
        private Transform _ingBtn;
        private Transform _awardFxNode;

        private Text _assistBtnText;
        private Text _afterAssistBtnText;

        /// <summary>
        /// Set by InitData. BeforeShow, RefreshData and the click handlers read its type and
        /// auto-pop flag, so it must be set before any show gets past JudgeShow.
        /// </summary>
        private UI_WorkProxy.UIWorkData _data;
        /// <summary>
        /// Becomes true once the home fetch is requested, so later refreshes do not bring the Get
        /// button back over the in-progress button.
        /// </summary>
        private bool _isHomeGetRsp = false;
        /// <summary>
        /// True while the two-second award effect plays.
        /// </summary>
        private bool _isNowInFx;
        /// <summary>
        /// Stays false until the first full RefreshData; until then BeforeShow applies the auto-pop
        /// treasury threshold.
        /// </summary>
        private bool _hasRefreshed = false;
        /// <summary>
        /// Set by the first RefreshData call; JudgeShow blocks every show until then.
        /// </summary>
        private bool _firstQueryBack = false;
        private UI_WorkProxy _uiWorkProxy;
        private UI_VisitFriendProxy _uiVisitFriendProxy;

        protected override void DoGameAwake()
        {
            base.DoGameAwake();

            _closeBtn = _ui.FindChild("bg/Return");
            _petContent = _ui.FindChild("Pet/ScrollView/Viewport/Content");
            _petHelp = _ui.FindChild("Pet/Help");

            _petPrefab = _ui.FindChild("Pet/PetPrefab");
            // Row templates stay hidden where they are; IE_FillHead clones them into the content
            // nodes.
            _petPrefab.gameObject.SetActive(false);

            _petPrefabEmpty = _ui.FindChild("Pet/PetPrefabEmpty");
            _petPrefabEmpty.gameObject.SetActive(false);

            _petWorkTime = _ui.FindChild("Pet/Text2").GetComponent<Text>();
            _workRate = _ui.FindChild("Pet/Text1/Text2").GetComponent<Text>();
            _workMoney = _ui.FindChild("Gold/Num").GetComponent<Text>();

            _friendPrefab = _ui.FindChild("Friend/ItemPrefab");
            _friendPrefab.gameObject.SetActive(false);

            _friendEmptyPrefab = _ui.FindChild("Friend/BGItemPrefab");
            _friendEmptyPrefab.gameObject.SetActive(false);
            
            _friendContent = _ui.FindChild("Friend/Content");

            _replaceBtn = _ui.FindChild("ReplaceBtn");
            _noteBtn = _ui.FindChild("NoteBtn");
            _assistBtn = _ui.FindChild("AssistBtn");
            _afterAssistBtn = _ui.FindChild("AfterAssistBtn");
            _getBtn = _ui.FindChild("GetBtn");
            _ingBtn = _ui.FindChild("IngBtn");
            _awardFxNode = _ui.FindChild("AwardFxNode");

            _assistBtnText = _ui.FindChild("AssistBtn/Text").GetComponent<Text>();
            _afterAssistBtnText = _ui.FindChild("AfterAssistBtn/Text").GetComponent<Text>();

            TranslateStaticLabel();

            FillBtn();

            // These handlers are removed in GameOnDestroy under the same event names.
            facade.AddEvent(Event_Enum.UIWork_WorkRefreshOK.ToString(), EventWorkRefreshOK);
            facade.AddEvent(Event_Enum.UIWork_FetchRsp.ToString(), EventFetchRsp);
            facade.AddEvent(Event_Enum.UIWork_RobRsp.ToString(), EventRobRsp);

            _hasRefreshed = false;
            _isNowInFx = false;
            _isHomeGetRsp = false;

            // This attempt cannot pass JudgeShow yet, because no refresh has reached RefreshData.
            TryShow(true, true, false, 0);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.UIWork_WorkRefreshOK.ToString(), EventWorkRefreshOK);
            facade.RemoveEvent(Event_Enum.UIWork_FetchRsp.ToString(), EventFetchRsp);
            facade.RemoveEvent(Event_Enum.UIWork_RobRsp.ToString(), EventRobRsp);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);

            _data = data as UI_WorkProxy.UIWorkData;

            // Queries the visited friend's treasury for the Friend type, and the player's own
            // treasury otherwise.
            new C2S_SNS_TREASURY_QUERY_REQ().execute(new C2S_SNS_TREASURY_QUERY_REQ.SnsTreasuryQueryReqData()
            {
                player_id = _data.type == UI_WorkProxy.UIWorkType.Friend ? VisitFriendProxy._friend.id : GameProxy.m_PlayerInfo.playervo.id
            });

            TryShow(true, true, false, 0);
        }

        void OnClickExit(GameObject go)
		{
		    // The click is ignored while the home node reports that closing is not allowed.
		    if (!UI_HomeNode.CanCloseClick())
		        return;

		    TryHide(true, false);
        }

        void DoTryHide()
        {
            // Closing is refused until the effect coroutine clears the flag.
            if (_isNowInFx)
                return;
            
            TryHide(true, false);
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);

            // Only a normal hide (flag 0) brings back the main UI and side nodes and checks the
            // guide step; the flag-1 hide from BeforeShow skips all of that.
            if (flag == 0)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_ShowOrHideMainUI.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.Side, true));
                UI_GameGuider.CheckUIGameGuider("10031");
            }
                
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);

            // Every hide ends by removing this screen's command from the facade.
            facade.RemoveCmd(UI_WorkCommand.NAME);
        }

        protected override bool JudgeShow(int flag)
        {
            if (!_firstQueryBack)
                return false;

            return base.JudgeShow(flag);
        }

        protected override bool BeforeShow(int flag)
        {
            // An auto-popped screen hides itself before its first full refresh when the treasury
            // is missing or under 2000. For example, an amount of 1999 hides with flag 1, while
            // 2000 shows.
            if(_data.isAutoPop && !_hasRefreshed)
            {
                if (TUIWorkProxy._treasury == null || TUIWorkProxy._treasury.amount < 2000)
                {
                    TryHide(false, true, 1);
                    return false;
                }
            }
            // The main UI and side nodes are hidden while this screen is up; a flag-0 hide shows
            // them again.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_ShowOrHideMainUI.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.Side, false));
            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);

            // This call fills the content. The earlier call that came before any show only set
            // _firstQueryBack.
            RefreshData();
        }
        
        bool EventRobRsp(params object[] args)
        {
            // Expects exactly one argument, the amount as a boxed int; any other shape is ignored.
            if (args == null || args.Length != 1)
                return true;

            int val = (int)args[0];
            
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.toujinbi);
            EffectHelper.PlayFx(new EffectHelper.EffectData()
            {
                Bundle = Enum_Bundle.ui_bundle.ToString(),
                Prefab = "E_UI_Work",
                Time = 2f,
                Parent = _awardFxNode
            });

            _isNowInFx = true;
            // The coroutine is started by name, so the single amount is passed as an object; the
            // reward popup waits out the two-second effect.
            StartCoroutine("DelayHide", (object) val);

            return true;
            
        }

        private IEnumerator DelayHide(int amount)
        {
            yield return new WaitForSeconds(2f);
           
            // Shows the amount as a reward of id 1 that closes itself after one second.
            CommonDataMgr.GetNormalReward(new GetRewardData
            {
                drop_list = new System.Collections.Generic.List<Res>() { new Res { amount = amount, id = 1u } }.Res2DropData(false),
                isAutoQuit = true,
                quitTime = 1f
            });

            _isNowInFx = false;

            yield return new WaitForSeconds(0.5f);
            // Half a second after the popup, closes through the same path as the Return button, so
            // CanCloseClick still applies.
            OnClickExit(null);
        }

        bool EventFetchRsp(params object[] args)
        {
            if (args == null || args.Length != 1)
                return true;

            int val = (int)args[0];

            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.toujinbi);
            EffectHelper.PlayFx(new EffectHelper.EffectData()
            {
                Bundle = Enum_Bundle.ui_bundle.ToString(),
                Prefab = "E_UI_Work",
                Time = 2f,
                Parent = _awardFxNode
            });

            _isNowInFx = true;

            // Unlike the rob path, this one leaves the screen open after the reward.
            StartCoroutine("WaitAwardFinish", (object) val);

            return true;
        }

        IEnumerator WaitAwardFinish(int cnt)
        {
            yield return new WaitForSeconds(2f);

            // Same popup as the rob path, but with isFlyToUp set.
            CommonDataMgr.GetNormalReward(new GetRewardData
            {
                drop_list = new System.Collections.Generic.List<Res>() { new Res { amount = cnt, id = 1u } }.Res2DropData(false),
                isAutoQuit = true,
                quitTime = 1f,
                isFlyToUp = true
            });

            _isNowInFx = false;
            
            yield return new WaitForSeconds(2f);
            // Two seconds after the popup, the in-progress button is relabeled.
            _ingBtn.GetChild(x1 => UIHelper.FillCommonBtn(x1, new UIHelper.FillCommonBtnData()
            {
                text = ConvertDataMgr.GetTextByID("387")
            }));
        }

        bool EventWorkRefreshOK(params object[] args)
        {
            RefreshData();

            return true;
        }
        
        void RefreshData()
        {
            // The first call only records that the query came back and retries the show. The
            // AfterShow of that show calls here again, and that second call fills the view:
            // refresh event, flag set, TryShow, AfterShow, then RefreshData again.
            if (!_firstQueryBack)
            {
                _firstQueryBack = true;
                TryShow(true, true, false, 0);
                return;
            }

            // Without treasury data nothing is filled, and _hasRefreshed stays false.
            if (TUIWorkProxy._treasury == null)
                return;

            _hasRefreshed = true;
            RefreshBtnState();

            // Stops any fill still in progress so that two fills never interleave on the same
            // content nodes; the stop by name matches the start by name.
            StopCoroutine("IE_FillHead");
            StartCoroutine("IE_FillHead");

            switch (_data.type)
            {
                case UI_WorkProxy.UIWorkType.Friend:
                // A friend's amount stays masked until this player has robbed or helped that
                // treasury.
                _workMoney.text = TUIVisitFriendProxy.home.treasury_opered ? TUIWorkProxy._treasury.amount.ToString() : "????????";
                    break;
                case UI_WorkProxy.UIWorkType.Home:
                    _workMoney.text = TUIWorkProxy._treasury.amount.ToString();
                    break;
            }

            // Elapsed time since the treasury started, treated as seconds and capped at one day.
            // For example, 5000 gives 1 h with 1400 left, which is 23 min, shown as 01 and 23;
            // anything over a day shows 24 and 00.
            long _s = TUIWorkProxy._treasury.begin_time;
            _s = GameProxy.ServerTimestamp - _s;
            if (_s > 1 * 24 * 60 * 60)
                _s = 1 * 24 * 60 * 60;

            long _h = _s / (60 * 60);
            _s = _s - (_h * 60 * 60);
            long _m = _s / 60;

            _petWorkTime.text = ConvertDataMgr.GetTextByID("388", UIHelper.BuildReplaceContent(string.Format("{0:D2}", _h), string.Format("{0:D2}", _m)));
            
            // Renders as the base rate, then the extra rate in green after a plus sign, then a
            // slash and the label text, e.g. base 10 and extra 3 give "10+3/...".
            _workRate.text = string.Format("{0}<color=green>+{1}</color>/{2}", TUIWorkProxy._treasury.rate_base, TUIWorkProxy._treasury.rate_extra, ConvertDataMgr.GetTextByID("389"));
        }

        System.Collections.IEnumerator IE_FillHead()
        {
            // _idx counts across helpers, empty helper slots and pets, so the coroutine yields one
            // frame after every third clone.
            _friendContent.DestroyAllChildren();
            int _idx = 0;

            foreach(var f in TUIWorkProxy._treasury.helper_list)
            {
                UI_WorkFriendPetItem fItem = _friendContent.CloneT<UI_WorkFriendPetItem>(_friendPrefab.gameObject);
                fItem.InitData(new UI_WorkFriendPetItem.WorkFriendPetItemData()
                {
                    friend = f,
                    type = UI_WorkFriendPetItem.ItemType.Player
                });

                ++_idx;

                if(_idx % 3 == 0)
                    yield return new WaitForEndOfFrame();
            }
            
            // Pads the helper slots up to five, e.g. 2 helpers get 3 empty slots. With more than
            // five helpers the count is negative and no padding is added.
            int emptyCnt = 5 - TUIWorkProxy._treasury.helper_list.Count;
            for (int i = 0; i < emptyCnt; i++)
            {
                _friendContent.CloneGo(_friendEmptyPrefab.gameObject);

                ++_idx;

                if (_idx % 3 == 0)
                    yield return new WaitForEndOfFrame();
            }

            _petContent.DestroyAllChildren();

            foreach (var p in TUIWorkProxy._treasury.pet_list)
            {
                UI_WorkFriendPetItem fItem = _petContent.CloneT<UI_WorkFriendPetItem>(_petPrefab.gameObject);
                fItem.InitData(new UI_WorkFriendPetItem.WorkFriendPetItemData()
                {
                    pet = p,
                    type = UI_WorkFriendPetItem.ItemType.Pet,
                });

                ++_idx;

                if (_idx % 3 == 0)
                    yield return new WaitForEndOfFrame();
            }

            // Empty pet slots pad to five the same way but do not advance _idx, so they are
            // created without yielding.
            int emptyPetCnt = 5 - TUIWorkProxy._treasury.pet_list.Count;
            for (int i = 0; i < emptyPetCnt; i++)
            {
                _petContent.CloneGo(_petPrefabEmpty.gameObject);
            }
        }

        protected UI_WorkProxy TUIWorkProxy
        {
            get
            {
                if (_uiWorkProxy == null)
                {
                    _uiWorkProxy = (UI_WorkProxy)facade.GetProxy(UI_WorkCommand.NAME);
                }

                return _uiWorkProxy;
            }
        }

        private void RefreshBtnState()
        {
            switch (_data.type)
            {
                case UI_WorkProxy.UIWorkType.Home:
                    // Once the fetch has been requested, the Get and in-progress buttons are left
                    // as the click set them.
                    if (!_isHomeGetRsp)
                    {
                        _ingBtn.gameObject.SetActive(false);
                        _getBtn.gameObject.SetActive(true);
                    }
                    _replaceBtn.gameObject.SetActive(false);
                    _assistBtn.gameObject.SetActive(false);
                    _noteBtn.gameObject.SetActive(true);
                    _afterAssistBtn.gameObject.SetActive(false);
                    break;
                case UI_WorkProxy.UIWorkType.Friend:
                    // Before any rob or help, the friend view offers rob and assist; afterwards it
                    // shows only note and the after-assist label.
                    _ingBtn.gameObject.SetActive(false);
                    if (!TUIVisitFriendProxy.home.treasury_opered)
                    {
                        _replaceBtn.gameObject.SetActive(true);
                        _assistBtn.gameObject.SetActive(true);
                        _getBtn.gameObject.SetActive(false);
                        _noteBtn.gameObject.SetActive(false);
                        _afterAssistBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        _replaceBtn.gameObject.SetActive(false);
                        _assistBtn.gameObject.SetActive(false);
                        _getBtn.gameObject.SetActive(false);
                        _noteBtn.gameObject.SetActive(true);
                        _afterAssistBtn.gameObject.SetActive(true);
                    }

                    // The assist reward shown on both assist buttons is 20 plus the intimacy row's
                    // value1 for the friend's level. For example, a level whose value1 is 10 gives
                    // 30; level 0 or a missing row keeps 20.
                    int val = 20;
                    if(VisitFriendProxy._friend.intimacy_lev > 0)
                    {
                        var vo = DataBase.GetData<IntimacyVO>(VisitFriendProxy._friend.intimacy_lev.ToString());
                        if (vo != null)
                            val += vo.value1;
                    }

                    _assistBtnText.text = ConvertDataMgr.GetTextByID("709", val.ToString());
                    _afterAssistBtnText.text = ConvertDataMgr.GetTextByID("709", val.ToString());

                    break;
            }
        }

        private void FillBtn()
        {
            // Wiring runs once from DoGameAwake, so values computed here, such as the rob cost
            // label, are not recalculated on refresh.
            _closeBtn.GetChild(x => UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
            {
                clickEvent = OnClickExit
            }));

            _petHelp.GetChild(x => UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
            {
                clickEvent = delegate(GameObject go)
                {
                    UI_PopTipMediator.ShowTip(new UI_PopTipProxy.PopTipData()
                    {
                        title = ConvertDataMgr.GetTextByID("122"),
                        content = ConvertDataMgr.GetTextByID("123"),
                    });
                }
            }));

            _noteBtn.GetChild(x => UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
            {
                text = ConvertDataMgr.GetTextByID("390"),
                clickEvent = delegate(GameObject go)
                {
                    facade.RegisterCmd(typeof (UI_WorkNoteCommand), UI_WorkNoteCommand.NAME);
                    // The note command is registered before it is executed, with note type 0 for
                    // the home view and 1 for a friend.
                    facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_WorkNote.ToString(), (UI_WorkNoteProxy.NoteType) (_data.type == UI_WorkProxy.UIWorkType.Home ? 0 : 1)));
                }
            }));

            _getBtn.GetChild(x => UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
            {
                text = ConvertDataMgr.GetTextByID("391"),
                clickEvent = delegate(GameObject go)
                {
                    // Fetching only works on the home view.
                    if (_data.type != UI_WorkProxy.UIWorkType.Home)
                        return;

					// At least 180 seconds must pass after the treasury starts before a fetch is
					// allowed.
					if (GameProxy.ServerTimestamp - TUIWorkProxy._treasury.begin_time < 180)
					{
					    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("281"), null);
						return ;
					}

                    // Set before the request so that RefreshBtnState will not restore the Get
                    // button.
                    _isHomeGetRsp = true;
                    new C2S_SNS_TREASURY_FETCH_REQ().execute();
                    _getBtn.gameObject.SetActive(false);
                    _ingBtn.gameObject.SetActive(true);

                    GameProxy.m_PlayerInfo.SetRedDot(new RedDot() { treasury_done = false });

                    _ingBtn.GetChild(x1 => UIHelper.FillCommonBtn(x1, new UIHelper.FillCommonBtnData()
                    {
                        text = ConvertDataMgr.GetTextByID("392")
                    }));
                }
            }));

            // The rob cost in love is 5 times one more than the rob counter, e.g. a counter of 0
            // costs 5 and a counter of 2 costs 15.
            _replaceBtn.GetChild(x => UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
            {
                text = ConvertDataMgr.GetTextByID("393"), iconID = "16",
                num = TUIVisitFriendProxy == null ? string.Empty : (5*(TUIVisitFriendProxy.rob_counter + 1)).ToString(),
                clickEvent = delegate(GameObject go)
                {
                    // Only works on a friend's treasury that this player has not yet robbed or
                    // helped.
                    if (_data.type != UI_WorkProxy.UIWorkType.Friend || TUIVisitFriendProxy.home.treasury_opered)
                        return;

                    if (TUIVisitFriendProxy.m_Love < 5 * (TUIVisitFriendProxy.rob_counter + 1))
                    {
                        MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("395"), null);
                        return;
                    }

                    // Marked before sending, so a second tap on rob or on assist returns at the
                    // check above.
                    TUIVisitFriendProxy.home.treasury_opered = true;
                    new C2S_SNS_TREASURY_ROB_REQ().execute(new C2S_SNS_TREASURY_ROB_REQ.SnsTreasuryRobReqData()
                    {
                        player_id = VisitFriendProxy._friend.id
                    });
                }
            }));

            // Label only; this button has no click handler.
            _afterAssistBtn.GetChild(x => UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
            {
                text = ConvertDataMgr.GetTextByID("396")
            }));

            _assistBtn.GetChild(x => UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
            {
                text = ConvertDataMgr.GetTextByID("396"),
                clickEvent = delegate(GameObject go)
                {
                    if (_data.type != UI_WorkProxy.UIWorkType.Friend || TUIVisitFriendProxy.home.treasury_opered)
                        return;

                    // CheckAssist shows its own message when it refuses.
                    if (!CheckAssist())
                        return;

                    TUIVisitFriendProxy.home.treasury_opered = true;
                    new C2S_SNS_TREASURY_HELP_REQ().execute(new C2S_SNS_TREASURY_HELP_REQ.SnsTreasuryHelpReqData()
                    {
                        player_id = _data.type == UI_WorkProxy.UIWorkType.Friend ? VisitFriendProxy._friend.id : GameProxy.m_PlayerInfo.playervo.id
                    });
                }
            }));
        }

        /// <summary>
        /// Helping requires a confirmed friend, fewer than five helpers, and this player not
        /// already among them. Each failure shows its own message and returns false.
        /// </summary>
        private bool CheckAssist()
        {
            if (VisitFriendProxy._friend.state != FRIEND_STATE.F_CONFIRM)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("126"), null);
                return false;
            }

            if (TUIWorkProxy._treasury.helper_list != null && TUIWorkProxy._treasury.helper_list.Count >= 5)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1061"), null);
                return false;
            }
            if (TUIWorkProxy._treasury.helper_list != null)
            {
                if(TUIWorkProxy._treasury.helper_list.Find(x => x.id == GameProxy.m_PlayerInfo.playervo.id) != null)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1062"), null);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Fetched from the facade on first access and then cached.
        /// </summary>
        private UI_VisitFriendProxy TUIVisitFriendProxy
        {
            get
            {
                if (_uiVisitFriendProxy == null)
                {
                    _uiVisitFriendProxy = (UI_VisitFriendProxy)facade.GetProxy(UI_VisitFriendCommand.NAME);
                }

                return _uiVisitFriendProxy;
            }
        }

        void TranslateStaticLabel()
        {
            // Sets fixed labels by text id on child paths under UI.
            transform.TranslateStaticLable("397", string.Empty, "UI/bg/Text");
            transform.TranslateStaticLable("398", string.Empty, "UI/Pet/Text1");
            transform.TranslateStaticLable("399", string.Empty, "UI/Gold/Text");
            transform.TranslateStaticLable("707", string.Empty, "UI/NoteBtn/Text");
            transform.TranslateStaticLable("708", string.Empty, "UI/GetBtn/Text");
            transform.TranslateStaticLable("984", string.Empty, "UI/ReplaceBtn/Text");
            transform.TranslateStaticLable("1067", string.Empty, "UI/IngBtn/Text");
        }
    }
}
