/*
 * Proxy for the storehouse screen, created under the name its command passes in; its create and
 * dispose hooks are left empty.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_StoreHouseProxy : ProxyBasic
    {
        public UI_StoreHouseProxy(string NAME) : base(NAME)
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
