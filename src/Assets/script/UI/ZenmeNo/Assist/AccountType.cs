namespace Assets.Script
{
    public enum AccountType
    {
        /// <summary>
        /// 匿名登陆
        /// </summary>
        ANONYMOUS = 0,
        /// <summary>
        /// 注册登陆
        /// </summary>
        REGISTERED,
        /// <summary>
        /// 新浪微博
        /// </summary>
        SINA_WEIBO,
        /// <summary>
        /// QQ账号
        /// </summary>
        QQ,
        /// <summary>
        /// QQ微博
        /// </summary>
        QQ_WEIBO,
        /// <summary>
        /// 91账号 
        /// </summary>
        ND91,

        /// <summary>
        /// 指纹无分平台类型，客户端允许用户同时使用
        /// </summary>
        TYPE1 = 11,
        /// <summary>
        /// TYPE2 to TYPE10 continue from TYPE1 as 12 through 20; values 6 to 10 have no member.
        /// </summary>
        TYPE2,
        TYPE3,
        TYPE4,
        TYPE5,
        TYPE6,
        TYPE7,
        TYPE8,
        TYPE9,
        TYPE10
    }
}
