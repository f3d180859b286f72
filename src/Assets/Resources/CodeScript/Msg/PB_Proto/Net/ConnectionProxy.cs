/*
 * Wires the client's network lifecycle to facade events: OnCreate registers handlers for connect,
 * session-key receipt, reconnect success, socket close and the struggle state, and OnDispose
 * removes the same handlers. On NetConnect, doCreateConnection reads "host:port" from the static
 * _tokeninfo, closes any earlier static connection, builds a new NetConnection and calls doLogin.
 * When the session key arrives, the proxy queues a one-shot message-box cleanup, waits for the
 * player's location and then sends the login request. toUpdate must be called repeatedly to pump
 * the connection and run that queued cleanup, and Send forwards typed protobuf messages over the
 * shared connection.
 */
using System;
using UnityEngine;

using UnitySocket = UnitySocket.UnitySocket;
using CallFn = melbeVo.CallFn;

using ProtoBuf;
using proto;


namespace melbeVo.Net
{
    public class ConnectionProxy : ProxyBasic
    {
        public const string NAME = "ConnectionProxy";
        /// <summary>
        /// Must hold an address of the form "host:port" before the NetConnect event fires, because
        /// doCreateConnection splits it on ':'.
        /// </summary>
        public static LoginSceneProxy.StructServerTokenInfo _tokeninfo;

        /// <summary>
        /// Static and shared by every caller; doCreateConnection closes it and replaces it on each
        /// connect.
        /// </summary>
        public static NetConnection connection;


        public ConnectionProxy(string NAME)
            : base(NAME)
        {
            // Each construction overwrites the static instance, so the most recently built proxy
            // is the one reachable through it.
            instance = this;
        }

        public static ConnectionProxy instance = null;

        public override void OnCreate()
        {
            keep = true;
            // Every handler added here is removed in OnDispose with the same event name and
            // delegate; keep the two lists in step.
            facade.AddEvent(Event_Enum.NetConnect.ToString(), doCreateConnection);
            facade.AddEvent(NetBuffer.Net.Event.Enum_NetEvent.RecvSKey.ToString(), getSKey_success_back);

            facade.AddEvent(NetBuffer.Net.Event.Enum_NetEvent.ClientSocketEvent_Reconnect_Success.ToString(), reconnect_success_back);


            //socket断开，app强制退出
            facade.AddEvent(Enums.Enum_Base.NetCloseConnect.ToString(), OnSocketClosed);
            //socket断开，进入到struggle状态
            facade.AddEvent(NetBuffer.Net.Event.Enum_NetEvent.ClientSocketEvent_Stuggle.ToString(), OnSocketAutoReconnect);
        }

        bool OnSocketAutoReconnect(object[] args)
        {
            GameApp.ApplicationReconnect();
            return true;
        }

        bool OnSocketClosed(object[] args)
        {
            // Both the confirm and the cancel callbacks quit the application, so any choice in the
            // alert ends the app.
            MessageBox.SendAlertMsg(ConvertDataMgr.VeryfyLocalLanguage("1013"), () =>
            {
                GameApp.ApplicationQuit();

            }, () =>
            {
                GameApp.ApplicationQuit();

            });
            return true;
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.NetConnect.ToString(), doCreateConnection);
            facade.RemoveEvent(NetBuffer.Net.Event.Enum_NetEvent.RecvSKey.ToString(), getSKey_success_back);

            //移除重连回调方法
            facade.RemoveEvent(NetBuffer.Net.Event.Enum_NetEvent.ClientSocketEvent_Reconnect_Success.ToString(), reconnect_success_back);

            //socket断开，app强制退出
            facade.RemoveEvent(Enums.Enum_Base.NetCloseConnect.ToString(), OnSocketClosed);
            //socket断开，进入到struggle状态
            facade.RemoveEvent(NetBuffer.Net.Event.Enum_NetEvent.ClientSocketEvent_Stuggle.ToString(), OnSocketAutoReconnect);
        }

        private bool reconnect_success_back(object[] args)
        {
            // Restarts the heartbeat timer with a value of 10, sending a fresh heartbeat request
            // on each tick, before the app is told the reconnect succeeded.
            TimerMgr.HeartBeatStart(10 , () =>{ new C2S_HEART_BEAT_REQ_rqst().execute(); });
            GameApp.ApplicationReconnect_Success();
            return true;
        }

        private bool getSKey_success_back(object[] args)
        {
            DebugTool.LogYellow("-------- get_SKey_success_back ---------->>>>>>>>");

            DebugTool.LogYellow(LoginInfo.loginInfo[0] + " /xxx/ " + LoginInfo.loginInfo[1]);

            // Queues a one-shot action; toUpdate runs it on its next call and then clears it.
            MessageBox.CleanMessageBox = MessageBox.HiddenMsgBox;

            // The login request goes out only from inside this callback, after the location lookup
            // delivers a position.
            GameProxy.GetMyLocation((pos) => {
                // 向服务器发送我的请求
                new C2S_LOGIN_REQ_rqst().execute(new C2S_LOGIN_REQ_rqst.LoginReqData{location = pos});
                DebugTool.LogRed("正式登陆请求,给me.playervo赋值");
            });
            return true;
        }

        protected bool doCreateConnection(object[] args)
        {
            // Gives the socket layer the message type map before the connection is created.
            global::UnitySocket.UnitySocket.MSG_haldlerPool = MsgPool.MSG_handlerPool;

            NetworkConfig config = NetworkConfig.GetInstance();
            string[] addr = _tokeninfo.addr.Split(':');
            config.ip = addr[0];
            config.port = int.Parse(addr[1]);

            DebugTool.LogError(string.Format(" 将 -------->> 与: {0} ,端口: {1} 创建 socket", addr[0], addr[1]));

            // The earlier connection is closed before the field is reassigned, so only the new one
            // stays referenced here.
            if (connection != null)
            {
                connection.Close2();
            }

            connection = new NetConnection(config);
            doLogin();
            return true;
        }

        public void toUpdate()
        {
            if (connection != null)
            {
                connection.ToUpdate();
            }
            if (MessageBox.CleanMessageBox != null)
            {
                MessageBox.CleanMessageBox();
                // Cleared after running so the queued action fires once per assignment.
                MessageBox.CleanMessageBox = null;
            }

        }

        protected void doLogin()
        {
            // Reads the player's id and session key from GameProxy.m_PlayerInfo and only logs
            // them; the null check decides whether the second log line is written.
            uint userId = me.UserId;
            uint skey = me.Skey;

            DebugTool.LogYellow(LoginInfo.loginInfo[0] + " /xx/ " + LoginInfo.loginInfo[1]);
            DebugTool.LogRed("<------------------连接成功，1 进行  skey 申请 ------------------>");
            if (connection != null)
            {
                DebugTool.LogBlue(string.Format("<------------------连接成功，2 进行 skey 申请 id:{0}, skey:{1}------------------>", userId, skey));
            }
        }

        public void Send<T>(ushort cmd, T data)
        {
            // The numeric overload casts the code to CMD_PLAYER and defers to the typed overload.
            Send<T>((CMD_PLAYER)cmd, data);
        }

        public void Send<T>(CMD_PLAYER cmd, T data)
        {
            DebugTool.LogYellow("发送pb :: " + data.GetType().FullName);
            // When no connection exists the message is only logged and is not sent.
            if (connection != null)
                connection.Send<T>((ushort)cmd, data, false);
        }

        PlayerAttr me
        {
            get
            {
                return GameProxy.m_PlayerInfo;
            }
        }

    }
}
