/*
 * Starts a visit to a friend's home by loading its scene.
 */
namespace melbeVo
{
    /// <summary>
    /// 去好友家园
    /// </summary>
    public static class VisitFriendMediator
    {
        /// <summary>
        /// 切到好友家园场景; 场景建好后按 id 查询好友资料, 再打开好友家园主界面
        /// </summary>
        public static void VisitFriend(uint friendId)
        {
            // The id is stored and the cached friend cleared before loading, so no friend data
            // from an earlier visit remains; the reached flag is reset for the new visit.
            VisitFriendProxy._friendId = friendId;
            VisitFriendProxy._friend = null;
            UI_FriendSubProxy.FriendHeFindMeReached = false;
            // Registered ahead of CreateScene, which is given the same command type.
            Facade.instance.RegisterCmd(typeof(VisitFriendCommand), VisitFriendCommand.NAME);
            BundleKit.CreateScene(typeof(VisitFriendCommand), VisitFriendProxy.sceneBundle.ToString(), VisitFriendProxy.scenePrefab, CMD_Enum.VisitFriend, false, null, true);
        }
    }
}
