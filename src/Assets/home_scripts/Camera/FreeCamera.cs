/*
 * Drives the home scene's follow camera around the pet and switches it among preset framings on
 * request. Home_SwitchCamera and SceneTrigger_SetCamera events reach the SetCameraType setter or a
 * parsed config, and each mode's CameraConfigFull goes to DoOneSetting. DoOneSetting applies
 * distance, height, angles and tween speed to the inherited CameraFreeBasic fields at once, then
 * refocuses and runs any callback after the end of the frame. Leaving PetPlaySelf stores the
 * current framing in m_LastNormalCameraSetting, which PetPlaySelf, ViewPetStationary and
 * PetPlaySelfTargetModel read back. The pet is found by the "Player" tag and searched for again on
 * each update while none is held.
 */
using UnityEngine;
using melbeVo;
using System.Collections;

public class FreeCamera : CameraFreeBasic
{
    /// <summary>
    /// When true, a separately added CameraFreeBasic with fixed values does the camera work, no
    /// events are registered, and this component disables itself once a pet is found.
    /// </summary>
    private bool m_IsOnlyUseCameraFreeBasic = false;

    #region 存档、与当前宠物
    /// <summary>
    /// Only created in the delegating mode; stays null otherwise.
    /// </summary>
    private CameraFreeBasic basic;
    /// <summary>
    /// The pet being framed, found by the "Player" tag and set as the target player in every
    /// configuration built here.
    /// </summary>
    private GameObject m_Pet = null;
    /// <summary>
    /// YardPet component of m_Pet; when present, PetReachedOwner and PetBeforeOwner_StandUp take
    /// their base framing from its config instead of hard-coded values.
    /// </summary>
    private YardPet m_PetScript = null;
    /// <summary>
    /// 最后一次正常的摄像机设置，现用于记录普通方式，以便功能结束后还原
    /// </summary>
    private PetYardConfig.CameraConfig m_LastNormalCameraSetting = new PetYardConfig.CameraConfig();
    #endregion 存档

    #region 枚举
    /// <summary>
    /// Event senders pass the mode as an int that is cast to this enum, so renumbering a member
    /// changes which mode an existing event selects. Values without a case in SetCameraType only
    /// reset camTween and are recorded.
    /// </summary>
    public enum CameraType
    {
        None = -1,
        CollectGuider = 1,

        /// <summary> 宠物过去喂食，喂食时 </summary>
        PetReachedFeed = 4,
        /// <summary> 宠物过去洗澡，洗澡时 </summary>
        LookAtClean = 5,
        /// <summary> 首页展示摄像机 </summary>
        HomeShowCamera = 6,
        /// <summary> 远处看宠物静止状态 </summary>
        ViewPetStationary = 7,
        /// <summary> 宠物靠近主人 </summary>
        PetReachedOwner = 8,
        /// <summary> 宠物起立前 </summary>
        PetBeforeOwner_StandUp = 10,
        /// <summary> 正常游戏摄像机 </summary>
        PetPlaySelf = 11,
        /// <summary> 宠物过去交互 </summary>
        LookAtInteractionPoint = 16,
        /// <summary> 宠物玩游戏，专用摄像机 </summary>
        PetPlaySelfTargetModel = 17,
        /// <summary> 宠物场景触发点 </summary>
        SceneTrigger = 19,
    }
    #endregion

    /// <summary>
    /// Lets only the very first LoadLastCameraSetting call use the stored yaw; later calls keep the
    /// camera's current yaw.
    /// </summary>
    private bool m_FirstSet = true;

