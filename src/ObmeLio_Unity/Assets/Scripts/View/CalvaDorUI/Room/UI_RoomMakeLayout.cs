/*
 * Concrete JLayoutGroup of UI_FurnItem cells fed FurnItemInitData, added by UI_RoomCtr.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_RoomMakeLayout : JLayoutGroup<UI_FurnItem, UI_FurnItem.FurnItemInitData>
    {
    }
}
