/*
 * Holds the hit count, 10, that the panel must reach before it switches to the award state.
 */
using UnityEngine;

namespace melbeVo
{
	public class UI_FriendHitProxy : ProxyBasic
	{
        public const int HitTarget = 10;

        public UI_FriendHitProxy(string NAME)
            : base(NAME)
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
