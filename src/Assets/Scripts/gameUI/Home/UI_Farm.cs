/*
 * Wires the home screen's order mission, work, home, room and package buttons to the screens they
 * open, and keeps the red-dot badges on the order mission and work buttons in step with player
 * data. GameAwake finds the child transforms and builds ClientRedPoint wrappers when the nested
 * prefab children resolve. It also subscribes to the red-dot and player-info events, and
 * GameOnDestroy removes both subscriptions. Every click handler shares the static
 * UI_HomeNode.HomeNodeLastClickTime, so a click on any of these buttons blocks the others for one
 * second. GameStart computes the order mission badge directly, then dispatches a red-dot event so
 * the work badge is refreshed by the same handler later updates use.
 */
using UnityEngine;
using System.Collections.Generic;

namespace melbeVo{
public class UI_Farm : ViewBasic {
	private Transform orderMission;
	private Transform orderMissionTip;
    private Transform work;
    private Transform workTip;
    private Transform home;
	private Transform room;
	/// <summary>
	/// Set in GameAwake to the Package child; being static, it holds the transform of whichever
	/// instance awoke last.
	/// </summary>
	public static Transform PackageTrans = null;
	private Transform package;
	/// <summary>
	/// Assigned only inside the PrefabInPrefab.GetChild callbacks and only for a non-null child;
	/// RefreshTip returns early while a badge is still null.
	/// </summary>
	private ClientRedPoint _orderMissionRedPoint;
    private ClientRedPoint _workRedPoint;
	private Transform _mainMissionRoot;
	/// <summary>
	/// Added at runtime by MainMissionTipInit; an order mission click clears its pending show, and
	/// main mission completion asks it to show.
	/// </summary>
	private UI_MainMissionTip _mainMissionTip;