    /// <summary>
    /// In full mode DefaultSetting must run before SetCameraType, because the PetPlaySelf case
    /// reads m_Pet and the saved framing that DefaultSetting fills.
    /// </summary>
    protected override void GameAwake()
    {
        if (m_IsOnlyUseCameraFreeBasic)
        {
            // These values match the defaults in DefaultSetting: distance 2, height offset 0.5,
            // yaw 0, pitch 4 clamped to -5..30.
            basic = this.gameObject.AddComponent<CameraFreeBasic>();
            basic.backDis = 2;
            basic.UpOffset = 0.5f;

            basic.m_deltX = 0;
            basic.m_deltY = 4;
            basic.deltaY_Min = -5;
            basic.deltaY_Max = 30;
        }
        else
        {
            base.GameAwake();
            DefaultSetting();
            // 默认看向玩家
            SetCameraType = CameraType.PetPlaySelf;

            // GameOnDestroy removes these listeners with the same handler references, so both
            // lists must change together.
            facade.AddEvent(Event_Enum.Home_SwitchCamera.ToString(), EventSwitchCamera);
            facade.AddEvent(Event_Enum.SceneTrigger_SetCamera.ToString(), EventSceneTriggerSetCamera);
        }
    }

    protected override void GameStart()
    {
        if (m_IsOnlyUseCameraFreeBasic)
        {
            // In the delegating mode the base start-up is skipped entirely.
            return;
        }
        base.GameStart();
    }

    protected override void GameUpdate()
    {
        if (!m_IsOnlyUseCameraFreeBasic)
        {
            base.GameUpdate();
        }

        // Runs in both modes, so the pet search continues even when the base update is skipped.
        GameLateUpdated();
    }

    protected override void GameOnDestroy()
    {
        base.GameOnDestroy();

        facade.RemoveEvent(Event_Enum.Home_SwitchCamera.ToString(), EventSwitchCamera);
        facade.RemoveEvent(Event_Enum.SceneTrigger_SetCamera.ToString(), EventSceneTriggerSetCamera);
    }

    #region 事件处理
    //摄像机 场景触发点
    private bool EventSceneTriggerSetCamera(params object[] args)
    {
        // Needs exactly two arguments, a mode that unboxes to int and a setting string; anything
        // else is ignored. The handler returns true in every case.
        if (args == null || args.Length != 2)
        {
            return true;
        }

        CameraType camType = (CameraType)(int)args[0];
        string cameraSetting = (string)args[1];
        switch (camType)
        {
            // Feed and clean triggers ignore the setting string and use the presets in
            // SetCameraType.
            case CameraType.PetReachedFeed:
                SetCameraType = CameraType.PetReachedFeed;
                break;
            case CameraType.LookAtClean:
                SetCameraType = CameraType.LookAtClean;
                break;
            // Only a scene trigger uses the string, parsed by PetYardConfig.FillCameraConfig and
            // sent straight to DoOneSetting without going through SetCameraType. Other modes sent
            // with this event do nothing.
            case CameraType.SceneTrigger:
                {
                    PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                    cam.conf = PetYardConfig.FillCameraConfig(cameraSetting);
                    cam.camEnumType = Enum_CameraType.fixedY ;
                    cam.camStyle = Enum_CamerStyleInRpgMode.lookPlayer;
                    cam.camType = CameraType.SceneTrigger;
                    cam.player = this.m_Pet;
                    DoOneSetting(cam);
                }
                break;
        }
        return true;
    }

    //摄像机 切换
    private bool EventSwitchCamera(params object[] args)
    {
        // Only the first argument is used; it must unbox to int, or the cast throws.
        if (args == null || args.Length <= 0)
        {
            return true;
        }

        CameraType cameraType = (CameraType)(int)args[0];
        SetCameraType = cameraType;

        return true;
    }
    #endregion 事件处理
    private void GameLateUpdated()
    {
        UpdatePlayer();
    }
    private void UpdatePlayer()
    {
        // Unity's == treats a destroyed object as null, so the tag search repeats only while no
        // live pet is held.
        if (m_Pet != null)
        {
            return;
        }
        RefreshPlayer(GameObject.FindGameObjectWithTag("Player"));
    }
    /// <summary>
    /// 刷新宠物
    /// </summary>
    private void RefreshPlayer(GameObject goPet)
    {
        m_Pet = goPet;
        if (m_Pet != null)
        {
            m_PetScript = m_Pet.GetComponent<YardPet>();
        }

        // In the delegating mode the pet goes to the added component and this component is
        // disabled.
        if (m_IsOnlyUseCameraFreeBasic)
        {
            if (basic != null)
            {
                basic.player = m_Pet;
            }
            this.enabled = false;
        }

        // Refocuses only when the target really changes, so calling this with the same pet does
        // nothing more.
        if (player != m_Pet)
        {
            player = m_Pet;
            if (player.transform != null)
            {
                refreshCamFocusToPlayerPos();
            }
        }
    }

