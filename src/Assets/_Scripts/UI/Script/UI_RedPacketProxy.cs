/*
 * Holds the red packet reward data between the command that receives it and the mediator that
 * displays it.
 */
namespace melbeVo
{
    public class UI_RedPacketProxy: ProxyBasic
    {
        public RedPacketRewardDataUI redPacketData = new RedPacketRewardDataUI ();

        public UI_RedPacketProxy (string NAME) : base (NAME)
        {
        }

        public override void OnCreate ()
        {
        }

        public override void OnDispose ()
        {
        }
    }
}
