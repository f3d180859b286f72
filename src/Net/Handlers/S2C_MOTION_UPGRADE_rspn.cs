/*
 * Keeps the latest upgrade reply in the static rsp. It then dispatches the player diff, the
 * upgraded motion, and the pet, in that order.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_MOTION_UPGRADE_rspn : S2C_Handler
    {
        public static UpgradeMotionRsp rsp = null;

        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            rsp = getData<UpgradeMotionRsp>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Motion_Upgrade_Rsp.ToString(), rsp.motion));
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_MotionUpgrade.ToString(), rsp.pet));
        }
    }
}
