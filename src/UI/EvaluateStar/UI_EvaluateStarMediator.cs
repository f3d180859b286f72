/*
 * ShowPanel builds the rating data from the room's registered friend data with no star selected,
 * then registers and runs UI_EvaluateStarCommand. The mediator that command creates holds the view
 * and destroys its GameObject on dispose.
 */
using melbeVo;
using UnityEngine;

public class UI_EvaluateStarMediator : MediatorBasic
{
    UI_EvaluateStar _view;
    public UI_EvaluateStarMediator(ViewBasic view, string name) : base(view, name)
    {
        _view = view as UI_EvaluateStar;
    }

    protected override void OnCreate()
    {
    }

    protected override void OnDispose()
    {
        GameObject.Destroy(_view.gameObject);
    }


    public static void ShowPanel()
    {
        EvaluateStarDataUI data = new EvaluateStarDataUI
        {
            curPeopleNum = RoomProxy.registerData.evaluate_count,
            curStar = RoomProxy.registerData.evaluate_grade,
            playerID = RoomProxy.registerData.friend.id,
            selectStar = 0
        };

        Facade.instance.RegisterCmd(typeof(UI_EvaluateStarCommand), UI_EvaluateStarCommand.NAME);
        Facade.instance.ExecuteCmd(new GameEvent(UI_EvaluateStarCommand.NAME,data));
    }
}
