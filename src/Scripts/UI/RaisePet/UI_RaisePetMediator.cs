/*
 * Mediator for the pet raising view, plus a static entry that opens it with an init data object.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// Uses the base class's view field directly instead of keeping a typed copy.
    /// </summary>
    public class UI_RaisePetMediator : MediatorBasic
    {
        public UI_RaisePetMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
        }

        protected override void OnDispose()
        {
            //界面关闭时命令被移除, 下次打开重新创建
            if (view != null)
            {
                GameObject.Destroy(view.gameObject);
            }
        }

        /// <summary>
        /// 打开养成界面 (进入方式: 喂养, 训练...)
        /// </summary>
        public static void RegisterRaise(UI_RaisePet.RaisePetInitData data)
        {
            // Registration is skipped if the command already exists, and the command is executed
            // with the new data either way.
            if (!Facade.instance.HasCmd(UI_RaisePetCommand.NAME))
            {
                Facade.instance.RegisterCmd(typeof(UI_RaisePetCommand), UI_RaisePetCommand.NAME);
            }
            Facade.instance.ExecuteCmd(new GameEvent(UI_RaisePetCommand.NAME, data));
        }
    }
}
