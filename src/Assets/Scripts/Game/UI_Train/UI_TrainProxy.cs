/*
 * Keeps the training screen's state in static fields, so all instances share the current pet, the
 * selected id and the original id. UpdateCurTrainPet copies the current pet from UI_PetInfoProxy
 * and syncs the selected id. recordOriginal_idOfPet and resetToOriginal_idOfPet save the player's
 * active pet and restore the selection to it. When needToReset is set, toReset sends a request to
 * activate the original pet again if the selection moved. The two dictionaries map training
 * attributes to fight attributes and back.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;

public class UI_TrainProxy : ProxyBasic
{
    public uint identy;

    /// <summary>
    /// Checked and then cleared by toReset, so one request to reset is acted on at most once.
    /// </summary>
    public static bool needToReset = false;



    /// <summary>
    /// 从通信协议到本地的字典转换
    /// 由于本地修改了原协议
    /// </summary>
    public static Dictionary<proto.TRAIN_ATTR, proto.FIGHT_ATTR> dicAttr_train_fight = new Dictionary<proto.TRAIN_ATTR, proto.FIGHT_ATTR>()
    {
        {proto.TRAIN_ATTR.TRAIN_ATTR_HP,proto.FIGHT_ATTR.FIGHT_ATTR_HP},
        {proto.TRAIN_ATTR.TRAIN_ATTR_ATK_PHSIC,proto.FIGHT_ATTR.FIGHT_ATTR_ATK_PHSIC},
        {proto.TRAIN_ATTR.TRAIN_ATTR_ATK_MAGIC,proto.FIGHT_ATTR.FIGHT_ATTR_ATK_MAGIC},
        {proto.TRAIN_ATTR.TRAIN_ATTR_DEF_PHSIC,proto.FIGHT_ATTR.FIGHT_ATTR_DEF_PHSIC},
        {proto.TRAIN_ATTR.TRAIN_ATTR_DEF_MAGIC,proto.FIGHT_ATTR.FIGHT_ATTR_DEF_MAGIC},
        {proto.TRAIN_ATTR.TRAIN_ATTR_SPD,proto.FIGHT_ATTR.FIGHT_ATTR_SPD},
    };


    /// <summary>
    /// 本地字典转换通信协议
    /// 由于本地修改了原协议
    /// </summary>
    public static Dictionary<proto.FIGHT_ATTR, proto.TRAIN_ATTR> dicAttr_fight_train = new Dictionary<proto.FIGHT_ATTR, proto.TRAIN_ATTR>()
    {
        {proto.FIGHT_ATTR.FIGHT_ATTR_HP,proto.TRAIN_ATTR.TRAIN_ATTR_HP},
        {proto.FIGHT_ATTR.FIGHT_ATTR_ATK_PHSIC,proto.TRAIN_ATTR.TRAIN_ATTR_ATK_PHSIC},
        {proto.FIGHT_ATTR.FIGHT_ATTR_ATK_MAGIC,proto.TRAIN_ATTR.TRAIN_ATTR_ATK_MAGIC},
        {proto.FIGHT_ATTR.FIGHT_ATTR_DEF_PHSIC,proto.TRAIN_ATTR.TRAIN_ATTR_DEF_PHSIC},
        {proto.FIGHT_ATTR.FIGHT_ATTR_DEF_MAGIC,proto.TRAIN_ATTR.TRAIN_ATTR_DEF_MAGIC},
        {proto.FIGHT_ATTR.FIGHT_ATTR_SPD,proto.TRAIN_ATTR.TRAIN_ATTR_SPD},
    };
        



    /// <summary>
    /// Replaced with a new object on every UpdateCurTrainPet and set to null on dispose.
    /// </summary>
    static UI_TrainPetVO curTrainPet = null;
    public static uint idOfPetSelected = 0;
    /// <summary>
    /// Filled from the player's active pet by recordOriginal_idOfPet.
    /// </summary>
    static uint original_idOfCurrentPet;
    public UI_TrainProxy(string NAME)
        : base(NAME)
    {
    }


    public override void OnCreate()
    {

        UpdateCurTrainPet();
    }

    public override void OnDispose()
    {
        curTrainPet = null;
    }

    public static void recordOriginal_idOfPet()
    {
        original_idOfCurrentPet = GameProxy.m_PlayerInfo.playervo.pet.id;
    }
    public static void resetToOriginal_idOfPet()
    {
        idOfPetSelected = original_idOfCurrentPet;
    }


    public static UI_TrainPetVO GetCurTrainPet()
    {
        return curTrainPet;
    }

    public static void toReset()
    {

        if (needToReset)
        {
            // A zero id counts as unset. For example, selected 5 and original 3 resets the
            // selection to 3 and asks to activate pet 3.
            if (idOfPetSelected != 0 && original_idOfCurrentPet != 0 && idOfPetSelected != original_idOfCurrentPet)
            {
                DebugTool.LogGreen("需要还原回去到原来的宠物");
                resetToOriginal_idOfPet();
                // revertToOriginalPet sends idOfPetSelected, so the reset on the line above has to
                // run first.
                revertToOriginalPet();
            }
            // Cleared even when no revert was needed.
            needToReset = false;
        }

    }


    public void UpdateCurTrainPet()
    {

        UI_PetInfoProxy.PetInfo petInfo = petInfoProxy().CurPetInfo;
        // The table row is looked up by the pet info's ID turned into a string.
        curTrainPet = new UI_TrainPetVO()
                {
            pet = petInfo.PetData,
            tablevo = DataBase.GetData<PetVO>(petInfo.ID.ToString()),
            petName = petInfo.Name
                };

        idOfPetSelected = petInfo.ID;
    }

    private UI_PetInfoProxy petInfoProxy()
    {
        return (UI_PetInfoProxy)Facade.instance.GetProxy(UI_PetInfoCommand.NAME);
    }
    


    public static void revertToOriginalPet()
    {
        DebugTool.LogGreen("revertToOriginalPet()" + idOfPetSelected);
        C2S_ACTIVE_PET_REQ active = new C2S_ACTIVE_PET_REQ();
        active.execute(new C2S_ACTIVE_PET_REQ.ActivePetReqData()
        {
            id = idOfPetSelected
        });
    }

    public static UI_TrainProxy proxy
    {
        get
        {

            // Unlike the mediator's cached property, this looks up the proxy on every access.
            return Facade.instance.GetProxy(UI_TrainCommand.NAME) as UI_TrainProxy;
        }
    }


}
