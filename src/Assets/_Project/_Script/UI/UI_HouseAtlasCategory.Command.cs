/*
 * Opens the atlas category screen. The first run loads the view prefab from the UI bundle,
 * attaches the view component and creates its mediator, and later runs reuse that view. Either
 * way, the screen is then asked to show itself through the HouseCate_ShowByType event.
 */
using melbeVo;
using NetBuffer;
using UnityEngine;

/// <summary>
/// 图鉴二级界面的控制器
/// </summary>
// ReSharper disable once InconsistentNaming
public class UI_HouseAtlasCategoryCommand : CommandBasic
{
    private UI_HouseAtlasCategory _view;

    public static string NAME
    {
        get { return CMD_Enum.UI_HouseAtlasCategory.ToString(); }
    }

    public override void OnCreate()
    {
        proxy = new UI_HouseAtlasCategoryProxy(NAME);
    }


    protected override void OnDispose()
    {
    }

    /// <summary>
    /// Returns the registered proxy only while a command under NAME exists, otherwise null.
    /// </summary>
    private UI_HouseAtlasCategoryProxy _proxy()
    {
        if (Facade.instance.HasCmd(NAME))
        {
            return (UI_HouseAtlasCategoryProxy)Facade.instance.GetProxy(NAME);
        }
        return null;
    }
    protected override void OnExecute(IEvent evt)
    {
        if (_view == null)
        {
            CommonDataMgr.createPrefab(UGUItools.RootCanvasGo("Canvas"), Enum_Bundle.ui_bundle.ToString(), "UI_HouseAtlasCategory", x =>
            {
                _view = x.addCompTo<UI_HouseAtlasCategory>();
                mediator = new UI_HouseAtlasCategoryMediator(_view, NAME);

                // Dispatched inside the load callback, so the mediator already exists when the
                // event is raised.
                facade.DispatchEvent(new GameEvent(Event_Enum.HouseCate_ShowByType.ToString()));

            }, false);
            
        }
        else
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.HouseCate_ShowByType.ToString()));
        }
    }
}
