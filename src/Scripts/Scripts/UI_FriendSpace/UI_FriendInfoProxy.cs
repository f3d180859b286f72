/*
 * Carries the friend info panel payload: either a full friend record or only a player ID to query,
 * and the panel uses the record first when both are set.
 */
using proto;

namespace melbeVo
{
    public class UI_FriendInfoProxy : ProxyBasic
    {
        public class FriendInfoData : IData
        {
            public uint? player_id;
            public Friend friend;
        }

        public UI_FriendInfoProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {
        }

        public override void OnDispose()
        {
        }
    }

}
