/*
 * Opens the house atlas panel. On the first run it hides the room UI and pets, loads the prefab,
 * builds the view and mediator, and sends the atlas menu query. Later runs reshow the cached view
 * and refill it from the proxy's data. The proxy is created in OnCreate, so _proxy() returns it
 * only while this command is registered.
 */
using melbeVo;
using UnityEngine;

public class UI_HouseAtlasCommand : CommandBasic
{
    UI_HouseAtlas _view=null;
    public UI_HouseAtlasCommand()
    {
    }

    public static string NAME
    {
        get
        {
            return CMD_Enum.UI_HouseAtlas.ToString();
        }

    }
    public override void OnCreate()
    {
        proxy = new UI_HouseAtlasProxy(NAME);
    }
    UI_HouseAtlasProxy _proxy()
    {
        if (Facade.instance.HasCmd(NAME))
        {
            return (UI_HouseAtlasProxy)Facade.instance.GetProxy(NAME);
        }
        return null;
    }
    protected override void OnDispose()
    {
        // Disposing this command also removes the category and detail commands.
        Facade.instance.RemoveCmd(UI_HouseAtlasCategoryCommand.NAME);
        Facade.instance.RemoveCmd(UI_HouseAtlasDetialCommand.NAME);
    }
    protected override void OnExecute(IEvent evt)
    {
        facade.DispatchEvent(new GameEvent(Event_Enum.UIRoom_ShowOrHideUIRoom.ToString(), false));
        facade.DispatchEvent(new GameEvent(Event_Enum.Room_ShowOrHidePets.ToString(), false));
        if (_view == null)
        {
            CommonDataMgr.createPrefab(UGUItools.RootCanvasGo("Canvas"), Enum_Bundle.ui_bundle.ToString(), "UI_HouseAtlas",
                (GameObject go) => 
                {
                    _view = UGUItools.addCompTo<UI_HouseAtlas>(go);
                    mediator = new UI_HouseAtlasMediator(_view, NAME);
                    // The new mediator listens for HouseAtlas_QueryRsp, which fills the proxy data
                    // that the view then shows.
                    new C2S_ATLAS_QUERY_MENU_REQ().execute();
                    UIHelper.SetActive(true, _view.gameObject);
                }
                ,false);
            
        }
        else
        {
            UIHelper.SetActive(true, _view.gameObject);
            // Reshows with the data already held by the proxy, and no new query is sent on this
            // path.
            _view.InitData(_proxy().atlasData);           
        }
    }
}
