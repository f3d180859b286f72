/*
 * Builds a nest chest fetch request from three caller values (player_id, evaluate and msg_text)
 * and sends it. A null or mismatched argument stops execute before the message is built.
 */
using UnityEngine;

public class C2S_SNS_NEST_CHEST_FETCH_REQ : BaseRqst
{
    public C2S_SNS_NEST_CHEST_FETCH_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsNestFetchReqData p_data = data as SnsNestFetchReqData;
        if (p_data == null)
            return;
        proto.SNS_NEST_CHEST_FETCH_REQ rqst = new proto.SNS_NEST_CHEST_FETCH_REQ();
        rqst.player_id = p_data.player_id;
        rqst.evaluate = p_data.evaluate;
        rqst.msg_text = p_data.msg_text;
        connection.Send<proto.SNS_NEST_CHEST_FETCH_REQ>(proto.CMD_PLAYER.CMD_SNS_NEST_CHEST_FETCH_REQ, rqst);
    }

    public class SnsNestFetchReqData : IData
    {
        public uint player_id;
        /// <summary>
        /// This is a signed int, passed through without any range check.
        /// </summary>
        public int evaluate;
        public string msg_text;
    }
}
