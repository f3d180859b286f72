/*
 * Displays one friend in the invite grid and runs that friend's invite countdown. InitData copies
 * the shared TeamInviteItemDataUI into the head, name, sex backgrounds and selection marker. It
 * then starts the timer when isCountDown is set. GameUpdate counts whole seconds down from
 * countDownTime and hides the label at zero. A click toggles selection on the shared data object
 * and reports it through TeamInvite_SelectOneFriend.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;
using proto;

public class UI_TeamInviteItem : ViewBasic
{
	private Text m_nameTex;
	private GameObject m_femaleBG;
	private GameObject m_maleBG;
	private GameObject m_selectBG;
	private GameObject m_countDown;
	private Text m_countTex;
	private Transform m_headTrans;

	private TeamInviteItemDataUI teamInviteItemData;

	private bool _is_start = false;
	private float _delta_count_time = 0;
	/// <summary>
	/// The countdown value currently shown; it is reset to COUNTDOWN_TIME when a countdown ends.
	/// </summary>
	private float _total_time = COUNTDOWN_TIME;
	private const float COUNTDOWN_TIME = 60f;

	protected override void GameAwake()
	{
		m_nameTex = transform.FindChild("name").GetComponent<Text>();
		m_femaleBG = transform.FindChild("femalebg").gameObject;
		m_maleBG = transform.FindChild("malebg").gameObject;
		m_selectBG = transform.FindChild("selectbg").gameObject;
		m_countDown = transform.FindChild("countDown").gameObject;
		m_countTex = m_countDown.transform.FindChild("Label").GetComponent<Text>();
		m_headTrans = transform.FindChild("head");
	}

	public override void InitData(IData data)
	{
		teamInviteItemData = data as TeamInviteItemDataUI;
		PrefabInPrefab.GetChild(m_headTrans, obj => {
			UIHelper.FillPlayerHead(obj, new UIHelper.FillPlayerHeadData()
			{
				sex = teamInviteItemData.friend.sex,
				lev = teamInviteItemData.friend.lev,
				useRichBkg = true,
				arenaDegree = teamInviteItemData.friend.arena_grade,
				headurl = teamInviteItemData.friend.headurl,
			});
		});
		m_nameTex.text = teamInviteItemData.friend.nickname;
		// The name colour and background follow the friend's sex: pink and femalebg for female,
		// blue and malebg for all other values.
		bool is_female = teamInviteItemData.friend.sex == SEX.SEX_FEMALE ? true : false;
		m_nameTex.color = is_female ? new Color32(233,129,130,255) : new Color32(120,155,235,255);
		UIHelper.SetActive(is_female, m_femaleBG);
		UIHelper.SetActive(!is_female, m_maleBG);
		// A running countdown hides the selection marker whatever isSelect holds.
		if (teamInviteItemData.isCountDown)
		{
			UIHelper.SetActive(false, m_selectBG);
		}else
		{ 
			UIHelper.SetActive(teamInviteItemData.isSelect, m_selectBG);
		}
		aboutCountDown();
	}

	void aboutCountDown()
	{
		if (teamInviteItemData.isCountDown)
		{
			UIHelper.SetActive(true, m_countDown);
			_total_time = teamInviteItemData.countDownTime;
			m_countTex.text = ConvertDataMgr.GetTextByID("1312", _total_time.ToString());
			_is_start = true;
		}else
		{
			UIHelper.SetActive(false, m_countDown);
		}
	}

	/// <summary>
	/// In-team friends only get a message. An unselected friend becomes selected. A selected friend
	/// is deselected only when no countdown is running. Both changes reset isSend and the countdown
	/// length, then report the item.
	/// </summary>
	void handleClick(GameObject go)
	{
		if (go == gameObject)
		{
			DebugTool.LogGreen("isInTeam : " + teamInviteItemData.isInTeam);
			if (!teamInviteItemData.isInTeam)
			{
				if (!teamInviteItemData.isSelect)
				{
					UIHelper.SetActive(true, m_selectBG);
					teamInviteItemData.isSelect = true;
					teamInviteItemData.isSend = false;
					teamInviteItemData.countDownTime = COUNTDOWN_TIME;
					facade.DispatchEvent(new GameEvent(Event_Enum.TeamInvite_SelectOneFriend.ToString(), teamInviteItemData));
				}else if(!teamInviteItemData.isCountDown)
				{
					UIHelper.SetActive(false, m_selectBG);
					teamInviteItemData.isSelect = false;
					teamInviteItemData.isSend = false;
					teamInviteItemData.countDownTime = COUNTDOWN_TIME;
					facade.DispatchEvent(new GameEvent(Event_Enum.TeamInvite_SelectOneFriend.ToString(), teamInviteItemData));
				}
			}else
			{
				MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2014"));
			}
		}
	}

	protected override void GameOnDestroy()
	{
	}

	protected override void GameStart()
	{
		// The click listener is attached in GameStart, after GameAwake has looked up the children.
		UGUIBtnListener.Get2(gameObject, true, handleClick);
	}

	protected override void GameUpdate()
	{
		if (_is_start)
		{
			// Once a second has accumulated, the time is reset to zero and the remaining value
			// drops by one. With countDownTime 30 the label shows 29 down to 0, and on the next
			// frame the label is hidden and the timer is reset.
			_delta_count_time += Time.deltaTime;
			if (_total_time > 0)
			{
				if (_delta_count_time >= 1)
				{
					_delta_count_time = 0f;
					_total_time--;
					m_countTex.text = ConvertDataMgr.GetTextByID("1312", _total_time.ToString());
				}
			}else
			{
				_is_start = false;
				_total_time = COUNTDOWN_TIME;
				_delta_count_time = 0f;
				UIHelper.SetActive(false, m_countDown);
			}
		}
	}
}
