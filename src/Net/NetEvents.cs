/*
 * Connection event names and the command-to-handler table that NetConnection uses; NetConnection
 * dispatches these enum members by their ToString names.
 */
namespace NetBuffer.Net.Event
{
    public enum Enum_NetEvent
    {
        /// <summary>
        /// Queued once, right after the TCP connect succeeds.
        /// </summary>
        RecvSKey,
        ClientSocketEvent_Reconnect_Success,
        ClientSocketEvent_Stuggle,
        NetError,
        Enum_NetEvent_ConnectSuccessHandler,
        Disconnected,
        CloseNetEvent,
        NetReStart,
        DataNotConnect,
    }
}

namespace Enums
{
    public enum Enum_Base
    {
        /// <summary>
        /// Raised when the reader thread stops without Close2 having been called.
        /// </summary>
        NetCloseConnect,
    }
}

namespace UnitySocket
{
    public class UnitySocket
    {
        /// <summary>
        /// 命令号 => 处理类 (S2C_Handler)
        /// </summary>
        public static System.Collections.Generic.Dictionary<ushort, System.Type> MSG_haldlerPool;
    }
}

namespace melbeVo
{
    public static class LoginInfo
    {
        public static bool LoginState;
        /// <summary>
        /// [0] 用户ID, [1] skey
        /// </summary>
        public static uint[] loginInfo = new uint[2];
    }
}
