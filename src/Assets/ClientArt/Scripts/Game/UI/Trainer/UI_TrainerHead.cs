/*
 * Draws a trainer head in one of two ways: a player portrait from a head URL, or a combo badge
 * made of an icon prefab from the ComboVO plus its star count drawn by a number-image control.
 * GameAwake and InitData each set a flag and then call TryWork. Drawing therefore happens only
 * after both have run, in whichever order they come.
 */
using UnityEngine;
using melbeVo;
using proto;
public class UI_TrainerHead : ViewBasic
{
	Transform _bgTrans, _iconTrans, _headTrans;
	NumImageCtr _scoreCtr;
	string _lastBgName = string.Empty;
	string _lasticonName = string.Empty;
	TrainerHead _data = null;
	ComboVO _dataVO = null;
	bool _awaked = false;
	bool _inited = false;

	protected override void GameAwake ()
	{
		_bgTrans = transform.FindChild ("BG");
		_iconTrans = transform.FindChild ("icon");
		_headTrans = transform.FindChild ("head");
		_scoreCtr = transform.FindChild ("score").gameObject.AddComponent<NumImageCtr> ();
		_scoreCtr.InitImageList (8, 1.0f);
		_awaked = true;
		TryWork ();
	}
	public override void InitData (IData data)
	{
		UIHelper.SetActive (true, this.gameObject);
		_data = data as TrainerHead;
		// layer holds the combo id and is used as the ComboVO lookup key.
		_dataVO = DataBase.GetData<ComboVO> (_data.layer.ToString ());
		_inited = true;
		TryWork ();
	}
	protected override void GameStart ()
	{
	}
	protected override void GameUpdate ()
	{
	}
	protected override void GameOnDestroy ()
	{
	}
	void TryWork ()
	{
		if (!_awaked || !_inited) {
			return;
		}
		// isShowHead picks portrait mode, which hides the badge background and uses headIcon;
		// otherwise the badge and score are shown and the portrait is hidden.
		if (_data.isShowHead) {
			UIHelper.SetActive (true, _headTrans.gameObject);
			UIHelper.SetActive (false, _bgTrans.gameObject);
			PrefabInPrefab.GetChild (_headTrans, delegate(GameObject go) {
				UIHelper.FillPlayerHead (go, new UIHelper.FillPlayerHeadData () { headurl = _data.headIcon , useEmptyDefaultBkg=false});
			});
		} else {
			UIHelper.SetActive (true, _bgTrans.gameObject, _scoreCtr.gameObject);
			UIHelper.SetActive (false, _headTrans.gameObject);
			// The icon prefab is rebuilt only when the icon name changes, so repeated InitData
			// calls with the same combo do not call createPrefab again.
			if (_lasticonName != _dataVO.titleIcon) {
				_lasticonName = _dataVO.titleIcon;
				CommonDataMgr.createPrefab (_iconTrans.gameObject, _dataVO.bundle, _dataVO.titleIcon);
			}
			_scoreCtr.ShowNum (_dataVO.star.ToString ());
		}
	}
}
public class TrainerHead : IData
{
	public GameObject parent;
	public uint layer;
	public bool isShowHead = false;
	public string headIcon;
	public SEX sex;
}
