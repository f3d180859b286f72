/*
 * Holds what the stage dialog view reads. This is the plot id to start from and, for the selected
 * stage, the render setup, pet record and audio record of the player's pet, plus the opponent's on
 * boss stages. OnCreate picks the start id from dialogStart or dialogEnd according to the static
 * flag, then fills the pet fields. The pet fields stay null when the stage was already played or
 * is neither elite nor ordinary. The opponent's fields also stay null on non-boss stages. The view
 * null-checks selfPetData and oppoPetData before creating renders.
 */
using melbeVo;
using System.Collections.Generic;
using Transform = UnityEngine.Transform;
using Vector3 = UnityEngine.Vector3;
using GameObject = UnityEngine.GameObject;

/// <summary>
/// UI_StageDialog消息中心
/// </summary>
public class UI_StageDialogProxy : ProxyBasic
{
	public StructPet selfPetData;
	public StructPet oppoPetData;

	/// <summary>
	/// This is static so RegisterStageDialog can set it before the proxy exists. It defaults to the
	/// start dialog.
	/// </summary>
	public static bool isStartTriggerDialog=true;

	/// <summary>
	/// This is static and shared with the mediator, which advances it after each line and reads it
	/// on every ShowDialog.
	/// </summary>
	static public int startDialogId;

	public PetVO selfPetVO;

	public PetVO oppoPetVO;

	public PetAudioVO selfAudioVO;
	public PetAudioVO oppoAudioVO;

	public UI_StageDialogProxy(string NAME) : base(NAME)
	{
	}

	GameProxy gameProxy()
	{
		return (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
	}

	void initData()
	{
		// Pets are only prepared the first time a stage is entered. On replays every pet field
		// stays null and the view creates no render.
		if (gameProxy().curSelectStageItemData != null && !gameProxy().curSelectStageItemData.isPlayed) {
			if (gameProxy().curSelectStageItemData.stageDiffType == Enum_StageDiffcult.elite || gameProxy().curSelectStageItemData.stageDiffType == Enum_StageDiffcult.ordinary) {
				PetVO petVO = DataBase.GetData<PetVO> (gameProxy ().me.playervo.pet.id.ToString ());
				// The player's pet is dressed with the clothing in its equip slots.
				uint[] clothIds = ConvertDataMgr.GetClothIDs (gameProxy().me.playervo.pet.equip_slot_list);
				StructPet data = CommonDataMgr.InitStructPetData (
										null,
										Vector3.zero,
										Vector3.zero,
										Vector3.one*petVO.scaleBattle,
										CMD_Enum.StageDialogPet_mine.ToString(),
										petVO.bundle,
										petVO.prefabBattle,
										clothIds,
										ClothMgr.PoseType.LikeHuman,
										Enum_Layer.UIPet,
										Shadow.ShadowType.None,
										0,
										Enum_Layer.PetShadow,
										false,
										false
									);
				data.isLocalRotate = true;
				this.selfPetData=data;
				this.selfPetVO = petVO;

				selfAudioVO = DataBase.GetData<PetAudioVO> (gameProxy ().me.playervo.pet.id.ToString ());

				// Only boss stages get an opponent. Otherwise oppoPetData, oppoPetVO and
				// oppoAudioVO stay null, and the view shows only the player's pet.
				if (gameProxy ().curSelectStageItemData.stageVoData.isBoss == 1) {
					MonsterAiVO npcMonster = DataBase.GetData<MonsterAiVO> (gameProxy().curSelectStageItemData.stageVoData.monsterAiId.ToString());
					PetVO oppo_petVO = DataBase.GetData<PetVO> (npcMonster.petAvatarId.ToString ());
					oppoPetVO = oppo_petVO;

					List<uint> detail = new List<uint> ();
					// ClothIds is a '|' separated list of ',' separated groups, and only the first
					// number of each group is kept. For example, "101,2|205,1" yields [101, 205].
					string[] ss = UIHelper.StringToTArray<string> (npcMonster.ClothIds, '|');
					if (ss != null && ss.Length > 0) {
						for (int i = 0; i < ss.Length; i++) {
							uint[] s2 = UIHelper.StringToTArray<uint> (ss[i], ',');
							detail.Add (s2 [0]);
						}	
					}
					uint[] detailArr = detail.ToArray ();

					// This is built the same way as the player's pet, except for the enemy command
					// name, the value 1 in place of 0, and clothing taken from the monster record.
					StructPet oppo_data = CommonDataMgr.InitStructPetData (
						null,
						Vector3.zero,
						Vector3.zero,
						new Vector3(1,1,1)*oppo_petVO.scaleBattle,
						CMD_Enum.StageDialogPet_enemy.ToString(),
						oppo_petVO.bundle,
						oppo_petVO.prefabBattle,
						detailArr,
						ClothMgr.PoseType.LikeHuman,
						Enum_Layer.UIPet,
						Shadow.ShadowType.None,
						1,
						Enum_Layer.PetShadow,
						false,
						false
					);
					oppo_data.isLocalRotate = true;
					this.oppoPetData=oppo_data;

					oppoAudioVO = DataBase.GetData<PetAudioVO> (npcMonster.petAvatarId.ToString ());
				}	
			}
		}
	}

	public override void OnCreate()
	{
		if(isStartTriggerDialog){
			// Both ids come from the stage record of gameProxy's current selection.
			startDialogId=gameProxy().curSelectStageItemData.stageVoData.dialogStart;
		}else{
			startDialogId=gameProxy().curSelectStageItemData.stageVoData.dialogEnd;
		}

		initData ();
	}

	public override void OnDispose()
	{
	}
}

/// <summary>
/// Wraps the single plot record that the mediator passes to the view's ShowDialog.
/// </summary>
public class StageDialogData:IData{
	public StageDialogData(){

	}

	public StagePlotVO stagePlotVO;
}
