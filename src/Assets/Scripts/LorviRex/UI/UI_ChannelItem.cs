/*
 * Two small input pieces. A chat channel row, when clicked, closes the channel list that contains
 * it and announces its room id. Static helpers turn a held finger or left mouse button into left
 * or right steps.
 */
using System;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 聊天室频道列表的一项: 房间名, 人数状态; 点中时进入该房间, 收起列表
/// </summary>
public class UI_ChannelItem : ViewBasic
{
    public Text nameTxt;
    public Text stateTxt;
    public uint roomID;

    protected override void GameAwake()
    {
        nameTxt = transform.FindChild("Name").GetComponent<Text>();
        stateTxt = transform.FindChild("State").GetComponent<Text>();
        UGUIEventListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick = go =>
        {
            //进房间时收起所在的频道列表
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                // Walks up from the parent and stops at the nearest ancestor with this name. If
                // there is none, the click still dispatches the room id.
                if (t.name == "UI_Chat_ChannelList")
                {
                    t.gameObject.SetActive(false);
                    break;
                }
            }
            facade.DispatchEvent(new GameEvent(Enum_ChatChannelItem_Event.UI_ChannelItem_Click.ToString(), roomID));
        };
    }
}

/// <summary>
/// 单指 (鼠标) 按住时的左右滑动
/// </summary>
public static class MoveTouch
{
    private const float MIN_MOVE = 30f;
    private static bool _tracking;
    private static Vector3 _lastPos;

    public static bool singleTouch()
    {
        bool held = Input.touchCount == 1 || Input.GetMouseButton(0);
        if (!held)
        {
            // Letting go clears tracking so the next press starts from a fresh point. This reset
            // only happens when singleTouch is called while nothing is held.
            _tracking = false;
        }
        return held;
    }

    /// <summary>
    /// 滑过一段距离时按方向 (Vector3.left / Vector3.right) 回调
    /// </summary>
    public static void judueFinger(Action<Vector3> onMove)
    {
        Vector3 pos = Input.mousePosition;
        // The first call after a press only records the start point.
        if (!_tracking)
        {
            _tracking = true;
            _lastPos = pos;
            return;
        }
        float dx = pos.x - _lastPos.x;
        if (Mathf.Abs(dx) < MIN_MOVE)
        {
            return;
        }
        // The start point moves only when a step fires, so a steady drag gives one callback per 30
        // pixels. Starting from x=100, x=125 does nothing; x=131 calls back with Vector3.right and
        // becomes the new start.
        _lastPos = pos;
        onMove(dx < 0 ? Vector3.left : Vector3.right);
    }
}
