/*
 * Holds mailbox state shared between the window and server replies: the mail list and three flags.
 * A query reply replaces the list, sets _emailDataIsNew and dispatches Email_EmailDataReady.
 * SetMailRead flips a mail's local read flag and dispatches Email_SetReadRefreshList. A set-read
 * reply clears the mail red dot once no unread mail remains.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    public class UI_EmailProxy : ProxyBasic
    {
        /// <summary>
        /// Static, so it outlives the proxy; UI_Email.InitData sets it from the homeType.
        /// </summary>
        public static uint msgChatPlayerID;

        /// <summary>
        /// _msgInited guards the chat loader, _emailDataIsNew tells the window to rebuild, and
        /// _emailDataHadQuery limits mail queries to one.
        /// </summary>
        public bool _msgInited;
        public bool _emailDataIsNew;
        public bool _emailDataHadQuery;
        /// <summary> 邮件数据(客户端用于显示的部分) </summary>
        public List<Mail> _listEmailData;

        /// <summary>
        /// 进入类型
        /// </summary>
        public enum HomeType
        {
            /// <summary> 自己 </summary>
            Self,
            /// <summary> 好友 </summary>
            Friend,
        }
        /// <summary>
        /// 邮件传入数据
        /// </summary>
        public class MailEnterData : IData
        {
            public MailType emailType;
            public UI_EmailProxy.HomeType homeType;
        }
        /// <summary>
        /// OnlyMessage affects only which sections BeforeShow shows; SwitchTab handles only Mail
        /// and Message.
        /// </summary>
        public enum MailType
        {
            Mail,
            Message,
            OnlyMessage
        }
        public UI_EmailProxy(String NAME) : base(NAME) { }
        #region 重写

        public override void OnCreate()
        {
            facade.AddEvent(Event_Enum.Email_EmailQueryRsp.ToString(), EventEmailQuryRsp);
            facade.AddEvent(Event_Enum.Email_SetReadRsp.ToString(), EventSetReadRsp);
        }
        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Email_EmailQueryRsp.ToString(), EventEmailQuryRsp);
            facade.RemoveEvent(Event_Enum.Email_SetReadRsp.ToString(), EventSetReadRsp);
        }
        #endregion
        /// <summary>
        /// 标记邮件阅读
        /// </summary>
        /// <param name="id"></param>
        public void SetMailRead(long id)
        {
            // A null or empty list, or an id that is not found, changes nothing and dispatches no
            // event.
            if (_listEmailData == null || _listEmailData.Count <= 0) return;
            var _data = _listEmailData.Find(x => x.id == id);
            if (_data != null)
            {
                _data.read = true; //设置标记
                facade.DispatchEvent(new GameEvent(Event_Enum.Email_SetReadRefreshList.ToString(), null));
            }
        }
        private bool EventSetReadRsp(object[] args)
        {
            // The single argument is only counted, never read; the check works from the local read
            // flags.
            if (args == null || args.Length != 1) return true;
            if (_listEmailData != null && _listEmailData.Count > 0)
            {
                bool _remainUnReadMail = false;
                foreach (var data in _listEmailData)
                {
                    if (!data.read)
                    {
                        _remainUnReadMail = true;
                        break;
                    }
                }
                if (!_remainUnReadMail)
                {
                    RedDot _red = new RedDot();
                    _red.new_mail = false;
                    GameProxy.m_PlayerInfo.SetRedDot(_red);
                }
            }
            return true;
        }

        private bool EventEmailQuryRsp(object[] args)
        {
            // Unlike the other handlers, this one returns false for a bad argument count.
            if (args == null || args.Length != 1) return false;
            // The list reference is stored as given; UI_Email sorts this same list in place.
            _listEmailData = (List<Mail>)args[0];
            _emailDataIsNew = true;
            facade.DispatchEvent(new GameEvent(Event_Enum.Email_EmailDataReady.ToString(), null));
            return true;
        }
    }
}
