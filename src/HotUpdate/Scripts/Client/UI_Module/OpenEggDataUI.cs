/*
 * Carries the egg type from the open-egg command to the UI_OpenEgg panel's InitData.
 */
using UnityEngine;
using LitJson;

namespace melbeVo
{
    public class OpenEggDataUI : IData
    {
        public Enum_EggType eggType;
    }
}
