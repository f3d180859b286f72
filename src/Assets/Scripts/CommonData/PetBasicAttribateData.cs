/*
 * Holds one side of a battle: player info, the fighting Pet, chosen actions and scores. Reset
 * returns every field to its default and gives the lists and score object fresh instances. A pet
 * comes either from an existing Pet (initPetAttrForSelf) or from config strings
 * (InitPVEEnemyPetAttrByType), and both end in initPetSize, which reads the size from PetVO.
 * SetBasicData fills the remaining gaps from the logged-in player. InitScoreData starts scoring
 * for a battle, and SetArenaScore records the final arena score.
 */
namespace melbeVo
{
	using System;
	using System.Collections.Generic;
	using proto;

	/// <summary>
	/// 参战一方的基础数据: 玩家信息, 宠物属性, 所选动作, 战斗积分
	/// </summary>
	public class PetBasicAttribateData
	{
		public string accountName = string.Empty;
		public string avatarIcon = string.Empty;
		public int lev;
		public SEX sex;
		//竞技场段位与奖章
		public int grade;
		public int medal;

		public bool isHasFamily;
		public string familyName = string.Empty;
		public string familyIcon = string.Empty;

		public Pet petAttr;
		public Enum_PetSize petSize = Enum_PetSize.Small;
		//服装id, 以 , 分隔
		public string clothIDs = string.Empty;

		public List<ActionItemData> selectActionItems = new List<ActionItemData> ();
		public string[] enemyActionList;

		public BattleScoreData battleScoreData = new BattleScoreData ();
		public FightScore arenaScore;

		public void Reset ()
		{
			accountName = string.Empty;
			avatarIcon = string.Empty;
			lev = 0;
			sex = default(SEX);
			grade = 0;
			medal = 0;
			isHasFamily = false;
			familyName = string.Empty;
			familyIcon = string.Empty;
			petAttr = null;
			petSize = Enum_PetSize.Small;
			clothIDs = string.Empty;
			// Assigning new instances, instead of clearing, leaves any list or score object handed
			// out earlier unchanged.
			selectActionItems = new List<ActionItemData> ();
			enemyActionList = null;
			battleScoreData = new BattleScoreData ();
			arenaScore = null;
		}

		/// <summary>
		/// 以一只已有的宠物 (自己的或对手的) 为参战宠物
		/// </summary>
		public void initPetAttrForSelf (Pet pet)
		{
			petAttr = pet;
			// A null pet clears petAttr but leaves clothIDs and petSize as they were.
			if (pet == null) {
				return;
			}
			clothIDs = ConvertDataMgr.GetClothID (pet.equip_slot_list);
			initPetSize ();
		}

