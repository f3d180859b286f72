/*
 * Shows one drop from an opened egg: its stars, a description line, the localized name and the
 * item's prefab. Cloth drops take their stars and a duration text from their ClothVO. Talent items
 * show their star count and a rate such as 5%. Any other drop shows no stars and shows its amount.
 */
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

public class UI_EggItem : ViewBasic
{
	private Transform m_starTrans;
	private Transform m_itemParentTrans;
	private Text m_descTex;
	private Text m_nameTex;

	protected override void GameAwake ()
	{

	}

	private void initUI()
	{
		// Child lookups run once, with a set m_starTrans marking them as done, so InitData can be
		// called repeatedly.
		if (m_starTrans == null) {
			m_starTrans = this.transform.FindChild ("bg/Star");
			m_itemParentTrans = this.transform.FindChild ("bg/parent");
			m_descTex = this.transform.FindChild ("bg/Time/Text").GetComponent<Text> ();
			m_nameTex = this.transform.FindChild ("bg/name").GetComponent<Text> ();
		}
	}

	public override void InitData (IData data)
	{
		dropData itemData = data as dropData;
		initUI ();
		int starNum = 0;
		string descStr = string.Empty;
		string itemNameStr = ConvertDataMgr.GetTextByID (itemData.resVO.name.ToString());
		if (itemData.dropType == Enum_DropType.Cloth) {
			ClothVO clothVo = DataBase.GetData<ClothVO>(itemData.dropItemID.ToString());
			starNum = clothVo.star;
			descStr = UIHelper.GetClothTime (clothVo.time);
		} else if (itemData.dropType == Enum_DropType.TalentItem) {
			starNum = itemData.star;
			descStr = itemData.rate+"%";
		} else {
			starNum = 0;
			descStr = itemData.amount.ToString ();
		}
		UIHelper.SetItemStars (m_starTrans, starNum, UIHelper.Enum_StarUseType.Normal);
		CommonDataMgr.createPrefab (m_itemParentTrans.gameObject, itemData.resVO.bundle, itemData.resVO.prefab1);
		m_descTex.text = descStr;
		m_nameTex.text = itemNameStr;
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
