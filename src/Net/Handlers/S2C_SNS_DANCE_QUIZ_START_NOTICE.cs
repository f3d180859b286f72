/*
 * Turns a quiz-start notice into two events: the decoded notice itself as
 * TrainDance_StartQuestionRSP, and a system chat line built from its text and stamped with
 * GameProxy.ServerTimestamp as Chat_QA_Dance.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SNS_DANCE_QUIZ_START_NOTICE : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SNS_DANCE_QUIZ_START_NOTICE notice = getData<SNS_DANCE_QUIZ_START_NOTICE>();
            // The ChatData is built here rather than decoded, so only type, text and time are set
            // on it.
            ChatData chat = new ChatData();
            chat.type = CHAT_TYPE.CT_SYSTEM;
            chat.text = notice.text;
            chat.time = GameProxy.ServerTimestamp;
            facade.DispatchEvent(new GameEvent(Event_Enum.TrainDance_StartQuestionRSP.ToString(), notice));
            facade.DispatchEvent(new GameEvent(Event_Enum.Chat_QA_Dance.ToString(), chat));
        }
    }
}
