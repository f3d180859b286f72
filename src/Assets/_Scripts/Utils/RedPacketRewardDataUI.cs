/*
 * Carries the per-player reward entries shown by the red packet reward view.
 */
using System.Collections.Generic;

namespace melbeVo
{
    public class RedPacketRewardDataUI: IData
    {
        public  List<RedRewardItemDataUI> redPacketData;

        public RedPacketRewardDataUI ()
        {
        }
    }
}
