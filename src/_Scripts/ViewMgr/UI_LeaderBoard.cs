/*
 * Opens the leaderboard. On the first run, with no mediator yet, it loads the "UI_Leaderboard"
 * prefab from the UI bundle under the main canvas, creates the mediator and fills the view with
 * the proxy's prebuilt rank data. Later runs only show the existing view. Both paths play the
 * screen sound. The proxy is created in OnCreate under the command's name, which lets it be looked
 * up by that name.
 */
using melbeVo;
using UnityEngine;
using UnityEngine.UI;
public class LeaderBoardCommand : CommandBasic
{
    public static string NAME { get { return CMD_Enum.UI_LeaderBoard.ToString(); } }
    protected override void OnExecute(IEvent evt)
    {
        // The mediator is set only inside the load callback, so it marks whether the view already
        // exists.
        if (mediator == null)
        {
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Leaderboard", (back) =>
            {
                UI_LeaderBoard _view = UGUItools.createCompByPrefab<UI_LeaderBoard>(back, GameConfig.CANVAS.gameObject);
                mediator = new LeaderBoardMediator(_view, NAME);
                // The rank data was built when the proxy was constructed in OnCreate, so it is
                // ready here.
                _view.InitData(leaderBoardProxy().rankData);
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            });
        }
        else
        {
            mediator.Show();
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
        }          
    }

    private LeaderBoardProxy leaderBoardProxy()
    {
        return (LeaderBoardProxy)facade.GetProxy(NAME);
    }

    public override void OnCreate()
    {
        proxy = new LeaderBoardProxy(NAME);
    }

    protected override void OnDispose()
    {
        
    }
}
