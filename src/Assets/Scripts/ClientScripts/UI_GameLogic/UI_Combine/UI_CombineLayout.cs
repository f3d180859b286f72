using Assets.Scripts.MyCommon;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using Data;

namespace melbeVo
{
    public class UI_CombineLayout : JLayoutGroup<UI_CombineItem, UI_CombineItem.CombineItemInitData>
    {
        
    }
}
