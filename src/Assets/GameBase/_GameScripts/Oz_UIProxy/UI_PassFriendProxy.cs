/*
 * Holds the local player's score as a PassFriendSelfData. InitSelfData replaces the object, so
 * references taken earlier keep the old score.
 */
namespace melbeVo
{
    public class UI_PassFriendProxy : ProxyBasic
    {
        public  PassFriendSelfData SelfData=new PassFriendSelfData();

        public UI_PassFriendProxy(string NAME)
            : base(NAME)
        {

        }
        public void InitSelfData(int _score)
        {
            SelfData = new PassFriendSelfData { score = _score };
        }

        public override void OnCreate()
        {
        }

        public override void OnDispose()
        {
        }
    }
}
