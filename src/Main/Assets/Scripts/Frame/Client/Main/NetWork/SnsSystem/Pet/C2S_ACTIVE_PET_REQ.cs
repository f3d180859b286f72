/*
 * Sends a pet activation request for one pet id, first dispatching a Pet_MarkToLastPos game event
 * through Facade.instance.
 */
using System;
using proto;
using melbeVo;

public class C2S_ACTIVE_PET_REQ : BaseRqst
{
    #region data

    public class ActivePetReqData : IData
    {
        public UInt32 id = 0;
    }

    #endregion

    public C2S_ACTIVE_PET_REQ()
	{

	}

	public override void execute(IData data)
	{

        #region agent code
        // A payload of the wrong type or null returns before the event or the request, so neither
        // one happens.
        ActivePetReqData Data = data as ActivePetReqData;
        if (Data == null)
        {
            return;
        }
        #endregion
        ACTIVE_PET_REQ rqst = new ACTIVE_PET_REQ();
        rqst.id = Data.id;

        // The event is dispatched before the request is sent, and only after the payload check has
        // passed.
        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_MarkToLastPos.ToString()));
        connection.Send(proto.CMD_PLAYER.SEND_ACTIVE_PET_REQ, rqst);
	}
}