    #region 摄像机方式 选择
    #region 摄像机参数设置
    //操作摄像机结构
    public struct CameraSetting
    {
        ///摄像机远近调整
        public float backDis;
        ///z偏移，
        public float UpOffset;
        //相机扫描角度
        public float m_deltX;
        public float m_deltY;
        public float deltaY_Min;
        public float deltaY_Max;
    }
    #endregion 摄像机参数设置

    /// <summary>
    /// 摄影机方式
    /// </summary>
    public CameraType cameratype = CameraType.None;
    /// <summary>
    /// Write-only. Each case builds a full config for one mode and applies it through DoOneSetting.
    /// DoOneSetting_Work1 runs before the assignment at the end of this setter, so its check still
    /// sees the previous mode.
    /// </summary>
    public CameraType SetCameraType
    {
        set
        {
            #region 选择摄影机方式
            // Every handled case overrides this with its own camTween; only unhandled values keep
            // it.
            camTween = 10;
            switch (value)
            {
                case CameraType.PetReachedOwner:
                    {
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        cam.conf = new PetYardConfig.CameraConfig();

                        if (m_PetScript != null)
                        {
                            // Uses the pet's entry framing but keeps the pitch last used in the
                            // free view.
                            cam.conf = m_PetScript.m_PetYardConfig.enterInteractiveCameraConfig;
                            cam.conf.deltY = m_LastNormalCameraSetting.deltY;
                        } 
                        else
                        {
                            cam.conf.backDis = 0.9f;
                            cam.conf.upOffset = 0.4f;
                            cam.conf.deltY = 10f;
                            cam.conf.camTween = 3f;
                        }
                        cam.conf.deltYMin = m_LastNormalCameraSetting.deltYMin;
                        cam.conf.deltYMax = m_LastNormalCameraSetting.deltYMax;
                        // Places the camera in front of the pet; see GetFaceToPetDeltaX.
                        cam.conf.deltX = GetFaceToPetDeltaX();

                        cam.camEnumType = Enum_CameraType.fixedY;
                        cam.camStyle = Enum_CamerStyleInRpgMode.lookPlayer;
                        cam.camType = CameraType.PetReachedOwner;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }
                
                case CameraType.PetBeforeOwner_StandUp:
                    {
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        cam.conf = new PetYardConfig.CameraConfig();
                        if (m_PetScript != null)
                        {
                            cam.conf = m_PetScript.m_PetYardConfig.standUpCameraConfig;
                        } else {
                            cam.conf.backDis = 0.7f;
                            cam.conf.upOffset = 0.52f;
                            cam.conf.camTween = 5f;
                        }
                        cam.conf.deltYMin = m_LastNormalCameraSetting.deltYMin;
                        cam.conf.deltYMax = m_LastNormalCameraSetting.deltYMax;
                        cam.conf.deltX = GetFaceToPetDeltaX();
                        // Pitch always comes from the saved free view and overrides any pitch in
                        // the pet's stand-up config.
                        cam.conf.deltY = m_LastNormalCameraSetting.deltY;

                        cam.camEnumType = Enum_CameraType.fixedY;
                        cam.camStyle = Enum_CamerStyleInRpgMode.lookPlayer;
                        cam.camType = CameraType.PetBeforeOwner_StandUp;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }
                case CameraType.ViewPetStationary:
                    {
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        // Restores the saved free-view framing, tween speed included.
                        cam.conf = LoadLastCameraSetting();

                        cam.camEnumType = Enum_CameraType.fixedY;
                        cam.camStyle = Enum_CamerStyleInRpgMode.lookPlayer;
                        cam.camType = CameraType.ViewPetStationary;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }
                case CameraType.HomeShowCamera:
                    {
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        cam.conf = new PetYardConfig.CameraConfig();

                        // Fixed showcase framing that does not depend on the saved view.
                        cam.conf.backDis = 1.5f;
                        cam.conf.upOffset = 0.5f;

                        cam.conf.deltX = 0;
                        cam.conf.deltY = 4;
                        cam.conf.deltYMin = -5;
                        cam.conf.deltYMax = 30;
                        cam.conf.camTween = 10f;

                        cam.camEnumType = Enum_CameraType.fixedY;
                        cam.camStyle = Enum_CamerStyleInRpgMode.lookPlayer;
                        cam.camType = CameraType.HomeShowCamera;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }
                case CameraType.PetReachedFeed:
                    {
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        cam.conf = new PetYardConfig.CameraConfig();

                        cam.conf.backDis = 1.2f;
                        cam.conf.upOffset = 0.4f;

                        cam.conf.deltX = GetFaceToPetDeltaX();
                        // Fixed pitch of 17 and a fast tween of 3, facing the pet's front.
                        cam.conf.deltY = 17;
                        cam.conf.deltYMin = m_LastNormalCameraSetting.deltYMin;
                        cam.conf.deltYMax = m_LastNormalCameraSetting.deltYMax;
                        cam.conf.camTween = 3;

                        cam.camEnumType = Enum_CameraType.fixedY;
                        cam.camStyle = Enum_CamerStyleInRpgMode.lookPlayer;
                        cam.camType = CameraType.PetReachedFeed;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }
                case CameraType.PetPlaySelfTargetModel:
                    {
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        cam.conf = LoadLastCameraSetting();
                        cam.conf.camTween = 10f;

                        cam.camEnumType = Enum_CameraType.fixedY;
                        // Same saved framing as PetPlaySelf; only the TargetModel style differs.
                        cam.camStyle = Enum_CamerStyleInRpgMode.TargetModel;
                        cam.camType = CameraType.PetPlaySelfTargetModel;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }
                case CameraType.PetPlaySelf:
                    {
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        // Special modes come back here. Distance and pitch are restored from the
                        // saved view, and after the first call the yaw is the camera's current
                        // one.
                        cam.conf = LoadLastCameraSetting();
                        cam.conf.camTween = 10f;

                        cam.camEnumType = Enum_CameraType.fixedY;
                        cam.camStyle = Enum_CamerStyleInRpgMode.normal;
                        cam.camType = CameraType.PetPlaySelf;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }
                case CameraType.LookAtClean:
                    {
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        cam.conf = new PetYardConfig.CameraConfig();

                        cam.conf.backDis = 1.5f;
                        cam.conf.upOffset = 0.4f;

                        // Fixed side yaw. The pitch limits are the camera's current ones, not the
                        // saved ones.
                        cam.conf.deltX = -75f;
                        cam.conf.deltY = 8.3f;
                        cam.conf.deltYMin = this.deltaY_Min;
                        cam.conf.deltYMax = this.deltaY_Max;

                        cam.conf.camTween = 10f;

                        cam.camEnumType = Enum_CameraType.fixedY;
                        cam.camStyle = Enum_CamerStyleInRpgMode.TargetModel;
                        cam.camType = CameraType.LookAtClean;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }
                case CameraType.LookAtInteractionPoint:
                    {
                        float dis = 2.5f;
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        cam.conf = new PetYardConfig.CameraConfig();

                        cam.conf.backDis = dis;
                        cam.conf.upOffset = 0.4f;

                        // Defaults to the current camera yaw and is replaced by the interaction
                        // direction when the pet has a PetMoveMgr.
                        cam.conf.deltX = base.m_deltX;

                        PetMoveMgr petController = null;


                        if (m_Pet != null && m_Pet.GetComponent<PetMoveMgr>() != null)
                        {
                            petController = m_Pet.GetComponent<PetMoveMgr>();
                            cam.conf.deltX = petController.JudgeInteractionPos();
                        }
                        // If the camera yaw is within 10 degrees of the pet's own heading, it
                        // turns 20 degrees further. Example: pet yaw 100 and interaction yaw 95
                        // differ by 5, so deltX becomes 115.
                        if (Mathf.Abs(m_Pet.transform.rotation.eulerAngles.y - cam.conf.deltX) < 10f)
                        {
                            cam.conf.deltX = (cam.conf.deltX + 20) % 360;
                        }

                        cam.conf.deltY = 4;
                        cam.conf.deltYMin = this.deltaY_Min;
                        cam.conf.deltYMax = this.deltaY_Max;

                        cam.conf.camTween = 10f;

                        cam.camEnumType = Enum_CameraType.fixedY;
                        cam.camStyle = Enum_CamerStyleInRpgMode.lookPlayer;
                        cam.camType = CameraType.LookAtInteractionPoint;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }
                case CameraType.CollectGuider: // 引导线索摄像机
                    {
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        // Uses the framing held in UI_CollectGuiderProxy.CurCamera as it is.
                        cam.conf = melbeVo.UI_CollectGuiderProxy.CurCamera;

                        cam.camEnumType = Enum_CameraType.fixedY;
                        cam.camStyle = Enum_CamerStyleInRpgMode.TargetModel;
                        cam.camType = CameraType.CollectGuider;
                        cam.player = this.m_Pet;

                        DoOneSetting(cam);

                        break;
                    }
            }
            #endregion 选择摄影机方式

            // Records the requested value even when no case matched.
            cameratype = value;
        }
    }
    /// <summary>
    /// 获取面向宠物的x偏移
    /// </summary>
    /// <returns></returns>
    private float GetFaceToPetDeltaX()
    {
        // Adding 180 degrees to the pet's yaw puts the camera in front of the pet looking back at
        // it, so yaw 30 gives 210. The sum is not wrapped, so yaw 270 gives 450. m_Pet must
        // already be set.
        float deltX = m_Pet.transform.rotation.eulerAngles.y + 180;
        return deltX;
    }
    /// <summary>
    /// 保存最后一次摄像机
    /// </summary>
    private void SaveLastCameraSetting()
    {
        //正在普通状态,存储最后一次正常状态下的摄像机状态
        m_LastNormalCameraSetting.backDis = this.backDis;
        m_LastNormalCameraSetting.upOffset = this.UpOffset;
        m_LastNormalCameraSetting.deltX = base.m_deltX;
        m_LastNormalCameraSetting.deltY = m_deltY;
        m_LastNormalCameraSetting.deltYMin = deltaY_Min;
        m_LastNormalCameraSetting.deltYMax = deltaY_Max;
        // Tween speed is stored as a fixed 10, not the current camTween, so a restored view always
        // eases at that speed.
        m_LastNormalCameraSetting.camTween = 10f;
    }
    /// <summary>
    /// 读取最后的摄像机
    /// </summary>
    /// <returns></returns>
    private PetYardConfig.CameraConfig LoadLastCameraSetting()
    {
        // Returns a new config, so callers can change fields such as camTween without touching the
        // saved copy.
        PetYardConfig.CameraConfig con = new PetYardConfig.CameraConfig();
        con.backDis = m_LastNormalCameraSetting.backDis;
        con.upOffset = m_LastNormalCameraSetting.upOffset;
        // On the first call the saved yaw (0 by default) is used. After that the camera's current
        // yaw is kept, so the player's rotation survives mode changes.
        if (m_FirstSet)
        {
            m_FirstSet = false;
            con.deltX = m_LastNormalCameraSetting.deltX;
        }
        else
        {
            con.deltX = base.m_deltX;
        }
        con.deltY = m_LastNormalCameraSetting.deltY;
        con.deltYMin = m_LastNormalCameraSetting.deltYMin;
        con.deltYMax = m_LastNormalCameraSetting.deltYMax;
        con.camTween = m_LastNormalCameraSetting.camTween;

        return con;
    }
    #endregion  摄像机方式 选择
    #region 游戏基本数据设置
    /// <summary>
    /// 默认设置
    /// </summary>
    private void DefaultSetting()
    {
        // Clears the mode so the first DoOneSetting does not save the base fields over the
        // defaults set below.
        cameratype = FreeCamera.CameraType.None;

        // May find nothing if the pet is not spawned yet; UpdatePlayer keeps searching.
        m_Pet = GameObject.FindGameObjectWithTag("Player");
        if (m_Pet != null)
        {
            m_PetScript = m_Pet.GetComponent<YardPet>();
        }

        // Free-view defaults: distance 2, height 0.5, yaw 0, pitch 4 within -5..30, tween 10.
        m_LastNormalCameraSetting.backDis = 2;
        m_LastNormalCameraSetting.upOffset = 0.5f;
        m_LastNormalCameraSetting.deltX = 0;
        m_LastNormalCameraSetting.deltY = 4;
        m_LastNormalCameraSetting.deltYMin = -5;
        m_LastNormalCameraSetting.deltYMax = 30;
        m_LastNormalCameraSetting.camTween = 10f;
    }


