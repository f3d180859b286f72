/*
 * Drives the talent screen. GameAwake wires the close and help buttons, up to three talent slot
 * nodes, the pack grid, the egg draw area and the detail popup, and subscribes to facade events.
 * The command's DoWork and GameAwake each set a flag, and TryWork runs only when both are set.
 * TryWork reads the draw cost from shop data, updates the egg button and asks the talent proxy for
 * the pack; the Talent_RefreshPack event then rebuilds the grid. Drawing opens the egg panel and
 * hides this screen but keeps its command, so Egg_HideEgg can show it again; a plain close removes
 * the command.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using proto;
using System;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 天赋培养界面
    /// </summary>
    public class UI_Talent : ViewBasic
    {
        #region member
        private Transform _ui;
        private Transform _closeBtn;
        private Transform _help;
        private Transform _talents;//三个天赋
        /// <summary>
        /// Slot i is filled only when a child named talentPrefab{i} exists, so any entry may stay
        /// null.
        /// </summary>
        private UI_TalentNode[] _talentNodes = new UI_TalentNode[3];
        private Transform _items;
        private Transform _itemsGrid;
        private Transform _itemsPrefab;
        private Transform _emptyItemPrefab;
        private Transform _emptyTip;
        private Transform _egg;
        private Transform _eggBtn;
        private Text _eggText;
        private Transform _eggTip;
        private Transform _3dEgg;
        /// <summary>
        /// These are defaults. TryWork replaces them with the first and second amounts of the shop
        /// entry's sale cost, and DoEgg compares them with the player's piece and voucher balances.
        /// </summary>
        private int need_piece=20;//需要的碎片和钻石
        private int need_voucher=100;//后台控制数量
        private Transform _detailPanel;
        /// <summary>
        /// _inited is set by DoWork and _awaked by GameAwake. TryWork needs both, so the two calls
        /// may come in either order.
        /// </summary>
        private bool _inited;
        private bool _awaked;
        #endregion

        #region anim
        private Animator _uiAnim;
        /// <summary>
        /// Lets ToExit ignore a second close while a hide is already under way.
        /// </summary>
        private bool _isShow;
        #endregion
        #region proxy
        private UI_TalentProxy _talentProxy;
        /// <summary>
        /// Fetched lazily from the facade under the command's name. UI_TalentCommand.OnCreate
        /// registers this proxy under that name.
        /// </summary>
        private UI_TalentProxy TTalentProxy
        {
            get
            {
                if (_talentProxy == null)
                {
                    _talentProxy = (UI_TalentProxy)facade.GetProxy(UI_TalentCommand.NAME);
                }
                return _talentProxy;
            }
        }
        private UI_PetInfoProxy _uiPetInfoProxy;
        private UI_PetInfoProxy TUIPetInfoProxy
        {
            get
            {
                if (_uiPetInfoProxy == null)
                {
                    _uiPetInfoProxy = (UI_PetInfoProxy)facade.GetProxy(UI_PetInfoCommand.NAME);
                }
                return _uiPetInfoProxy;
            }
        }
        #endregion
        #region lifeCircle
        protected override void GameAwake()
        {
            _uiAnim = transform.GetComponent<Animator>();
            _ui = transform.FindChild("UI");
            _closeBtn = _ui.FindChild("CloseBtn");
            PrefabInPrefab.GetChild(_closeBtn, delegate (GameObject x)
             {
                 UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { clickEvent = OnClickExit });
             });
            _help=_ui.FindChild("Help");
            PrefabInPrefab.GetChild(_help, delegate (GameObject x)
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { clickEvent = delegate (GameObject go) {
                    UI_PopTipMediator.ShowTip(new UI_PopTipProxy.PopTipData { title = ConvertDataMgr.GetTextByID("118"), content = ConvertDataMgr.GetTextByID("119") });
                } });
            });
            _talents=_ui.FindChild("talents");
            for (int i = 0; i < 3; i++)//三个天赋
            {
                Transform talentPrefab = _talents.FindChild(string.Format("talentPrefab{0}", i)) ;
                if (talentPrefab != null)
                {
                    _talentNodes[i] = talentPrefab.gameObject.AddComponent<UI_TalentNode>();
                    _talentNodes[i].InitData(new UI_TalentNode.TalentNodeData(i));
                }
            }
            _items = _ui.FindChild("items");
            // The empty-cell template is optional; RefreshPackData pads the grid only when it
            // exists.
            _emptyItemPrefab = _items.FindChild("emptyItemPrefab");
            if (_emptyItemPrefab != null)
            {
                _emptyItemPrefab.gameObject.SetActive(false);
            }
            _itemsPrefab = _items.FindChild("itemPrefab");
            // The template is hidden so that only its clones show in the grid.
            _itemsPrefab.gameObject.SetActive(false);
            _itemsGrid = _items.FindChild("ScrollView/Viewport/Content");
            _emptyTip = _items.FindChild("EmptyTip");
            _egg=_ui.FindChild("egg");
            _eggTip=_egg.FindChild("tip");
            // The red-dot tip starts from local player state, and EventRedDotChange refreshes it
            // later.
            RefreshTalentTip();
            _eggBtn = _egg.FindChild("Btn");
            _eggText=_egg.FindChild("Text").GetComponent<Text>();
            PrefabInPrefab.GetChild(_eggBtn, delegate (GameObject x)
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData {text=ConvertDataMgr.GetTextByID("221"),iconID="14", clickEvent = delegate(GameObject go) {
                    DoEgg();
                } });
            });
            _3dEgg = _ui.FindChild("eggParent/egg");
            _detailPanel=_ui.FindChild("DetailPanel");
            // The popup's GameObject is activated before UI_TalentItemDetail is added. That
            // component deactivates itself at the end of its own GameAwake and is shown again only
            // through Talent_ShowItemDetail.
            _detailPanel.gameObject.SetActive(true);
            _detailPanel.gameObject.AddComponent<UI_TalentItemDetail>();
            // GameOnDestroy removes each of these subscriptions, so any new event must be added in
            // both places.
            facade.AddEvent(Event_Enum.Talent_RefreshPack.ToString(), EventRefreshPack);
            facade.AddEvent(Event_Enum.Egg_HideEgg.ToString(),EventHideEgg);
            facade.AddEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);
            TranslateStaticLabel();
            _awaked = true;
            // If DoWork has already run, the work starts here; otherwise the later DoWork call
            // starts it.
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
            facade.RemoveEvent(Event_Enum.Talent_RefreshPack.ToString(), EventRefreshPack);
            facade.RemoveEvent(Event_Enum.Egg_HideEgg.ToString(), EventHideEgg);
            facade.RemoveEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);
        }
        #endregion

        /// <summary>
        /// The command calls this on every execute. After awake, each call reruns TryWork, which
        /// shows the screen again and queries the pack again.
        /// </summary>
        public void DoWork()
        {
            _inited = true;
            TryWork();
        }
        /// <summary>
        /// 发射扭蛋
        /// </summary>
        private void DoEgg()
        {
            // With enough pieces the draw starts at once. Otherwise the shortfall is paid in
            // vouchers when that balance is strictly above need_voucher, or else in diamonds for
            // the gap. For example, with need_voucher 100 and 30 vouchers, needDiamond is 70, and
            // a diamond balance under 70 gets only a notice. A voucher balance of exactly 100
            // gives needDiamond 0. Both paid routes ask for confirmation before BugEgg.
            if (TTalentProxy.talentPieces < need_piece)
            {
                if (GameProxy.m_PlayerInfo.playervo.voucher>need_voucher)
                {
                    MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("981",need_voucher.ToString()), delegate () {
                        BugEgg();
                    }, null);
                }
                else
                {
                    int needDiamond = need_voucher - GameProxy.m_PlayerInfo.playervo.voucher;
                    if (GameProxy.m_PlayerInfo.playervo.diamond < needDiamond)
                    {
                        MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("980"), null);
                    }
                    else
                    {
                        MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("982",UIHelper.BuildReplaceContent(needDiamond,needDiamond)), delegate () {
                            BugEgg();
                        }, null);
                    }
                }
            }
            else
            {
                BugEgg();
            }
        }

        private void BugEgg()
        {
            // Opens the egg panel, hides this screen with hide=true so its command stays
            // registered, and tells the yard to hide the pet and clothing. EventHideEgg undoes the
            // last two steps.
            CommonDataMgr.OpenEggPanel(Enum_EggType.TalentEgg);
            ToExit(true);
            facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_ShowOrHidePetAndClothForTalentEgg.ToString(), false));
        }

        private bool EventRedDotChange(object[] args)
        {
            // Only a one-element payload holding a List<Enum_RedDot> is read. Other payloads are
            // ignored, and the handler still returns true.
            if (args==null||args.Length!=1)
            {
                return true;
            }
            List<Enum_RedDot> tagList = (List<Enum_RedDot>)args[0];
            if (tagList!=null&&tagList.Contains(Enum_RedDot.TalentLotteryAvaliable))
            {
                RefreshTalentTip();
            }
            return true;
        }

        private void RefreshTalentTip()
        {
            if (_eggTip != null)
            {
                _eggTip.gameObject.SetActive(GameProxy.m_PlayerInfo.LocalRedDot.talent_lottery_avaliable);
            }
        }

        private bool EventHideEgg(object[] args)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_ShowOrHidePetAndClothForTalentEgg.ToString(), true));
            ToShow();
            return true;
        }

        private bool EventRefreshPack(object[] args)
        {
            RefreshPackData();
            return true;
        }

        private void OnClickExit(GameObject go)
        {
            ToExit();
        }

        private void ToShow()
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            _isShow = true;
            gameObject.SetActive(true);
        }

        private void ToExit(bool hide=false)
        {
            // Returns early when the screen is already closing or hidden, so repeated clicks start
            // only one hide.
            if (!_isShow) { return; }
            _isShow = false;
            // If the Animator is initialized, the close animation plays before deactivation;
            // otherwise the screen hides at once. On either path, hide=false also removes the
            // command from the facade, while hide=true keeps it.
            if (_uiAnim != null && _uiAnim.isInitialized)
            {
                StartCoroutine(IE_DelayHide(hide));
            }
            else
            {
                gameObject.SetActive(false);
                if (!hide)
                {
                    facade.RemoveCmd(UI_TalentCommand.NAME);
                }
            }
        }

        private System.Collections.IEnumerator IE_DelayHide(bool hide)
        {
            _uiAnim.SetTrigger("close");
            // This is a fixed 0.2 s wait before deactivation; it does not depend on the clip's
            // real length.
            yield return new WaitForSeconds(0.2f);
            gameObject.SetActive(false);
            if (!hide)
            {
                facade.RemoveCmd(UI_TalentCommand.NAME);
            }
        }

        private void TryWork()
        {
            if (!_inited || !_awaked) { return; }
            // Marks the screen as shown, so ToExit works even when DoWork reopens it without
            // ToShow.
            _isShow = true;
            gameObject.SetActive(true);
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            // The sale cost string parses into a resource list. Its first amount becomes
            // need_piece and its second becomes need_voucher. A missing entry or a short list
            // keeps the previous values.
            ShopVO talentEggData = DataBase.GetData<ShopVO>("90002");
            if (talentEggData != null)
            {
                List<proto.Res> needRess = UIHelper.String2ResList(talentEggData.saleCost);
                if (needRess.Count > 0)
                {
                    need_piece = needRess[0].amount;
                }
                if (needRess.Count > 1)
                {
                    need_voucher = needRess[1].amount;
                }
            }
            // This fill passes only the count, so the button label shows the current piece cost.
            PrefabInPrefab.GetChild(_eggBtn, delegate (GameObject x)
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { num=need_piece.ToString()});
            });
            CommonDataMgr.GetRandomEgg(_3dEgg.gameObject, null, true);
            // The pack is not drawn here; the grid is rebuilt when Talent_RefreshPack arrives.
            TTalentProxy.QueryPack();
        }

        private void RefreshPackData()
        {
            // Each refresh rebuilds the grid from scratch, with one cloned cell per talent item.
            UIHelper.DestroyAllChildren(_itemsGrid);
            bool isEmpty = true;
            int curCount = 0;
            foreach (var item in TTalentProxy.GetTalentItems())
            {
                UI_TalentItem x = UIHelper.CloneT<UI_TalentItem>(_itemsGrid, _itemsPrefab.gameObject);
                x.InitData(new UI_TalentItem.TalentItemData { talent=item});
                curCount += 1;
                isEmpty = false;
            }
            _emptyTip.gameObject.SetActive(isEmpty);
            // Padding works like this. Up to 8 items are filled out to 8 cells, so 3 items get 5
            // empty cells. Above 8, an odd count gets one empty cell (9 becomes 10) and an even
            // count gets none. An empty pack gets no padding and shows only the empty tip.
            if (!isEmpty&&_emptyItemPrefab!=null)
            {
                int needCount = 0;
                if (curCount<=8)
                {
                    needCount = 8 - curCount;
                }
                else
                {
                    needCount = curCount % 2 == 0 ? 0 : 1;
                }
                for (int i = 0; i < needCount; i++)
                {
                    GameObject x = UIHelper.CloneGo(_itemsGrid, _emptyItemPrefab.gameObject);
                }
            }
            // Shows the current piece count in the localized egg label.
            _eggText.text = ConvertDataMgr.GetTextByID("983", TTalentProxy.talentPieces.ToString());
        }

        private void TranslateStaticLabel()
        {
            // The label paths are relative to the screen's root transform.
            UIHelper.TranslateStaticLable(transform, "550", "UI/Title");
            UIHelper.TranslateStaticLable(transform, "987", "UI/items/EmptyTip");
            UIHelper.TranslateStaticLable(transform, "500037", "UI/Title1");
            UIHelper.TranslateStaticLable(transform, "988", "UI/tip/tips");
        }
    }
}