	protected override void GameAwake(){
		orderMission = transform.FindChild("OrderMission");
		orderMissionTip = orderMission.FindChild("tips");
		PrefabInPrefab.GetChild(orderMissionTip,delegate(GameObject x){
			if(x != null){
				_orderMissionRedPoint = new ClientRedPoint(x.transform);
			}
		});
		UGUIEventListener.Get(orderMission.gameObject,Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate(GameObject go){
			// Shared one-second debounce: if HomeNodeLastClickTime is 10.4 and a click comes at
			// 11.2, the 0.8 s gap returns without acting and without moving the timestamp.
			if(Time.realtimeSinceStartup - UI_HomeNode.HomeNodeLastClickTime < 1f)
				return;
			UI_HomeNode.HomeNodeLastClickTime = Time.realtimeSinceStartup;
			// Clears any pending main mission tip before the order mission screen opens on its
			// main mission tab.
			if(_mainMissionTip != null){
				_mainMissionTip.CleanReady2Show();
			}
			UI_OrderMissionCtrMediator.OpenOrderMission(UI_OrderMissionCtrProxy.TabType.MainMission);
		};

        work = transform.FindChild("Work");
        workTip = work.FindChild("tips");
        PrefabInPrefab.GetChild(workTip, delegate (GameObject x) {
            if (x != null) {
                _workRedPoint = new ClientRedPoint(x.transform);
            }
        });
        UGUIEventListener.Get(work.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate (GameObject go) {
            if (Time.realtimeSinceStartup - UI_HomeNode.HomeNodeLastClickTime < 1f)
                return;
            UI_HomeNode.HomeNodeLastClickTime = Time.realtimeSinceStartup;
            CommonDataMgr.ShowWork();
        };

        home = transform.FindChild("Home");
		room = transform.FindChild("Room");
		package = transform.FindChild("Package");
		PackageTrans = package;
		UGUIEventListener.Get(home.gameObject,Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate(GameObject go){
			if(Time.realtimeSinceStartup - UI_HomeNode.HomeNodeLastClickTime < 1f)
				return;
			UI_HomeNode.HomeNodeLastClickTime = Time.realtimeSinceStartup;
			HomeMediator.DoRegister();
		};
		UGUIEventListener.Get(room.gameObject,Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate(GameObject go){
			if(Time.realtimeSinceStartup - UI_HomeNode.HomeNodeLastClickTime < 1f)
				return;
			UI_HomeNode.HomeNodeLastClickTime = Time.realtimeSinceStartup;
			RoomMediator.DoRegister(new RoomProxy.RegisterData(){
				is_mine = true
			});
		};
		UGUIEventListener.Get(package.gameObject,Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate(GameObject go){
			if(Time.realtimeSinceStartup - UI_HomeNode.HomeNodeLastClickTime < 1f)
				return;
			UI_HomeNode.HomeNodeLastClickTime = Time.realtimeSinceStartup;
			CommonDataMgr.ShowStoreHouse();
		};
		// Creates _mainMissionTip before the event subscriptions below, so a MainMissionFlagChange
		// handled later finds it set.
		MainMissionTipInit();


		facade.AddEvent(Event_Enum.Home_RedDotChange.ToString(),EventRedDotChange);
		facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(),EventRefreshPlayerInfo);
		
	}

	protected override void GameStart(){
		RefreshTips();
		
	}

    protected override void GameUpdate(){
		
	}

	protected override void GameOnDestroy(){

		facade.RemoveEvent(Event_Enum.Home_RedDotChange.ToString(),EventRedDotChange);
		facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(),EventRefreshPlayerInfo);

	}

	/// <summary>
	/// AddComponent on an active GameObject runs the component's Awake at once, where an inactive
	/// one would defer it; the root is then hidden again until the tip shows itself.
	/// </summary>
	private void MainMissionTipInit(){
		_mainMissionRoot = transform.FindChild("OrderMissionTip");
		_mainMissionRoot.gameObject.SetActive(true);
		_mainMissionTip = _mainMissionRoot.gameObject.AddComponent<UI_MainMissionTip>();
		_mainMissionRoot.gameObject.SetActive(false);
	}



	/// <summary>
	/// Expects exactly one argument, a List&lt;Enum_RedDot&gt;, and ignores any other count. Only
	/// TreasuryDone is acted on: the work badge turns red when LocalRedDot.treasury_done is set and
	/// clears otherwise. Always returns true.
	/// </summary>
	private bool EventRedDotChange(params object[] args){
		if(args == null || args.Length != 1){
			return true;
		}
		List<Enum_RedDot> ls = (List<Enum_RedDot>)args[0];

		foreach(Enum_RedDot e in ls){
			switch(e){
			case Enum_RedDot.TreasuryDone:
				ClientRedPoint.RedPointData data = new ClientRedPoint.RedPointData();
				data.type = GameProxy.m_PlayerInfo.LocalRedDot.treasury_done ? ClientRedPoint.RedPointType.Red : ClientRedPoint.RedPointType.None;
				RefreshTip(_workRedPoint,data);
				break;
			}
		}
		return true;
	}

	/// <summary>
	/// Expects one List&lt;Enum_PlayerInfoChange&gt;; a null or empty list does nothing. Both
	/// mission flag changes recompute the combined order mission badge, and a main mission change
	/// also asks the tip to show when main_mission_done is set.
	/// </summary>
	private bool EventRefreshPlayerInfo(params object[] args){
		if(args == null || args.Length != 1){
			return true;
		}
		List<Enum_PlayerInfoChange> ls = (List<Enum_PlayerInfoChange>)args[0];
		if(ls == null || ls.Count <= 0){
			return true;
		}
		foreach(Enum_PlayerInfoChange e in ls){
			switch(e){
			case Enum_PlayerInfoChange.OrderMissionFlagChange:
				RefreshOrderMissionFlag();
				break;
			case Enum_PlayerInfoChange.MainMissionFlagChange:
				RefreshOrderMissionFlag();
				if(GameProxy.m_PlayerInfo.playervo.main_mission_done && _mainMissionTip != null){
					_mainMissionTip.TryShowMainMissionTip();
				}
				break;
			}
		}
		return true;
	}

	private void RefreshTips(){
		RefreshOrderMissionFlag();
		List<Enum_RedDot> ls = new List<Enum_RedDot>();
		ls.Add(Enum_RedDot.TreasuryDone);
		facade.DispatchEvent(new GameEvent(Event_Enum.Home_RedDotChange.ToString(),ls));
	}


	/// <summary>
	/// At level 7 or above the badge combines two sources: order_mission_flag cast straight to a
	/// RedPointType, and main_mission_done mapped to Red or None, merged by CombineData. Below
	/// level 7 only the main mission counts, e.g. level 5 with order_mission_flag set but
	/// main_mission_done false gives None.
	/// </summary>
	private void RefreshOrderMissionFlag(){
		ClientRedPoint.RedPointData data;
		if(GameProxy.m_PlayerInfo.playervo.lev >= 7){
			ClientRedPoint.RedPointData[] datas = new ClientRedPoint.RedPointData[2];
			datas[0] = new ClientRedPoint.RedPointData();
			datas[0].type = (ClientRedPoint.RedPointType)GameProxy.m_PlayerInfo.playervo.order_mission_flag;
			datas[0].text = null;

			datas[1] = new ClientRedPoint.RedPointData();
			datas[1].type = GameProxy.m_PlayerInfo.playervo.main_mission_done ? ClientRedPoint.RedPointType.Red : ClientRedPoint.RedPointType.None;
			datas[1].text = null;
			data = ClientRedPoint.CombineData(datas);
		}else{
			data = new ClientRedPoint.RedPointData();
			data.type = GameProxy.m_PlayerInfo.playervo.main_mission_done ? ClientRedPoint.RedPointType.Red : ClientRedPoint.RedPointType.None;
			data.text = null;
		}
		RefreshTip(_orderMissionRedPoint,data);
	}


	/// <summary>
	/// Null data means re-check the badge's own dirty state. Otherwise SetState(data,false) applies
	/// the new state and reports whether it changed. UpdateUI runs only when something is dirty.
	/// </summary>
	private void RefreshTip(ClientRedPoint rd,ClientRedPoint.RedPointData data = null){
		if(rd == null){
			return;
		}
		bool dirty = false;
		if(data != null){
			dirty = rd.SetState(data,false);
		}else{
			dirty = rd.IsUIDirty();
		}
		if(dirty){
			rd.UpdateUI();
		}
	}
	
}

}
