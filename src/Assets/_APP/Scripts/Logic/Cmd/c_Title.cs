/*
 * Two title requests keyed by a pet id, one querying and one unlocking. Each is built from its own
 * data class and sent under its matching command code.
 */
namespace melbeVo
{
    class C2S_TITLE_QUERY_REQ : BaseRqst
    {
        public class TitleQueryData : IData
        {
            public uint petID;
        }
        public override void execute(IData data)
        {
            // data must be a TitleQueryData; null or any other type makes the petID read below
            // throw.
            TitleQueryData realData = data as TitleQueryData;
            proto.TITLE_QUERY_REQ msg = new proto.TITLE_QUERY_REQ();
            msg.pet_id = realData.petID;
            connection.Send<proto.TITLE_QUERY_REQ>(proto.CMD_PLAYER._CMD_TITLE_QUERY_REQ, msg);
        }
    }

    class C2S_TITLE_UNLOCK_REQ : BaseRqst
    {
        public class TitleUnLock : IData
        {
            public uint petID;
        }
        public override void execute(IData data)
        {
            proto.TITLE_UNLOCK_REQ msg = new proto.TITLE_UNLOCK_REQ();
            // Same rule here: data must be a TitleUnLock, or reading petID throws.
            TitleUnLock unLock = data as TitleUnLock;
            msg.pet_id = unLock.petID;
            connection.Send<proto.TITLE_UNLOCK_REQ>(proto.CMD_PLAYER._CMD_TITLE_UNLOCK_REQ, msg);
        }
    }
}
