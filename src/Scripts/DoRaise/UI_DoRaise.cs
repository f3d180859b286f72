/*
 * Drives the pet-care screen for one care type (food, water, clean or play). It lists the matching
 * care items, passes the chosen item's use to the pet's state machine, and animates the attribute
 * and experience gain that follows. Control runs through facade events: showing the view sends a
 * feed query, and the query reply fills the item grid. A select event stores the chosen item, and
 * the use reply starts a per-type coroutine that loads effects and fires a pet FSM event. Later
 * events start the item animation, end it, then split the gain into timed ticks that feed a
 * separate experience-bar coroutine. State passes between steps through _selectItem, m_AddVal,
 * _raiseEffect and _lastRaiseEffectName, and nearly every step reads _data, which InitData sets.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using melbeVo;
using proto;
using melbeVo.Net;
using melbeVo.Utils;

namespace melbeVo
{
    public class UI_DoRaise : UI_AniView
    {
        /// <summary>
        /// Reused buffer filled by GetDataByAttrType. Each call clears it, so a list returned
        /// earlier changes on the next call.
        /// </summary>
        private List<UI_DoRaiseProxy.DoRaiseItemData> m_Datas = new List<UI_DoRaiseProxy.DoRaiseItemData>();

        // ---------- UI ----------
        private Transform _closeBtn = null;
        
        // bottom
        private Transform m_Bottom;
        private Transform m_Grid;
        private GameObject m_RaiseItem;
        private Transform m_DragPoint;
        private ScrollRect m_ScrollRect;
        private Transform m_CheckPoint;
        
        // top right
        private Transform m_TR;
        private Canvas m_Canvas;
        private Transform m_Attr;
        private Transform m_AttrFood;
		private Transform m_AttrIcon;
		private Text m_AttrText;
		private Transform _awardNode;
        
        // exp
        private Transform _exp;
        private Slider _expSlider;
        private Text _expLev;
        private Text _expRate;
        
        /// <summary>
        /// Screen-space height of the CheckPoint node. It is measured once in DoGameAwake and
        /// handed to every cloned item row.
        /// </summary>
        private float m_CheckPointY;

        // ---------- data ----------
        private UI_DoRaiseProxy.DoRaiseInitData _data = null;
        /// <summary>
        /// Item chosen through the DoRaise_SelectOneItem event. A use reply is ignored unless its
        /// item id matches this one, and most later steps read this item's config (vo).
        /// </summary>
        private UI_DoRaiseProxy.DoRaiseItemData _selectItem = null;
        /// <summary>
        /// Prefab name of the effect now loaded. When the next item names the same prefab, the
        /// existing effect is reused rather than loaded again. It is emptied whenever that effect
        /// is destroyed, so the next use reloads.
        /// </summary>
        private string _lastRaiseEffectName = string.Empty;
        /// <summary>
        /// Set as hiding starts so the level-up show/hide event can no longer reactivate this view;
        /// InitData clears it.
        /// </summary>
        private bool everBeforeHide = false;
        /// <summary>
        /// Marks a hide caused by the guider's remove-other-UI event, so BeforeHide skips
        /// re-showing the raise pet UI that one time.
        /// </summary>
        private bool hideFromGuiderRemove = false;

        // ---------- obj ----------
        private GameObject _space;
        private Transform _showerFogPoint;
        private GameObject _cleanFog;
        private GameObject _feedItemGo = null;
        private Transform _effectNode;
        private Transform _bowlNode;
        
        /// <summary>
        /// Effect for clean and play, cloned under the pet's toy node by LoadToyPrefab and kept
        /// inactive until the animation event shows it.
        /// </summary>
        private GameObject _raiseEffect = null;
        /// <summary>
        /// Rewards from the last use reply, shown by AddAtrr after the value ticks.
        /// </summary>
        private List<proto.Res> _raiseRewards = new List<proto.Res>();
        private UI_CleanEffectState _cleanState;
        /// <summary>
        /// Animator of the food or water effect cloned under _effectNode; it receives the AddFood
        /// and EatFood triggers.
        /// </summary>
        private Animator _raiseEffectAnimator = null;

        // ---------- logic ----------
        private int m_AddVal = 0;

        /// <summary>
        /// Level and scaled experience currently drawn on the bar. CalAddVal captures them at the
        /// use reply, and IE_AddExp advances them as it drains _expToAdd.
        /// </summary>
        private int _expOldExp;
        private int _expOldLev;
        /// <summary>
        /// Multiplier applied to experience internally; the displayed numbers are divided by it
        /// again.
        /// </summary>
        private int _expScale = 1;
        private int _expToAdd;
        /// <summary>
        /// Set once AddAtrr has queued all its ticks. IE_AddExp keeps looping until this is true
        /// and _expToAdd is empty.
        /// </summary>
        private bool _expAddSourceFinish;
        private CoroutineTask _expTask;
        /// <summary>
        /// True while the bar coroutine runs; AddAtrr waits for it to turn false before ending the
        /// feeding.
        /// </summary>
        private bool _expAddWorking;
        /// <summary>
        /// Experience drained per frame, recomputed by AddNewExp for each queued chunk.
        /// </summary>
        private int _expDownPerFrame = 1;
        
        /// <summary>
        /// Tuning values: when forDebug is set, IE_PlayRaiseAudio takes its first delay, repeat
        /// count and spacing from these instead of the item config.
        /// </summary>
        public bool forDebug = false;
        public float waitTime = 0.5f;
        public int moreCnt = 1;
        public float moreDelay = 0.2f;
        
        // ---------- fun ----------
        protected override void DoGameAwake()
        {
            base.DoGameAwake();

            _closeBtn = _ui.FindChild("CloseBtn");
            m_Canvas = GameConfig.CANVAS;
            _awardNode = _ui.FindChild("AwardNode");
            
            #region Bottom
            m_Bottom = _ui.FindChild("Bottom");
            m_DragPoint = _ui.FindChild("DragPoint");
            m_ScrollRect = m_Bottom.transform.FindChild("Scroll").GetComponent<ScrollRect>();
            m_ScrollRect.enabled = true;
            m_Grid = m_ScrollRect.transform.FindChild("Viewport/Content");
            m_CheckPoint = m_ScrollRect.transform.FindChild("CheckPoint");
            // Converted once here, so later canvas layout changes do not update the value passed
            // to the rows.
            m_CheckPointY = UIHelper.PosCanvas2Screen(m_Canvas, m_CheckPoint).y;
            m_RaiseItem = _ui.FindChild("RaiseItem").gameObject;
            // Template row kept inactive; InitNetData clones one copy of it per item into the
            // grid.
            m_RaiseItem.SetActive(false);
            #endregion
            
            #region Top
            m_TR = _ui.FindChild("TR");
            m_Attr = m_TR.FindChild("Attr");
            m_AttrFood = m_Attr.FindChild("Food");
            m_AttrFood.gameObject.SetActive(true);
            m_AttrIcon = m_AttrFood.FindChild("Icon");
            m_AttrText = m_AttrFood.FindChild("Text").GetComponent<Text>();
            #endregion
            
            #region exp
            _exp = _ui.FindChild("Exp");
            _expLev = _exp.FindChild("Lev").GetComponent<Text>();
            _expRate = _exp.FindChild("Rate").GetComponent<Text>();
            _expSlider = _exp.FindChild("Slider").GetComponent<Slider>();
            #endregion
            
            #region obj
            
            // The scene's Space object holds the shower fog anchor. Without it, _showerFogPoint
            // stays null and StartClean creates no fog.
            _space = GameObject.FindGameObjectWithTag("Space");
            if (_space != null)
            {
                _showerFogPoint = _space.transform.FindChild("Landscape/ShowerFogPoint");
            }
            #endregion
            
            // Each handler added here is removed in GameOnDestroy with the same name and delegate,
            // so a new handler needs a matching removal.
            facade.AddEvent(Event_Enum.Raise_QueryRsp.ToString(), EventQueryRsp);
            facade.AddEvent(Event_Enum.DoRaise_SelectOneItem.ToString(), EventSelectOneItem);
            facade.AddEvent(Event_Enum.DoRaise_ShowOrHideRaise.ToString(), EventShowOrHideRaise);
            facade.AddEvent(Event_Enum.DoRaise_UseRaiseRsp.ToString(), EventUseRaiseRsp);
            facade.AddEvent(Event_Enum.DoRaise_ToPlayRaiseAnim.ToString(), EventToPlayRaiseAim);
            facade.AddEvent(Event_Enum.DoRaise_RaiseAnimFinish.ToString(), EventRaiseAnimFinish);
            facade.AddEvent(Event_Enum.DoRaise_RaiseFinish.ToString(), EventRaiseFinish);
            facade.AddEvent(Event_Enum.DoRaise_CurRaiseReady.ToString(), EventCurRaiseReady);
            facade.AddEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
            facade.AddEvent(Event_Enum.LevUp_ShowOrHideOtherUIWhenLevUp.ToString(), EventShowOrHideOtherUIWhenLevUp);


            FillBtn();
            TranslateStaticLabel();
            
            // Shown without animation; the setup that depends on _data happens later in AfterShow.
            TryShow(withAnim: false);
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            // Cleanup runs before the events are removed, and it reads _data to choose the leave
            // step for the current type.
            DoRaiseClean();
            facade.RemoveEvent(Event_Enum.Raise_QueryRsp.ToString(), EventQueryRsp);
            facade.RemoveEvent(Event_Enum.DoRaise_SelectOneItem.ToString(), EventSelectOneItem);
            facade.RemoveEvent(Event_Enum.DoRaise_ShowOrHideRaise.ToString(), EventShowOrHideRaise);
            facade.RemoveEvent(Event_Enum.DoRaise_UseRaiseRsp.ToString(), EventUseRaiseRsp);
            facade.RemoveEvent(Event_Enum.DoRaise_ToPlayRaiseAnim.ToString(), EventToPlayRaiseAim);
            facade.RemoveEvent(Event_Enum.DoRaise_RaiseAnimFinish.ToString(), EventRaiseAnimFinish);
            facade.RemoveEvent(Event_Enum.DoRaise_RaiseFinish.ToString(), EventRaiseFinish);
            facade.RemoveEvent(Event_Enum.DoRaise_CurRaiseReady.ToString(), EventCurRaiseReady);
            facade.RemoveEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
            facade.RemoveEvent(Event_Enum.LevUp_ShowOrHideOtherUIWhenLevUp.ToString(), EventShowOrHideOtherUIWhenLevUp);
        }

        /// <summary>
        /// Stores the init data and shows the view; the type-specific setup follows from AfterShow.
        /// </summary>
        public override void InitData(IData data)
        {
            base.InitData(data);
            _data = data as UI_DoRaiseProxy.DoRaiseInitData;
            // A new open clears the flag so level-up show/hide events take effect again.
            everBeforeHide = false;
            TryShow(withAnim: false);
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            everBeforeHide = true;

            // Clean is not listed, so the pet FSM gets LEAVE_RAISE only for food, water and play.
            switch (_data.raiseType)
            {
                case FEED_ATTR.FOOD:
                case FEED_ATTR.WATER:
                case FEED_ATTR.PLAY:
                    PetFsm.SendEvent("LEAVE_RAISE");
                    break;
            }

            // Skipped once when the guider removed this view. The flag is reset right after, so
            // the next hide behaves normally.
            if (!hideFromGuiderRemove)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.RaisePet_ShowOrHide.ToString(), true, false));
            }
            hideFromGuiderRemove = false;
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
            
            // When opened from a scene trigger, a clean session returns the pet to the raise
            // position and rotation before the trigger is told to end.
            if (_data.fromSceneTrigger)
            {
                if (_data.raiseType == FEED_ATTR.CLEAN)
                {
                    PetFsm.transform.position = UI_RaisePetProxy.RaisePos;
                    PetFsm.transform.eulerAngles = UI_RaisePetProxy.RaiseRot;
                }
                facade.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_ToEnd.ToString(), null));
            }
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            facade.RemoveCmd(UI_DoRaiseCommand.NAME);
        }

        protected override bool BeforeShow(int flag)
        {
            // Hides the raise pet UI and the home UI while this view is up; BeforeHide shows them
            // again.
            facade.DispatchEvent(new GameEvent(Event_Enum.RaisePet_ShowOrHide.ToString(), false, false));
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));
            return base.BeforeShow(flag);
        }
        
        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);
            // Every show rebuilds the list and sends a fresh query, so the rows reflect the
            // amounts in the newest reply.
            DoInitData();
        }
        
        #region event
        
        private bool EventSelectOneItem(params object[] args)
        {
            // The item is read from args[1]; fewer than two arguments leave the previous selection
            // in place.
            if (args == null || args.Length < 2)
            {
                return true;
            }
            _selectItem = (UI_DoRaiseProxy.DoRaiseItemData) args[1];
            return true;
        }

        private bool EventCurRaiseReady(params object[] args)
        {
            UI_DoRaiseProxy.PetReadyCurRaise = true;
            return true;
        }

        private bool EventRemoveOtherUI(params object[] args)
        {
            hideFromGuiderRemove = true;
            TryHide(true);
            return true;
        }

        private bool EventShowOrHideOtherUIWhenLevUp(params object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }

            if (everBeforeHide)
            {
                return true;
            }
            bool isShow = (bool) args[0];

            // Toggles the whole view, unlike EventShowOrHideRaise, which toggles only the bottom
            // list and close button.
            gameObject.SetActive(isShow);
            return true;
        }

        private bool EventQueryRsp(params object[] args)
        {
            // Reply to the query sent in DoInitData. It builds the item rows, then lets the guider
            // check its step.
            InitNetData();
            UI_GameGuider.CheckUIGameGuider("10015");
            return true;
        }

        private bool EventShowOrHideRaise(params object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            bool isShow = (bool) args[0];
            m_Bottom.gameObject.SetActive(isShow);
            _closeBtn.gameObject.SetActive(isShow);
            return true;
        }
        
        private bool EventUseRaiseRsp(params object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            FEED_USE_RSP rsp = (FEED_USE_RSP) args[0];
            // A reply for another item, a null reply, or no selection at all is dropped without
            // starting anything.
            if (rsp == null || _selectItem == null || rsp.item.id != _selectItem.item.id)
            {
                return true;
            }
            // Stays true until AddAtrr finishes or DoRaiseClean runs.
            UI_DoRaiseProxy.IsInFeeding = true;
            facade.DispatchEvent(new GameEvent(Event_Enum.DoRaise_UseRaiseItem.ToString(), rsp.item));
            _raiseRewards = rsp.reward_list;

            // The gain is measured against the locally held pet attributes, so this needs those to
            // still hold the value from before this use.
            CalAddVal(rsp.diff_player);
            RefreshFeedItemPos();
            // Each type restarts its coroutine by name. Unity's StopCoroutine(string) stops only
            // coroutines started with the same string, so a repeated use cancels the one still
            // running.
            switch (_data.raiseType)
            {
                case FEED_ATTR.FOOD:
                case FEED_ATTR.WATER:
                    StopCoroutine(StartFoodAndWaterCoroutineName);
                    StartCoroutine(StartFoodAndWaterCoroutineName);
                    facade.DispatchEvent(new GameEvent(Event_Enum.Raise_StartLookBowl.ToString(), null));
                    break;
                case FEED_ATTR.CLEAN:
                    StopCoroutine(StartCleanCoroutineName);
                    StartCoroutine(StartCleanCoroutineName);
                    break;
                case FEED_ATTR.PLAY:
                    StopCoroutine(StartPlayCoroutineName);
                    StartCoroutine(StartPlayCoroutineName);
                    break;
            }
            return true;
        }

        private bool EventToPlayRaiseAim(params object[] args)
        {
            StartToPlayFeedAnim();
            return true;
        }

        private bool EventRaiseAnimFinish(params object[] args)
        {
            DoRaiseAnimFinish();
            return true;
        }

        private bool EventRaiseFinish(params object[] args)
        {
            DoRaiseFinish();
            return true;
        }
        
        #endregion 

        // 初始化网络数据
        private void InitNetData()
        {
            if (null != S2C_FEED_QUERY_RSP_rspn.rsp)
            {
                // Pushes the queried attribute value to listeners before the item rows are built.
                facade.DispatchEvent(new GameEvent(Event_Enum.Raise_ChangeValue.ToString(), _data.raiseType, S2C_FEED_QUERY_RSP_rspn.rsp.attr_val));   
            }
            List<UI_DoRaiseProxy.DoRaiseItemData> datas = GetDataByAttrType(_data.raiseType);
            if (datas != null && datas.Count > 0)
            {
                int index = 0;
                foreach (var d in datas)
                {
                    // Rows are named Food0, Food1 and so on in list order, whatever the care type.
                    UI_DoRaiseItem item = UIHelper.CloneT<UI_DoRaiseItem>(m_Grid, m_RaiseItem);
                    item.name = "Food" + (index++);
                    item.InitData(new UI_DoRaiseItem.DoRaiseItemInitData
                    {
                        data = d,
                        dragPoint = m_DragPoint,
                        checkPointY = m_CheckPointY,
                        raiseType = _data.raiseType
                    });
                }
            }
        }

        // 启动时初始化
        private void DoInitData()
        {
            // Removes rows from an earlier show and scrolls the content back to its start before
            // the query reply refills it.
            UIHelper.DestroyAllChildren(m_Grid);
            m_Grid.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            FillAttrAndDetail();

            InitFeedFsm();
            
            // Asks the server for this type's values and item amounts. The reply comes back as
            // Raise_QueryRsp and is handled by EventQueryRsp.
            C2S_FEED_QUERY_REQ req = new C2S_FEED_QUERY_REQ();
            req.execute(new C2S_FEED_QUERY_REQ.FeedQueryReqData
            {
                type = _data.raiseType
            });

            UI_RaisePetProxy.RunToRaiseReached = true;
            switch (_data.raiseType)
            {
                case FEED_ATTR.FOOD:
                case FEED_ATTR.WATER:
                    InitFoodAndWater();
                    break;
                case FEED_ATTR.PLAY:
                    InitPlay();
                    break;
                case FEED_ATTR.CLEAN:
                    InitClean();
                    break;
            }

        }

        // 根据类型填充属性和描述
        private void FillAttrAndDetail()
        {
            // The resource config is keyed by the numeric value of the care type.
            ResVO resVo = DataBase.GetData<ResVO>(((int) _data.raiseType).ToString());
            if (resVo != null)
            {
                // The icon loads asynchronously, so the name text below may appear before it.
                UGUItools.LoadAssetByAssetBundle<GameObject>(resVo.bundle, resVo.prefab1, (obj) =>
                {
                    UIHelper.CloneGo(m_AttrIcon, obj, 1f, true, false, true);
                });

                m_AttrText.text = ConvertDataMgr.GetTextByID(resVo.name.ToString());
            }

            #region 属性值变化控制脚本

            if (m_AttrFood != null)
            {
                m_AttrFood.gameObject.SetActive(true);
                // The value-change controller is added on first use and re-initialized on every
                // show.
                UI_AttrValueChangeCtr ctr = m_AttrFood.GetComponent<UI_AttrValueChangeCtr>();
                if (ctr == null)
                {
                    ctr = m_AttrFood.gameObject.AddComponent<UI_AttrValueChangeCtr>();
                }
                ctr.Init(_data.raiseType,true);
            }

            #endregion
            
            
        }
        
        // 根据饲料属性筛选数据
		public List<UI_DoRaiseProxy.DoRaiseItemData> GetDataByAttrType(FEED_ATTR type)
        {
            m_Datas.Clear();

            Dictionary<string, FeedVO> raiseDatas = DataBase.GetDataDictionary<FeedVO>();
            // Needs a current pet and its PetVO so items can be filtered by that pet's species.
            uint curPetId = GameProxy.m_PlayerInfo.GetCurPet().id;
            PetVO curPet = DataBase.GetData<PetVO>(curPetId.ToString());
            foreach (var d in raiseDatas)
            {
                if (d.Value.species == 0 || d.Value.species == curPet.species)//兼容特殊处理，物种是0的话，属于通用食物
                {
                    if (d.Value.relationId == type.GetHashCode())
				    {
                        UI_DoRaiseProxy.DoRaiseItemData data = new UI_DoRaiseProxy.DoRaiseItemData(d.Value);
                        // Amounts come from the last query reply. An item missing from it keeps
                        // whatever amount the DoRaiseItemData constructor gave it.
                        if (null != S2C_FEED_QUERY_RSP_rspn.rsp && null != S2C_FEED_QUERY_RSP_rspn.rsp.item_list)
                        {
                            Item findItem =
                                S2C_FEED_QUERY_RSP_rspn.rsp.item_list.Find(x => x.id == data.item.id);
                            if (null != findItem)
                            {
                                data.item.amount = findItem.amount;
                            }
                        }
				        m_Datas.Add(data);
				    }
                }
                
            }
            return m_Datas;
        }

        private PlayMakerFSM PetFsm
        {
            // Looked up on every access rather than cached.
            get { return FSMHelper.GetPetFsm(CMD_Enum.YardPet); }
        }
        
        // ------------------------------- 按钮 --------------------------
        private void FillBtn()
        {
            PrefabInPrefab.GetChild(_closeBtn, x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                {
                    clickEvent = delegate (GameObject go)
                    {
                        // Clicks are ignored while the home node reports that closing is not
                        // allowed.
                        if (!UI_HomeNode.CanCloseClick())
                        {
                            return;
                        }
                        TryHide(true);
                    }
                });
            });
        }
        
        // ------------------------------- 翻译 --------------------------
        private void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(transform, "243", string.Empty, "UI/Bottom/Detail/Row/Num", false);
        }

        // ------------------------------- UI逻辑 --------------------------
        private void InitFeedFsm()
        {
            // The guard stops a reload while the feed object exists. Effect references are reset
            // only when a new feed object is being loaded.
            if (_feedItemGo != null)
                return;
            _raiseEffect = null;
            _lastRaiseEffectName = string.Empty;
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.item_bundle.ToString(), "Item_Feed", (obj) =>
            {
                // The feed object lives under the scene's Space object, not the UI. Its Effect and
                // Bowl children serve the food and water steps.
                _feedItemGo =
                    UIHelper.CloneGo(GameObject.FindGameObjectWithTag("Space").transform, obj, 1f, false, false, true);
                _feedItemGo.transform.name = "FeedFSM";
                ShaderTools.ForceShaderSpecifyObj(_feedItemGo);  
                _effectNode = _feedItemGo.transform.FindChild("Effect");
                _bowlNode = _feedItemGo.transform.FindChild("Bowl");
                if (_bowlNode != null)
                {
                    _bowlNode.gameObject.SetActive(false);
                }  
            });
        }
        
        // 计算经验和亲密的值
        private void CalAddVal(Player player)
        {
            // Captures the bar's starting level and experience at the use reply, before IE_AddExp
            // animates from them.
            _expOldLev = GameProxy.m_PlayerInfo.playervo.pet.lev;
            _expOldExp = GameProxy.m_PlayerInfo.playervo.pet.exp * _expScale;
            
            m_AddVal = 0;
            if (player == null || player.pet == null || player.pet.feed_attr == null || player.pet.feed_attr.attrs == null)
            {
                return;
            }

            // If the reply lacks this type, newVal stays 0. If the local attributes lack it,
            // m_AddVal stays 0.
            int newVal = 0;
            foreach (FeedAttr.Attr v in player.pet.feed_attr.attrs)
            {
                if (v.type == _data.raiseType)
                {
                    newVal = v.val;
                    break;
                }
            }
            
            foreach (FeedAttr.Attr v in GameProxy.m_PlayerInfo.playervo.pet.feed_attr.attrs)
            {
                if (v.type == _data.raiseType)
                {
                    // Example: a local value of 40 and a reply value of 55 give m_AddVal 15. A
                    // negative gain is clamped to 0 later in AddAtrr.
                    m_AddVal = newVal - v.val;
                    break;
                }
            }
        }

        // 开始进行饲喂动画
        private void StartToPlayFeedAnim()
        {
            switch (_data.raiseType)
            {
                case FEED_ATTR.FOOD:
                case FEED_ATTR.WATER:
                    PlayFeedAnim();
                    break;
                case FEED_ATTR.CLEAN:
                    PlayCleanAnim();
                    break;
                case FEED_ATTR.PLAY:
                    PlayPlayAnim();
                    break;
            }
        }

        /// <summary>
        /// Only clean has an end-of-animation step; the other types ignore this event.
        /// </summary>
        private void DoRaiseAnimFinish()
        {
            switch (_data.raiseType)
            {
                case FEED_ATTR.CLEAN:
                    CleanAnimFinish();
                    break;
            }
        }

        // 饲喂完成处理
        private void DoRaiseFinish()
        {
            UI_GameGuider.CheckUIGameGuider("10001");
            
            // Starts the tick coroutine and returns at once, so the type's finish step below runs
            // while the ticks are still pending.
            AddRaiseAttr();

            switch (_data.raiseType)
            {
                case FEED_ATTR.FOOD:
                case FEED_ATTR.WATER:
                    FinishOneFoodAndWater();
                    break;
                case FEED_ATTR.CLEAN:
                    FinishOneClean();
                    break;
                case FEED_ATTR.PLAY:
                    FinishOnePlay();
                    break;
            }
        }

        /// <summary>
        /// Runs on destroy. It removes the feed object and the effect, ends the feeding flag and
        /// calls the type's leave step.
        /// </summary>
        private void DoRaiseClean()
        {
            if (_feedItemGo != null)
            {
                Destroy(_feedItemGo);
            }

            if (_raiseEffect != null)
            {
                _cleanState = null;
                Destroy(_raiseEffect);
            }

            UI_DoRaiseProxy.IsInFeeding = false;
            switch (_data.raiseType)
            {
                case FEED_ATTR.FOOD:
                case FEED_ATTR.WATER:
                    LeaveFoodAndWater();
                    break;
                case FEED_ATTR.CLEAN:
                    LeaveClean();
                    break;
                case FEED_ATTR.PLAY:
                    LeavePlay();
                    break;
            }
        }
        
        // 添加饲喂过程中的亲密和经验值
        private void AddRaiseAttr()
        {
            StartCoroutine(AddAtrr());
        }

        private IEnumerator AddAtrr()
        {
            // With no selection there is nothing to add; the list and close button are shown again
            // and the coroutine ends.
            if (_selectItem == null)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.DoRaise_ShowOrHideRaise.ToString(), true));
                yield break;
            }

            if (m_AddVal < 0)
            {
                m_AddVal = 0;
            }

            int used = 0;

            // A bar coroutine still running from an earlier use is stopped. Its working flag is
            // cleared here because the stopped coroutine will not clear it.
            if (_expTask != null)
            {
                _expTask.Stop();
            }

            _expAddWorking = false;

            // The bar runs only for a positive gain. With 0 the flag stays false, so the wait near
            // the end passes at once.
            if (m_AddVal > 0)
            {
                _expTask = new CoroutineTask(IE_AddExp(), true); //协程1实现经验条增长动画
                _expToAdd = 0;
                _expAddSourceFinish = false;
                _expAddWorking = true;
            }

            // Splits m_AddVal into up to four ticks 0.5 s apart: a quarter each for the first
            // three, the remainder last. For 10 the ticks are 2, 2, 2, 4. For 3 a quarter rounds
            // to 0, so the first tick takes all 3, the second gets 0 and the loop ends. For 0 the
            // loop ends after the first wait.
            for (int i = 0; i < 4; ++i)
            {
                yield return new WaitForSeconds(0.5f);
                int oneAdd;
                if (i == 3)
                {
                    oneAdd = m_AddVal - used;
                }
                else
                {
                    oneAdd = (int) (0.25f * m_AddVal);
                    if (oneAdd <= 0)
                    {
                        oneAdd = m_AddVal - used;
                    }

                    used += oneAdd;
                }

                if (oneAdd <= 0)
                {
                    break;
                }

                facade.DispatchEvent(new GameEvent(Event_Enum.Raise_AddUseValue.ToString(),oneAdd)); //飘字动画
                // Each tick multiplies the attribute gain by the item's petExp; the bar gets the
                // same amount times _expScale.
                facade.DispatchEvent(new GameEvent(Event_Enum.PetAddExp_AddExp.ToString(),oneAdd*_selectItem.vo.petExp)); //宠物头像进度增加经验
                AddNewExp(oneAdd * _selectItem.vo.petExp * _expScale);
            }

            // Lets IE_AddExp stop once its queue is empty.
            _expAddSourceFinish = true;
            facade.DispatchEvent(new GameEvent(Event_Enum.Raise_OpenOrCloseValueChangeNotice.ToString(),true));

            if (_raiseRewards != null && _raiseRewards.Count > 0)
            {
                // The reward popup closes itself after rewardTime seconds, and the coroutine waits
                // the same time before going on.
                float rewardTime = 1;
                CommonDataMgr.GetNormalReward(new GetRewardData()
                {
                    drop_list = ConvertDataMgr.Res2DropData(_raiseRewards, false),
                    pos = UIHelper.CalUIPosRelateToCanvas(_awardNode),
                    isAutoQuit = true,
                    quitTime = rewardTime,
                    isFlyToUp = true
                });
                yield return new WaitForSeconds(rewardTime);
            }

            // Waits for the bar to drain before feeding is marked over and the list reappears.
            yield return new WaitUntil(() => !_expAddWorking);
            
            UI_DoRaiseProxy.IsInFeeding = false;
            // With a pending level-up, the list reappears one second after the level-up check
            // instead of at once.
            if (UI_LevUpMediator.IsLevUpDirty())
            {
                UI_LevUpMediator.CheckLevUp();
                new CoroutineTask(IE_DelayShowWhenLevUp(), true);
            }
            else
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.DoRaise_ShowOrHideRaise.ToString(), true));
            }
        }

        private IEnumerator IE_DelayShowWhenLevUp()
        {
            yield return new WaitForSeconds(1f);
            facade.DispatchEvent(new GameEvent(Event_Enum.DoRaise_ShowOrHideRaise.ToString(), true));
        }

        private void AddNewExp(int val)
        {
            // Each chunk drains in about 30 frames. A chunk of 90 gives 3 per frame; 20 gives 0,
            // which is raised to 1. A new chunk replaces the step; it does not add to it.
            _expDownPerFrame = val / 30;
            if (_expDownPerFrame <= 0)
            {
                _expDownPerFrame = 1;
            }
            _expToAdd += val;
        }

        private IEnumerator IE_AddExp()
        {
            if (!_exp.gameObject.activeSelf)
            {
                _exp.gameObject.SetActive(true);
            }
            // The bar starts from the level and experience captured in CalAddVal.
            PetLevelVO levelVo = DataBase.GetData<PetLevelVO>(_expOldLev.ToString());
            float rate = _expOldExp * 1f / (levelVo.levelExp * _expScale);
            _expSlider.value = rate;
            _expLev.text = $"{_expOldLev}";
            _expRate.text = $"{_expOldExp / _expScale}/{levelVo.levelExp}";
            int curDown = 0;
            float playAudioLastTime = 0;
            // Keeps running while experience is queued or AddAtrr may still queue more; on idle
            // frames only the sound may play.
            while (_expToAdd > 0 || !_expAddSourceFinish)
            {
                // The sound plays at most about once every half second.
                if (Time.realtimeSinceStartup - playAudioLastTime >= 0.501f)
                {
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.nengliang);
                    playAudioLastTime = Time.realtimeSinceStartup;
                }

                if (_expToAdd > 0)
                {
                    curDown = _expToAdd >= _expDownPerFrame ? _expDownPerFrame : _expToAdd;
                    // A step never passes the current level's threshold, so a level-up lands
                    // exactly on it and the rest drains on later frames. Example: levelExp 100,
                    // exp 95, step 10. The step is cut to 5, exp reaches 100, the level rises and
                    // exp restarts at 0 with the next level's config.
                    if (curDown > levelVo.levelExp * _expScale - _expOldExp)
                    {
                        curDown = levelVo.levelExp * _expScale - _expOldExp;
                    }

                    _expToAdd -= curDown;
                    _expOldExp += curDown;
                    if (_expOldExp >= levelVo.levelExp * _expScale)
                    {
                        _expOldLev ++;
                        _expOldExp -= levelVo.levelExp * _expScale;
                        levelVo = DataBase.GetData<PetLevelVO>(_expOldLev.ToString());
                    }

                    rate = _expOldExp * 1f / (levelVo.levelExp * _expScale);
                    _expSlider.value = rate;
                    _expLev.text = $"{_expOldLev}";
                    _expRate.text = $"{_expOldExp / _expScale}/{levelVo.levelExp}";
                }
                yield return  new WaitForEndOfFrame();
            }

            // Releases AddAtrr's wait and hides the bar.
            _expAddWorking = false;
            _exp.gameObject.SetActive(false);
        }

        private IEnumerator LoadToyPrefab()
        {
            if (PetFsm == null)
            {
                yield break;
            }
            Transform toyPoint = PetFsm.transform.FindChild("toy");
            string effectBundle = string.Empty;
            string effectPrefab = string.Empty;
            // The item's icon field holds a bundle and a prefab name separated by a comma.
            // Anything other than exactly two parts counts as no effect.
            string[] effectInfo = UIHelper.StringToTArray<string>(_selectItem.vo.icon, ',');
            if (effectInfo != null && effectInfo.Length == 2)
            {
                effectBundle = effectInfo[0];
                effectPrefab = effectInfo[1];
            }
            if (!string.IsNullOrEmpty(effectBundle) && !string.IsNullOrEmpty(effectPrefab) && toyPoint != null)
            {
                // Same prefab as last time: the existing effect is reset in place instead of
                // loaded again, and a clean effect's state component is reset too.
                if (effectPrefab.Equals(_lastRaiseEffectName) && _raiseEffect != null)
                {
                    if (_data.raiseType == FEED_ATTR.CLEAN && _cleanState != null)
                    {
                        _cleanState.ResetState();
                    }
                    _raiseEffect.transform.localPosition = Vector3.zero;
                    _raiseEffect.transform.localScale = Vector3.one;
                    _raiseEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                }
                else
                {
                    // Waits for the load, so StartClean and StartPlay send their FSM event only
                    // after the effect exists.
                    yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(effectBundle, effectPrefab,(obj) =>
                    {
                        _lastRaiseEffectName = effectPrefab;
                        _raiseEffect = UIHelper.CloneGo(toyPoint, obj, 1f, true, false, false);
                        if (_data.raiseType == FEED_ATTR.CLEAN)
                        {
                            _cleanState = _raiseEffect.AddComponent<UI_CleanEffectState>();
                        }
                        ShaderTools.ForceShaderSpecifyObj(_raiseEffect);
                    }), string.Empty);
                }
                
                // The effect stays inactive until PlayCleanAnim or PlayPlayAnim shows it.
                _raiseEffect.SetActive(false);
            }
            else if (_raiseEffect != null)
            {
                // An item with no effect removes the one left by an earlier item.
                _lastRaiseEffectName = string.Empty;
                Destroy(_raiseEffect);
                _raiseEffect = null;
                _cleanState = null;
            }
        }
        
        private void InitFoodAndWater()
        {
            if (PetFsm != null)
            {
                PetFsm.SendEvent("REACHED_FEED");
            }
        }

        private void RefreshFeedItemPos()
        {
            if (_feedItemGo == null || PetFsm == null)
            {
                return;
            }
            _feedItemGo.transform.position = PetFsm.transform.position;
            // Placed 0.24 units in front of the pet and turned 180 degrees in yaw so it faces the
            // pet. The spot is then shared through PetEnum.
            _feedItemGo.transform.position += PetFsm.transform.forward * 0.24f;
            _feedItemGo.transform.rotation = Quaternion.Euler(PetFsm.transform.rotation.eulerAngles.x, PetFsm.transform.rotation.eulerAngles.y - 180, PetFsm.transform.rotation.eulerAngles.z);
            PetEnum.m_PosToPlaceFood = _feedItemGo.transform.position;
          
            // The bowl shows only for items whose config sets showBowl to 1; FinishOneFoodAndWater
            // hides it again.
            if (_selectItem!=null && _selectItem.vo.showBowl == 1)
            {
                if (_bowlNode != null)
                {
                    _bowlNode.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_bowlNode != null)
                {
                    _bowlNode.gameObject.SetActive(false);
                }          
            }
        }

        private const string StartFoodAndWaterCoroutineName = "StartFoodAndWater";
        private IEnumerator StartFoodAndWater()
        {
            // Waits for the end of the frame before reading the selection.
            yield return new WaitForEndOfFrame();
            if (_selectItem == null)
            {
                yield break;
            }
            string effectBundle = string.Empty;
            string effectPrefab = string.Empty;
            string[] effectInfo = UIHelper.StringToTArray<string>(_selectItem.vo.icon, ',');
            if (effectInfo != null && effectInfo.Length == 2)
            {
                effectBundle = effectInfo[0];
                effectPrefab = effectInfo[1];
            }
            // A new prefab name loads and clones a new effect under _effectNode. The same name
            // reuses the animator already held.
            if (!string.IsNullOrEmpty(effectBundle)&&!string.IsNullOrEmpty(effectPrefab)&&!effectPrefab.Equals(_lastRaiseEffectName))
            {
                yield return AssetBundleManager.CoroutineLoadAsset(effectBundle, effectPrefab, typeof(GameObject), (request) =>
                {
                    GameObject go = request.GetAsset<GameObject>();
                    if (go != null)
                    {
                        GameObject clone = UIHelper.CloneGo(_effectNode, go, 1f, true, true, true);
                        ShaderTools.ForceShaderSpecifyObj(clone);
                        _raiseEffectAnimator = clone.GetComponent<Animator>();
                        _lastRaiseEffectName = effectPrefab;
                    }

                    // AddFoodFinish starts from the load callback, or at once when nothing needs
                    // loading.
                    StopCoroutine("AddFoodFinish");
                    StartCoroutine("AddFoodFinish");
                });
            }
            else
            {
                StopCoroutine("AddFoodFinish");
                StartCoroutine("AddFoodFinish");
            }
        }
        
        // 播放音效等组件   
        private IEnumerator IE_PlayRaiseAudio()
        {
            // Example: audioDelay 0.5, audioMoreCnt 2 and moreDelay 0.2 play the sound at 0.5, 0.7
            // and 0.9 s.
            float wTime = 0f;
            if (forDebug)
            {
                wTime = waitTime;
            }
            else
            {
                wTime = _selectItem.vo.audioDelay;
            }
            yield return new WaitForSeconds(wTime);
            PlayRaiseAudio();
            int mCnt = 0;
            float mDelay = 0.1f;
            if (forDebug)
            {
                mCnt = moreCnt;
                mDelay = moreDelay;
            }
            else
            {
                mCnt = _selectItem.vo.audioMoreCnt;
                mDelay = _selectItem.vo.moreDelay;
            }
            for (int i = 0; i < mCnt;++i)
            {
                yield return new WaitForSeconds(mDelay);
                PlayRaiseAudio();
            }
        }

        private void PlayRaiseAudio()
        {
            // Water always uses its own sound; other items choose by star level, 2 or below versus
            // above 2.
            if (_data.raiseType == FEED_ATTR.WATER)
            {
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.shuibei);
            }
            else if (_selectItem.vo.starLevel <= 2)
            {
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.gouliang);
            }
            else
            {
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.guantou);
            }
        }
        
        private IEnumerator AddFoodFinish()
        {
            if (_raiseEffectAnimator != null)
            {
                _raiseEffectAnimator.SetTrigger("AddFood");
            }
            StopCoroutine("IE_PlayRaiseAudio");
            StartCoroutine("IE_PlayRaiseAudio");
            // The pet FSM gets its feed event only after the item's addFoodTime has passed since
            // the AddFood trigger.
            yield return new WaitForSeconds(_selectItem.vo.addFoodTime);
            DoFeed();
        }

        private void DoFeed()
        {
            if (PetFsm != null)
            {
                // Reached only from the food and water path, so the other types send nothing here.
                switch (_data.raiseType)
                {
                    case FEED_ATTR.FOOD:
                        PetFsm.SendEvent("FEED");
                        break;
                    case FEED_ATTR.WATER:
                        PetFsm.SendEvent("FEED_WATER");
                        break;
                }
            }
        }

        private void PlayFeedAnim()
        {
            StopCoroutine("WaitPlayFeed");
            StartCoroutine("WaitPlayFeed");
        }

        private IEnumerator WaitPlayFeed()
        {
            // A fixed 2.3333 s delay before the EatFood trigger, not taken from item config.
            yield return new WaitForSeconds(2.3333f);
            if (_raiseEffectAnimator != null)
            {
                _raiseEffectAnimator.SetTrigger("EatFood");
            }
        }
        
        private void FinishOneFoodAndWater()
        {
            if (_bowlNode != null)
            {
                _bowlNode.gameObject.SetActive(false);
            }
        }

        private void LeaveFoodAndWater()
        {
        }
        
        // ------------------------------- 梳洗 --------------------------
        private void InitClean()
        {
            if (PetFsm != null)//进入梳洗模式
            {
                PetFsm.SendEvent("WANT_TO_CLEAN");
            }
        }

        private const string StartCleanCoroutineName = "StartClean";
        private IEnumerator StartClean()
        {
            // Fog is created from the home theme's prefab only while none exists; later cleans
            // reuse it.
            if (_showerFogPoint != null && _cleanFog == null)
            {
                HomeThemeVO themeVO = DataBase.GetData<HomeThemeVO>(GameProxy.m_PlayerInfo.Theme.ToString());
                if (!string.IsNullOrEmpty(themeVO.showerFogPrefab))
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.general_assets_bundle.ToString(), themeVO.showerFogPrefab, (obj) =>
                    {
                        _cleanFog = UIHelper.CloneGo(_showerFogPoint, obj, 1f, true, false, false);
                    });
                }                
            }
            
            // Waits for LoadToyPrefab to finish so DoClean runs with the effect ready.
            StopCoroutine("LoadToyPrefab"); 
            yield return StartCoroutine("LoadToyPrefab"); 
            DoClean();
        }

        private void DoClean()
        {
            // Star levels 1 to 4 pick the matching brushing sound; any other value falls back to
            // the first.
            switch (_selectItem.vo.starLevel)
            {
                case 1:
                    PetEnum.m_CurCleanAudioID = PetEnum.AudioID.Brushing1;
                    break;
                case 2:
                    PetEnum.m_CurCleanAudioID = PetEnum.AudioID.Brushing2;
                    break;
                case 3:
                    PetEnum.m_CurCleanAudioID = PetEnum.AudioID.Brushing3;
                    break;
                case 4:
                    PetEnum.m_CurCleanAudioID = PetEnum.AudioID.Brushing4;
                    break;
                default:
                    PetEnum.m_CurCleanAudioID = PetEnum.AudioID.Brushing1;
                    break;
            }
            if (PetFsm != null)
            {
                // Clothes are hidden for the clean and shown again by FinishOneClean.
                facade.DispatchEvent(new GameEvent(Event_Enum.Pet_ShowOrHideCloth.ToString(), false));
                PetFsm.SendEvent("CLEAN");
            }
        }

        private void PlayCleanAnim()
        {
            if (_raiseEffect != null)
            {
                _raiseEffect.SetActive(true);
            }

            if (_cleanFog != null)
            {
                _cleanFog.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Hides the effect and the fog but leaves the clothes hidden until FinishOneClean.
        /// </summary>
        private void CleanAnimFinish()
        {
            if (_raiseEffect != null)
            {
                _raiseEffect.SetActive(false);
            }

            if (_cleanFog != null)
            {
                _cleanFog.gameObject.SetActive(false);
            }
        }
        
        private void FinishOneClean()
        {
            if (_raiseEffect != null)
            {
                _raiseEffect.SetActive(false);
            }

            if (_cleanFog != null)
            {
                _cleanFog.gameObject.SetActive(false);
            }

            facade.DispatchEvent(new GameEvent(Event_Enum.Pet_ShowOrHideCloth.ToString(), true));
        }

        /// <summary>
        /// Clearing the name makes the next LoadToyPrefab load a fresh effect.
        /// </summary>
        private void LeaveClean()
        {
            if (_raiseEffect != null)
            {
                _cleanState = null;
                _lastRaiseEffectName = string.Empty;
                Destroy(_raiseEffect);
            }

            if (_cleanFog != null)
            {
                Destroy(_cleanFog);
            }
        }
        
        // ------------------------------- 玩耍 --------------------------
        private void InitPlay()
        {
            if (PetFsm != null)//进入玩耍模式
            {
                PetFsm.SendEvent("REACHED_PLAY");
            }
        }

        private const string StartPlayCoroutineName = "StartPlay";
        private IEnumerator StartPlay()
        {
            // Waits for the effect to load before DoPlay sends the play event.
            StopCoroutine("LoadToyPrefab");
            yield return StartCoroutine("LoadToyPrefab");
            DoPlay();
        }
        
        private void DoPlay()
        {
            if (PetFsm != null)
            {
                // The item's playAnimId selects the pet's play action through PetEnum before
                // DO_PLAY is sent.
                PetEnum.m_CurPlayActID = (PetEnum.ActID)_selectItem.vo.playAnimId;
                PetFsm.SendEvent("DO_PLAY");
            }
        }

        private void PlayPlayAnim()
        {
            if (_raiseEffect != null)
            {
                _raiseEffect.SetActive(true);
            }
        }

        private void FinishOnePlay()
        {
            if (_raiseEffect != null)
            {
                _raiseEffect.SetActive(false);
            }
        }
        
        private void LeavePlay()
        {
            if (_raiseEffect != null)
            {
                // Clearing the name makes the next play use load a fresh effect.
                _lastRaiseEffectName = string.Empty;
                Destroy(_raiseEffect);
            }
        }
    }
}
