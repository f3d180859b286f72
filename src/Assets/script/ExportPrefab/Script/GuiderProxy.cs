/*
 * Defines the guide's proxy, which keeps guide-wide settings in static fields and constants for
 * other code to read and write. Its create and dispose hooks do nothing, so constructing it only
 * registers the name with ProxyBasic.
 */
using UnityEngine;

namespace melbeVo
{
    public class GameGuiderProxy : ProxyBasic
    {
        public const float GuiderCameraDistance = 3f;
        public const float BlackMaskHeight = 131f;

        /// <summary>
        /// 下一个开启的新手引导等级
        /// </summary>
        public static int NextGuiderLev = -1;

        /// <summary>
        /// 下一个正在开启检测的引导ID
        /// </summary>
        public static string NextGuiderID = string.Empty;

        private static bool _isHideGuider;

        /// <summary>
        /// Plain static wrapper over _isHideGuider with no extra logic.
        /// </summary>
        public static bool IsHideGuider
        {
            get { return _isHideGuider; }
            set { _isHideGuider = value; }
        }

        /// <summary>
        /// 是否显示黑色遮罩
        /// </summary>
        public static bool IsShowMask;

        /// <summary>
        /// 新手引导脏数据，界面重新打开时需要判断下一个是否是新手引导
        /// </summary>
        public static bool GameGuiderDirty;

        public GameGuiderProxy(string NAME)
            : base(NAME)
        {

        }

        /// <summary>
        /// Only declared here; nothing in this class reads or sets a MsgCheckType.
        /// </summary>
        public enum MsgCheckType
        {
            /// <summary>
            /// 默认类型
            /// </summary>
            None,
            /// <summary>
            /// 待打开
            /// </summary>
            Open,
            /// <summary>
            /// 待关闭
            /// </summary>
            Close,
            /// <summary>
            /// 重打开
            /// </summary>
            Reopen
        }


        /// <summary>
        /// Empty overrides, so creating or disposing the proxy changes none of the static fields.
        /// </summary>
        public override void OnCreate()
        {

        }

        public override void OnDispose()
        {

        }


    }
}
