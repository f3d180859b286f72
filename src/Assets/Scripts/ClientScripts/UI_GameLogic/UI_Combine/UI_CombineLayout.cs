/*
 * A JLayoutGroup typed to UI_CombineItem cells and CombineItemInitData entries.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_CombineLayout : JLayoutGroup<UI_CombineItem, UI_CombineItem.CombineItemInitData>
    {
        
    }
}
