/*
 * Mediator for the atlas level-up popup, which subscribes to no events. Its static showLevelUp
 * opens the popup by registering UI_HouseAtlasLevelUpCommand on first use. It then executes that
 * command with the item wrapped as the first element of an object[], the payload shape the command
 * reads.
 */
using melbeVo;
using proto;
using UnityEngine;

public class UI_HouseAtlasLevelUpMediator : MediatorBasic
{
    private UI_HouseAtlasLevelUp _view;
    public UI_HouseAtlasLevelUpMediator(ViewBasic view, string name)
        : base(view, name)
    {
        _view = view as UI_HouseAtlasLevelUp;
    }

    protected override void OnCreate()
    {
        
    }

    protected override void OnDispose()
    {
        
    }

    public static void showLevelUp(HouseAtlasCateItemDataUI _data)
    {
        if (Facade.instance.HasCmd(UI_HouseAtlasLevelUpCommand.NAME))
        {
            (Facade.instance.GetCmd(UI_HouseAtlasLevelUpCommand.NAME) as UI_HouseAtlasLevelUpCommand)
                .execute(new GameEvent(UI_HouseAtlasLevelUpCommand.NAME, new object[] { _data }));
        }
        else
        {
            Facade.instance.RegisterCmd(typeof(UI_HouseAtlasLevelUpCommand), UI_HouseAtlasLevelUpCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_HouseAtlasLevelUpCommand.NAME, new object[] { _data }));
        }
    }
}
