/*
 * Runs the friend-visit hit panel: hit events fill a progress bar, then the panel swaps to an
 * award view whose click sends a request to the server. On each show, BeforeShow moves pets to
 * layer pet2, and FillData uses the shared m_PetHitReached flag to choose the progress or award
 * state. Hits count only while _canClick is set. Reaching HitTarget calls InitAward, which sets
 * the flag so later shows open on the award. The server response shows the rewards and hides the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    public class UI_FriendHit : UI_AniView
    {
        /// <summary>
        /// Front1 covers the first 20 of the bar's 188 units; progress below that is drawn by
        /// Front1's fill amount, above it by resizing Front0 to progress * 188.
        /// </summary>
        const float m_UseFront1 = 20f;
        const float m_ProMax = 188f;

        Transform _closeBtn;

        Transform _tips;
        Transform _front0;
        Image _front1;
        Text _pro;

        Transform _award;
        Text _tip2;


        int _clickedCnt; // 已经点击的次数
        bool _canClick; // 是否能点击
        bool _clickedAward; // 是否已经点击了宠物生病按钮


        UI_VisitFriendProxy _uiVisitFriendProxy;
        /// <summary>
        /// Looked up from the facade on first access and cached, so later reads skip the lookup;
        /// TVisitFriendProxy below works the same way.
        /// </summary>
        UI_VisitFriendProxy TUIVisitFriendProxy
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

        VisitFriendProxy _visitFriendProxy;
        protected VisitFriendProxy TVisitFriendProxy
        {
            get
            {
                if (_visitFriendProxy == null)
                {
                    _visitFriendProxy = (VisitFriendProxy)facade.GetProxy(VisitFriendCommand.NAME);
                }
                return _visitFriendProxy;
            }
        }

        public PlayMakerFSM HePetFSM { get { return FSMHelper.GetPetFsm(CMD_Enum.FriendPetHe); } }

        protected override void DoGameAwake()
        {
            #region 顶部按钮
            _closeBtn = _ui.FindChild("CloseBtn");
            _closeBtn.GetChild((go) =>
            {
                UIHelper.FillCommonBtn(go, new UIHelper.FillCommonBtnData { clickEvent = delegate(GameObject goo) { TryHide(); } });
            });
            #endregion

            #region 界面元素

            #region Tips界面
            _tips = _ui.FindChild("Tips");
            _front0 = _tips.FindChild("Front0");
            _front1 = _tips.FindChild("Front1").GetComponent<Image>();
            _pro = _tips.FindChild("Pro").GetComponent<Text>();
            #endregion

            #region Award
            _award = _ui.FindChild("Award");
            _award.gameObject.SetActive(false);
            _tip2 = _award.FindChild("Tip2").GetComponent<Text>();
            // Award click is ignored once a request was sent, and refused with a message when
            // m_Love is below 5 * (hei_counter + 1), e.g. 5 when hei_counter is 0 and 10 when it
            // is 1.
            UGUIEventListener.Get(_award.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate(GameObject go)
            {
                if (_clickedAward)
                    return;
                if (TUIVisitFriendProxy.m_Love < 5 * (TUIVisitFriendProxy.hei_counter + 1))
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("395"));
                    return;
                }
                // Set before sending so a second click cannot send a duplicate request; only
                // InitPro clears it again.
                _clickedAward = true;
                new C2S_SNS_HOME_HEI_REQ().execute(new C2S_SNS_HOME_HEI_REQ.SnsHomeHeiReqData
                {
                    player_id = VisitFriendProxy._friend.id
                });
            };
            #endregion

            #endregion
            #region 事件相关
            facade.AddEvent(Event_Enum.UIVisitFriend_HitOneTime.ToString(), EventHitOneTime);
            facade.AddEvent(Event_Enum.UIFriendHit_HitRsp.ToString(), EventHitRsp);
            #endregion

            TranslateStaticLabel();

            TryShow(true);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.UIVisitFriend_HitOneTime.ToString(), EventHitOneTime);
            facade.RemoveEvent(Event_Enum.UIFriendHit_HitRsp.ToString(), EventHitRsp);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            TryShow(true);
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            UI_GameGuider.CheckUIGameGuider("10063");
            facade.DispatchEvent(new GameEvent(Event_Enum.UIFriendSub_ShowOrHideFriendSub.ToString(), new object[] { true }));
            // Undoes BeforeShow's pet2 layer switch and stops further hit events from counting.
            TVisitFriendProxy.SwitchPetLayer(Enum_Layer.pet1);
            _canClick = false;
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            facade.RemoveCmd(UI_FriendHitCommand.NAME);
        }

        protected override bool BeforeShow(int flag)
        {
            // Pets go to layer pet2 while the panel shows; FillData then resets the counters or
            // opens the award before the base show runs.
            TVisitFriendProxy.SwitchPetLayer(Enum_Layer.pet2);
            FillData();
            return base.BeforeShow(flag);
        }

        #region 事件
        private bool EventHitRsp(params object[] args)
        {
            // Expects exactly one argument, the reward list; any other shape is ignored.
            if (args == null || args.Length != 1)
                return true;
            List<Res> list = (List<Res>)args[0];
            // The reward popup is placed at the award panel's canvas position and quits itself
            // after one second; the panel then hides.
            CommonDataMgr.GetNormalReward(new GetRewardData
            {
                drop_list = ConvertDataMgr.Res2DropData(list),
                isAutoQuit = true,
                quitTime = 1f,
                pos = UIHelper.CalUIPosRelateToCanvas(_award)
            });
            TryHide();
            return true;
        }

        bool EventHitOneTime(params object[] args)
        {
            // Hits that arrive while the award is shown or the panel is hiding are dropped.
            if (_canClick)
            {
                _clickedCnt++;
                RefreshPro();
            }
            return true;
        }
        #endregion

        #region 数据相关
        private void FillData()
        {
            // m_PetHitReached lives in VisitFriendProxy, so it outlasts this panel's hide; once it
            // is set, every show opens the award directly.
            if (TVisitFriendProxy.m_PetHitReached)
            {
                InitAward();
            }
            else
            {
                InitPro();
            }
        }

        void InitPro()
        {
            _tips.gameObject.SetActive(true);
            _award.gameObject.SetActive(false);

            _clickedCnt = 0;
            _canClick = true;
            _clickedAward = false;
            RefreshPro();
        }


        void InitAward()
        {
            if (HePetFSM != null)
            {
                // Sends the friend's pet state machine its sick event; skipped when no FSM is
                // found.
                HePetFSM.SendEvent("TO_SICK");
            }
            TVisitFriendProxy.m_PetHitReached = true;

            _canClick = false;
            _tips.gameObject.SetActive(false);
            _award.gameObject.SetActive(true);
            // Text 528 is filled with the love needed for the request, the same 5 * (hei_counter +
            // 1) that the click checks.
            _tip2.text = ConvertDataMgr.GetTextByID("528", (5 * (TUIVisitFriendProxy.hei_counter+1)).ToString());
        }
        #endregion

        #region 表现相关
        void RefreshPro()
        {
            // Caps the count so extra hits cannot push the text past the target, e.g. it stays at
            // 10/10.
            if (_clickedCnt >= UI_FriendHitProxy.HitTarget)
            {
                _clickedCnt = UI_FriendHitProxy.HitTarget;
            }
            float per = Mathf.Clamp01(_clickedCnt * 1f / (UI_FriendHitProxy.HitTarget * 1f));
            // The threshold equals m_UseFront1 / m_ProMax (20/188), where Front1's fill reaches 1.
            // Below it the fill is per * 188 / 20, e.g. 1 hit of 10 gives 0.94. Above it Front0 is
            // resized, e.g. 2 hits give width 37.6.
            if (per <= 0.10638298f)
            {
                _front1.gameObject.SetActive(true);
                _front0.gameObject.SetActive(false);
                _front1.fillAmount = per * m_ProMax / m_UseFront1;
            }
            else
            {
                _front1.gameObject.SetActive(false);
                _front0.gameObject.SetActive(true);
                (_front0 as RectTransform).sizeDelta = new Vector2(per * m_ProMax, 18f);
            }
            _pro.text = string.Format("{0}/{1}", _clickedCnt, UI_FriendHitProxy.HitTarget);
            // Reaching the target switches to the award state at once, which also clears
            // _canClick.
            if (_clickedCnt >= UI_FriendHitProxy.HitTarget)
            {
                InitAward();
            }
        }
        #endregion

        private void TranslateStaticLabel()
        {
            // Tip
            UIHelper.TranslateStaticLable(transform, "527", string.Empty, "UI/Tips/Tip");
            // Tip1
            UIHelper.TranslateStaticLable(transform, "1072", string.Empty, "UI/Award/Tip1");
        }
    }
}
