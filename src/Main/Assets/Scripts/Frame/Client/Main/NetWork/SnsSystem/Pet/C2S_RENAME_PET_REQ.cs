/*
 * Sends a pet rename request carrying the new name and the target pet id from the caller's
 * payload.
 */
using System;
using proto;

public class C2S_RENAME_PET_REQ : BaseRqst
{
    #region data

    public class RenamePetReqData : IData
    {
        public String name;
        public uint id = 0;
    }

    #endregion

    public C2S_RENAME_PET_REQ()
	{

	}

	public override void execute(IData data)
	{
        // A null or wrongly typed argument causes a silent return, so no rename request is sent.
        RenamePetReqData Data = data as RenamePetReqData;
        if (Data == null)
        {
            return;
        }
        RENAME_PET_REQ rqst = new RENAME_PET_REQ();
        rqst.name = Data.name;
        // Both fields are copied as given, and the name is not checked for null or length.
        rqst.id = Data.id;

        connection.Send(proto.CMD_PLAYER.SEND_RENAME_PET_REQ, rqst);
	}
}
