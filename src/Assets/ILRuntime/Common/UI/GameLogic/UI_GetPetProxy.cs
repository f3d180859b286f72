/*
 * An empty proxy for the pet-acquisition command: the constructor only passes the command name to
 * ProxyBasic, and the create and dispose hooks do nothing.
 */
using CoreGameLib;
using UnityEngine.UI;
using UnityEngine;

namespace melbeVo
{
    public class UI_GetPetProxy:ProxyBasic
    {
        public UI_GetPetProxy(string NAME):base(NAME)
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
