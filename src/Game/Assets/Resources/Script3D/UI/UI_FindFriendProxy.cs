/*
 * Holds the latest friend search results. DoFind sends a filter request by id or name, and the
 * response event replaces the result list and raises FindBack for the panel to redraw.
 */
using UnityEngine;
using proto;
using System.Collections.Generic;

namespace melbeVo
{
	public class UI_FindFriendProxy : ProxyBasic
	{
		public List<Friend> _friends = new List<Friend>();

		public UI_FindFriendProxy(string NAME) :
			base(NAME)
		{
		}

		public override void OnCreate()
		{
			facade.AddEvent(Event_Enum.UIFindFriend_FindRsp.ToString(), EventFindRsp);
		}
		
		public override void OnDispose()
		{
			facade.RemoveEvent(Event_Enum.UIFindFriend_FindRsp.ToString(), EventFindRsp);
		}

		public void DoFind(string id = "", string name = "")
		{
			C2S_SNS_FRIENDS_FILTER_REQ.SnsFriendsFilterReqData data = new C2S_SNS_FRIENDS_FILTER_REQ.SnsFriendsFilterReqData();
			// The id is split on commas and the first part is parsed as a uint, so "12345" sends
			// 12345, while an empty id sends 0.
			data.id = string.IsNullOrEmpty(id) ? 0 : UIHelper.StringToTArray<uint>(id, ',')[0];
			data.name = name;
			new C2S_SNS_FRIENDS_FILTER_REQ().execute(data);
		}

		private bool EventFindRsp(object[] args)
		{
			// The list reference is replaced as received, not merged with earlier results.
			_friends = args[0] as List<Friend>;
			facade.DispatchEvent(new GameEvent(Event_Enum.UIFindFriend_FindBack.ToString(), null));
			return true;
		}
	}
}
