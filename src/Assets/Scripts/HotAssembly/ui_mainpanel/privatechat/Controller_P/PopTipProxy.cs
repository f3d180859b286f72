/*
 * A proxy with empty lifecycle hooks whose nested PopTipData carries the title, the content and an
 * optional background height for UI_PopTip.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_PopTipProxy : ProxyBasic
    {
        public UI_PopTipProxy(string NAME)
            : base(NAME)
        {
        }

        public override void OnCreate()
        {

        }

        public override void OnDispose()
        {

        }

        public class PopTipData
        {
            public string title;
            public string content;
            public bool isResetHeight;//是否改变Content大小， true 需要用bgHeight赋值
            /// <summary>
            /// UI_PopTip uses this as the background height, with the width fixed at 500.
            /// </summary>
            public int bgHeight;//这个参数要设置isResetHeight为true才会生效
        }
    }
}
