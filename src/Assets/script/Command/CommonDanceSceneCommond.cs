/*
 * Sets up the shared dance square. On execute it registers the common pet data and opens the dance
 * chat room. The first time only, it also takes the scene root from under 'Space' and spawns the
 * player's pet under 'dogParent'. After 0.2 s it shows the map from
 * CommonDanceSceneProxy._commonDanceData, passing is_enter for team dance. When a pet finishes
 * creating, CreatePetOver names it unless a train-dance or team-dance command is registered, and
 * OnDispose removes the chat, social, map and rank commands.
 */
using proto;
using LitJson;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using melbeVo;

public class CommonDanceSceneCommond : CommandBasic
{
    public static string NAME
    {
        get
        {
            return CMD_Enum.CommonDanceScene.ToString();
        }
    }

    public override void OnCreate()
    {
        this.proxy = new CommonDanceSceneProxy(NAME);
        // CreatePetOver then runs for every pet creation reported while this command is
        // subscribed.
        Facade.instance.AddEvent(Event_Enum.CreatePetOver.ToString(), new Func<object[], bool>(this.CreatePetOver));
    }

    protected override void OnDispose()
    {
        Facade.instance.RemoveCmd(UI_CommonSocialCommand.NAME);
        Facade.instance.RemoveEvent(Event_Enum.CreatePetOver.ToString(), new Func<object[], bool>(this.CreatePetOver));
        Facade.instance.RemoveCmd(UI_SelectMapCommand.NAME);
        Facade.instance.RemoveCmd(UI_QuestionRankCommand.NAME);
        Facade.instance.RemoveCmd(UI_ChatCommand.NAME);
    }

    protected override void OnExecute(IEvent evt)
    {
        //初始化通用宠物信息
        CommonSocialDataUI data = new CommonSocialDataUI();
        data.type = Enum_PetOutType.TrainDance;
        CommonDataMgr.RegisterCommonSocial(data);
        //舞蹈广场的聊天 (同遛宠)
        Facade.instance.RegisterCmd(typeof(UI_ChatCommand), UI_ChatCommand.NAME);
        Facade.instance.ExecuteCmd(new GameEvent(UI_ChatCommand.NAME, Enum_ChatRoomType.DANCE));


        // The static _normalScene also serves as a first-run flag, so the pet is spawned only
        // while it is null.
        if (CommonDanceSceneProxy._normalScene == null)
        {
            // Takes the first direct child of the 'Space' object as the scene root.
            CommonDanceSceneProxy._normalScene = UIHelper.FindComsInDirectChilren<Transform>(GameObject.Find("Space").transform)[0].gameObject;
            melbeVo.Utils.ShaderTools.ForceShaderSpecifyObj(CommonDanceSceneProxy._normalScene);

            proto.Pet pet = GameProxy.m_PlayerInfo.playervo.pet;
            PetVO data2 = DataBase.GetData<PetVO>(pet.id + "");
            // Cloth ids come from the pet's equipped slots; array stays null when there is no pet.
            uint[] array = null;
            if (pet != null)
            {
                array = ConvertDataMgr.GetClothIDs(pet.equip_slot_list);
            }
            // Spawns the pet under dogParent, turned 180 degrees at a small offset and scaled by
            // its battle scale.
            StructPet dogData = CommonDataMgr.InitStructPetData(
                _parent: GameObject.Find("dogParent"),
                _pos: new Vector3(0.06f, 0f, -0.03f),
                _rotate: new Vector3(0f, 180f, 0f),
                _scale: Vector3.one * data2.scaleBattle,
                _mediator: CMD_Enum.BattlePet_mine.ToString(),
                _bundle: data2.bundle,
                _prefab: data2.prefabBattle,
                cloth_ids: array,
                pos_type: ClothMgr.PoseType.LikeHuman,
                _layer: Enum_Layer.pet1,
                shadowType: melbeVo.Shadow.ShadowType.Simple,
                shadow_index: 0,
                shadow_layer: Enum_Layer.Default
            );
            CommonDataMgr.CreateDog(dogData);
        }
        //显示地图
        TimerMgr.Register("ToModel", 0.2f, delegate ()
        {
            if (CommonDanceSceneProxy._commonDanceData.enterType == Enum_PetOutType.TeamDance)
            {
                UI_SelectMapMediator.ShowMap(CommonDanceSceneProxy._commonDanceData.showData, is_enter: true);
            }
            else
            {
                UI_SelectMapMediator.ShowMap(CommonDanceSceneProxy._commonDanceData.showData);
            }
        });

    }
    /// <summary>
    /// Only train dance and team dance dispatch the model switch; other entry types do nothing.
    /// </summary>
    private void toModel()
    {
        if (CommonDanceSceneProxy._commonDanceData.enterType == Enum_PetOutType.TrainDance)
        {
            base.facade.DispatchEvent(new GameEvent(Event_Enum.Social_ToDanceModelByType.ToString(), Enum_PetOutType.TrainDance));
        }
        else if (CommonDanceSceneProxy._commonDanceData.enterType == Enum_PetOutType.TeamDance)
        {
            base.facade.DispatchEvent(new GameEvent(Event_Enum.Social_ToDanceModelByType.ToString(), Enum_PetOutType.TeamDance));
        }
    }

    private bool CreatePetOver(params object[] args)
    {
        // Skipped while a train-dance or team-dance command is registered.
        if (!Facade.instance.HasCmd(CMD_Enum.TrainDanceScene.ToString()) && !Facade.instance.HasCmd(CMD_Enum.TeamDance.ToString()))
        {
            // args[0] must be the created pet's GameObject.
            GameObject gameObject = (GameObject)args[0];
            gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            CommonDataMgr.CreatePetName(gameObject, GameProxy.m_PlayerInfo.playervo.nickname, new proto.ShowMate
            {
                headurl = GameProxy.m_PlayerInfo.HeadUrl,
                id = GameProxy.m_PlayerInfo.playervo.id,
                lev = GameProxy.m_PlayerInfo.playervo.lev,
                name = GameProxy.m_PlayerInfo.playervo.nickname,
                pet = GameProxy.m_PlayerInfo.playervo.pet,
                trainer_stage = GameProxy.m_PlayerInfo.playervo.trainer_stage
            }, true, true, true, Enum_PetOutType.TrainDance, GameProxy.m_PlayerInfo.playervo.pet.title);
        }

        return true;
    }
}
