/*
 * Handles leaderboard tab clicks for the board view. It subscribes to the toggle event on create
 * and unsubscribes on dispose. On a click it stores the selected type in the proxy's statics and
 * re-initialises the view with the proxy's rank data only when the type changed. Show just
 * reactivates the view's object.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class LeaderBoardMediator : MediatorBasic {

	UI_LeaderBoard _view;
	public LeaderBoardMediator(ViewBasic view, string NAME) : base (view, NAME) {
		_view = view as UI_LeaderBoard;
	}
	protected override void OnCreate()
	{
		Facade.instance.AddEvent(Event_Enum.LeaderBoard_ClickRankToggle.ToString(), ClickRankToggle);
	}

	protected override void OnDispose()
	{
		Facade.instance.RemoveEvent(Event_Enum.LeaderBoard_ClickRankToggle.ToString(), ClickRankToggle);
	}

	private bool ClickRankToggle(object[] args)
	{
		LeaderBoardProxy.CurSelectType = (int)args[0];
		// Clicking the tab that is already selected does nothing; e.g. with Last at 1, clicking
		// type 1 again skips InitData.
		if(LeaderBoardProxy.CurSelectType != LeaderBoardProxy.LastSelectType)
		{
			LeaderBoardProxy.LastSelectType = LeaderBoardProxy.CurSelectType;
			// The same rankData object is passed for every tab, so the view must pick the tab's
			// list using the type stored in CurSelectType.
			_view.InitData(leaderProxy().rankData);
		}
		return true;
	}

	private LeaderBoardProxy leaderProxy()
	{
		return (LeaderBoardProxy)Facade.instance.GetProxy(LeaderBoardCommand.NAME);
	}

	public override void Show()
	{
		UIHelper.SetActive(true, _view.gameObject);
    }
}
