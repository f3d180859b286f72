/*
 * Mediator for the collection guide. It destroys the guide's object through the base view on
 * dispose, and DoRegister registers the guide command and runs it with no payload.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 采集引导的中介: 命令移除时销毁引导对象
    /// </summary>
    public class UI_CollectGuiderMediator : MediatorBasic
    {
        public UI_CollectGuiderMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
        }

        protected override void OnDispose()
        {
            if (view != null)
            {
                Object.Destroy(view.gameObject);
            }
        }

        /// <summary>
        /// 开始采集引导
        /// </summary>
        public static void DoRegister()
        {
            Facade.instance.RegisterCmd(typeof(UI_CollectGuiderCommand), UI_CollectGuiderCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_CollectGuiderCommand.NAME));
        }
    }
}
