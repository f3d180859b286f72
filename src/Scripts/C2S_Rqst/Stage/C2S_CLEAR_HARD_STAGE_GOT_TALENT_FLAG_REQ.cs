/*
 * Sends a CLEAR_HARD_STAGE_GOT_TALENT_FLAG_REQ through the parameterless execute. Since nothing on
 * the message is set, the command id alone identifies the request.
 */
using UnityEngine;

public class C2S_CLEAR_HARD_STAGE_GOT_TALENT_FLAG_REQ : BaseRqst
{
    public C2S_CLEAR_HARD_STAGE_GOT_TALENT_FLAG_REQ()
    {
    }

    public override void execute()
    {
        proto.CLEAR_HARD_STAGE_GOT_TALENT_FLAG_REQ rqst = new proto.CLEAR_HARD_STAGE_GOT_TALENT_FLAG_REQ();
        connection.Send<proto.CLEAR_HARD_STAGE_GOT_TALENT_FLAG_REQ>(proto.CMD_PLAYER.CMD_CLEAR_HARD_STAGE_GOT_TALENT_FLAG_REQ, rqst);
    }
}
