/*
 * Proxy for the capacity-purchase dialog, created under the name its command passes in; its create
 * and dispose hooks are left empty.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_StoreHouseBuyProxy : ProxyBasic
    {
        public UI_StoreHouseBuyProxy(string NAME) : base(NAME)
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
