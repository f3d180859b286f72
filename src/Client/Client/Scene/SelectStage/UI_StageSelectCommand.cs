/*
 * Opens the stage-selection screen. The first execution builds the UI_StageSelectCtr view and its
 * mediator. Later executions reuse them and reset the pet list held by the change-set proxy. Every
 * execution ends by reinitialising the view.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 选择关卡
    /// </summary>
    public class UI_StageSelectCommand : CommandBasic
    {
        /// <summary>
        /// Stays null until the first OnExecute, so it also marks whether the screen has been
        /// built.
        /// </summary>
        UI_StageSelectCtr mStageSelectScene;

        public static new string NAME
        {
            get { return CMD_Enum.UI_StageSelect.ToString(); }
        }


        protected override void OnExecute(IEvent evt)
        {
            if (mStageSelectScene == null)
            {
                mStageSelectScene = UGUItools.createCompByName<UI_StageSelectCtr>("UI_StageSelectCtr", null, true, false);
                mediator = new UI_StageSelectMediator(mStageSelectScene, NAME);
            }
            else
            {
                  // On a repeat visit the view already exists, and the change-set proxy's pet list
                  // is reset instead of rebuilding the view.
                  changeSetProxy().resetPetList();     
            }

            // Runs on both branches, so the view rereads the currently selected stage on every
            // execution.
            mStageSelectScene.InitData(null);
        }

        UI_ChangeSetProxy changeSetProxy()
        {
            return (UI_ChangeSetProxy)Facade.instance.GetProxy(UI_ChangeSetCommand.NAME);
        }

        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        public override void OnCreate()
       {
            // The proxy is registered under the same NAME, which is how
            // UI_StageSelectCtr.selectProxy() finds it.
            proxy = new UI_StageSelectProxy(NAME);
       }




        protected override void OnDispose()
        {
            if (mStageSelectScene != null)
            {
                GameObject.Destroy(mStageSelectScene);
            }
            // Disposing this command also removes the change-set command, so the two go away
            // together.
            facade.RemoveCmd(UI_ChangeSetCommand.NAME);
        }
      



    }
}
