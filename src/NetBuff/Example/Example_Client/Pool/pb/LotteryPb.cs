/*
 * Lottery request builders: query state, run a draw and refresh, each sent under its own command
 * code.
 */
using System;

using UnityEngine;
using proto;

public class C2S_LOTTERY_QUERY_REQ : BaseRqst
{
    public override void execute()
    {
        LOTTERY_QUERY_REQ rqst = new LOTTERY_QUERY_REQ();
        connection.Send<LOTTERY_QUERY_REQ>((UInt16)CMD_PLAYER.LOTTERY_QUERY_REQ, rqst);
    }
}

public class C2S_LOTTERY_RUN_REQ : BaseRqst
{
    public override void execute(IData data)
    {
        LOTTERY_RUN_REQ rqst = new LOTTERY_RUN_REQ();
        // A direct cast, so a payload of another type throws; its isFive flag becomes the
        // request's rich_man field.
        UI_LuckyData_Run_Rqst userinfo = (UI_LuckyData_Run_Rqst)data;

        rqst.rich_man = userinfo.isFive;
        connection.Send<LOTTERY_RUN_REQ>((UInt16)CMD_PLAYER.LOTTERY_RUN_REQ, rqst);
    }
}
public class C2S_LOTTERY_RESET_REQ : BaseRqst
{
    public override void execute()
    {

        // The reset action sends the LOTTERY_REFRESH_REQ message.
        LOTTERY_REFRESH_REQ rqst = new LOTTERY_REFRESH_REQ();
        connection.Send<LOTTERY_REFRESH_REQ>((UInt16)CMD_PLAYER.LOTTERY_REFRESH_REQ, rqst);
    }
}
