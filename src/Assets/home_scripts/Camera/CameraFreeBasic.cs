/*
 * Orbits a follow camera around player. GameUpdate first turns mouse drags into yaw m_deltX and
 * pitch m_deltY, then GetDesired places the camera backDis behind a focus point raised by UpOffset
 * and picks a rotation by CamerStyleInRpgMode. The transform eases toward that pose each frame,
 * while refreshCamFocusToPlayerPos snaps to it at once.
 */
using UnityEngine;
using melbeVo;

namespace melbeVo
{
    /// <summary>
    /// 摄像机绕目标转动的方式
    /// </summary>
    public enum Enum_CameraType
    {
        free = 0,       // 拖动可左右转和上下转
        fixedY = 1,     // 拖动只左右转, 俯仰角固定
    }

    /// <summary>
    /// 摄像机的朝向
    /// </summary>
    public enum Enum_CamerStyleInRpgMode
    {
        normal = 0,     // 按转动的角度朝前
        lookPlayer,     // 看着目标的焦点 (目标位置加上抬高)
        TargetModel,    // 看着目标模型本身
    }
}

/// <summary>
/// 跟随摄像机: 绕着目标 (player) 转, 距离 backDis, 焦点抬高 UpOffset, 左右角 m_deltX, 俯仰角 m_deltY (限制在 deltaY_Min..deltaY_Max);
/// 在场景上拖动时转动, 每帧以 camTween 的速度过渡到该在的位置
/// </summary>
public class CameraFreeBasic : ViewBasic
{
    public GameObject player;
    public float backDis = 2f;
    public float UpOffset = 0.5f;
    public float m_deltX = 0f;
    public float m_deltY = 4f;
    public float deltaY_Min = -5f;
    public float deltaY_Max = 30f;
    public float camTween = 10f;
    public Enum_CameraType cameraType = Enum_CameraType.fixedY;
    public Enum_CamerStyleInRpgMode CamerStyleInRpgMode = Enum_CamerStyleInRpgMode.lookPlayer;

    /// <summary>
    /// 100 pixels of drag turn the camera 30 degrees.
    /// </summary>
    private const float DragSpeed = 0.3f;   // 拖动一个像素转的角度

    private bool _dragging = false;
    private Vector3 _lastPos;

    protected override void GameAwake()
    {
    }

    protected override void GameStart()
    {
        if (player != null)
        {
            refreshCamFocusToPlayerPos();
        }
    }

    protected override void GameUpdate()
    {
        UpdateDrag();
        // Drag is read even with no player, so the angles can change before a target is set.
        if (player == null)
        {
            return;
        }
        Vector3 pos;
        Quaternion rot;
        GetDesired(out pos, out rot);
        // Frame step: camTween 10 at 0.02 s gives t = 0.2, moving 20% of the remaining distance
        // and turning at most 36 degrees; t of 1 or more reaches the target.
        float t = Time.deltaTime * camTween;
        transform.position = Vector3.Lerp(transform.position, pos, t);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, 180f * t);
    }

    protected override void GameOnDestroy()
    {
    }

    /// <summary>
    /// 立即移到看着目标的位置
    /// </summary>
    public void refreshCamFocusToPlayerPos()
    {
        if (player == null)
        {
            return;
        }
        Vector3 pos;
        Quaternion rot;
        GetDesired(out pos, out rot);
        transform.position = pos;
        transform.rotation = rot;
    }

    private void GetDesired(out Vector3 pos, out Quaternion rot)
    {
        Vector3 focus = player.transform.position + Vector3.up * UpOffset;
        Quaternion orbit = Quaternion.Euler(m_deltY, m_deltX, 0);
        // Offset rotated by pitch and yaw: with both at 0 and backDis 2, the camera sits 2 units
        // behind the focus on -Z.
        pos = focus + orbit * new Vector3(0, 0, -backDis);
        switch (CamerStyleInRpgMode)
        {
            case Enum_CamerStyleInRpgMode.lookPlayer:
                rot = Quaternion.LookRotation(focus - pos);
                break;
            case Enum_CamerStyleInRpgMode.TargetModel:
                // Aims at the player's pivot, UpOffset below the focus.
                rot = Quaternion.LookRotation(player.transform.position - pos);
                break;
            default:
                // The orbit's forward points from the camera to the focus, so this also faces the
                // focus without LookRotation.
                rot = orbit;
                break;
        }
    }

    // 拖动转动摄像机 (点在界面上时不转)
    private void UpdateDrag()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A press that starts over any of these canvases does not drag the camera.
            _dragging = !UIHelper.RayOverUI(Enum_Canvas.Canvas.ToString(), Enum_Canvas.RootCanvas.ToString(),
                Enum_Canvas.CanvasFront.ToString(), Enum_Canvas.MessageBoxCanvas_2d.ToString());
            _lastPos = UIHelper.GetClickPos();
        }
        else if (_dragging && Input.GetMouseButton(0))
        {
            Vector3 cur = UIHelper.GetClickPos();
            m_deltX += (cur.x - _lastPos.x) * DragSpeed;
            if (cameraType != Enum_CameraType.fixedY)
            {
                // A y change lowers pitch by 0.3 per pixel, then clamps: pitch 4 after a y change
                // of +50 becomes 4 - 15 = -11, clamped to -5.
                m_deltY = Mathf.Clamp(m_deltY - (cur.y - _lastPos.y) * DragSpeed, deltaY_Min, deltaY_Max);
            }
            _lastPos = cur;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            _dragging = false;
        }
    }
}
