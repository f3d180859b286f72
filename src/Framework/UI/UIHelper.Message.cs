/*
 * Returns the transform of the message box canvas. The canvas is created with UGUItools.RootCanvas
 * on first use and kept in GameConfig.MESSAGE_BOX_CANVAS_2D, so later calls reuse it.
 */
using UnityEngine;

namespace melbeVo
{
    public static partial class UIHelper
    {
        /// <summary>
        /// 消息框所在的画布 (MessageBoxCanvas_2d), 第一次用时建好并记到 GameConfig
        /// </summary>
        public static Transform getMessageNode()
        {
            if (GameConfig.MESSAGE_BOX_CANVAS_2D == null)
            {
                GameConfig.MESSAGE_BOX_CANVAS_2D = UGUItools.RootCanvas(Enum_Canvas.MessageBoxCanvas_2d.ToString());
            }
            return GameConfig.MESSAGE_BOX_CANVAS_2D.transform;
        }
    }
}
