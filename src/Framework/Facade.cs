/*
 * The framework's single entry object, created lazily on first access. It keeps four name-keyed
 * maps: command types, created commands, proxies and event listener lists. ExecuteCmd looks up the
 * command named by the event, creates it on first use, and hands the event to it. RemoveCmd
 * disposes a command together with its mediator and proxy. Events go synchronously to each
 * listener with the event's object[] value, and one shared HttpClient serves blocking GET
 * requests.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace melbeVo
{
    /// <summary>
    /// 事件: 名字和参数
    /// </summary>
    public interface IEvent
    {
        string GetName();
        object GetValue();
    }

    /// <summary>
    /// 事件的派发者
    /// </summary>
    public interface IEventDispatcher
    {
        void AddEvent(string name, Func<object[], bool> listener);
        void RemoveEvent(string name, Func<object[], bool> listener);
        void DispatchEvent(IEvent evt);
    }

    public delegate void CallFn();
    public delegate void CallFn<T>(T arg);

    /// <summary>
    /// 事件: 参数以 object[] 交给监听者
    /// </summary>
    public class CEvent : IEvent
    {
        private string _name;
        private object[] _params;

        /// <summary>
        /// Because of params, CEvent(name) stores an empty array, while passing a single null
        /// literal stores null.
        /// </summary>
        public CEvent(string name, params object[] params_)
        {
            _name = name;
            _params = params_;
        }

        public string GetName()
        {
            return _name;
        }

        public object GetValue()
        {
            // Returned as object, and DispatchEvent casts it back to object[].
            return _params;
        }
    }

    /// <summary>
    /// 框架的入口: 命令(按名字注册, 执行时创建一次), 数据代理, 事件
    /// </summary>
    public class Facade : IEventDispatcher
    {
        /// <summary>
        /// 打开时输出执行的命令
        /// </summary>
        public static bool isDebug = false;

        private static Facade _instance;

        public static Facade instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Facade();
                }
                return _instance;
            }
        }

        /// <summary>
        /// One client is reused for every request. A request that runs longer than 10 seconds
        /// fails, and HttpGetInfo then returns an empty string.
        /// </summary>
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private Dictionary<string, Type> cmdTypes = new Dictionary<string, Type>();
        private Dictionary<string, CommandBasic> cmds = new Dictionary<string, CommandBasic>();
        private Dictionary<string, ProxyBasic> proxys = new Dictionary<string, ProxyBasic>();
        private Dictionary<string, List<Func<object[], bool>>> events = new Dictionary<string, List<Func<object[], bool>>>();

        #region 命令
        public void RegisterCmd(Type type, string name)
        {
            // The first registration wins. A later type under the same name is ignored until
            // RemoveCmd clears the name.
            if (!cmdTypes.ContainsKey(name))
            {
                cmdTypes.Add(name, type);
            }
        }

        public bool HasCmd(string name)
        {
            return cmdTypes.ContainsKey(name);
        }

        /// <summary>
        /// 已注册的命令, 第一次取时创建并调用其 OnCreate
        /// </summary>
        public CommandBasic GetCmd(string name)
        {
            CommandBasic cmd;
            if (cmds.TryGetValue(name, out cmd))
            {
                return cmd;
            }

            Type type;
            if (!cmdTypes.TryGetValue(name, out type))
            {
                return null;
            }

            // The type needs a public parameterless constructor. The command is stored before
            // OnCreate, so a GetCmd for the same name during OnCreate returns this instance rather
            // than creating a second one.
            cmd = (CommandBasic)Activator.CreateInstance(type);
            cmd.Create(name);
            cmds.Add(name, cmd);
            cmd.OnCreate();
            return cmd;
        }

        public CommandBasic GetCommand(string name)
        {
            return GetCmd(name);
        }

        /// <summary>
        /// 执行事件名对应的命令
        /// </summary>
        public void ExecuteCmd(IEvent evt)
        {
            string name = evt.GetName();
            // A registered command that has not been created yet is created here, so OnCreate runs
            // before its first OnExecute.
            CommandBasic cmd = GetCmd(name);
            if (cmd == null)
            {
                DebugTool.LogError("ExecuteCmd:: 命令未注册 " + name);
                return;
            }

            if (isDebug)
            {
                DebugTool.LogCyan("ExecuteCmd:: " + name);
            }
            cmd.execute(evt);
        }

        /// <summary>
        /// 移除命令, 释放它的 mediator 和 proxy (keep 的命令和 proxy 保留)
        /// </summary>
        public void RemoveCmd(string name)
        {
            CommandBasic cmd;
            if (cmds.TryGetValue(name, out cmd))
            {
                // A kept command stays fully registered. Otherwise both the instance and its type
                // are dropped, so it must be registered again before the next ExecuteCmd.
                if (cmd.keep)
                {
                    return;
                }
                cmds.Remove(name);
                cmdTypes.Remove(name);
                cmd.Dispose();
                return;
            }
            // A type that was registered but never executed is simply forgotten.
            cmdTypes.Remove(name);
        }
        #endregion

        #region 数据代理
        internal void RegisterProxy(ProxyBasic proxy)
        {
            if (proxy.proxyName != null)
            {
                // The last registration under a name wins, and the replaced proxy is not disposed.
                proxys[proxy.proxyName] = proxy;
            }
        }

        internal void UnRegisterProxy(ProxyBasic proxy)
        {
            ProxyBasic cur;
            // Removes the entry only if the stored proxy is this one, so disposing a replaced
            // proxy leaves its successor in place.
            if (proxy.proxyName != null && proxys.TryGetValue(proxy.proxyName, out cur) && cur == proxy)
            {
                proxys.Remove(proxy.proxyName);
            }
        }

        public IProxy GetProxy(string name)
        {
            ProxyBasic proxy;
            proxys.TryGetValue(name, out proxy);
            return proxy;
        }

        public IProxy RetrieveProxy(string name)
        {
            return GetProxy(name);
        }

        public bool HasProxy(string name)
        {
            return proxys.ContainsKey(name);
        }

        public void RemoveProxy(string name)
        {
            ProxyBasic proxy;
            if (proxys.TryGetValue(name, out proxy))
            {
                // The proxy's Dispose unregisters it through UnRegisterProxy, so no separate
                // removal is needed here.
                proxy.Dispose();
            }
        }

        public MediatorBasic GetMediator(string name)
        {
            return MediatorManager.Get(name);
        }
        #endregion

        #region 事件
        public void AddEvent(string name, Func<object[], bool> listener)
        {
            if (listener == null)
            {
                return;
            }

            List<Func<object[], bool>> list;
            if (!events.TryGetValue(name, out list))
            {
                list = new List<Func<object[], bool>>();
                events.Add(name, list);
            }
            // A duplicate listener is ignored, so each listener runs once per dispatch.
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        public void RemoveEvent(string name, Func<object[], bool> listener)
        {
            List<Func<object[], bool>> list;
            if (events.TryGetValue(name, out list))
            {
                // An emptied list stays in the map, and DispatchEvent treats it as having no
                // listeners.
                list.Remove(listener);
            }
        }

        public bool HasEvent(string name, Func<object[], bool> listener)
        {
            List<Func<object[], bool>> list;
            return events.TryGetValue(name, out list) && list.Contains(listener);
        }

        /// <summary>
        /// 按注册顺序通知每个监听者 (派发中被移除的不再通知)
        /// </summary>
        public void DispatchEvent(IEvent evt)
        {
            List<Func<object[], bool>> list;
            if (evt == null || !events.TryGetValue(evt.GetName(), out list) || list.Count == 0)
            {
                return;
            }

            // A CEvent passes its params array. Any other IEvent whose value is not an object[]
            // gives listeners null.
            object[] args = evt.GetValue() as object[];
            // Iterating a copy lets listeners add or remove listeners during dispatch. A listener
            // added mid-dispatch is not called this time, and one removed earlier in the same
            // dispatch is skipped by the Contains check.
            foreach (Func<object[], bool> listener in list.ToArray())
            {
                if (list.Contains(listener))
                {
                    // The bool result is ignored, so returning true does not stop later listeners
                    // from being called.
                    listener(args);
                }
            }
        }
        #endregion

        /// <summary>
        /// HTTP GET url?query, 返回应答内容 (失败时为空串)
        /// </summary>
        public string HttpGetInfo(string url, string query)
        {
            // For example, url a.com/x?p=1 with query q=2 gives a.com/x?p=1&q=2, while url a.com/x
            // with the same query gives a.com/x?q=2.
            string dest = string.IsNullOrEmpty(query) ? url : url + (url.Contains("?") ? "&" : "?") + query;
            try
            {
                // Blocks the calling thread until a response or the timeout. Any exception,
                // including a non-success HTTP status, is logged and yields an empty string.
                return http.GetStringAsync(dest).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                DebugTool.LogError("HttpGetInfo:: " + url + " " + e.Message);
                return string.Empty;
            }
        }
    }
}
