/*
 * Builds the seven-slot sign-in window as static state, shared by the board and the mediator. The
 * window is chosen by the player's current sign-in id, and each slot is tagged as before, today or
 * after, by comparing the entry's id with that id. The proxy also turns a tap on today's slot into
 * a sign-in request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using melbeVo;
using melbeVo.Utils;

public class UI_SignInProxy: ProxyBasic
{
    public UI_SignInProxy(string NAME) : base(NAME)
    {
        signInDic = DataBase.GetDataDictionary<SignInVO>();
        // Builds the list at once, so it is filled before the command creates the view.
        InitSignInList(GameProxy.m_PlayerInfo.signInID, false);
    }

    static Dictionary<string, SignInVO> signInDic = new Dictionary<string, SignInVO>();
    public static List<SignInItemDataUI> signInItemList = new List<SignInItemDataUI>();

    /// <summary>
    /// Picks seven entries by their position in the dictionary's enumeration, not by id. For
    /// example, id 10 gives aa=1 and bb=3, so max=14 and min=7, and positions 8 to 14 are taken. Id
    /// 14 gives bb=0, so max=14 as well, and id 0 gives positions 1 to 7.
    /// </summary>
    public static void InitSignInList(uint cur_sign_in_id, bool is_today_had_sign)
    {
        uint aa = cur_sign_in_id / 7;
        uint bb = cur_sign_in_id % 7;
        uint max = cur_sign_in_id == 0 ? 7 : (bb == 0 ? aa * 7 : (aa + 1) * 7);
        uint min = max - 7;
        uint index = 0;
        signInItemList.Clear();
        foreach(KeyValuePair<string, SignInVO> pair in signInDic)
        {
            index++;

            if(index > min && index <= max)
            {
                SignInItemDataUI signInItemDataUI = new SignInItemDataUI();
                signInItemDataUI.signInVO = pair.Value;
                signInItemDataUI.isCanSign = false;

                int vo_num = Convert.ToInt32(pair.Value.id);
                if(vo_num < cur_sign_in_id)
                {
                    signInItemDataUI.dayType = Enum_SignInDayType.Before;
                }
                else if(vo_num == cur_sign_in_id)
                {
                    signInItemDataUI.dayType = Enum_SignInDayType.Today;
                    // Today can be signed only when the caller says it has not been signed yet;
                    // the mediator passes true after a successful sign-in.
                    if(is_today_had_sign)
                    {
                        signInItemDataUI.isCanSign = false;
                    }
                    else
                    {
                        signInItemDataUI.isCanSign = true;
                    }
                }
                else
                {
                    signInItemDataUI.dayType = Enum_SignInDayType.After;
                }
                signInItemList.Add(signInItemDataUI);
            }
        }
    }

    /// <summary>
    /// Sends the sign-in request. The reply is handled by UI_SignInMediator's SignIn_SignInRSP.
    /// </summary>
    private bool SignIn_ClickSignIn(params object[] args)
    {
        new C2S_SIGN_IN_REQ().execute();
        return true;
    }

    public override void OnCreate()
    {
        facade.AddEvent(Event_Enum.SignIn_ClickSignIn.ToString(), SignIn_ClickSignIn);
    }

    public override void OnDispose()
    {
        facade.RemoveEvent(Event_Enum.SignIn_ClickSignIn.ToString(), SignIn_ClickSignIn);
    }
}
