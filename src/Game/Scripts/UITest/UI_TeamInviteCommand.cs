/*
 * Opens the team invite panel and owns the UI_TeamInviteProxy, created in OnCreate. The first
 * execution loads the UI_TeamInvite prefab from the UI bundle in a coroutine, instantiates it
 * under the canvas and attaches a mediator. Later executions only reactivate the existing panel.
 * Either path then plays the open sound and asks the server for the online friend list without
 * recommendations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using proto;
using AssetBundles;
using melbeVo;

public class UI_TeamInviteCommand : CommandBasic
{
	/// <summary>
	/// Read by UI_TeamInviteProxy to reach the panel; it stays null until the asset load finishes.
	/// </summary>
	internal UI_TeamInvite teamInvitePanel;
	public static string NAME
	{
		get
		{
			return CMD_Enum.UI_TeamInvite.ToString();
		}
	}

	public override void OnCreate()
	{
		proxy = new UI_TeamInviteProxy(NAME);
	}

	protected override void OnDispose()
	{
		
	}

	protected override void OnExecute(IEvent evt)
	{
		if(teamInvitePanel == null)
		{
			AssetBundleManager.StartCoroutine(loadUI());
		}else
		{
			GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
			UIHelper.SetActive(true, teamInvitePanel.gameObject);
				C2S_SNS_FRIENDS_QUERY_LIST_REQ req = new C2S_SNS_FRIENDS_QUERY_LIST_REQ();
				C2S_SNS_FRIENDS_QUERY_LIST_REQ.SnsFriendsQueryListReqData reqData = new C2S_SNS_FRIENDS_QUERY_LIST_REQ.SnsFriendsQueryListReqData()
				{
					with_recommended = false,
					online_only = true,
				};
				req.execute(reqData);
		}
	}

	IEnumerator loadUI()
	{
		yield return AssetBundleManager.CoroutineLoadAsset(Enum_Bundle.ui_bundle.ToString(), "UI_TeamInvite", typeof(GameObject), request => {
			GameObject ins_temp = request.GetAsset<GameObject>();
			// If the asset is missing, no panel, mediator or friend query is created.
			if (ins_temp != null)
			{
				teamInvitePanel = UGUItools.createCompByPrefab<UI_TeamInvite>(ins_temp, GameConfig.CANVAS.gameObject, true, true);
				mediator = new UI_TeamInviteMediator(teamInvitePanel, NAME);

				GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
				C2S_SNS_FRIENDS_QUERY_LIST_REQ req = new C2S_SNS_FRIENDS_QUERY_LIST_REQ();
				C2S_SNS_FRIENDS_QUERY_LIST_REQ.SnsFriendsQueryListReqData reqData = new C2S_SNS_FRIENDS_QUERY_LIST_REQ.SnsFriendsQueryListReqData()
				{
					with_recommended = false,
					online_only = true,
				};
				req.execute(reqData);
			}
		});
	}
}
