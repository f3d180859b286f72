/*
 * The mediator destroys its view on dispose. The static ShowCombine is the entry point for opening
 * the combine screen, and can remove the existing command first so everything is rebuilt. It
 * registers the command when absent and executes it with the init data.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_CombineMediator : MediatorBasic
    {
        public UI_CombineMediator(ViewBasic view, string NAME)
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
        /// 打开合成界面
        /// </summary>
        /// <param name="data">合成类型与要选中的资源</param>
        /// <param name="reOpen">先关掉已打开的合成界面再重新打开</param>
        public static void ShowCombine(UI_Combine.CombineInitData data, bool reOpen)
        {
            if (reOpen)
            {
                // After removal HasCmd is false, so the next step registers a fresh command and a
                // new view is created.
                Facade.instance.RemoveCmd(UI_CombineCommand.NAME);
            }
            if (!Facade.instance.HasCmd(UI_CombineCommand.NAME))
            {
                Facade.instance.RegisterCmd(typeof(UI_CombineCommand), UI_CombineCommand.NAME);
            }
            Facade.instance.ExecuteCmd(new GameEvent(UI_CombineCommand.NAME, data));
        }
    }
}
