/*
 * Opens the pass-friend panel. The event value is an object[] whose [0] is the parent Transform
 * and whose [1] is an int score handed to the proxy's InitSelfData. The first execution loads the
 * prefab asynchronously, creates the view and the mediator, and then dispatches
 * PassFriend_GetFriend. Later executions only dispatch that event to refresh the existing panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using proto;
using melbeVo;
using AssetBundles;

namespace melbeVo
{
	/// <summary>
	/// 通关好友 Command
	/// 可以传
	/// (
	/// Transform , 父窗口
	/// int score 如果没传通关好友就会根据索当前关进行判断
	/// )
	/// UI_PassFriendCommand.NAME
	/// </summary>
	public class UI_PassFriendCommand : CommandBasic
	{
		//面板
		private UI_PassFriendPanel passFriendPanel;
		public static string NAME
		{
			get
			{
				return CMD_Enum.UI_PassFriendPanel.ToString();
			}
		}
		
		protected override void OnExecute (IEvent evt)
		{
			// Both casts throw if the event value has a different shape.
			Transform parent = (Transform)(((object[])evt.GetValue())[0]);

			passFriendProxy().InitSelfData((int)(((object[])evt.GetValue())[1]));
			if(passFriendPanel == null)
			{
				AssetBundleManager.StartCoroutine(LoadUI(parent));
			}
			else
			{
				facade.DispatchEvent(new GameEvent(Event_Enum.PassFriend_GetFriend.ToString() , null));
			}
		}

		//获取信息的Proxy
		private UI_PassFriendProxy passFriendProxy()
		{
			return facade.GetProxy(UI_PassFriendCommand.NAME) as UI_PassFriendProxy;
		}

		public override void OnCreate ()
		{
			// The proxy is registered under NAME here, which is the key passFriendProxy() looks
			// up.
			proxy = new UI_PassFriendProxy(NAME);
		}

		protected override void OnDispose ()
		{

		}

		private IEnumerator LoadUI(Transform _parent)
		{
			string ui_bundle = Enum_Bundle.ui_bundle.ToString();
			yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(
				ui_bundle ,
				"UI_PassFriend" ,
				obj =>
				{
					UI_PassFriendPanel _view = obj.createCompByPrefab<UI_PassFriendPanel>(_parent.gameObject , true , true);
					mediator = new UI_PassFriendMediator(_view , _NAME);
					_view.transform.localRotation = Quaternion.Euler(Vector3.zero);
					// The panel is recorded only once loading completes; until then OnExecute
					// takes the loading branch.
					passFriendPanel = _view;
					//刷新通知
 					facade.DispatchEvent(new GameEvent(Event_Enum.PassFriend_GetFriend.ToString() , null));
				}
					)
				);
		}

	}
}
