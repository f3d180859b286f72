/*
 * A named proxy with no state and empty create and dispose hooks.
 */
namespace melbeVo
{
    public class UI_Story2Proxy : ProxyBasic
    {
        public UI_Story2Proxy(string NAME)
            : base(NAME)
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
