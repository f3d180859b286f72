/*
 * Builds one worn item's scoring record: it loads the cloth row by id and the suit row by the
 * cloth's suit id, and keeps both attributePool values as integer rates.
 */
namespace melbeVo
{
	using UnityEngine;
	using System;

	public class BattleClothData
	{
		public int equipLV;
		public string clothID;
		public ClothVO clothVO;
		public int clothRate;
		public int suitRate;

		public BattleClothData (string cloth_id, int equip_lv)
		{
			clothID = cloth_id;
			equipLV = equip_lv;
			clothVO = DataBase.GetData<ClothVO> (clothID);
			clothRate = (int)clothVO.attributePool;
			SuitVO suit_vo;
			suit_vo = DataBase.GetData<SuitVO> (clothVO.suitId.ToString ());
			suitRate = Convert.ToInt32 (suit_vo.attributePool);
		}
	}
}
