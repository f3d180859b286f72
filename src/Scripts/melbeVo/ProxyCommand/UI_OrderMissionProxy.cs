/*
 * Declares a proxy with empty create and dispose hooks and no state of its own.
 */
namespace melbeVo
{
    public class UI_OrderMissionProxy : ProxyBasic
    {
        public UI_OrderMissionProxy(string NAME) : base(NAME)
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
