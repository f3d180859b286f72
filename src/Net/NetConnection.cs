/*
 * Runs the client side of the game socket: a background thread connects, reads whole frames with
 * NetFrame and queues them, and the main thread drains the queue in ToUpdate, dispatching
 * connection events by name and handing each data frame to a new S2C_Handler chosen by command
 * number. Send may run on any thread and waits briefly for the connection. Close2 sets the shared
 * closed flag, which quiets the reader and stops ToUpdate.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using NetBuffer.Net.Event;
using NetBuffer.Net.Protocol;
using ProtoBuf;

namespace melbeVo.Net
{
    /// <summary>
    /// Process-wide address holder, created on first GetInstance; NetConnection reads ip and port
    /// from the instance it is given once its thread runs.
    /// </summary>
    public class NetworkConfig
    {
        static NetworkConfig _instance;

        public string ip;
        public int port;

        public static NetworkConfig GetInstance()
        {
            if (_instance == null) _instance = new NetworkConfig();
            return _instance;
        }
    }

    /// <summary>
    /// 与游戏服务器的 socket 连接: 后台线程收包, ToUpdate 在主线程按命令号交给处理类
    /// </summary>
    public class NetConnection
    {
        struct Frame
        {
            public ushort cmd;
            public ushort errCode;
            public byte[] payload;
            public string netEvent;
        }

        TcpClient client;
        NetworkStream stream;
        /// <summary>
        /// The only hand-off from the reader thread to the main thread; ConcurrentQueue keeps
        /// arrival order and needs no extra lock.
        /// </summary>
        readonly ConcurrentQueue<Frame> received = new ConcurrentQueue<Frame>();
        /// <summary>
        /// Keeps two Send calls from interleaving their bytes in the stream.
        /// </summary>
        readonly object sendLock = new object();
        volatile bool closed;

        public NetConnection(NetworkConfig config)
        {
            Thread reader = new Thread(() => Run(config.ip, config.port));
            reader.IsBackground = true;
            reader.Start();
        }

        void Run(string ip, int port)
        {
            try
            {
                client = new TcpClient();
                client.NoDelay = true;
                client.Connect(ip, port);
                stream = client.GetStream();
                // Queued before any data frame, so ToUpdate raises the connected event ahead of
                // the first server message.
                received.Enqueue(new Frame { netEvent = Enum_NetEvent.RecvSKey.ToString() });
                ushort cmd, errCode;
                byte[] payload;
                while (!closed && NetFrame.Read(stream, out cmd, out errCode, out payload))
                    received.Enqueue(new Frame { cmd = cmd, errCode = errCode, payload = payload });
            }
            catch (Exception e)
            {
                if (!closed) DebugTool.LogError("socket error: " + e.Message);
            }
            // Reached after a clean end of stream and after an error alike; a prior Close2 call
            // suppresses the close event.
            if (!closed) received.Enqueue(new Frame { netEvent = Enums.Enum_Base.NetCloseConnect.ToString() });
        }

        public void Send<T>(ushort cmd, T data, bool encrypt)
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, data);
            byte[] buf = NetFrame.Pack(cmd, 0, ms.ToArray());
            try
            {
                lock (sendLock)
                {
                    // A Send made before the connect finishes waits up to 5000 ms for the stream;
                    // if it is still missing, the message is dropped without a log.
                    if (stream == null) SpinWait.SpinUntil(() => stream != null || closed, 5000);
                    if (stream == null) return;
                    stream.Write(buf, 0, buf.Length);
                }
            }
            catch (Exception e)
            {
                DebugTool.LogError("socket send error: " + e.Message);
            }
        }

        /// <summary>
        /// 主线程调用: 处理收到的包和连接事件
        /// </summary>
        public void ToUpdate()
        {
            Frame frame;
            // Handles everything queued so far in one call, in arrival order; frames still queued
            // once closed turns true are left unhandled.
            while (!closed && received.TryDequeue(out frame))
            {
                if (frame.netEvent != null)
                {
                    Facade.instance.DispatchEvent(new GameEvent(frame.netEvent, null));
                    continue;
                }
                Type handler;
                // A cmd with no entry, or a pool not yet built, is logged and skipped so later
                // frames still run.
                if (UnitySocket.UnitySocket.MSG_haldlerPool == null || !UnitySocket.UnitySocket.MSG_haldlerPool.TryGetValue(frame.cmd, out handler))
                {
                    DebugTool.LogError("no handler for cmd " + frame.cmd);
                    continue;
                }
                ((S2C_Handler)Activator.CreateInstance(handler)).execute(frame.cmd, frame.errCode, frame.payload);
            }
        }

        public void Close2()
        {
            closed = true;
            if (client != null) client.Close();
        }
    }

    /// <summary>
    /// 服务器回包处理的基类
    /// </summary>
    public class S2C_Handler
    {
        /// <summary>
        /// Set by execute and read by getData, so overrides must call base.execute before decoding.
        /// </summary>
        protected byte[] payloads;

        public Facade facade
        {
            get { return Facade.instance; }
        }

        public virtual void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            this.payloads = payloads;
        }

        public T getData<T>()
        {
            // A null payload decodes as an empty message, leaving every field at its initializer
            // value.
            return Serializer.Deserialize<T>(new MemoryStream(payloads ?? new byte[0]));
        }
    }
}
