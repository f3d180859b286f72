/*
 * Requests the talent pack from the server, or when UI_TalentProxy.IsDebug is set, builds a local
 * response and delivers it as an event.
 */
using System.Collections.Generic;
using proto;

public class C2S_QUERY_TALENT_REQ : BaseRqst
{
    public C2S_QUERY_TALENT_REQ()
	{

	}

	public override void execute()
	{
        QUERY_TALENT_REQ rqst = new QUERY_TALENT_REQ();
        // In debug mode no network traffic happens: seven Talent entries with ids 1 to 7 and val
        // 100 to 106 are built, then dispatched through the Talent_QueryPackRsp event with the
        // list and the value 10 as arguments.
        if (melbeVo.UI_TalentProxy.IsDebug)
        {
            List<Talent> list = new List<Talent>();
            list.Add(new Talent() { base_id = 900001u, id = 1 ,val=100});
            list.Add(new Talent() { base_id = 900002u, id = 2 ,val=101});
            list.Add(new Talent() { base_id = 900003u, id = 3 ,val=102});
            list.Add(new Talent() { base_id = 900004u, id = 4 ,val=103});
            list.Add(new Talent() { base_id = 900005u, id = 5 ,val=104});
            list.Add(new Talent() { base_id = 900006u, id = 6 ,val=105});
            list.Add(new Talent() { base_id = 900006u, id = 7 ,val=106});
            melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Talent_QueryPackRsp.ToString(), new object[] { list, 10 }));
        }
        else
        {
            connection.Send(proto.CMD_PLAYER.SEND_QUERY_TALENT_REQ, rqst);
        }

	}



}
