/*
 * Door trigger item; its DoInit only calls the TriggerItemStaticHome chain.
 */
using System;
using UnityEngine;

namespace melbeVo
{
    public class TriggerItemStaticDoor : TriggerItemStaticHome
    {
        #region Action
        protected override void DoInit()
        {
            base.DoInit();
        }
        #endregion
    }
}
