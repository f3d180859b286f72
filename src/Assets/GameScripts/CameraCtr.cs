/*
 * Camera that follows the object tagged Player. In LateUpdate it sits at an offset turned by yaw
 * around the player and looks at a point upOffset above the player. UpdateOnMobile, when called,
 * turns yaw from horizontal mouse or touch drags.
 */
using UnityEngine;
using melbeVo;

/// <summary>
/// 跟随玩家的摄像机: 在玩家 (Player 标签) 身后 distance 处, 看着玩家抬高 upOffset 的位置;
/// 手指 (鼠标) 左右拖动时绕玩家转, 每帧最后 (LateUpdate) 摆好位置
/// </summary>
public class CameraCtr : ViewBasic
{
    public Transform target;
    public float distance = 3f;
    public float height = 1.5f;
    public float upOffset = 0f;
    public float yaw = 0f;

    private const float DragSpeed = 0.3f;   // 拖动一个像素转的角度

    private bool _dragging = false;
    private Vector3 _lastPos;

    private void LateUpdate()
    {
        GameLateUpdate();
    }

    protected override void GameStart()
    {
        FindTarget();
    }

    protected virtual void GameLateUpdate()
    {
        // When there is no target, it searches by tag again each frame and skips placement until
        // one exists.
        if (target == null && !FindTarget())
        {
            return;
        }
        Vector3 focus = target.position + Vector3.up * upOffset;
        // With yaw 0 the offset is (0, 1.5, -3): 1.5 up and 3 back along world -z. With yaw 90 the
        // offset turns to (-3, 1.5, 0).
        transform.position = target.position + Quaternion.Euler(0, yaw, 0) * new Vector3(0, height, -distance);
        transform.rotation = Quaternion.LookRotation(focus - transform.position);
    }

    /// <summary>
    /// 拖动绕玩家转
    /// </summary>
    protected void UpdateOnMobile()
    {
        // Press is checked before hold so the first frame only records the start point and adds no
        // turn.
        if (Input.GetMouseButtonDown(0))
        {
            _dragging = true;
            _lastPos = Input.mousePosition;
        }
        else if (_dragging && Input.GetMouseButton(0))
        {
            // Dragging 100 pixels to the right adds 30 degrees of yaw; vertical movement is
            // ignored.
            yaw += (Input.mousePosition.x - _lastPos.x) * DragSpeed;
            _lastPos = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            _dragging = false;
        }
    }

    private bool FindTarget()
    {
        GameObject go = GameObject.FindGameObjectWithTag("Player");
        target = go != null ? go.transform : null;
        return target != null;
    }
}
