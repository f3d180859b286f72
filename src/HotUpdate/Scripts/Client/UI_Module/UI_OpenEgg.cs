/*
 * Runs the egg-opening screen as a state machine over m_eggState. InitData sets Ready, and 0.2 s
 * later it enables clicks and loads the egg model, which loops a sound while the state stays
 * Ready. A mask click in Ready sends the cloth or talent lottery request, and the Egg_GetResList
 * event then stores the drops, plays the opening animation and moves to Open after 4 s. A click or
 * the get button then shows the rewards and sets Opened, after which a further mask click closes
 * the screen and removes its command.
 */
using System.Collections;
using System.Collections.Generic;
using melbeVo;
using melbeVo.UI_Module;
using proto;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
public class UI_OpenEgg : UI_CommonAni
{
	private Transform m_contentTrans;

	private GameObject m_closeBtn;

	private Transform m_tip1Trans;
	private Text m_tip1Tex;
	private Transform m_eggParentTrans;

	private GameObject m_clickGetBtn;

	private Transform m_tip2Trans;
	private Text m_tip2Tex;

	private ResVO m_eggResvo;
	private Enum_EggState m_eggState;
	private GameObject m_eggItemGO;
	private Transform m_aboutItemTrans;
	private Transform m_gridTrans;
	private GameObject m_getClothGO;

	private bool m_isCanShowReward;

	private OpenEggDataUI m_eggData;

	private bool m_isCanClick;

	private GameObject m_eggGO;
	private Animator m_eggAnimator;

	private GameObject m_handlerEggect;

	private GameObject m_outPutEffect;
	private Animator m_openAnimator;

	private List<dropData> m_dropData = new List<dropData>();

	private Transform egg_parent;

	private bool can_click = true;

	private bool isFirstNiuDan = true;
	/// <summary>
	/// Items appear one at a time: each is created at 0.1 scale and, after one frame, scales to
	/// full size over 0.3 s. The cloth label is shown only if at least one drop is Cloth.
	/// </summary>
	IEnumerator  InitEggItem()
	{
		UIHelper.SetActive (true, m_aboutItemTrans.gameObject);
		yield return new WaitForSeconds (0.1f);
		bool is_show = false;
		for (int i = 0; i < m_dropData.Count; i++) {
			if (m_dropData [i].dropType == Enum_DropType.Cloth) {
				is_show = true;
			}
			UI_EggItem _item = UGUItools.createCompByPrefab<UI_EggItem> (m_eggItemGO, m_gridTrans.gameObject);
			UIHelper.SetActive (true, _item.gameObject);
			_item.InitData(m_dropData [i]);
			_item.transform.localScale = 0.1f * Vector3.one;
			yield return new WaitForEndOfFrame ();
			UIHelper.ScaleTo (_item.gameObject, Vector3.one,0.3f, iTween.EaseType.linear);
		}

		UIHelper.SetActive (is_show,m_getClothGO);
	}


	private void handleClick(GameObject go)
	{
		if (go == m_maskBtn) {
			ChangeState ();
		} else if (go == m_clickGetBtn) {
			ShowAward ();
		} else if (go == m_closeBtn) {
			// The close callbacks run after a 0.2 s close animation; they announce Egg_HideEgg
			// with the egg type, remove the command and hide this object.
			closeUI (() => {
				facade.DispatchEvent(new GameEvent(Event_Enum.Egg_HideEgg.ToString(),m_eggData.eggType));
				Facade.instance.RemoveCmd(UI_OpenEggCommand.NAME);
				UIHelper.SetActive(false,gameObject);
			},0.2f);
		}
	}

