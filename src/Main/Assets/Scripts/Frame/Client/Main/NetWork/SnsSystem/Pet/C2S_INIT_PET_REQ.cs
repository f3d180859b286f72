/*
 * Sends a pet initialisation request that carries a pet id and a name taken from the caller's
 * payload.
 */
using System;
using proto;
public class C2S_INIT_PET_REQ : BaseRqst
{
    #region data

    public class InitPetReqData : IData
    {
        public UInt32 id = 0;
        /// <summary>
        /// name has no initializer, so whatever the caller set, including null, is copied into the
        /// request unchecked.
        /// </summary>
        public String name;
    }

    #endregion

    public C2S_INIT_PET_REQ()
	{

	}

	public override void execute(IData data)
	{
        // The request is only built and sent when the argument is an InitPetReqData.
        InitPetReqData Data = data as InitPetReqData;
        if (Data == null)
        {
            return;
        }
        INIT_PET_REQ rqst = new INIT_PET_REQ();
        rqst.id = Data.id;
        rqst.name = Data.name;
        connection.Send(proto.CMD_PLAYER.SEND_INIT_PET_REQ, rqst);

	}
}