		/// <summary>
		/// 按配置生成电脑宠物: 属性池 "101^20|102^21...", 天赋 "id,值|id,值", 服装 "id|id" 或 "id-id"
		/// </summary>
		public void InitPVEEnemyPetAttrByType (int pet_id, int pet_lev, string attribute_pool, string talent, string cloth_ids)
		{
			Pet pet = new Pet ();
			pet.id = (uint)pet_id;
			pet.lev = pet_lev;
			pet.fight_attr = new FightAttr ();
			// A null or empty pool gives a pet with no fight attributes.
			string[] attrs = string.IsNullOrEmpty (attribute_pool) ? new string[0] : attribute_pool.Split ('|');
			for (int i = 0; i < attrs.Length; i++) {
				// "{101^20}" trims to "101^20", giving attribute type 101 with train and total
				// both 20. An entry without ^ is skipped, and a non-numeric part makes
				// Convert.ToInt32 throw.
				string[] pair = attrs [i].Trim ('{', '}', ' ').Split ('^');
				if (pair.Length < 2) {
					continue;
				}
				int val = Convert.ToInt32 (pair [1]);
				pet.fight_attr.list.Add (new FightAttr.Attr () { type = (FIGHT_ATTR)Convert.ToInt32 (pair [0]), train = val, total = val });
			}
			string[] talents = string.IsNullOrEmpty (talent) ? new string[0] : talent.Split ('|');
			for (int i = 0; i < talents.Length; i++) {
				int[] t = UIHelper.StringToTArray<int> (talents [i], ',');
				// "5,30" gives talent 5 with value 30, and "5" gives value 0. An id of 0 is
				// skipped.
				if (t.Length == 0 || t [0] == 0) {
					continue;
				}
				pet.talent_slot_list.Add (new Pet.TalentSlot () { talent = new Talent () { base_id = (uint)t [0], val = t.Length > 1 ? t [1] : 0 } });
			}
			List<string> cloths = new List<string> ();
			// Both | and , separate cloth entries.
			string[] ids = string.IsNullOrEmpty (cloth_ids) ? new string[0] : cloth_ids.Split ('|', ',');
			for (int i = 0; i < ids.Length; i++) {
				string[] range = ids [i].Split ('-');
				if (range.Length == 2) {
					// "3001-3005" picks a random id from 3001 to 3005. The +1 is needed because
					// the int overload of Random.Range excludes its maximum.
					cloths.Add (UnityEngine.Random.Range (Convert.ToInt32 (range [0]), Convert.ToInt32 (range [1]) + 1).ToString ());
				} else if (!string.IsNullOrEmpty (ids [i].Trim ())) {
					cloths.Add (ids [i].Trim ());
				}
			}
			for (int i = 0; i < cloths.Count; i++) {
				// Each cloth becomes an equip slot at level 1.
				pet.equip_slot_list.Add (new Pet.EquipSlot () { lev = 1, equip = new Equip () { id = Convert.ToUInt32 (cloths [i]) } });
			}
			petAttr = pet;
			lev = pet_lev;
			// The chosen ids are joined with commas, for example "3002,4001", so ranges resolve to
			// the ids actually picked.
			clothIDs = string.Join (",", cloths.ToArray ());
			initPetSize ();
		}

		/// <summary>
		/// 所选动作; 还没有参战宠物时用玩家自己的
		/// </summary>
		public void SetBasicData (List<ActionItemData> select_actions)
		{
			// A null selection becomes an empty list.
			selectActionItems = select_actions ?? new List<ActionItemData> ();
			PlayerAttr me = GameProxy.m_PlayerInfo;
			// With no logged-in player data, only the action list is set.
			if (me == null || me.playervo == null) {
				return;
			}
			// The pet, name and avatar are filled only when still empty, so enemy data set earlier
			// is kept. Level, sex and family are always overwritten from the player.
			if (petAttr == null) {
				initPetAttrForSelf (me.playervo.pet);
			}
			if (string.IsNullOrEmpty (accountName)) {
				accountName = me.playervo.nickname;
			}
			if (string.IsNullOrEmpty (avatarIcon)) {
				avatarIcon = me.HeadUrl;
			}
			lev = me.playervo.lev;
			sex = me.playervo.sex;
			isHasFamily = me.IsHasFamily;
			familyName = me.FamilyName;
			familyIcon = me.FamilyIcon;
		}

		public void InitFamilyData (bool is_has_family, string family_name, string family_icon)
		{
			isHasFamily = is_has_family;
			familyName = family_name;
			familyIcon = family_icon;
		}

		/// <summary>
		/// 战斗开始: 按关卡要求的性格标签初始化积分
		/// </summary>
		public void InitScoreData (int[] need_tags)
		{
			battleScoreData = new BattleScoreData ();
			// A new score object each time, so nothing carries over from a previous battle.
			battleScoreData.InitBasicData (need_tags, petAttr);
		}

		/// <summary>
		/// 竞技结算积分: 不给时取当前战斗积分
		/// </summary>
		public void SetArenaScore (FightScore score)
		{
			arenaScore = score ?? battleScoreData.GetCurScoreList ();
		}

		private void initPetSize ()
		{
			PetVO vo = petAttr == null ? null : DataBase.GetData<PetVO> (petAttr.id.ToString ());
			// A missing PetVO or a PetSize of 0 falls back to Small.
			petSize = (vo == null || vo.PetSize == 0) ? Enum_PetSize.Small : (Enum_PetSize)vo.PetSize;
		}
	}
}
