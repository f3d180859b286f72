/*
 * Handles the sign-in response. If the player's current sign-in id has a table entry, it parses
 * that entry's reward, rebuilds the day list as already signed, refreshes the board, and sets the
 * id to 0. It then shows the reward popup, with an empty drop list when no entry matched. Any
 * exception is only logged, and the handler always returns true.
 */
using melbeVo;
using melbeVo.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_SignInMediator : MediatorBasic
{
    private UI_SignIn ui_signIn;
    public UI_SignInMediator(ViewBasic view, string NAME) : base(view, NAME)
    {
        ui_signIn = view as UI_SignIn;
    }

    private bool SignIn_SignInRSP(params object[] args)
    {
        try
        {
            List<proto.Res> add_resRewardList = new List<proto.Res>();
            if (DataBase.HasData<SignInVO>(GameProxy.m_PlayerInfo.signInID.ToString()))
            {
                SignInVO signInVO = DataBase.GetData<SignInVO>(GameProxy.m_PlayerInfo.signInID.ToString());
                // Same '^' format as UI_SignInItem: element 0 is the resource id and element 1 the
                // amount.
                uint[] resIDs = signInVO.resID.GetTrimString().StringToTArray<uint>('^');
                add_resRewardList = new List<proto.Res>() { new proto.Res() { id = resIDs[0], amount = (int)resIDs[1] } };

                // The list is rebuilt before the id is cleared, so the window and today's slot use
                // the id that was just signed.
                UI_SignInProxy.InitSignInList(GameProxy.m_PlayerInfo.signInID, true);
                //重新初始化
                if (ui_signIn != null)
                    ui_signIn.InitData(null);

                GameProxy.m_PlayerInfo.signInID = 0;//如果此次有签到奖励，则表示签到完毕，做修正
            }
            List<dropData> reward_drop_list = ConvertDataMgr.Res2DropData(add_resRewardList);

            // The popup closes by itself after 1s.
            CommonDataMgr.GetNormalReward(new GetRewardData()
            {
                drop_list = reward_drop_list,
                isAutoQuit = true,
                quitTime = 1.0f,
                isFlyToUp = true
            });
        }
        catch (Exception e)
        {
            DebugTool.LogGreen("e.Message : " + e.Message);
        }
        return true;
    }

    #region implement abstract methods
    protected override void OnCreate()
    {
        // The handler is registered for the mediator's lifetime and removed in OnDispose.
        facade.AddEvent(Event_Enum.SignIn_SignInRSP.ToString(), SignIn_SignInRSP);
    }

    protected override void OnDispose()
    {
        facade.RemoveEvent(Event_Enum.SignIn_SignInRSP.ToString(), SignIn_SignInRSP);
    }
    #endregion
}
