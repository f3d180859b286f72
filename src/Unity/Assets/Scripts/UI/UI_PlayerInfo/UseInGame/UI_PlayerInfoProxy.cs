/*
 * Holds the player record the profile panel edits and sends: InitData copies head url, sex,
 * signature and birthday from the game's player info, the panel changes fields, and its hide sends
 * the record.
 */
namespace melbeVo
{
    public class UI_PlayerInfoProxy : ProxyBasic
    {
        public C2S_SET_PLAYER_INFO_REQ_rqst.SetPlayerInfoReqData _data = new C2S_SET_PLAYER_INFO_REQ_rqst.SetPlayerInfoReqData();

        public UI_PlayerInfoProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {
        }
        public override void OnDispose()
        {
        }

        public void InitData()
        {
            _data.headurl = GameProxy.m_PlayerInfo.HeadUrl;
            _data.sex = GameProxy.m_PlayerInfo.PlayerSex;
            _data.signature = GameProxy.m_PlayerInfo.playervo.signature;
            _data.birthday = GameProxy.m_PlayerInfo.Birth;
        }
    }
}
