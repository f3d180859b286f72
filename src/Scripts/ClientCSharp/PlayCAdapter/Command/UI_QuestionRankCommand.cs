/*
 * Opens the quiz ranking view and creates its UI_QuestionRankProxy under the command's name. The
 * first execute builds the UI_QuestionRank prefab under the "Canvas" root, attaches the view and
 * its mediator, fills it, and then applies UI_QuestionRankProxy.isShow. Later executes only apply
 * isShow to the existing view, and refill it when it is shown.
 */
using UnityEngine;
using melbeVo;

public class UI_QuestionRankCommand : CommandBasic
{
	UI_QuestionRank _uiRank;

	public static string NAME
	{
		get{ return CMD_Enum.UI_QuestionRank.ToString ();}
	}

	public override void OnCreate ()
	{
        proxy = new UI_QuestionRankProxy(UI_QuestionRankCommand.NAME);
	}

	protected override void OnDispose ()
	{
	}

	protected override void OnExecute (IEvent evt)
	{
		if (_uiRank == null) {
			string bundleName = Enum_Bundle.ui_bundle.ToString ();

			CommonDataMgr.createPrefab (UGUItools.RootCanvas ("Canvas").gameObject, bundleName, "UI_QuestionRank", x => {
				_uiRank=x.AddComponent<UI_QuestionRank>();

				mediator = new UI_QuestionRankMediator (_uiRank, NAME);

				_uiRank.InitData(null);

				_uiRank.transform.localRotation=Quaternion.Euler(Vector3.zero);

				// The view is filled before this visibility check, so a hidden view already holds
				// current data.
				UIHelper.SetActive (UI_QuestionRankProxy.isShow, _uiRank.gameObject);
			}, false);
		} else {
			UIHelper.SetActive (UI_QuestionRankProxy.isShow, _uiRank.gameObject);
			if (UI_QuestionRankProxy.isShow) {
				_uiRank.InitData (null);
			}
		}
	}
}
