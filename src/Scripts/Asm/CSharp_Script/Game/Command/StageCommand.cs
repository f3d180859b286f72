/*
 * Command for the stage screen. Creating it clears the battle music and makes a StageProxy. The
 * first execution builds the StageScene under the main canvas with its mediator, and later
 * executions reuse them. Disposing it removes the stage atlas, pass, select and dialog UI
 * commands.
 */
using UnityEngine;
using melbeVo;

class StageCommand : CommandBasic
{
    public static string NAME { get { return CMD_Enum.Stage.ToString(); } }

    public override void OnCreate()
    {
        ResMgr.battleBGMusic = null;//停止战斗的音乐
        proxy = new StageProxy(NAME);
    }

    StageProxy stageProxy() { return (StageProxy)facade.GetProxy(NAME); }
    static GameProxy gameProxy() { return (GameProxy)Facade.instance.GetProxy(GameCommand.NAME); }

    protected override void OnDispose()
    {
        
        Facade.instance.RemoveCmd( UI_StageAtlasCommand.NAME); 
        
        Facade.instance.RemoveCmd(UI_PassStageCommand.NAME);
        Facade.instance.RemoveCmd(UI_StageSelectCommand.NAME);
        Facade.instance.RemoveCmd(UI_StageDialogCommand.NAME);
    }

    GameObject canvasObj;

    StageScene stageScene;
    public StageCommand()
    {
        canvasObj = GameConfig.CANVAS.gameObject;
    }

    protected override void OnExecute(IEvent evt)
    {
        // Guards against building a second scene and mediator on repeated execution.
        if (stageScene == null)
        {
            stageScene = UGUItools.createCompByName<StageScene>("StageScene", canvasObj);

            mediator = new StageMediator(stageScene, NAME);
        }

    }

}
