/*
 * Binds UI_DailyTaskItem rows to MissionItemDataUI data in a layout group.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_DailyTaskLayout : JLayoutGroup<UI_DailyTaskItem, MissionItemDataUI>
    {
       
    }
}
