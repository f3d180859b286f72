/*
 * One condition row in the trainer panel. It shows either the met or the unmet mark from
 * isComplete, together with the row text prepared by UI_TrainerProxy. GameAwake must run first,
 * because InitData writes to the children it caches.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;
public class UI_TrainerItem : ViewBasic
{
	GameObject _okGO, _notOKGO;
	Text _descTex;
	TrainerAssessItemDataUI _itemData = new TrainerAssessItemDataUI ();

	protected override void GameAwake ()
	{
		_okGO = transform.FindChild ("ok").gameObject;
		_notOKGO = transform.FindChild ("notok").gameObject;
		_descTex = transform.FindChild ("num").GetComponent<Text> ();
	}
	public override void InitData (IData data)
	{
		_itemData = data as TrainerAssessItemDataUI;
		UIHelper.SetActive (_itemData.isComplete, _okGO);
		UIHelper.SetActive (!_itemData.isComplete, _notOKGO);
		_descTex.text = _itemData.tex;
		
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
