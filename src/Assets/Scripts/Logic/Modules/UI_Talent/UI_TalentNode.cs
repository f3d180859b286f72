/*
 * This widget shows one talent slot on the talent screen. It needs both GameAwake (child lookups,
 * click handler, event subscriptions) and InitData (a TalentNodeData giving slot index and unlock
 * level) before it can draw. Each of these sets a flag and calls TryWork, so they may run in
 * either order. Drawing shows one of two branches. The "OK" branch shows the icon, name,
 * percentage and stars of the talent in that slot. The "NotOK" branch shows a text that depends on
 * the pet's level. A click asks the talent proxy to select this slot. The proxy then broadcasts
 * Talent_SelectOneTalentNode, and every node re-checks its own highlight.
 */
using proto;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_TalentNode : ViewBasic
    {
        /// <summary>
        /// The highlight child is active only while this node's idx equals the talent proxy's
        /// CurIdx.
        /// </summary>
        Transform _selected;

        Transform _ok;
        Transform _okIcon;
        Transform _okStar;
        Text _okText;

        Transform _notOK;
        Text _notOkText;

        TalentNodeData _data;

        bool _awaked = false;
        bool _inited = false;

        UI_TalentProxy _talentProxy;
        /// <summary>
        /// The proxy lookup is cached on first access; it stays null if no proxy is registered
        /// under UI_TalentCommand.NAME at that time.
        /// </summary>
        UI_TalentProxy TTalentProxy
        {
            get
            {
                if (null == _talentProxy)
                {
                    _talentProxy = facade.GetProxy(UI_TalentCommand.NAME) as UI_TalentProxy;
                }
                return _talentProxy;
            }
        }
        UI_PetInfoProxy _uiPetInfoProxy;
        UI_PetInfoProxy TUIPetInfoProxy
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

        protected override void GameAwake()
        {
            _selected = transform.FindChild("select");
            _selected.gameObject.SetActive(false);

            _ok = transform.FindChild("OK");
            _okIcon = _ok.transform.FindChild("icon");
            _okStar = _ok.transform.FindChild("Star");
            _okText = _ok.transform.FindChild("Text").GetComponent<Text>();

            _notOK = transform.FindChild("NotOK");
            _notOkText = _notOK.transform.FindChild("Text").GetComponent<Text>();

            // Clicking the already selected slot is ignored. If the current pet's level is below
            // the slot's lev, the click shows message "992" with the required level and selects
            // nothing.
            UGUIEventListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.Null).onClick += go =>
            {
                if (TTalentProxy.CurIdx == _data.idx)
                {
                    return;
                }

                //未达到开启等级
                if (TUIPetInfoProxy.CurPetInfo.PetData.lev < _data.lev)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("992", _data.lev.ToString()));
                    return;
                }

                // The proxy sets CurIdx and dispatches the selection event, which reaches this
                // node and all its siblings through EventSelectOne.
                TTalentProxy.SeletcOneTalentNode(_data.idx);
            };

            facade.AddEvent(Event_Enum.Talent_SelectOneTalentNode.ToString(), EventSelectOne);
            facade.AddEvent(Event_Enum.Talent_RefreshTalentNode.ToString(), EventRefreshTalentNode);

            // Both flags must be true before TryWork draws, because drawing uses the child
            // references found here and the _data set in InitData.
            _awaked = true;
            TryWork();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);

            _data = data as TalentNodeData;

            _inited = true;
            TryWork();
        }

        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Talent_SelectOneTalentNode.ToString(), EventSelectOne);
            facade.RemoveEvent(Event_Enum.Talent_RefreshTalentNode.ToString(), EventRefreshTalentNode);
        }

        private void TryWork()
        {
            // Returns silently until both GameAwake and InitData have run; whichever runs second
            // triggers the first draw.
            if (!_awaked || !_inited) return;

            FillData();
            RefreshSelect();
        }

        /// <summary>
        /// 刷新天赋槽数据(升级)
        /// </summary>
        private bool EventRefreshTalentNode(object[] args)
        {
            FillData();
            return true;
        }

        private bool EventSelectOne(object[] args)
        {
            RefreshSelect();
            return true;
        }

        /// <summary>
        /// 刷新选择
        /// </summary>
        private void RefreshSelect()
        {
            _selected.gameObject.SetActive(TTalentProxy.CurIdx == _data.idx);
        }

        /// <summary>
        /// 刷新规则
        /// </summary>
        private void FillData()
        {
            // A slot counts as empty when the proxy has no entry for this idx, the entry has no
            // talent, or the talent id is 0.
            Pet.TalentSlot talentSlotData = TTalentProxy.GetTalentSlotByIdx(_data.idx);

            //----没开启的槽
            if (talentSlotData == null || talentSlotData.talent == null || talentSlotData.talent.id == 0)
            {
                _ok.gameObject.SetActive(false);
                _notOK.gameObject.SetActive(true);

                 // Text "993" is shown while the pet is below the slot's unlock level, and "994"
                 // once the level is reached but nothing is placed.
                 if (TUIPetInfoProxy.CurPetInfo.PetData.lev < _data.lev)
                {
                    _notOkText.text = ConvertDataMgr.GetTextByID("993", string.Empty);
                }
                else
                {
                    _notOkText.text = ConvertDataMgr.GetTextByID("994", string.Empty);
                }
            }
            else
            {
                _ok.gameObject.SetActive(true);
                _notOK.gameObject.SetActive(false);

                // Display data comes from the ResVO keyed by the talent's base_id; the icon and
                // text are skipped if that record, its bundle or prefab1 is missing.
                ResVO resVO =DataBase.GetData<ResVO>(talentSlotData.talent.base_id.ToString());
                if (null!=resVO && !string.IsNullOrEmpty(resVO.bundle) && !string.IsNullOrEmpty(resVO.prefab1))
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(resVO.bundle, resVO.prefab1, obj =>
                    {
                        // The icon loads asynchronously and is cloned under _okIcon when it
                        // arrives.
                        UIHelper.CloneGo(_okIcon, obj, 1, true, false, true);
                    });

                    // The label is the localized name, a newline, then "x" and the value with a
                    // percent sign; for example, val 15 shows the name followed by "x15%".
                    _okText.text = string.Format("{0}\nx{1}%", ConvertDataMgr.GetTextByID(resVO.name.ToString(), string.Empty), talentSlotData.talent.val);
                }
                // Stars are set even when the ResVO lookup failed, and they are derived from
                // base_id and val.
                UIHelper.SetItemStars(_okStar, CommonDataMgr.CalTalentStar(talentSlotData.talent.base_id, talentSlotData.talent.val));
            }
        }

        /// <summary>
        /// Data for one slot; lev is the pet level needed before that slot can be used.
        /// </summary>
        public class TalentNodeData : IData
        {
            public int idx;
            public int lev;
         
            /// <summary>
            /// Indexes 0, 1 and 2 map to the proxy's unlock levels 12, 30 and 40; any other index
            /// leaves lev at 0, so that slot is never level-locked.
            /// </summary>
            public TalentNodeData(int tidx)
            {
                idx = tidx;
                if (idx == 0)
                {
                    lev = UI_TalentProxy.TalentOpenLev0;
                }
                else if (idx == 1)
                {
                    lev = UI_TalentProxy.TalentOpenLev1;
                }
                else if (idx == 2)
                {
                    lev = UI_TalentProxy.TalentOpenLev2;
                }
            }
        }
    }
}
