/*
 * Answers PassFriend_GetFriend by building a list that holds only the player's own entry and
 * passing it to the view. The score starts at 0. With no arguments it takes the proxy's SelfData
 * score. Outside a PVPChallenge battle it is replaced by the selected stage's score. So a
 * PVPChallenge call with arguments keeps 0.
 */
using UnityEngine;
using melbeVo;
using proto;

namespace melbeVo
{
	/// <summary>
	/// 通关好友 中间者
	/// </summary>
	public class UI_PassFriendMediator : MediatorBasic
	{
		private UI_PassFriendPanel _view;
		public UI_PassFriendMediator(ViewBasic view, string NAME) : base(view, NAME)
		{
			_view = view as UI_PassFriendPanel;
		}
		
		protected override void OnCreate()
		{
			facade.AddEvent(Event_Enum.PassFriend_GetFriend.ToString() , GetFriend);
		}
		
		protected override void OnDispose()
		{
			facade.RemoveEvent(Event_Enum.PassFriend_GetFriend.ToString() , GetFriend);
		}

		private UI_PassFriendProxy passFriendProxy()
		{
			return facade.GetProxy(UI_PassFriendCommand.NAME) as UI_PassFriendProxy;
		}

		private bool GetFriend(object[] args)
		{
			//分数
			int score = 0;
			if(args == null || args.Length == 0)
			{
				//不传的话刷新自己的数据
				score = passFriendProxy().SelfData.score;
			}
			//填充的View的数据
			PassFriendDataToUI datas = new PassFriendDataToUI();
			
			if(gameproxy().curBattleType != Enum_BattleType.PVPChallenge)
			{
				//获取当前关卡的分数
				score = gameproxy().curSelectStageItemData.score;
			}
			// The player's entry is always rank 1 and marked as self.
			PassFriendItemDataToUI itemData = new PassFriendItemDataToUI(GameProxy.m_PlayerInfo.HeadUrl , GameProxy.m_PlayerInfo.playervo.nickname , 1 , score, true , GameProxy.m_PlayerInfo.playervo.sex);
			//添加自己的信息
			datas.passFriends.Add(itemData);
			// The view is filled only if the cast in the constructor produced a
			// UI_PassFriendPanel.
			if(_view != null)
			{
				_view.InitData(datas);
			}
			return true;
		}

		private GameProxy gameproxy()
		{
			return facade.GetProxy(GameCommand.NAME) as GameProxy;
		}
    }
}
