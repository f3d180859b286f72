/*
 * Carries the friend data that the detail view reads. UI_PrivateChatDetailCommand passes it to the
 * view's InitData, which stores it on this proxy, and the view reads the friend from it on show,
 * on destroy and for new-chat events.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 创建日期	2020-12-08 14:25:26
    /// UI_PrivateChatDetailProxy.cs
    /// 私聊细节
    /// </summary>
    public class UI_PrivateChatDetailProxy : ProxyBasic
    {
        /// <summary>
        /// Set by UI_PrivateChatDetail.InitData and null until then; it is replaced on every
        /// InitData.
        /// </summary>
        public PrivateChatDetailInitData initData;


        public enum EnterType
        {
            BackChat, //返回聊天界面
            OnlyDetail//只能返回到上一层界面
        }


        public class PrivateChatDetailInitData : IData
        {
            public EnterType enter_type;//界面的进入类型
            public PChat_Player friend;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public UI_PrivateChatDetailProxy(string NAME)
        : base(NAME)
        {

        }

        /// <summary>
        /// 代理初始化
        /// </summary>
        public override void OnCreate()
        {

        }

        /// <summary>
        /// 代理释放
        /// </summary>
        public override void OnDispose()
        {

        }
    }
}
