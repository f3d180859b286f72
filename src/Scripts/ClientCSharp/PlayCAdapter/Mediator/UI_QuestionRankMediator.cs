/*
 * Connects the quiz ranking view to the player-info refresh event and provides the static entry
 * point that shows or hides it. The constructor stores the view in a static field, so
 * ShowQuestionRank and the refresh handler act on the most recently built view. ShowQuestionRank
 * sets UI_QuestionRankProxy.isShow, stops with a message when there is no ranking data, and
 * otherwise executes the command, registering it first when needed.
 */
using UnityEngine;
using melbeVo;

public class UI_QuestionRankMediator : MediatorBasic
{
	static UI_QuestionRank _view;

	public UI_QuestionRankMediator(ViewBasic view, string name) : base(view, name)
	{
		_view = view as UI_QuestionRank;
	}

	protected override void OnCreate()
	{
		facade.AddEvent (Event_Enum.Home_RefreshPlayerInfo.ToString (), RefreshHead);
	}

	protected override void OnDispose()
	{	
		facade.RemoveEvent (Event_Enum.Home_RefreshPlayerInfo.ToString (), RefreshHead);
	}

	bool RefreshHead(object[] args) {
		if (_view != null) {
			_view.InitData (null);
		}

		return true;
	}

	public static void ShowQuestionRank (bool is_show = true, bool is_unknow_show = false) {
		if (is_unknow_show) {
			// With is_unknow_show, the current visibility is kept: it is true only when a view
			// exists and is active in the hierarchy.
			UI_QuestionRankProxy.isShow = _view == null ? false : _view.gameObject.activeInHierarchy ? true : false;
		} else {
			UI_QuestionRankProxy.isShow = is_show;
		}

        if (CommonDanceSceneProxy._rankingData == null || CommonDanceSceneProxy._rankingData.Count == 0) {
			// The message depends only on is_show, which defaults to true, so the keep-visibility
			// call also shows it unless is_show is passed as false.
			if (is_show) {
				MessageBox.SendSimpleMsg (ConvertDataMgr.GetTextByID ("2120"));
			}

			return;
		}


		if (Facade.instance.HasCmd (UI_QuestionRankCommand.NAME)) {
			(Facade.instance.GetCmd (UI_QuestionRankCommand.NAME) as UI_QuestionRankCommand).execute (new GameEvent (UI_QuestionRankCommand.NAME, null));
		} else {
			Facade.instance.RegisterCmd (typeof(UI_QuestionRankCommand), UI_QuestionRankCommand.NAME);
			Facade.instance.ExecuteCmd (new GameEvent (UI_QuestionRankCommand.NAME, null));
		}
	}
}
