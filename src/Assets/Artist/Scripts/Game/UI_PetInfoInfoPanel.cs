/*
 * Drives the detail panel for the currently selected pet. It shows one of four sections, chosen by
 * the pet's state and the proxy's current state type: locked purchase, follow/attributes, train or
 * action-up. Pet-info events from the facade set a dirty flag and call RefreshData, which rebuilds
 * once per flag and reads everything from the lazily fetched UI_PetInfoProxy. Buttons dispatch
 * facade events to other views, send an activate-pet request, or start a purchase built from the
 * pet's shop cost list. After wiring, the panel starts hidden, and only a refresh shows it.
 */
namespace melbeVo {
    using UnityEngine;
    using System.Collections.Generic;
    using proto;
    using UnityEngine.UI;

    public class UI_PetInfoInfoPanel : ViewBasic {
        /// <summary>
        /// Starts true so the first refresh builds the panel. Every event handler sets it and
        /// RefreshData clears it, so repeated refreshes with no new event do nothing.
        /// </summary>
        private bool _dirty = true;

        private Transform _locked;
        private Transform _diamondBtn;
        private Text _locked_title;
        private Text _locked_title1;
        private Transform _follow;
        private Transform _followBtn;
        private Transform _following;
        private Text _tl;
        private Text _lev;
        private Slider _expSlider;
        private Text _expTex;
        private Transform _train;
        private Transform _trainBtn;
        private Transform _actionUp;
        private Transform _actionUpBtn;


        //---Data---
        private UI_PetInfoProxy _uiPetInfoProxy;

        protected override void GameAwake() {
            _locked = transform.FindChild("Locked");
            _diamondBtn = _locked.FindChild("diamondBtn");
            // The button is filled through PrefabInPrefab's callback. Here it only gets its label
            // and click handler; its cost and icon are filled in FillLocked once the current pet
            // is known.
            PrefabInPrefab.GetChild(_diamondBtn, delegate(GameObject x) {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() {
                    text = ConvertDataMgr.GetTextByID("283", string.Empty),
                    clickEvent = OnClickDiamondBtn
                });
            });
            _locked_title = _locked.FindChild("title").GetComponent<Text>();
            _locked_title1 = _locked.FindChild("title1").GetComponent<Text>();

