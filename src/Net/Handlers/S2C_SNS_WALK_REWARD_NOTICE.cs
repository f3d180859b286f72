using proto;

namespace melbeVo.Net
{
    public class S2C_SNS_WALK_REWARD_NOTICE : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SNS_WALK_REWARD_NOTICE notice = getData<SNS_WALK_REWARD_NOTICE>();
            facade.DispatchEvent(new GameEvent(Event_Enum.UIWalkPet_WalkRewardNotice.ToString(), notice));
        }
    }
}
