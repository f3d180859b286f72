/*
 * Proxy for the theme picker command; creation and disposal do nothing.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_HomeThemeProxy : ProxyBasic
    {
        public UI_HomeThemeProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {
        }

        public override void OnDispose()
        {
        }
    }
}
