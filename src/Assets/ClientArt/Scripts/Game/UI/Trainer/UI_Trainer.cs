/*
 * Shows the trainer assessment panel for one combo: its name, description and head, a list of
 * condition rows with met or unmet marks, and a start button whose form depends on the assessment
 * flags. GameAwake caches the child widgets and wires the buttons. InitData stores the
 * TrainerAssessDataUI built by UI_TrainerProxy, and TryWork, called from both, fills everything
 * once data exists. Both go buttons only hide the panel and dispatch Trainer_ClickStart, so the
 * mediator decides what happens next. UpdateCD lets cooldown events refresh the grey countdown
 * button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using melbeVo;
using proto;

public class UI_Trainer : UI_CommonAni
{
	GameObject _returnBtn;
	Text _titleTex;
	Text _nameTex, _descTex;
	Transform _headTrans;
	Text _tip, _tip1Tex;
	GameObject _itemGO;
	Transform _gridTrans;
	GameObject _doneGO;
	Transform _centerTrans;
	GameObject _goBtn, _goBtn1;
	GameObject _grayBtn;
	/// <summary>
	/// Null until InitData runs; TryWork and UpdateCD do nothing while it is null.
	/// </summary>
	TrainerAssessDataUI trainerData = null;
	/// <summary>
	/// Pool of condition rows kept across refreshes, so InitItemList can reuse rows instead of
	/// creating new ones each time.
	/// </summary>
	List<UI_TrainerItem> _trainerItemList = new List<UI_TrainerItem> ();
	protected override void GameAwake ()
	{
		DebugTool.LogGreen ("GameAwake()::");
		base.GameAwake ();
		PrefabInPrefab.GetChild (m_uiTrans.FindChild ("BG/CloseBtn"), delegate(GameObject x) { 
			UIHelper.FillCommonBtn (x, new UIHelper.FillCommonBtnData () { clickEvent = ToClose });
		});
		_titleTex = m_uiTrans.FindChild ("title/Text").GetComponent<Text> ();
		_centerTrans = m_uiTrans.FindChild ("center");
		_nameTex = _centerTrans.FindChild ("Content/Name/Name").GetComponent<Text> ();
		_descTex = _centerTrans.FindChild ("Content/Content").GetComponent<Text> ();
		_headTrans = _centerTrans.FindChild ("Content/PetHead");
		_tip = _centerTrans.FindChild ("Target/tip").GetComponent<Text> ();
		_tip1Tex = _centerTrans.FindChild ("Tip/Text").GetComponent<Text> ();
		_itemGO = _centerTrans.FindChild ("Target/itemGO").gameObject;
		_gridTrans = _centerTrans.FindChild ("Target/Grid");
		_doneGO = _centerTrans.FindChild ("Target/Done").gameObject;
		PrefabInPrefab.GetChild (_centerTrans.FindChild ("GoBtn"), delegate(GameObject go) {
			_goBtn = go;
			// Both go buttons share ToUp; their labels are left empty here and set later by
			// initTex.
			UIHelper.FillCommonBtn (go, new UIHelper.FillCommonBtnData () { clickEvent = ToUp, text = string.Empty });
		});
		PrefabInPrefab.GetChild (_centerTrans.FindChild ("GoBtn1"), delegate(GameObject go) {
			_goBtn1 = go;
			UIHelper.FillCommonBtn (go, new UIHelper.FillCommonBtnData () { clickEvent = ToUp, text = string.Empty });
		});
		PrefabInPrefab.GetChild (_centerTrans.FindChild ("grey"), delegate(GameObject go) {
			_grayBtn = go; 
			// The grey button gets no click event, so pressing it does nothing; it only carries
			// the countdown text.
			UIHelper.FillCommonBtn (go, new UIHelper.FillCommonBtnData () { text = string.Empty});
		});
		_titleTex.text = ConvertDataMgr.GetTextByID ("2094", string.Empty);
		_tip.text = ConvertDataMgr.GetTextByID ("2092", string.Empty);
		_tip1Tex.text = ConvertDataMgr.GetTextByID ("2091", string.Empty);
		// All three buttons start hidden; initTex later decides which of them to show.
		UIHelper.SetActive (false, _grayBtn, _goBtn ,_goBtn1);
		// Covers the case where data arrived before this view woke; it returns at once if none
		// has.
		TryWork ();
	}
	void ToClose (GameObject go)
	{
		UIHelper.SetActive (false, this.gameObject);
		facade.DispatchEvent (new GameEvent (Event_Enum.Trainer_Close.ToString ()));
	}
	void ToUp (GameObject go)
	{
		// The panel is hidden before dispatching, so the mediator's Trainer_ClickStart handler
		// runs with the panel already closed.
		UIHelper.SetActive (false, this.gameObject);
		facade.DispatchEvent (new GameEvent (Event_Enum.Trainer_ClickStart.ToString (), null));
	}
	public override void InitData (IData data)
	{
		UIHelper.SetActive (true, this.gameObject);
		trainerData = data as TrainerAssessDataUI;
		TryWork ();
	}
	void TryWork ()
	{
		DebugTool.LogGreen ("TryWork()::");
		if (trainerData == null)
			return;
		UIHelper.SetActive (true, this.gameObject);
		// _total_time is the remaining cooldown computed in UI_TrainerProxy.InitTrainerData,
		// formatted as a countdown without hours.
		UIHelper.FillCommonBtn (_grayBtn, new UIHelper.FillCommonBtnData () { text = UIHelper.GetCDTimeBySecondWithoutHour (TrainerProxy._total_time, false) });
		initTex ();
		InitItemList ();
		if (trainerData.comboVO != null) {
			_nameTex.text = ConvertDataMgr.GetTextByID ("2074", string.Format ("{0},{1}", trainerData.comboVO.star, ConvertDataMgr.GetTextByID (trainerData.comboVO.name, string.Empty)));
			_descTex.text = ConvertDataMgr.GetTextByID (trainerData.comboVO.desc9, string.Empty);
		}
		
		if (trainerData.comboVO != null) {
			TrainerHead _trainerData = new TrainerHead ();
			_trainerData.isShowHead = false;
			_trainerData.parent = _headTrans.gameObject;
			// The combo id is carried in the layer field, which UI_TrainerHead.InitData uses as
			// its ComboVO lookup key.
			_trainerData.layer = (uint)Convert.ToInt32 (trainerData.comboVO.id);
			CommonDataMgr.CreateTrainerHead (_trainerData);
		}
		// The Done mark appears only when every condition is met.
		UIHelper.SetActive (trainerData.isOK, _doneGO);
	}
	void InitItemList ()
	{
		// The first fill creates one row per condition. Later fills reuse rows and hide the
		// extras: with 5 pooled rows and 3 conditions, rows 0 to 2 are refreshed and rows 3 and 4
		// are hidden, while 6 conditions would add a sixth row.
		if (_trainerItemList == null || _trainerItemList.Count == 0) {
			for (int i = 0; i < trainerData.itemList.Count; i++) {
				UI_TrainerItem _item = UGUItools.createCompByPrefab<UI_TrainerItem> (_itemGO, _gridTrans.gameObject, true);
				_item.InitData (trainerData.itemList [i]);
				_trainerItemList.Add (_item);
			}
		} else {
			for (int i = 0; i < trainerData.itemList.Count; i++) {
				if (i >= _trainerItemList.Count)
					_trainerItemList.Add (UGUItools.createCompByPrefab<UI_TrainerItem> (_itemGO, _gridTrans.gameObject, true));
				UIHelper.SetActive (true, _trainerItemList [i].gameObject);
				_trainerItemList [i].InitData (trainerData.itemList [i]);
			}
			for (int i = trainerData.itemList.Count; i < _trainerItemList.Count; i++)
				UIHelper.SetActive (false, _trainerItemList [i].gameObject);
		}
	}
	/// <summary>
	/// Refreshes the button states, then shows _time on the grey button; _time defaults to 300 when
	/// the caller passes none.
	/// </summary>
	public void UpdateCD (bool is_ok, float _time = 300)
	{
		if (trainerData == null)
			return;
		initTex ();
		UIHelper.FillCommonBtn (_grayBtn, new UIHelper.FillCommonBtnData () { text = UIHelper.GetCDTimeBySecondWithoutHour (_time, false) });
	}
	/// <summary>
	/// Picks which button shows. When every condition is met, a running cooldown shows only the
	/// grey countdown and otherwise _goBtn shows. When conditions are not met, _goBtn1 shows with a
	/// label chosen by isTrainerOK first and then isOtherOK, the same order the mediator uses to
	/// pick the action.
	/// </summary>
	void initTex ()
	{
		if (trainerData.isOK) {
			if (TrainerProxy.isStartCD) {
				UIHelper.SetActive (false, _goBtn,_goBtn1);
				UIHelper.SetActive (true, _grayBtn);
			} else {
				UIHelper.FillCommonBtn (_goBtn, new UIHelper.FillCommonBtnData () { text = ConvertDataMgr.GetTextByID ("184", string.Empty) });
				UIHelper.SetActive (false, _grayBtn);
				UIHelper.SetActive (true, _goBtn);
				UIHelper.SetActive (false, _goBtn1);
			}
		} else {
			if (trainerData.isTrainerOK) {
				UIHelper.FillCommonBtn (_goBtn1, new UIHelper.FillCommonBtnData () { text = ConvertDataMgr.GetTextByID ("2090", string.Empty) });
			} else if (trainerData.isOtherOK) {
				UIHelper.FillCommonBtn (_goBtn1, new UIHelper.FillCommonBtnData () { text = ConvertDataMgr.GetTextByID ("2205", string.Empty) });
			} else {
				UIHelper.FillCommonBtn (_goBtn1, new UIHelper.FillCommonBtnData () { text = ConvertDataMgr.GetTextByID ("2090", string.Empty) });
			}
			UIHelper.SetActive (false, _grayBtn);
			UIHelper.SetActive (false, _goBtn);
			UIHelper.SetActive (true, _goBtn1);
		}
	}

	protected override void GameOnDestroy ()
	{
	}
	protected override void GameStart ()
	{
	}
	protected override void GameUpdate ()
	{
	}
}
/// <summary>
/// Assessment result filled by UI_TrainerProxy.InitTrainerData: isOK when every condition is met,
/// isTrainerOK from the type 4 condition, and isOtherOK when every other condition is met.
/// </summary>
public class TrainerAssessDataUI : IData
{
	public ComboVO comboVO;
	public List<TrainerAssessItemDataUI> itemList = new List<TrainerAssessItemDataUI> ();
	public bool isOK = false;
	public bool isTrainerOK = false;
	public bool isOtherOK = false;
}
/// <summary>
/// One condition row: its display text and whether the player's value reached the limit.
/// </summary>
public class TrainerAssessItemDataUI : IData
{
	public string tex;
	public bool isComplete;
}