	private void ShowAward()
	{
		// m_isCanShowReward is set only by GetResList, so before any drop list arrives the button
		// just reveals the close button.
		if (m_isCanShowReward) {
			GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.niudan_4);
			StartCoroutine (InitEggItem ());
			m_eggState = Enum_EggState.Opened;
			UIHelper.SetActive (false, m_tip1Trans.gameObject, m_clickGetBtn);
			UIHelper.SetActive (true, m_tip2Trans.gameObject);
			// Refreshes the gold display from the player's current gold.
			UI_Currency.SetScrollerNumberic (GameProxy.m_PlayerInfo.playervo.gold, Enum_CurrencyItemType.GOLD);
		} else {
			UIHelper.SetActive(true,m_closeBtn);
		}
	}

	private void ChangeState()
	{
		DebugTool.LogGreen ("m_isCanClick : "+m_isCanClick);
		// Clicks are ignored until WaitForInit has run.
		if (!m_isCanClick) {
			return;
		}

		if (m_eggState == Enum_EggState.Ready) {
			// can_click lets one request through. A click while it is false does not resend; it
			// schedules can_click to become true 0.1 s later.
			if (can_click) {
				can_click = false;
				// Stops the idle sound loop once a request is sent.
				StopCoroutine ("playNiuDan1");
				if (m_eggData.eggType == Enum_EggType.ClothEgg) {
					C2S_EQUIP_LOTTERY_REQ req = new C2S_EQUIP_LOTTERY_REQ();
					req.execute();
				} else if (m_eggData.eggType == Enum_EggType.TalentEgg)
				{
					C2S_TALENT_LOTTERY_REQ req = new C2S_TALENT_LOTTERY_REQ();
					req.execute();
				}
				GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.niudan_2);
			} else {
				TimerMgr.Register("changeCanClick", 0.1f, () =>  {
					can_click = true;		
				}, null);
			}

		} else if (m_eggState == Enum_EggState.Open) {
			ShowAward ();
		} else if (m_eggState == Enum_EggState.Opened) {
            UI_GameGuider.CheckUIGameGuider("10030");
            closeUI (() => {
               
                facade.DispatchEvent(new GameEvent(Event_Enum.Egg_HideEgg.ToString(),m_eggData.eggType));
				Facade.instance.RemoveCmd(UI_OpenEggCommand.NAME);
				UIHelper.SetActive(false,gameObject);
			},0.2f);
		}
	}

	private bool GetResList(object[] args)
	{
        m_eggState = Enum_EggState.Clicked;
		// Empties the previous list before the field is pointed at the new list from the event.
		m_dropData.Clear ();
		m_isCanShowReward = true;
		m_dropData = args [0] as List<dropData>;

		UIHelper.SetActive (false,m_tip1Trans.gameObject, m_closeBtn,m_handlerEggect);
		m_eggAnimator.enabled = true;
		m_openAnimator.enabled = true;
		GameConfig.PlayAudioEffect_UI (Enum_SoundEffect_UI.niudan_3);
		m_eggAnimator.Play ("Open");
		m_openAnimator.Play ("E_Item_niudanji");
		UIHelper.SetActive (true, m_outPutEffect);
		// After the 4 s opening animation the state passes through ShowReward and ends at Open
		// within the same callback, and the get button and the handle are shown again.
		TimerMgr.Register ("showReward",4.0F,()=>{
			m_eggState = Enum_EggState.ShowReward;
			UIHelper.SetActive(true,m_clickGetBtn,m_handlerEggect);
			UIHelper.SetActive(false,m_outPutEffect);
			m_openAnimator.Play ("E_Item_niudanji_00");
			m_eggState = Enum_EggState.Open;
		});
		return true;
	}

	protected override void GameAwake ()
	{
		base.GameAwake ();
		m_contentTrans = m_uiTrans.FindChild ("Content");
		m_closeBtn = m_contentTrans.FindChild ("CloseBtn/CloseBtn").gameObject;
		m_tip1Trans = m_contentTrans.FindChild ("tip1");
		m_tip1Tex = m_tip1Trans.FindChild ("Text").GetComponent<Text> ();
		m_eggParentTrans = m_contentTrans.FindChild ("eggbg/eggParent");
		m_tip1Tex.text = ConvertDataMgr.GetTextByID ("47");
		m_eggItemGO = m_contentTrans.FindChild ("_item").gameObject;
		m_aboutItemTrans = m_contentTrans.FindChild ("aboutItem");
		m_gridTrans = m_aboutItemTrans.FindChild ("CanvasGO/Grid");
		m_getClothGO = m_aboutItemTrans.FindChild ("CanvasGO/word").gameObject;

		PrefabInPrefab.GetChild (m_contentTrans.FindChild ("GetBtn"), (obj) => {
			m_clickGetBtn = obj; 
			UIHelper.FillCommonBtn(m_clickGetBtn,new UIHelper.FillCommonBtnData(){
				text = ConvertDataMgr.GetTextByID ("48")
			});
		});

		m_tip2Trans = m_contentTrans.FindChild ("tip2");
		m_tip2Tex = m_tip2Trans.FindChild ("Text").GetComponent<Text> ();
		m_tip2Tex.text = ConvertDataMgr.GetTextByID ("49");
		m_eggResvo = DataBase.GetData<ResVO> ("500036");

		// The mask, get and close buttons all route to handleClick, which tells them apart by
		// object.
		UIHelper.OnClick (handleClick, m_maskBtn, m_clickGetBtn,m_closeBtn);
		UIHelper.SetActive (false,m_clickGetBtn, m_tip2Trans.gameObject, m_eggItemGO,m_aboutItemTrans.gameObject);

		facade.AddEvent (Event_Enum.Egg_GetResList.ToString (), GetResList);
		facade.AddEvent (Event_Enum.Egg_NotEnough.ToString (), EggNotEnough);
	}

	public override void InitData (IData data)
	{
		GameConfig.PlayAudioEffect_UI (Enum_SoundEffect_UI.jiemian);
		m_eggState = Enum_EggState.Ready;
		m_eggData = data as OpenEggDataUI;
		UIHelper.SetActive (false, m_getClothGO);
		// Each InitData starts WaitForInit, which enables clicks and loads the model 0.2 s later.
		StopCoroutine (WaitForInit());
		StartCoroutine (WaitForInit ());
	}

	private IEnumerator WaitForInit()
	{
		yield return new WaitForSeconds (0.2f);
		m_isCanClick =true;
		InitEggData ();
	}

	private void InitEggData()
	{
		isFirstNiuDan = true;
		// Returns before loading if GameAwake has not found the egg parent.
		if (m_eggParentTrans == null) {
			return;
		}
		CommonDataMgr.createPrefab (m_eggParentTrans.gameObject, m_eggResvo.bundle.ToString(), m_eggResvo.prefab1, (obj) => {
			m_eggGO = obj;
            m_eggAnimator = m_eggGO.GetComponent<Animator> ();
			m_eggAnimator.enabled = true;
			egg_parent = m_eggGO.transform.FindChild ("Bone001/toy");
			CommonDataMgr.GetRandomEgg (egg_parent.gameObject);
			Utils.ShaderTools.ForceShaderSpecifyObj (m_eggGO);
			m_handlerEggect = m_eggGO.transform.FindChild ("Bone001/Bone002").gameObject;
			m_outPutEffect = m_eggGO.transform.FindChild ("E_Item_niudanji/Particle System").gameObject;
			m_openAnimator = m_eggGO.transform.FindChild ("E_Item_niudanji").GetComponent<Animator> ();
			UIHelper.SetActive (false, m_outPutEffect);
			// The sound loop starts only once the model exists, and it stops by itself when the
			// state leaves Ready.
			StartCoroutine ("playNiuDan1");
		}, true);
	
	}

    IEnumerator playNiuDan1() {
		while (m_eggState == Enum_EggState.Ready) {
			// The first pass plays the sound at once; after that it replays every 3.447 s while
			// the state stays Ready.
			if (isFirstNiuDan) {
				GameConfig.PlayAudioEffect_UI (Enum_SoundEffect_UI.niudan_1);
				isFirstNiuDan = false;
			}
			yield return new WaitForSeconds (3.447f);

			GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.niudan_1);
		}
    }

	private bool EggNotEnough(object[] args)
	{
		// On Egg_NotEnough, the loop that the click stopped restarts from scratch. isFirstNiuDan
		// is already false, so the first sound comes only after the 3.447 s wait.
		StopCoroutine ("playNiuDan1");
		StartCoroutine ("playNiuDan1");
		return true;
	}

	protected override void GameOnDestroy ()
	{
		facade.RemoveEvent (Event_Enum.Egg_GetResList.ToString (), GetResList);
		facade.RemoveEvent (Event_Enum.Egg_NotEnough.ToString (), EggNotEnough);
	}

	protected override void GameUpdate ()
	{

	}
}
}
