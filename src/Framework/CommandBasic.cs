/*
 * Base classes of the command framework. The Facade creates a command on first execution, and the
 * command may own a proxy and a mediator. On disposal the command runs its own OnDispose, then
 * disposes the mediator, and then the proxy unless it is marked keep. Proxies register with the
 * Facade and mediators with MediatorManager inside their constructors, so both can be found by
 * name as soon as they exist. MediatorManager holds one mediator per name and disposes an older
 * one when a new one takes the name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 数据 (界面的初始化数据, 请求数据...)
/// </summary>
public interface IData
{
}

namespace melbeVo
{
    /// <summary>
    /// 命令: 按名字注册到 Facade, 第一次执行时创建 (OnCreate), 每次执行调用 OnExecute
    /// </summary>
    public abstract class CommandBasic
    {
        protected string _NAME;

        public string commandName { get { return _NAME; } }

        /// <summary>
        /// 为 true 时 RemoveCmd 不移除它
        /// </summary>
        public bool keep = false;

        /// <summary>
        /// Set by subclasses, for example in OnCreate. Dispose releases it after OnDispose unless
        /// the proxy's own keep flag is true.
        /// </summary>
        public ProxyBasic proxy;

        public MediatorBasic mediator;

        protected Facade facade { get { return Facade.instance; } }

        /// <summary>
        /// Facade.GetCmd calls this before OnCreate, so commandName is already set when OnCreate
        /// runs.
        /// </summary>
        internal void Create(string name)
        {
            _NAME = name;
        }

        public void execute(IEvent evt)
        {
            OnExecute(evt);
        }

        public virtual void OnCreate()
        {
        }

        protected virtual void OnExecute(IEvent evt)
        {
        }

        protected virtual void OnDispose()
        {
        }

        /// <summary>
        /// OnDispose runs first, while the mediator and proxy are still alive, so subclasses can
        /// still use them. Both of their Dispose methods return early on a second call.
        /// </summary>
        internal void Dispose()
        {
            OnDispose();
            if (mediator != null)
            {
                mediator.Dispose();
            }
            if (proxy != null && !proxy.keep)
            {
                proxy.Dispose();
            }
        }
    }

    public interface IProxy
    {
    }

    /// <summary>
    /// 数据代理: 创建时以名字注册到 Facade 并调用 OnCreate
    /// </summary>
    public abstract class ProxyBasic : IProxy
    {
        private IData _data;
        private bool disposed;

        public string proxyName { get; private set; }

        /// <summary>
        /// 为 true 时命令移除后仍保留
        /// </summary>
        public bool keep = false;

        protected Facade facade { get { return Facade.instance; } }

        public virtual IData data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Registration comes before OnCreate, so the proxy can already be found by name inside an
        /// OnCreate override. A proxy with the same name replaces the earlier one in the Facade.
        /// </summary>
        public ProxyBasic(string NAME)
        {
            proxyName = NAME;
            facade.RegisterProxy(this);
            OnCreate();
        }

        public virtual void OnCreate()
        {
        }

        public virtual void OnDispose()
        {
        }

        /// <summary>
        /// The disposed flag turns a second call into a no-op, because both Facade.RemoveProxy and
        /// a command's Dispose can reach the same proxy.
        /// </summary>
        internal void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            OnDispose();
            facade.UnRegisterProxy(this);
        }
    }

    /// <summary>
    /// 界面中介: 连接一个 view, 创建时以名字登记并调用 OnCreate; view 显示/隐藏时调用 Show/Hide
    /// </summary>
    public abstract class MediatorBasic
    {
        protected ViewBasic view;
        protected string _NAME;
        private bool disposed;

        public string mediatorName { get { return _NAME; } }

        /// <summary>
        /// 窗口类界面 (见 MediatorManager.hasWindowAreadyOpen)
        /// </summary>
        public bool isWindow = false;

        protected Facade facade { get { return Facade.instance; } }

        internal ViewBasic View { get { return view; } }

        /// <summary>
        /// view.mediator is set before MediatorManager.Add and OnCreate, so the view can reach its
        /// mediator from the start. Add may first dispose an older mediator that has the same name.
        /// </summary>
        public MediatorBasic(ViewBasic view, string NAME)
        {
            this.view = view;
            _NAME = NAME;
            if (view != null)
            {
                view.mediator = this;
            }
            MediatorManager.Add(this);
            OnCreate();
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnDispose()
        {
        }

        public virtual void Show()
        {
        }

        public virtual void Hide()
        {
        }

        public virtual void execute(IProxy proxy)
        {
        }

        internal void Dispose()
        {
            if (disposed)
            {
                return;
            }
            // The flag is set before any other step, so a re-entrant call, for example from
            // OnDispose, returns at once.
            disposed = true;
            MediatorManager.Remove(this);
            // Clears the back link only if it still points here, so a newer mediator that took
            // over the view keeps its link.
            if (view != null && view.mediator == this)
            {
                view.mediator = null;
            }
            OnDispose();
        }
    }

    /// <summary>
    /// 登记中的 mediator
    /// </summary>
    public static class MediatorManager
    {
        private static Dictionary<string, MediatorBasic> mediators = new Dictionary<string, MediatorBasic>();

        /// <summary>
        /// 是否有窗口类界面正显示着
        /// </summary>
        public static bool hasWindowAreadyOpen
        {
            get
            {
                // A window counts only if its view exists and Unity reports it as active and
                // enabled.
                foreach (MediatorBasic mdr in mediators.Values)
                {
                    if (mdr.isWindow && mdr.View != null && mdr.View.isActiveAndEnabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 同名的旧 mediator 被新的取代时释放
        /// </summary>
        internal static void Add(MediatorBasic mdr)
        {
            if (mdr.mediatorName == null)
            {
                return;
            }

            MediatorBasic old;
            // Adding the same instance again changes nothing. A different instance evicts the old
            // one and disposes it, logging any exception rather than passing it on, so the new one
            // is still stored.
            if (mediators.TryGetValue(mdr.mediatorName, out old) && old != mdr)
            {
                try
                {
                    // Inside old.Dispose, Remove(old) finds the old instance still under the name
                    // and deletes the entry. The next line then stores the new one.
                    old.Dispose();
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                }
            }
            mediators[mdr.mediatorName] = mdr;
        }

        internal static void Remove(MediatorBasic mdr)
        {
            MediatorBasic cur;
            // Comparing against the stored instance stops a late Dispose of an evicted mediator
            // from removing its replacement.
            if (mdr.mediatorName != null && mediators.TryGetValue(mdr.mediatorName, out cur) && cur == mdr)
            {
                mediators.Remove(mdr.mediatorName);
            }
        }

        internal static MediatorBasic Get(string name)
        {
            MediatorBasic mdr = null;
            if (name != null)
            {
                mediators.TryGetValue(name, out mdr);
            }
            return mdr;
        }
    }
}