    #endregion 游戏基本数据设置
    #region 处理一次动作
    private void DoOneSetting(PetYardConfig.CameraConfigFull con)
    {
        // Unity cannot start a coroutine on an inactive object, so there both halves run at once
        // with no frame gap.
        if (gameObject.activeSelf)
        {
            // Stopping by name cancels an earlier pending setting, so only the latest one
            // refocuses and calls back.
            this.StopCoroutine("IE_DoOneSetting");
            this.StartCoroutine("IE_DoOneSetting", con);
        }
        else
        {
            DoOneSetting_Work1(con);
            DoOneSetting_Work2(con);
        }
    }

    private void DoOneSetting_Work1(PetYardConfig.CameraConfigFull con)
    {
        // Saves the free view only when leaving PetPlaySelf. Moving between two special modes
        // keeps the free view saved earlier.
        if (this.cameratype == CameraType.PetPlaySelf)
        {
            this.SaveLastCameraSetting();
        }
        this.backDis = con.conf.backDis;
        this.UpOffset = con.conf.upOffset;

        this.m_deltX = con.conf.deltX;
        this.m_deltY = con.conf.deltY;
        this.deltaY_Min = con.conf.deltYMin;
        this.deltaY_Max = con.conf.deltYMax;
        this.camTween = con.conf.camTween;

        // cameraType is the base class's movement type; cameratype, set below, is this class's
        // mode.
        this.cameraType = con.camEnumType;
        this.CamerStyleInRpgMode = con.camStyle;

        this.cameratype = con.camType;

        //切换player之前要把动画完成，否则摄像机会跳动
        this.player = con.player;
    }
    private void DoOneSetting_Work2(PetYardConfig.CameraConfigFull con)
    {
        // 有延迟，1帧刷新一次摄像机
        if (this.player != null && this.player.transform != null)
        {
            this.refreshCamFocusToPlayerPos();
        }
        // The callback is optional and runs after the refocus.
        if (con.callback != null)
        {
            con.callback();
        }
    }
    private IEnumerator IE_DoOneSetting(PetYardConfig.CameraConfigFull con)
    {
        DoOneSetting_Work1(con);
        // The refocus waits for the end of the frame, after the new values are in place.
        yield return new WaitForEndOfFrame();

        DoOneSetting_Work2(con);
    }

    #endregion 处理一次动作
}
