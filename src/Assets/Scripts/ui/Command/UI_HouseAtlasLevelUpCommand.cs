/*
 * Opens the atlas level-up popup for the item passed as the first element of the event's object[]
 * payload; a null or empty payload does nothing. The first run loads the UI_HouseAtlasUP prefab,
 * and its callback attaches the view, creates the mediator and then fills the view. Later runs
 * refill the existing view.
 */
using UnityEngine;
using melbeVo;

public class UI_HouseAtlasLevelUpCommand : CommandBasic
{
    private UI_HouseAtlasLevelUp _view;

    public static string NAME
    {
        get { return CMD_Enum.UI_HouseAtlasUP.ToString(); }
    }

    public override void OnCreate()
    {
        proxy = new UI_HouseAtlasLevelUpProxy(NAME);
    }

    protected override void OnDispose()
    {

    }

    protected override void OnExecute(IEvent evt)
    {
        if (evt.GetValue() != null && (evt.GetValue() as object[]).Length > 0)
        {
            HouseAtlasCateItemDataUI _data = (HouseAtlasCateItemDataUI)(evt.GetValue() as object[])[0];
            if (_view == null)
            {
                // The lambda captures _data, so the item still reaches the view when loading
                // finishes later.
                CommonDataMgr.createPrefab(UGUItools.RootCanvasGo("Canvas"),
                    Enum_Bundle.ui_bundle.ToString(), "UI_HouseAtlasUP", x =>
                    {
                        _view = UGUItools.addCompTo<UI_HouseAtlasLevelUp>(x, null, true, false);
                        mediator = new UI_HouseAtlasLevelUpMediator(_view, NAME);
                        _view.InitData(_data);
                    }, false);
            }
            else
            {
                _view.InitData(_data);
            }
        }
    }
}
