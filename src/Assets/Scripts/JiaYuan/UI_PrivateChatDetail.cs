/*
 * Shows the private chat detail panel for one friend and relays that friend's new messages to the
 * chat list. UI_PrivateChatDetailCommand loads the panel and calls InitData, which stores the
 * friend data on the shared UI_PrivateChatDetailProxy and asks for a show. BeforeShow sets the
 * name and hides the home side nodes, and AfterShow fits the layout and starts the message-chat
 * command on this object. Hiding brings the home nodes back and removes both commands, and
 * destroying marks the friend's messages read and drops the event handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


namespace melbeVo
{
    /// <summary>
    /// 创建日期	2020-12-08 14:25:02
    /// UI_PrivateChatDetail.cs
    /// 私聊详情界面
    /// </summary>
    public class UI_PrivateChatDetail : UI_AniView
    {
        private Transform _closeBtn;
        private UnityEngine.UI.Text _playerName;
        /// <summary>
        /// Filled lazily by the TUIPrivateChatDetailProxy property; use that property rather than
        /// this field.
        /// </summary>
        private UI_PrivateChatDetailProxy _uiPrivateChatDetailProxy;

        // GameObject init
        //========================================

        protected override void DoGameAwake()
        {
            // Both children are looked up by name, so the prefab must contain "CloseBtn" and a
            // "playerName" child that has a Text.
            _closeBtn = _ui.FindChild("CloseBtn");
            _playerName = _ui.FindChild("playerName").GetComponent<UnityEngine.UI.Text>();

            FillBtn();


            // All three handlers return true and are removed again in GameOnDestroy with the same
            // delegates.
            this.facade.AddEvent(Event_Enum.PrivateChat_NewChatNotice.ToString(), EventNewChatNotice);
            this.facade.AddEvent(Event_Enum.PrivateChatDetail_HideChatDetail.ToString(), EventHideChatDetail);
            this.facade.AddEvent(Event_Enum.PrivateChat_ClickLinkForceClose.ToString(), EventClickLinkForceClose);
            TranslateStaticLabel();

            // BeforeShow reads initData.friend, so a show only succeeds once InitData has stored
            // the friend data on the proxy.
            TryShow(false, true, false, 0);
        }

        protected override void GameOnDestroy()
        {
            // Needs initData to still be set, because the friend id comes from the proxy.
            GameProxy.pChatMgr.datas.MarkRead(TUIPrivateChatDetailProxy.initData.friend.id);


            base.GameOnDestroy();
            
            this.facade.RemoveEvent(Event_Enum.PrivateChat_NewChatNotice.ToString(), EventNewChatNotice);
            this.facade.RemoveEvent(Event_Enum.PrivateChatDetail_HideChatDetail.ToString(), EventHideChatDetail);
            this.facade.RemoveEvent(Event_Enum.PrivateChat_ClickLinkForceClose.ToString(), EventClickLinkForceClose);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);

            // The as-cast gives null for any other IData type, and BeforeShow later reads friend
            // from this value.
            TUIPrivateChatDetailProxy.initData = data as UI_PrivateChatDetailProxy.PrivateChatDetailInitData;

            TryShow(false, true, false, 0);
        }
        //GameObject function
        //========================================

        /// <summary>
        /// 隐藏前
        /// </summary>
        protected override void BeforeHide(int flag)
        { 
           
            base.BeforeHide(flag);

            // GetComponent returns null when there is no AutoFitable, hence the check; if one
            // exists it stays disabled after hiding.
            AutoFitable af = gameObject.GetComponent<AutoFitable>();
            if (af != null)
            {
                af.enabled = false;
            }

            // The true flag here mirrors the false sent in BeforeShow, so the home side nodes come
            // back when this panel hides.
            this.facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),
            UI_HomeNodeAni.NodeAniShowType.Side, true));
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);

            // The message-chat command is only registered in InitMessageChat during AfterShow, so
            // it is checked before removal; the detail command is removed unconditionally.
            if (this.facade.HasCmd(UI_PrivateMsgChatCommand.NAME)) { 
                this.facade.RemoveCmd(UI_PrivateMsgChatCommand.NAME);
            }
            this.facade.RemoveCmd(UI_PrivateChatDetailCommand.NAME);
        }

        //MVC function
        //========================================
        protected override bool BeforeShow(int flag)
        { 

            // Requires initData.friend to be non-null; it comes from InitData.
            _playerName.text = TUIPrivateChatDetailProxy.initData.friend.nickname;

            this.facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),
            UI_HomeNodeAni.NodeAniShowType.Side, false));

            return base.BeforeShow(flag);
        }
        protected override void AfterShow(int flag)
        { 
            base.AfterShow(flag);
            // The layout is fitted before the chat is initialized, so the chat view starts from
            // the fitted layout.
            UGUI_Layout.AutoFit(gameObject);
            InitMessageChat();
        }

        //Event Function
        //========================================

        private bool EventHideChatDetail(object[] args)
        {
            TryHide(false, false, 0);
            return true;
        }

        private bool EventClickLinkForceClose(object[] args)
        {
            // Differs from EventHideChatDetail only in the first TryHide argument, which
            // UI_AniView interprets.
            TryHide(true, false, 0);
            return true;
        }

        private bool EventNewChatNotice(object[] args)
        {
            // The event must carry exactly two arguments, and only the first is used.
            if (args == null || args.Length != 2)
            {
                return true;
            }
             
            // The direct cast throws InvalidCastException if args[0] is not a PChat_OneChat.
            PChat_OneChat chat_data = (PChat_OneChat)args[0];
            if (chat_data.friend.id != TUIPrivateChatDetailProxy.initData.friend.id)
            {//不是正处于聊天中的朋友
                return true;
            }

            // Example: the stored nickname "A" and an incoming nickname "B" make both the proxy
            // data and the title show "B".
            if (!chat_data.friend.nickname.Equals(TUIPrivateChatDetailProxy.initData.friend.nickname))
            { 
                TUIPrivateChatDetailProxy.initData.friend.nickname = chat_data.friend.nickname;
                _playerName.text = TUIPrivateChatDetailProxy.initData.friend.nickname;
            }

            // The single chat is wrapped in a List inside an object[], so listeners get the same
            // shape as a batch of chats.
            this.facade.DispatchEvent(new GameEvent(Event_Enum.PrivateChatDetail_GetNewChats.ToString()
                , new object[]{new List<PChat_OneChat> { chat_data }}));


            return true;
        }
        //private function
        //========================================
        private void InitMessageChat()
        {
            UI_PrivateMsgChat ui_chat = GetComponent<UI_PrivateMsgChat>();
            // Registers and then executes, passing the UI_PrivateMsgChat on this object (null if
            // none) as the event value; AfterHide removes the registration.
            this.facade.RegisterCmd(typeof(UI_PrivateMsgChatCommand), UI_PrivateMsgChatCommand.NAME);
            this.facade.ExecuteCmd(new GameEvent(UI_PrivateMsgChatCommand.NAME, ui_chat));
        }
        //========================================
        private void FillBtn()
        {
            // The button is filled in a callback that gets the inner GameObject; its label is text
            // ID "178" and a click hides the panel like EventHideChatDetail.
            PrefabInPrefab.GetChild(_closeBtn, delegate (GameObject x) 
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    text = ConvertDataMgr.GetTextByID("178"),
                    clickEvent = (go) =>
                    {
                        TryHide(false, false, 0);
                    }
                });
            });
        }

        protected UI_PrivateChatDetailProxy TUIPrivateChatDetailProxy
        {
            get
            {
                if (_uiPrivateChatDetailProxy == null)
                {
                    // The cast expects the proxy that UI_PrivateChatDetailCommand.OnCreate
                    // registers under its NAME.
                    _uiPrivateChatDetailProxy = (UI_PrivateChatDetailProxy)facade.GetProxy(UI_PrivateChatDetailCommand.NAME);
                }
                return _uiPrivateChatDetailProxy;
            }
        }

        private void TranslateStaticLabel()
        {

        }
    }
}
