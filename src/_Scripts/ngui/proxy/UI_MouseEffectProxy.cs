/*
 * Proxy with no lifecycle work that holds two static flags for sound and sound effects, both
 * starting on.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_MouseEffectProxy : ProxyBasic
    {

        public static bool IsSoundOpen = true;
        public static bool IsSoundEffectOpen = true;

        public UI_MouseEffectProxy(string NAME)
            : base(NAME) { }

        public override void OnCreate() { }

        public override void OnDispose() { }

    }


}
