/*
 * Shows the farm status on a child node. The node is hidden while the Farm function is closed.
 * Otherwise LocalRedDot.farm_state picks what it shows: -1 shows a text, 0 shows a reward image,
 * and any other value starts an mm:ss countdown to that timestamp, which swaps to the image when
 * it reaches zero. The display refreshes when the object is re-enabled after GameAwake, on a
 * FarmState red-dot event, and on a player level change while the node is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace melbeVo{
/// <summary>
/// 农场状态显示
/// </summary>
public class UI_FarmState : ViewBasic {
    /// <summary>
    /// Set at the end of GameAwake; OnEnable and the red-dot handler skip work until then, since
    /// the child references are unset before it.
    /// </summary>
    private bool _awaked = false;
	private Text txt;//倒计时文本
	private Transform img;//可领奖励图片
	private Transform node;
	protected override void GameAwake(){
        node = transform.FindChild("Node");
        node.gameObject.SetActive(false);
        txt = node.FindChild("Text").GetComponent<Text>();
        img = node.FindChild("Image");
        img.gameObject.SetActive(false);
        txt.gameObject.SetActive(false);
        facade.AddEvent(Event_Enum.Home_RedDotChange.ToString(),EventRedDotChange);
		facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(),EventRefreshPlayerInfo);
        _awaked = true;
    }

	void OnEnable(){
        if (_awaked) {
            RefreshState();
        }
		
	}
	
	protected override void GameStart(){
	}
	
	protected override void GameUpdate(){
	}
	
	protected override void GameOnDestroy(){
		facade.RemoveEvent(Event_Enum.Home_RedDotChange.ToString(),EventRedDotChange);
		facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(),EventRefreshPlayerInfo);
	}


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
			// Refreshes only while the node is hidden, so a level change does not restart a
			// visible countdown.
			case Enum_PlayerInfoChange.PlayerLev:
				if(!node.gameObject.activeSelf){
					RefreshState();
				}
				break;
			}
		}
		return true;
	}
	
	private bool EventRedDotChange(params object[] args){
        if (!_awaked) {
            return true;
        }
		if(args == null || args.Length != 1){
			return true;
		}
		List<Enum_RedDot> ls = (List<Enum_RedDot>)args[0];
		if(ls != null && ls.Contains(Enum_RedDot.FarmState)){
			RefreshState();
		}
		return true;
	}
	
	private void RefreshState(){
		if(!HomeProxy.IsFunctionOpen("Farm",false)){
			node.gameObject.SetActive(false);
			return;
		}
		node.gameObject.SetActive(true);
		img.gameObject.SetActive(false);
		txt.gameObject.SetActive(false);
		// The countdown starts only when this object is active in the hierarchy, since Unity
		// cannot start a coroutine on an inactive object.
		if(GameProxy.m_PlayerInfo.LocalRedDot.farm_state == -1){
			txt.gameObject.SetActive(true);
			txt.text = string.Format("<color=#ffec0c>{0}</color>",ConvertDataMgr.GetTextByID("1262"));
		}else if(GameProxy.m_PlayerInfo.LocalRedDot.farm_state == 0){
			img.gameObject.SetActive(true);
		}else if(gameObject.activeInHierarchy){
			// Stopping first keeps two countdowns from writing the text at once; a string-named
			// StopCoroutine stops only coroutines started by name, as the next line does.
			StopCoroutine("IE_TimeCoolDown");
			StartCoroutine("IE_TimeCoolDown",GameProxy.m_PlayerInfo.LocalRedDot.farm_state - GameProxy.ServerTimestamp);
		}
	}
	
	/// <summary>
	/// Counts down one second per step from the given seconds, e.g. 125 shows 02:05, then 02:04 and
	/// so on. Zero or less skips straight to showing the image.
	/// </summary>
	IEnumerator IE_TimeCoolDown(long time){
		txt.gameObject.SetActive(true);
		long m = 0;
		long s = 0;
		long t = 0;
		while(time > 0){
			t = time;
			m = t / 60;
			s = t % 60;
			if(txt != null){
				txt.text = string.Format("{0:D2}:{1:D2}",m,s);
			}
			yield return new WaitForSeconds(1);
			time-=1;
		}
		if(txt != null){
			txt.gameObject.SetActive(false);
			img.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Returns null for a null transform instead of adding the component.
	/// </summary>
	public static UI_FarmState AddNode(Transform tf){
		if(tf == null || tf.gameObject == null){
			return null;
		}
		return tf.gameObject.AddComponent<UI_FarmState>();
	}
}
}
