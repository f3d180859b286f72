/*
 * Three handlers for lottery replies: query, run and reset. Each runs the base handler and stops
 * on an error code. Otherwise it decodes its response type and dispatches it as the payload of a
 * GameEvent named after the matching Event_Enum value.
 */
using melbeVo;

class S2C_LOTTERY_QUERTY_rspn : melbeVo.Net.S2C_Handler
{
    public S2C_LOTTERY_QUERTY_rspn()
    {
    }

    public override void execute(int cmd, ushort ErrCode, byte[] payloads)
    {
        base.execute(cmd, ErrCode, payloads);

        // On error no event is raised, so listeners waiting for LOTTERY_QUERY_BACK receive nothing
        // for a failed query.
        if (MsgPool.CheckError(ErrCode))
        {
            return;
        }
       
        proto.LOTTERY_QUERY_RSP rsp = getData<proto.LOTTERY_QUERY_RSP>();
        facade.DispatchEvent(new GameEvent(Event_Enum.LOTTERY_QUERY_BACK.ToString(), rsp));
    }
}

class S2C_LOTTERY_RUN_rspn : melbeVo.Net.S2C_Handler
{
    public S2C_LOTTERY_RUN_rspn()
    {
    }

    public override void execute(int cmd, ushort ErrCode, byte[] payloads)
    {
        base.execute(cmd, ErrCode, payloads);

        if (MsgPool.CheckError(ErrCode))
        {
            return;
        }
        proto.LOTTERY_RUN_RSP rsp = getData<proto.LOTTERY_RUN_RSP>();
        // Of the three lottery handlers, only the run reply is logged before dispatch.
        SoltemexDebug.LogMsg(rsp);
        facade.DispatchEvent(new GameEvent(Event_Enum.LOTTERY_RUN_BACK.ToString(), rsp));
    }
}

class S2C_LOTTERY_RESET_rspn : melbeVo.Net.S2C_Handler
{
    public S2C_LOTTERY_RESET_rspn()
    {
    }

    public override void execute(int cmd, ushort ErrCode, byte[] payloads)
    {
        base.execute(cmd, ErrCode, payloads);

        if (MsgPool.CheckError(ErrCode))
        {
            return;
        }
        // The reset reply is decoded as LOTTERY_REFRESH_RSP.
        proto.LOTTERY_REFRESH_RSP rsp = getData<proto.LOTTERY_REFRESH_RSP>();
        facade.DispatchEvent(new GameEvent(Event_Enum.LOTTERY_RESET_BACK.ToString(), rsp));
    }
}
