/*
 * Command that enters the train-dance scene. OnCreate clears the battle music and subscribes to
 * the leave event. OnExecute registers and runs the train-dance UI command. The leave handler
 * removes both this command and that UI command. OnDispose unsubscribes, clears the battle music
 * and reward queue, and marks the return from battle.
 */
namespace melbeVo
{
    using UnityEngine;

    public class TrainDanceSceneCommond : CommandBasic
    {
        // Methods
        public TrainDanceSceneCommond()
        {
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Social_LeavaThisModel.ToString(), LeavaThisModel);
            ResMgr.battleBGMusic = null;
            GameProxy.isBackFromBattle = true;
            CommonDataMgr.rewardQueue.Clear();
        }

        protected override void OnExecute(IEvent evt)
        {
            Facade.instance.RegisterCmd(typeof(UI_TrainDanceCommand), UI_TrainDanceCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_TrainDance.ToString()));
        }

        public override void OnCreate()
        {
            ResMgr.battleBGMusic = null;
            facade.AddEvent(Event_Enum.Social_LeavaThisModel.ToString(), LeavaThisModel);
        }

        private bool LeavaThisModel(params object[] args)
        {
            // Both commands are removed by name, this one first.
            Facade.instance.RemoveCmd(NAME);
            Facade.instance.RemoveCmd(UI_TrainDanceCommand.NAME);
            // Returning true matches the handler signature used by the other event handlers here.
            return true;
        }

        // Properties
        public static string NAME
        {
            get
            {
                return CMD_Enum.TrainDanceScene.ToString();
            }
        }
    }
}
