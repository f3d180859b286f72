/*
 * Command that enters the walk-pet scene. OnCreate creates a WalkPetProxy under this command's
 * name. OnExecute builds the scene and its mediator only on the first run, then registers and runs
 * the walk-pet UI command. OnDispose removes that UI command and clears the reward queue.
 */
namespace melbeVo
{
    using proto;
    using UnityEngine;

    public class WalkPetCommand : CommandBasic
    {
        private WalkPetScene _scene;

        // Methods
        public WalkPetCommand()
        {
        }

        protected override void OnDispose()
        {
            facade.RemoveCmd(UI_WalkPetCommand.NAME);
            CommonDataMgr.rewardQueue.Clear();
        }

        protected override void OnExecute(IEvent evt)
        {
            // Later executions keep the scene and only re-run the UI command.
            if (_scene == null)
            {
                this._scene = UGUItools.createCompByName<WalkPetScene>("WalkPetScene");
                mediator = new HomeMediator(_scene, NAME);
            }
            facade.RegisterCmd(typeof(UI_WalkPetCommand), UI_WalkPetCommand.NAME);
            facade.ExecuteCmd(new GameEvent(UI_WalkPetCommand.NAME));
        }

        public override void OnCreate()
        {
            proxy = new WalkPetProxy(NAME);
        }

        // Properties
        public static string NAME
        {
            get
            {
                return CMD_Enum.WalkPet.ToString();
            }
        }
    }
}
