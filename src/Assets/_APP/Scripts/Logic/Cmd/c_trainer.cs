/// <summary>
/// Trainer requests: ranking query, award fetch, stage check, start, finish and power-detail query.
/// Four of them send empty messages. Check and finish copy a stage id from their data into the
/// message's stage field, and finish also sends a score. Null or wrongly typed data makes check and
/// finish return without sending.
/// </summary>
class C2S_TRAINER_QUERY_RANKING_REQ : BaseRqst
{
    public C2S_TRAINER_QUERY_RANKING_REQ()
    {

    }
    public override void execute()
    {
        proto.TRAINER_QUERY_RANKING_REQ msg = new proto.TRAINER_QUERY_RANKING_REQ();
        connection.Send<proto.TRAINER_QUERY_RANKING_REQ>(proto.CMD_PLAYER._CMD_TRAINER_QUERY_RANKING_REQ, msg);
    }
}

class C2S_TRAINER_FETCH_AWARD_REQ : BaseRqst
{
    public C2S_TRAINER_FETCH_AWARD_REQ()
    {

    }
    public override void execute()
    {
        proto.TRAINER_FETCH_AWARD_REQ msg = new proto.TRAINER_FETCH_AWARD_REQ();
        connection.Send<proto.TRAINER_FETCH_AWARD_REQ>(proto.CMD_PLAYER._CMD_TRAINER_FETCH_AWARD_REQ, msg);
    }
}

class C2S_TRAINER_CHECK_REQ : BaseRqst
{
    public class TrainerCheckData:IData
    {
        public uint id;
    }
    public override void execute(IData data)
    {
        TrainerCheckData realData = data as TrainerCheckData;
        if (realData == null)
            return;
        proto.TRAINER_CHECK_REQ msg = new proto.TRAINER_CHECK_REQ();
        // The data field is named id, but it fills the message's stage field.
        msg.stage = realData.id;
        connection.Send<proto.TRAINER_CHECK_REQ>(proto.CMD_PLAYER._CMD_TRAINER_CHECK_REQ, msg);
    }
}

class C2S_TRAINER_START_REQ : BaseRqst
{
    public C2S_TRAINER_START_REQ()
    {

    }
    public override void execute()
    {
        proto.TRAINER_START_REQ msg = new proto.TRAINER_START_REQ();
        connection.Send<proto.TRAINER_START_REQ>(proto.CMD_PLAYER._CMD_TRAINER_START_REQ, msg);
    }
}

class C2S_TRAINER_FINISH_REQ : BaseRqst
{
    public class TrainerFinishData:IData
    {
        public uint id;
        public int score;
    }
    public override void execute(IData data)
    {
        // As in the check request, the stage number travels as id in the data class and as stage
        // in the message.
        TrainerFinishData realData = data as TrainerFinishData;
        if (realData == null)
            return;
        proto.TRAINER_FINISH_REQ msg = new proto.TRAINER_FINISH_REQ();
        msg.stage = realData.id;
        // score is a signed int copied unchanged, with no range check here.
        msg.score = realData.score;
        connection.Send<proto.TRAINER_FINISH_REQ>(proto.CMD_PLAYER._CMD_TRAINER_FINISH_REQ, msg);
    }
}

class C2S_TRAINER_QUERY_POWER_DETAIL_REQ : BaseRqst
{
    public C2S_TRAINER_QUERY_POWER_DETAIL_REQ()
    {

    }
    public override void execute()
    {
        proto.TRAINER_QUERY_POWER_DETAIL_REQ msg = new proto.TRAINER_QUERY_POWER_DETAIL_REQ();
        connection.Send<proto.TRAINER_QUERY_POWER_DETAIL_REQ>(proto.CMD_PLAYER._CMD_TRAINER_QUERY_POWER_DETAIL_REQ, msg);
    }
}
