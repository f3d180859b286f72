/*
 * Shows the current pet's combat power, six attribute values, title and three talent slots, and
 * sends clicks on to the title and talent screens. GameAwake finds the child widgets and moves the
 * attribute popup under the root canvas. It also adds a talent node component to each slot it
 * finds and subscribes to facade events, which GameOnDestroy removes again. Events set m_Dirty and
 * call FillData, which redraws only when the panel is both dirty and active, then clears the flag.
 * A change that arrives while the panel is hidden is therefore drawn when EventShowPetIntro shows
 * it. Pet data comes from the UI_PetInfoProxy, which the talent nodes read as well.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using proto;

namespace melbeVo
{
    public class UI_YardCloth_PropertyPanel : ViewBasic
    {
        /// <summary>
        /// Cached proxy, filled on the first read of TUIPetInfoProxy.
        /// </summary>
        UI_PetInfoProxy uiPetInfoProxy;

        private Transform
            m_Attr,
            _Tips,
            _attrBtn;

        private Text
            _pf,
            m_BQVal, //爆表
            m_XKVal, //效卡
            m_JZVal, //计找
            m_WPVal, //挖坟
            m_DMVal, //倒卖
            m_QHVal; //祈合

        // Title
        private Transform
            m_Title,
            m_ChangeTitle;
        private Text
            m_TitleText;
        /// <summary>
        /// OnClickChangeTitle compares this against the player's level (playervo.lev), not the
        /// pet's level.
        /// </summary>
        private const int TitleOpenLev = 9;

        private Transform
            _talentBtn,_talentBtn0,_talentBtn1,_talentBtn2;

        /// <summary>
        /// Visible when the hard stage talent flag or the local talent lottery red dot is set; see
        /// RefreshTip.
        /// </summary>
        private GameObject _talentTip;
        // Talent
        private Transform _talent;
        // 保存三个天赋节点的实现脚本
        public UI_YardCloth_TalentNode[] _talentNodes = new UI_YardCloth_TalentNode[3];

        /// <summary>
        /// Starts false, so FillData draws nothing until an event or Refresh marks the panel dirty.
        /// </summary>
        private bool m_Dirty;

        protected override void GameAwake()
        {
            m_Dirty = false;

            // Attr
            m_Attr = transform.FindChild("Tips/Attr");
            // m_Attr is looked up before the move, so it still points at Tips/Attr after _Tips
            // leaves this hierarchy. Once moved, _Tips is no longer destroyed with the panel,
            // which is why GameOnDestroy destroys it explicitly.
            _Tips = transform.FindChild("Tips");
            GameObject root = UGUItools.RootCanvasGo_DOWN;
            _Tips.SetParent(root.transform);
            // SetParent keeps the world position by default, so the local z, scale and rotation
            // are reset to fit the new parent.
            Vector3 pos = _Tips.localPosition;
            pos.z = 0f;
            _Tips.localPosition = pos;
            _Tips.localScale = Vector3.one;
            _Tips.localRotation = Quaternion.Euler(Vector3.zero);
            _Tips.gameObject.SetActive(false);
            _pf = transform.FindChild("PF/Val").GetComponent<Text>();
            _attrBtn = transform.FindChild("AttrBtn");
            // The attribute button shows or hides the popup; JudgeHideTip lets clicks on this
            // button through so the toggle can close it.
            UGUIBtnListener.Get(_attrBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClicked += (go) =>
            {
                _Tips.gameObject.SetActive(!_Tips.gameObject.activeSelf);
            };
            m_BQVal = m_Attr.FindChild("BQ/Val").GetComponent<Text>();
            m_XKVal = m_Attr.FindChild("XK/Val").GetComponent<Text>();
            m_JZVal = m_Attr.FindChild("JZ/Val").GetComponent<Text>();
            m_WPVal = m_Attr.FindChild("WP/Val").GetComponent<Text>();
            m_DMVal = m_Attr.FindChild("DM/Val").GetComponent<Text>();
            m_QHVal = m_Attr.FindChild("QH/Val").GetComponent<Text>();

            // Title
            m_Title = transform.FindChild("Title");
            m_TitleText = m_Title.FindChild("Text").GetComponent<Text>();
            m_ChangeTitle = m_Title.FindChild("ChangeTitle");
            UGUIEventListener.Get(m_ChangeTitle.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += OnClickChangeTitle;

            // Talent
            _talent = transform.FindChild("Talent");

            // A slot child that is missing leaves its array entry null, and RefreshTalentNode
            // skips those entries. A node draws only after both its GameAwake and SetData have
            // run, so the order of AddComponent and SetData does not matter.
            for (int i = 0; i < 3; ++i)
            {
                Transform talentNodeTrans = _talent.FindChild("talentPrefab" + i);
                if (talentNodeTrans != null)
                {
                    _talentNodes[i] = talentNodeTrans.gameObject.AddComponent<UI_YardCloth_TalentNode>();
                    _talentNodes[i].SetData(i);
                }
            }

            _talentBtn =  transform.FindChild("TalentBtnParent/TalentBtn");
            // The NotOK object of each slot is what a node shows when its slot is empty, so
            // clicking an empty slot runs the same talent flow as the main button.
            _talentBtn0 = transform.FindChild("Talent/talentPrefab0/NotOK");
            _talentBtn1 = transform.FindChild("Talent/talentPrefab1/NotOK");
            _talentBtn2 = transform.FindChild("Talent/talentPrefab2/NotOK");
            UGUIEventListener.Get(_talentBtn0.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += OnClickTalent;
            UGUIEventListener.Get(_talentBtn1.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += OnClickTalent;
            UGUIEventListener.Get(_talentBtn2.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += OnClickTalent;
            _talentTip = transform.FindChild("TalentBtnParent/Tip").gameObject;
            // Sets the first state of the tip; the handler ignores its arguments, so null is fine.
            EventUpdateTipFlag(null);

            // The shared button prefab gets text ID 550 and the same OnClickTalent handler once
            // its child is available.
            PrefabInPrefab.GetChild(_talentBtn, delegate(GameObject x)
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                    {
                        text = ConvertDataMgr.GetTextByID("550", string.Empty),
                        clickEvent = OnClickTalent,
                    });
            });

            // event reg
            facade.AddEvent(Event_Enum.YardCloth_ShowAboutOrProperty.ToString(), EventShowPetIntro);
            // Each handler added here is removed in GameOnDestroy with the same event name and
            // delegate.
            facade.AddEvent(Event_Enum.YardCloth_Refresh.ToString(), EventRefresh);
            facade.AddEvent(Event_Enum.PetInfo_TitleChange.ToString(), EventTitleChange);
            facade.AddEvent(Event_Enum.Talent_RefreshTalentNode.ToString(), EventRefreshTalentNode);
            facade.AddEvent(Event_Enum.Talent_UpdateTipFlag.ToString(), EventUpdateTipFlag);
            facade.AddEvent(Event_Enum.Home_RedDotChange.ToString(),EventRedDotChange);
            // The panel starts hidden and is shown by YardCloth_ShowAboutOrProperty with false.
            gameObject.SetActive(false);
        }

        protected override void GameStart()
        {
            // The proxy can ask for the talent or title screen to open right away. The click
            // handlers ignore their GameObject argument, so null is passed.
            if (TUIPetInfoProxy._extendCmd == UI_PetInfoProxy.ExtendCmd.AutoOpenTalent)
            {
                OnClickTalent(null);
            }
            else if (TUIPetInfoProxy._extendCmd == UI_PetInfoProxy.ExtendCmd.AutoOpenPetTitle)
            {
                OnClickChangeTitle(null);
            }
        }

        protected override void GameUpdate()
        {
            // The outside-click check runs only while the popup is open.
            if (_Tips.gameObject.activeSelf)
            {
                JudgeHideTip();
            }
        }

        private void JudgeHideTip()
        {
            // On a left press: clicks over the game guider canvas keep the popup open. Otherwise
            // it closes when nothing is selected or when the selected object is named neither
            // "Tips" nor "AttrBtn".
            if (Input.GetMouseButtonDown(0))
            {
                if (UIHelper.RayOverUI(new string[]{Enum_Canvas.UI_GameGuiderCanvas.ToString()}))
                {
                    return;
                }

                if (EventSystem.current.currentSelectedGameObject == null)
                {
                    if (_Tips.gameObject.activeSelf)
                        _Tips.gameObject.SetActive(false);
                    return;
                }

                string goName = EventSystem.current.currentSelectedGameObject.name;
                if (!goName.Equals("Tips") && !goName.Equals("AttrBtn"))
                {
                    if (_Tips.gameObject.activeSelf)
                        _Tips.gameObject.SetActive(false);
                    return;
                }
            }
        }

        protected override void GameOnDestroy()
        {
            // The popup was moved under the root canvas in GameAwake, so it has to be destroyed
            // here.
            if (_Tips != null && _Tips.gameObject != null)
            {
                GameObject.Destroy(_Tips.gameObject);
            }
            // event unreg
            facade.RemoveEvent(Event_Enum.YardCloth_ShowAboutOrProperty.ToString(), EventShowPetIntro);
            facade.RemoveEvent(Event_Enum.YardCloth_Refresh.ToString(), EventRefresh);
            facade.RemoveEvent(Event_Enum.PetInfo_TitleChange.ToString(), EventTitleChange);
            facade.RemoveEvent(Event_Enum.Talent_RefreshTalentNode.ToString(), EventRefreshTalentNode);
            facade.RemoveEvent(Event_Enum.Talent_UpdateTipFlag.ToString(), EventUpdateTipFlag);
            facade.RemoveEvent(Event_Enum.Home_RedDotChange.ToString(),EventRedDotChange);
        }

        bool EventRefreshTalentNode(params object[] args)
        {
            m_Dirty = true;
            FillData();
            return true;
        }

        /// <summary>
        /// args[0] true means the intro is showing, so this panel hides; false shows it. FillData
        /// then draws any pending change. Any argument count other than one is ignored.
        /// </summary>
        bool EventShowPetIntro(params object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }

            bool isShow = (bool)args[0];
            gameObject.SetActive(!isShow);

            FillData();

            return true;
        }

        bool EventTitleChange(params object[] args)
        {
            m_Dirty = true;
            FillData();

            return true;
        }

        /// <summary>
        /// Expects exactly [YardClothType, YardClothRefreshType]; any other count is ignored, and
        /// the casts throw if the types differ.
        /// </summary>
        bool EventRefresh(params object[] args)
        {
            if (args == null || args.Length != 2)
            {
                return true;
            }

            UI_YardCloth.YardClothType state = (UI_YardCloth.YardClothType)args[0];
            UI_YardCloth.YardClothRefreshType type = (UI_YardCloth.YardClothRefreshType)args[1];

            Refresh(state, type);

            return true;
        }

        /// <summary>
        /// Of the red dot flags, only TalentLotteryAvaliable refreshes the tip.
        /// </summary>
        bool EventRedDotChange(params object[] args)
        {
            if(args != null && args.Length == 1)
            {
                List<Enum_RedDot> flags = (List<Enum_RedDot>)args[0];
                if(flags != null && flags.Contains(Enum_RedDot.TalentLotteryAvaliable))
                {
                    RefreshTip();
                }
            }
            return true;
        }



        public bool EventUpdateTipFlag(params object[] args)
        {
            RefreshTip();
            return true;
        }

        void RefreshTip()
        {
            bool show = GameProxy.m_PlayerInfo.playervo.hard_stage_got_talent_flag || GameProxy.m_PlayerInfo.LocalRedDot.talent_lottery_avaliable;
            UIHelper.SetActive(show,_talentTip);
        }

        void Refresh(UI_YardCloth.YardClothType state, UI_YardCloth.YardClothRefreshType type)
        {
            // Only Init, ChangeEquip and SwitchPet set the dirty flag. Other refresh types still
            // call FillData, but it redraws only if an earlier change is pending.
            switch (type)
            {
                case UI_YardCloth.YardClothRefreshType.Init:
                case UI_YardCloth.YardClothRefreshType.ChangeEquip:
                case UI_YardCloth.YardClothRefreshType.SwitchPet:
                    m_Dirty = true;
                    break;
            }

            FillData();
        }

        void FillData()
        {
            // Clearing the flag before drawing means a second call with no new change returns at
            // once.
            if (!m_Dirty || !gameObject.activeSelf)
            {
                return;
            }
            m_Dirty = false;

            // For an owned pet the title ID is looked up as a TitleVO. Text ID 552 is used both
            // when no entry exists and when the entry is null.
            if (TUIPetInfoProxy.CurPetInfo.State == UI_PetInfoProxy.PetState.Have && TUIPetInfoProxy.CurPetInfo.PetData != null)
            {
                _pf.text = TUIPetInfoProxy.CurPetInfo.PetData.power.ToString();

                SetAttrVal(TUIPetInfoProxy.CurPetInfo.PetData.fight_attr);

                if (DataBase.HasData<TitleVO>(TUIPetInfoProxy.CurPetInfo.PetData.title.ToString()))
                {
                    TitleVO titleVO = DataBase.GetData<TitleVO>(TUIPetInfoProxy.CurPetInfo.PetData.title.ToString());
                    if (titleVO != null)
                    {
                        m_TitleText.text = ConvertDataMgr.GetTextByID(titleVO.name.ToString(), string.Empty);
                    }
                    else
                    {
                        m_TitleText.text = ConvertDataMgr.GetTextByID("552", string.Empty);
                    }
                }
                else
                {
                    m_TitleText.text = ConvertDataMgr.GetTextByID("552", string.Empty);
                }
            }
            else
            {
                // For a pet the player does not own, power shows "????" and the attributes come
                // from the PetAttrVO whose key is the pet ID with "9" appended. For example, ID
                // 1001 gives key "10019", and its attributePool string is parsed into a FightAttr.
                _pf.text = "????";

                string key = TUIPetInfoProxy.CurPetInfo.ID.ToString();
                key += "9";
                PetAttrVO vo = DataBase.GetData<PetAttrVO>(key);
                FightAttr attrInfo = UIHelper.String2FightAttr(vo.attributePool);
                SetAttrVal(attrInfo);

                m_TitleText.text = ConvertDataMgr.GetTextByID("552", string.Empty);
            }

            // Talent slots are redrawn every time FillData gets past its guard, whether or not the
            // pet is owned.
            RefreshTalentNode();
        }

        // 刷新天赋格子
        void RefreshTalentNode()
        {
            for (int i = 0, max = _talentNodes.Length; i < max; ++i)
            {
                if (_talentNodes[i] != null)
                {
                    _talentNodes[i].RefreshData();
                }
            }
        }

        /// <summary>
        /// A null attr leaves all labels as they were. A type missing from the list keeps its old
        /// text, types not in the switch are skipped, and if a type appears twice the later entry
        /// wins.
        /// </summary>
        void SetAttrVal(proto.FightAttr attr)
        {
            if (attr == null)
            {
                return;
            }

            foreach (FightAttr.Attr attrInfo in attr.list)
            {
                switch (attrInfo.type)
                {
                    case FIGHT_ATTR.ATTACK:
                        m_BQVal.text = attrInfo.total.ToString();
                        break;
                    case FIGHT_ATTR.DODGE:
                        m_XKVal.text = attrInfo.total.ToString();
                        break;
                    case FIGHT_ATTR.HIT:
                        m_JZVal.text = attrInfo.total.ToString();
                        break;
                    case FIGHT_ATTR.MAGIC_ATTACK:
                        m_WPVal.text = attrInfo.total.ToString();
                        break;
                    case FIGHT_ATTR.MONEY:
                        m_DMVal.text = attrInfo.total.ToString();
                        break;
                    case FIGHT_ATTR.SPEED:
                        m_QHVal.text = attrInfo.total.ToString();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Needs an owned pet with data and a player level of at least TitleOpenLev before
        /// CommonDataMgr.RegisterPetTitle runs; otherwise a message box is shown.
        /// </summary>
        void OnClickChangeTitle(GameObject go)
        {
            if (TUIPetInfoProxy.CurPetInfo.State == UI_PetInfoProxy.PetState.Have && TUIPetInfoProxy.CurPetInfo.PetData != null)
            {
                if (GameProxy.m_PlayerInfo.playervo.lev < TitleOpenLev)
                {
                    MessageBox.SendSimpleMsg("该功能" + TitleOpenLev + "级开放", null);
                }
                else
                {
                    CommonDataMgr.RegisterPetTitle();
                }
            }
            else
            {
                MessageBox.SendSimpleMsg("该宠物还未获得", null);
            }
        }

        void OnClickTalent(GameObject go)
        {
            // The hard stage flag clear request is sent before any other check, so it goes out
            // even when the pet is not owned or its level is too low.
            if (GameProxy.m_PlayerInfo.playervo.hard_stage_got_talent_flag)
            {
                (new C2S_CLEAR_HARD_STAGE_GOT_TALENT_FLAG_REQ()).execute();
            }
            if (TUIPetInfoProxy.CurPetInfo.State == UI_PetInfoProxy.PetState.Have && TUIPetInfoProxy.CurPetInfo.PetData != null)
            {
                // Pets below level 12 get text 551 with "12" filled in. Otherwise UI_TalentCommand
                // is registered and run, which opens the talent screen.
                if (TUIPetInfoProxy.CurPetInfo.PetData.lev < 12)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("551", 12.ToString()), null);
                }
                else
                {
                    facade.RegisterCmd(typeof(UI_TalentCommand), UI_TalentCommand.NAME);
                    facade.ExecuteCmd(new GameEvent(UI_TalentCommand.NAME, null));
                }
            }
            else
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("127", string.Empty), null);
            }
        }

        /// <summary>
        /// Looks the proxy up from the facade on first use and reuses it after that.
        /// </summary>
        UI_PetInfoProxy TUIPetInfoProxy
        {
            get
            {
                if (uiPetInfoProxy == null)
                {
                    uiPetInfoProxy = (UI_PetInfoProxy)facade.GetProxy(UI_PetInfoCommand.NAME);
                }
                return uiPetInfoProxy;
            }
        }
    }



}
