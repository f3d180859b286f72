/*
 * Drives the home scene. On create it builds the HomeProxy. The first execute creates the
 * HomeScene component and its mediator; later executes reuse them. Every execute registers and
 * runs the scene click and effect command with the Home scene type. Dispose removes that command
 * along with the task, arena and shop commands, and clears the reward queue.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace melbeVo
{
    public class HomeCommand : CommandBasic
    {

        private HomeScene _scene = null;

        public static string NAME
        {
            get { return CMD_Enum.HomeScene.ToString(); }
        }

        public override void OnCreate()
        {
            proxy = new HomeProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (null == _scene)
            {
                //获取场景显示对象
                _scene = UGUItools.createCompByName<HomeScene>("HomeScene", null);
                //创建 Mediator
                mediator = new HomeMediator(_scene, NAME);
            }
            // This runs on every execute, not only the first, so the click and effect command is
            // registered and executed again each time.
            facade.RegisterCmd(typeof(SceneClickAndEffectCommand), SceneClickAndEffectCommand.NAME);
            facade.ExecuteCmd(new GameEvent(SceneClickAndEffectCommand.NAME, SceneClickAndEffectProxy.SceneType.Home));
        }

        protected override void OnDispose()
        {
            facade.RemoveCmd(SceneClickAndEffectCommand.NAME);

            facade.RemoveCmd(UI_TaskCommand.NAME);

            facade.RemoveCmd(UI_ArenaCommand.NAME);

            facade.RemoveCmd(UI_ShopCommand.NAME);

            CommonDataMgr.rewardQueue.Clear();
        }
    }
}
