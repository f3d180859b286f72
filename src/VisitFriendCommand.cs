/*
 * Command for visiting a friend's home. OnCreate creates a VisitFriendProxy under this command's
 * name, and the scene later looks it up by that same name. OnExecute creates the scene and its
 * mediator only on the first run, then registers and runs the click-and-effect command with the
 * Friend scene type. OnDispose removes that command and the visit UI command.
 */
namespace melbeVo
{
    using UnityEngine;

    public class VisitFriendCommand : CommandBasic
    {
        private VisitFriendScene _scene;

        // Methods
        public VisitFriendCommand()
        {
        }

        protected override void OnDispose()
        {
            facade.RemoveCmd(SceneClickAndEffectCommand.NAME);
            facade.RemoveCmd(UI_VisitFriendCommand.NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // Later executions reuse the existing scene and mediator and only re-run the
            // click-and-effect command.
            if (_scene == null)
            {
                _scene = UGUItools.createCompByName<VisitFriendScene>("VisitFriendScene");
                mediator = new HomeMediator(_scene, NAME);
            }
            facade.RegisterCmd(typeof(SceneClickAndEffectCommand), SceneClickAndEffectCommand.NAME);
            facade.ExecuteCmd(new GameEvent(SceneClickAndEffectCommand.NAME, new object[] { SceneClickAndEffectProxy.SceneType.Friend }));
        }

        public override void OnCreate()
        {
            proxy = new VisitFriendProxy(NAME);
        }

        // Properties
        public static string NAME
        {
            get
            {
                return CMD_Enum.VisitFriend.ToString();
            }
        }
    }
}