            //---Follow---
            _follow = transform.FindChild("Follow");
            _expSlider = _follow.FindChild("Slider").GetComponent<Slider>();
            _expTex = _expSlider.transform.FindChild("Val").GetComponent<Text>();
            _tl = _follow.FindChild("PL/Val").GetComponent<Text>();
            _lev = _follow.FindChild("LV/Val").GetComponent<Text>();
            _following = _follow.FindChild("Following");
            _followBtn = _follow.FindChild("FollowBtn");
            PrefabInPrefab.GetChild(_following, delegate(GameObject x) {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() {
                    text = ConvertDataMgr.GetTextByID("556", string.Empty),
                });
            });
            PrefabInPrefab.GetChild(_followBtn, delegate(GameObject x) {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() {
                    text = ConvertDataMgr.GetTextByID("284", string.Empty),
                    clickEvent = OnClickFollowBtn
                });
            });

            //---Train---
            _train = transform.FindChild("Train");
            _trainBtn = _train.FindChild("bySBtn");
            PrefabInPrefab.GetChild(_trainBtn, delegate(GameObject x) {
                // The count shows the player's cookie value over 1, e.g. 3 cookies reads "3/1".
                // FillHave rewrites only this count on each refresh of the train section, so it
                // stays current.
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() {
                    num = string.Format("{0}/1", GameProxy.m_PlayerInfo.playervo.cookie),
                    text = ConvertDataMgr.GetTextByID("285", string.Empty),
                    iconID = "12",
                    clickEvent = OnClickTrainBtn
                });
            });

            //---ActionUp---
            _actionUp = transform.FindChild("ActionUp");
            _actionUpBtn = _actionUp.FindChild("bySBtn");
            PrefabInPrefab.GetChild(_actionUpBtn, delegate(GameObject x) {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() {
                    text = ConvertDataMgr.GetTextByID("286", string.Empty),
                    clickEvent = OnClickActionUpBtn
                });
            });

            //---事件---
            facade.AddEvent(Event_Enum.PetInfo_PetInfoDataReady.ToString(), EventPetInfoDataReady);
            // Each of these six subscriptions has a matching RemoveEvent in GameOnDestroy, and the
            // two lists must stay in step when events are added or renamed.
            facade.AddEvent(Event_Enum.PetInfo_SwitchPetFinish.ToString(), EventSwitchPetFinish);
            facade.AddEvent(Event_Enum.PetInfo_ChangeStateFinish.ToString(), EventChangeStateFinish);
            facade.AddEvent(Event_Enum.PetInfo_ActivePetRsp.ToString(), EventActivePetRsp);
            facade.AddEvent(Event_Enum.PetInfo_CurPetBuyFinish.ToString(), EventCurPetBuyFinish);
            facade.AddEvent(Event_Enum.PetInfo_TitleChange.ToString(), EventTitleChange);
            TranslateStaticLabel();
            // The panel stays hidden until a RefreshData call with _dirty set, which activates it.
            gameObject.SetActive(false);
        }

        protected override void GameStart() { }
        protected override void GameUpdate() { }
        protected override void GameOnDestroy() {
            facade.RemoveEvent(Event_Enum.PetInfo_SwitchPetFinish.ToString(), EventSwitchPetFinish);
            facade.RemoveEvent(Event_Enum.PetInfo_PetInfoDataReady.ToString(), EventPetInfoDataReady);
            facade.RemoveEvent(Event_Enum.PetInfo_ChangeStateFinish.ToString(), EventChangeStateFinish);
            facade.RemoveEvent(Event_Enum.PetInfo_ActivePetRsp.ToString(), EventActivePetRsp);
            facade.RemoveEvent(Event_Enum.PetInfo_CurPetBuyFinish.ToString(), EventCurPetBuyFinish);
            facade.RemoveEvent(Event_Enum.PetInfo_TitleChange.ToString(), EventTitleChange);
        }

        #region Handler

        private void OnClickActionUpBtn(GameObject go) {
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ClickActionUp.ToString(), null)); 
        }

        /// <summary>
        /// Sends an activate request for the pet shown in the panel. The panel itself only updates
        /// later, when PetInfo_ActivePetRsp arrives.
        /// </summary>
        private void OnClickFollowBtn(GameObject go) {
            new C2S_ACTIVE_PET_REQ().execute(new C2S_ACTIVE_PET_REQ.ActivePetReqData() {
                id = TUIPetInfoProxy.CurPetInfo.ID,
            });
        }

        private void OnClickTrainBtn(GameObject go) {
            // Needs at least one cookie, matching the "n/1" count on the button; with fewer, a
            // message box is shown instead of dispatching PetInfo_ClickTrain.
            if(GameProxy.m_PlayerInfo.playervo.cookie >= 1) {
                facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ClickTrain.ToString(), null));
            } else {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("287", string.Empty));
            }
        }

        private void OnClickDiamondBtn(GameObject go) {
            string shopID = "0";
            int idx = 0;
            // Uses the same cost entry that FillLocked shows on the button, so the displayed price
            // and the bought entry agree.
            Res res = GetBuyRes(out shopID, out idx);
            // The pet's shopId is split on commas and only the first part is used as the shop id,
            // e.g. "5,9" gives 5. idx tells the buyer which cost entry, 0 or 1, was chosen.
            BuyData buydata = new BuyData(UIHelper.StringToTArray<int>(shopID, ',')[0], (int) res.id, res.amount, idx);
            CommonDataMgr.Buy(buydata);
        }

        /// <summary>
        /// Title, buy, activate and state-change events only rebuild while the panel is visible.
        /// When it is hidden, _dirty stays set, and OnEnable rebuilds the next time it is shown.
        /// </summary>
        private bool EventTitleChange(object[] args) {
            _dirty = true;
            if(gameObject.activeInHierarchy) {
                RefreshData();
            }
            return true;
        }

        private bool EventCurPetBuyFinish(object[] args) {
            _dirty = true;
            if(gameObject.activeInHierarchy) {
                RefreshData();
            }

            return true;
        }

        private bool EventActivePetRsp(object[] args) {
            _dirty = true;
            if(gameObject.activeInHierarchy) {
                RefreshData();
            }

            return true;
        }

        private bool EventChangeStateFinish(object[] args) {
            _dirty = true;
            if(gameObject.activeInHierarchy) {
                RefreshData();
            }

            return true;
        }


        /// <summary>
        /// Unlike the four handlers above, data-ready and pet-switch refresh even while hidden, and
        /// RefreshData then activates the panel.
        /// </summary>
        private bool EventPetInfoDataReady(object[] args) {
            _dirty = true;
            RefreshData();

            return true;
        }

        private bool EventSwitchPetFinish(object[] args) {
            _dirty = true;
            RefreshData();

            return true;
        }

        private void RefreshData() {
            if(!_dirty) {
                return;
            }
            // Cleared before SetActive(true) because activating the object runs OnEnable, which
            // calls RefreshData again. With the flag already false, that nested call returns at
            // once instead of filling twice.
            _dirty = false;

            this.gameObject.SetActive(true);

            // Locked shows the purchase section, and Ready and Have share the owned layout. Any
            // other state calls neither fill method, so the sections stay as they were.
            switch(TUIPetInfoProxy.CurPetInfo.State) {
                case UI_PetInfoProxy.PetState.Locked:
                    FillLocked();
                    break;
                case UI_PetInfoProxy.PetState.Ready:
                case UI_PetInfoProxy.PetState.Have:
                    FillHave();
                    break;
            }
        }

        /// <summary>
        /// Catches updates that arrived while the panel was hidden. With nothing pending, _dirty is
        /// false and this returns immediately.
        /// </summary>
        void OnEnable() {
            RefreshData();
        }

        private void HideAll() {
            _follow.gameObject.SetActive(false);
            _locked.gameObject.SetActive(false);
            _actionUp.gameObject.SetActive(false);
            _train.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows exactly one section, chosen by the proxy's current state type. For a state type
        /// other than these three, all sections stay hidden after HideAll.
        /// </summary>
        private void FillHave() {
            HideAll();

            switch(TUIPetInfoProxy.CurStateType) {
                case UI_PetInfoProxy.StateType.DanceAction:
                    _actionUp.gameObject.SetActive(true);
                    break;
                case UI_PetInfoProxy.StateType.Train:
                    _train.gameObject.SetActive(true);
                    PrefabInPrefab.GetChild(_trainBtn, delegate(GameObject x) {
                        UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() {
                            num = string.Format("{0}/1", GameProxy.m_PlayerInfo.playervo.cookie),
                        });
                    });
                    break;
                case UI_PetInfoProxy.StateType.Attr:
                    _follow.gameObject.SetActive(true);
                    _lev.text = string.Format("Lv.{0}", TUIPetInfoProxy.CurPetInfo.PetData.lev);
                    PetLevelVO levVO = DataBase.GetData<PetLevelVO>(TUIPetInfoProxy.CurPetInfo.PetData.lev.ToString());
                    // Progress is exp over the level's required exp from PetLevelVO, e.g. exp 30
                    // with levelExp 120 gives a slider value of 0.25 and the label "30/120". The
                    // 1f factor forces float division.
                    _expSlider.value = TUIPetInfoProxy.CurPetInfo.PetData.exp * 1f / levVO.levelExp;
                    _expTex.text = string.Format("{0}/{1}", TUIPetInfoProxy.CurPetInfo.PetData.exp, levVO.levelExp);
                    _tl.text = TUIPetInfoProxy.CurPetInfo.PetData.sp.ToString();
                    // If the shown pet is the player's current pet, the following indicator
                    // replaces the follow button.
                    if(TUIPetInfoProxy.CurPetInfo.ID == GameProxy.m_PlayerInfo.GetCurPet().id) {
                        _following.gameObject.SetActive(true);
                        _followBtn.gameObject.SetActive(false);
                    } else {
                        _following.gameObject.SetActive(false);
                        _followBtn.gameObject.SetActive(true);
                    }
                    break;
            }
        }

        private void FillLocked() {
            HideAll();
            _locked.gameObject.SetActive(true);
            // The title texts depend on whether this pet has been bought before, and the second
            // title then receives BuyCnt as its argument.
            if(TUIPetInfoProxy.BuyCnt > 0) {
                _locked_title.text = ConvertDataMgr.GetTextByID("288", string.Empty);
                _locked_title1.text = ConvertDataMgr.GetTextByID("289", TUIPetInfoProxy.BuyCnt.ToString());
            } else {
                _locked_title.text = ConvertDataMgr.GetTextByID("290", string.Empty);
                _locked_title1.text = ConvertDataMgr.GetTextByID("291", string.Empty);
            }

            PrefabInPrefab.GetChild(_diamondBtn, delegate(GameObject x) {
                string shopID = string.Empty; 
                int idx = 0;
                // Cost amount and icon come from GetBuyRes, so they match what OnClickDiamondBtn
                // buys.
                Res res =  GetBuyRes(out shopID, out idx);
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() {
                    num = res.amount.ToString(),
                    iconID = res.id.ToString(),
                });
            });
        }

        /// <summary>
        /// Looks up the pet's shop entry and parses its saleCost into a resource list, which must
        /// contain at least one entry. A first purchase uses the first cost. Once BuyCnt is above
        /// zero and a second cost exists, that cost is used and idx becomes 1, e.g. BuyCnt 2 with
        /// two costs returns costList[1]. With a single cost, the first entry is used whatever
        /// BuyCnt is.
        /// </summary>
        private Res GetBuyRes(out string shopID, out int idx) {
            PetVO vo = DataBase.GetData<PetVO>(TUIPetInfoProxy.CurPetInfo.ID.ToString());
            shopID = vo.shopId;
            ShopVO shopvo = DataBase.GetData<ShopVO>(vo.shopId);
            List<Res> costList = UIHelper.String2ResList(shopvo.saleCost);
            Res res = costList[0];
            idx = 0;
            if(TUIPetInfoProxy.BuyCnt > 0 && costList.Count > 1) {
                idx = 1;
                res = costList[1];
            }

            return res;
        }
            
        #endregion

        #region Data

        /// <summary>
        /// Fetched from the facade on first use and cached, so the proxy must be registered before
        /// any refresh or click reaches this getter.
        /// </summary>
        private UI_PetInfoProxy TUIPetInfoProxy {
            get {
                if (_uiPetInfoProxy == null) {
                    _uiPetInfoProxy = (UI_PetInfoProxy)facade.GetProxy(UI_PetInfoCommand.NAME);
                }
                return _uiPetInfoProxy;
            }
        }
        #endregion

        #region TranslateLable

        /// <summary>
        /// Sets the fixed labels under these child paths once, from GameAwake. None of them change
        /// with the selected pet.
        /// </summary>
        private void TranslateStaticLabel() {
            UIHelper.TranslateStaticLable(transform, "360", string.Empty, "Follow/PF/Name");
            UIHelper.TranslateStaticLable(transform, "555", string.Empty, "Follow/PL/Name");
            UIHelper.TranslateStaticLable(transform, "557", string.Empty, "ActionUp/title");
            UIHelper.TranslateStaticLable(transform, "558", string.Empty, "ActionUp/title1");
            UIHelper.TranslateStaticLable(transform, "559", string.Empty, "Train/title");
            UIHelper.TranslateStaticLable(transform, "560", string.Empty, "Train/title1");
        }
        #endregion
    }
}
