namespace Assets.Script
{
    /// <summary>
    /// 排行榜可挑战玩家类型
    /// </summary>
    public enum Enum_ChallengeRankType
    {
        /// <summary>
        /// 全部
        /// </summary>
        All,
        /// <summary>
        /// 仅好友
        /// </summary>
        Friend,
        /// <summary>
        /// 只能看自己
        /// </summary>
        None,
    }
    /// <summary>
    /// 聊天
    /// </summary>
    public enum Enum_ChatRoomType
    {
        /// <summary>
        /// Implicit values are WALK 0, DANCE 1 and TEAM 2; inserting a member shifts later ones.
        /// </summary>
        WALK,
        DANCE,
        TEAM,
    }
}
