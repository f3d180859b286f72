/*
 * Opens the house atlas detail view. The first run loads the UI_HouseAtlasDetial prefab under the
 * root canvas, and its load callback attaches the view, fills it from the static
 * UI_HouseAtlasDetialProxy.itemData and creates its mediator. Later runs replay the sound and
 * refill the existing view. The event payload is never read, so itemData must be set beforehand.
 */
using UnityEngine;
using melbeVo;

public class UI_HouseAtlasDetialCommand : CommandBasic
{
    private UI_HouseAtlasDetial _view;

    public static string NAME
    {
        get { return CMD_Enum.UI_HouseAtlasDetial.ToString(); }
    }

    public override void OnCreate()
    {
        proxy = new UI_HouseAtlasDetialProxy(NAME);
    }

    protected override void OnDispose()
    {

    }

    protected override void OnExecute(IEvent evt)
    {
        // _view stays null until the asynchronous load callback has run.
        if (_view == null)
        {
            CommonDataMgr.createPrefab(UGUItools.RootCanvasGo("Canvas"),
                Enum_Bundle.ui_bundle.ToString(), "UI_HouseAtlasDetial", x =>
            {
                _view = UGUItools.addCompTo<UI_HouseAtlasDetial>(x, null, true, false);
                _view.InitData(UI_HouseAtlasDetialProxy.itemData);

                mediator = new UI_HouseAtlasDetialMediator(_view, NAME);

                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian, null);
            }, false);
        }
        else
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian, null);
            _view.InitData(UI_HouseAtlasDetialProxy.itemData);
        }
    }
}
