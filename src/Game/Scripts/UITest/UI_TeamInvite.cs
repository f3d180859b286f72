/*
 * Shows the team invite panel: a grid of friend rows, a button to invite all, a button for
 * friends, and a greyed invite-all button with a cooldown label. GameAwake resolves the children
 * and wires the buttons. InitData builds one UI_TeamInviteItem per entry in the invite proxy's
 * dataList. Both invite buttons pass through check, which dispatches TeamInvite_SendInvite only
 * while the dance proxy reports fewer than 5 pets. The proxy calls back into UpdateTeamFriend and
 * UpdateAllInviteBtn when its data changes.
 */
using UnityEngine;
using System.Collections.Generic;
using proto;
using UnityEngine.UI;
using melbeVo;

public class UI_TeamInvite : UI_CommonAni
{
	private Text m_titleTex;
	private GameObject m_itemGO;
	private Transform m_gridTrans;
	private GameObject m_allInviteGrayBtn,m_allInviteBtn;

	private List<UI_TeamInviteItem> m_itemList = new List<UI_TeamInviteItem>();

	protected override void GameAwake()
	{
		base.GameAwake();
		m_titleTex = m_uiTrans.FindChild("bgMaskBtn/teamName").GetComponent<Text>();
		m_itemGO = m_uiTrans.FindChild("bgMaskBtn/type2_item").gameObject;
		m_gridTrans = m_uiTrans.FindChild("bgMaskBtn/CenterScroll/Grid");
		m_titleTex.text = ConvertDataMgr.GetTextByID("1308");
		PrefabInPrefab.GetChild(m_uiTrans.FindChild("bgMaskBtn/CloseBtn"), obj => {
			UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData() {
				clickEvent = closeBtn,
			});
		});
		PrefabInPrefab.GetChild(m_uiTrans.FindChild("bgMaskBtn/allInviteBtn"), obj => {
			m_allInviteBtn = obj;
			UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData() {
				clickEvent = allInviteBtn,
				text = ConvertDataMgr.GetTextByID("1309"),
			});
		});
		PrefabInPrefab.GetChild(m_uiTrans.FindChild("bgMaskBtn/friendInviteBtn"), obj => {
			UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData() {
				clickEvent = friendInviteBtn,
				text = ConvertDataMgr.GetTextByID("1310"),
			});
		});

		// The grey button's text starts at a fixed placeholder; UpdateAllInviteBtn rewrites it
		// while the cooldown flag is set.
		PrefabInPrefab.GetChild(m_uiTrans.FindChild("bgMaskBtn/allInviteGrayBtn"), (obj) => {
			m_allInviteGrayBtn = obj;
			UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData()
			{
				text = "00:00:30",
			});
		});
		UIHelper.SetActive(false, m_allInviteGrayBtn);
	}

	public override void InitData(IData data)
	{
		initList();
		UpdateAllInviteBtn();
	}

	UI_TeamInviteProxy inviteProxy()
	{
		return (UI_TeamInviteProxy)Facade.instance.GetProxy(UI_TeamInviteCommand.NAME);
	}

	void allInviteBtn(GameObject go)
	{
		check(true);
	}

	void friendInviteBtn(GameObject go)
	{
		check(false);
	}

	/// <summary>
	/// is_all travels as the event argument; the proxy's sendInvite reads it as args[0].
	/// </summary>
	void check(bool is_all){
		if(danceProxy().GetPetCtr().curPetNum < 5)
		{
			facade.DispatchEvent(new GameEvent(Event_Enum.TeamInvite_SendInvite.ToString(), is_all));
		}else
		{
			MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1251"));
		}
	}

	UI_TeamDanceProxy danceProxy()
	{
		return (UI_TeamDanceProxy)Facade.instance.GetProxy(UI_TeamDanceCommand.NAME);
	}

	void closeBtn(GameObject go)
	{
		UIHelper.SetActive(false, this.gameObject);
	}

	void initList()
	{
		// Old rows are destroyed before the empty-list check, so an empty dataList leaves an empty
		// grid.
		UIHelper.DestroyAllChildren(m_gridTrans);
		if (inviteProxy().dataList == null || inviteProxy().dataList.Count == 0)
		{
			return;
		}
		m_itemList.Clear();
		for (int i = 0; i < inviteProxy().dataList.Count; i++)
		{
			UI_TeamInviteItem item = UGUItools.createCompByPrefab<UI_TeamInviteItem>(m_itemGO, m_gridTrans.gameObject);
			item.InitData(inviteProxy().dataList[i]);
			m_itemList.Add(item);
		}
	}

	/// <summary>
	/// Rows are matched to dataList by index, so the data must still have the length and order that
	/// initList used.
	/// </summary>
	public void UpdateTeamFriend()
	{
		for (int i = 0; i < inviteProxy().dataList.Count; i++)
		{
			m_itemList[i].InitData(inviteProxy().dataList[i]);
		}
	}

	public void UpdateAllInviteBtn()
	{
		// The static cooldown flag switches between the live and grey buttons; totalCdTime 5 is
		// shown as "00:00:05" and 30 as "00:00:30".
		if(UI_TeamInviteProxy.m_cdRecruitPerson){
			UIHelper.SetActive(false, m_allInviteBtn);
			UIHelper.SetActive(true, m_allInviteGrayBtn);
			UIHelper.FillCommonBtn(m_allInviteGrayBtn, new UIHelper.FillCommonBtnData() {
				text = "00:00:" + (UI_TeamInviteProxy.totalCdTime.ToString().Length > 1 ? UI_TeamInviteProxy.totalCdTime.ToString() : ("0" + UI_TeamInviteProxy.totalCdTime)),
			});
		}else{
			UIHelper.SetActive(true, m_allInviteBtn);
			UIHelper.SetActive(false, m_allInviteGrayBtn);
		}
	}
}
