/*
 * Drives the follow camera while visiting a friend. Several pets carry the "Player" tag there, and
 * the one on VisitFriendProxy.CurPetLayer is followed. Home_SwitchCamera and
 * SceneTrigger_SetCamera events reach SetCameraType or a parsed config, and VisitFriend_RefreshPet
 * picks the pet again. Each change goes through a coroutine that applies the values at once and
 * refocuses after the end of the frame. Leaving PetPlaySelf saves the free-view framing in
 * m_LastNormalCameraSetting, and returning to PetPlaySelf restores it.
 */
using UnityEngine;
using melbeVo;
using System.Collections;

public class FreeCameraFriend : CameraFreeBasic
{
    #region 存档、与当前宠物
    /// <summary>
    /// Starts as the first "Player"-tagged object found; RefreshPlayer replaces it with the pet on
    /// the current layer.
    /// </summary>
    private GameObject m_Pet = null;
    /// <summary>
    /// 最后一次正常的摄像机设置，现用于记录普通方式，以便功能结束后还原
    /// </summary>
    private PetYardConfig.CameraConfig m_LastNormalCameraSetting = new PetYardConfig.CameraConfig();
    #endregion 存档

    /// <summary>
    /// Lets only the first LoadLastCameraSetting call use the stored yaw; later calls keep the
    /// camera's current yaw.
    /// </summary>
    private bool m_FirstSet = true;

    /// <summary>
    /// DefaultSetting must come first, because the PetPlaySelf case reads the saved framing it
    /// fills.
    /// </summary>
    protected override void GameAwake()
    {
        base.GameAwake();
        DefaultSetting();
        // 默认看向玩家
        SetCameraType = FreeCamera.CameraType.PetPlaySelf;

        facade.AddEvent(Event_Enum.Home_SwitchCamera.ToString(), EventSwitchCamera);
        facade.AddEvent(Event_Enum.VisitFriend_RefreshPet.ToString(), EventRefreshPet);
        facade.AddEvent(Event_Enum.SceneTrigger_SetCamera.ToString(), EventSceneTriggerSetCamera);
    }

    protected override void GameStart()
    {
        base.GameStart();
    }

    protected override void GameUpdate()
    {
        base.GameUpdate();
    }

    protected override void GameOnDestroy()
    {
        base.GameOnDestroy();

        // These removals must match the registrations in GameAwake.
        facade.RemoveEvent(Event_Enum.Home_SwitchCamera.ToString(), EventSwitchCamera);
        facade.RemoveEvent(Event_Enum.VisitFriend_RefreshPet.ToString(), EventRefreshPet);
        facade.RemoveEvent(Event_Enum.SceneTrigger_SetCamera.ToString(), EventSceneTriggerSetCamera);
    }

    #region 事件处理

    private bool EventRefreshPet(params object[] args)
    {
        // The arguments are ignored; the current layer comes from VisitFriendProxy.
        RefreshPlayer();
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

        FreeCamera.CameraType cameraType = (FreeCamera.CameraType)(int)args[0];
        SetCameraType = cameraType;

        return true;
    }

    //摄像机 场景触发点
    private bool EventSceneTriggerSetCamera(params object[] args)
    {
        // Needs exactly a mode and a setting string; anything else is ignored.
        if (args == null || args.Length != 2)
        {
            return true;
        }

        FreeCamera.CameraType camType = (FreeCamera.CameraType)(int)args[0];
        string cameraSetting = (string)args[1];
        switch (camType)
        {
            case FreeCamera.CameraType.PetReachedFeed:
                SetCameraType = FreeCamera.CameraType.PetReachedFeed;
                break;
            case FreeCamera.CameraType.LookAtClean:
                SetCameraType = FreeCamera.CameraType.LookAtClean;
                break;
            // Only a scene trigger uses the string. Its parsed config bypasses SetCameraType.
            case FreeCamera.CameraType.SceneTrigger:
                {
                    PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                    cam.conf = PetYardConfig.FillCameraConfig(cameraSetting);
                    cam.camEnumType = Enum_CameraType.fixedY;
                    cam.camStyle = Enum_CamerStyleInRpgMode.lookPlayer;
                    cam.camType = FreeCamera.CameraType.SceneTrigger;
                    cam.player = this.m_Pet;
                    DoOneSetting(cam);
                }
                break;
        }
        return true;
    }
    #endregion 事件处理

    /// <summary>
    /// 刷新宠物
    /// </summary>
    private void RefreshPlayer()
    {
        FriendPet petLast = null;
        if (m_Pet != null)
        {
            // If the held pet is already on the current layer nothing changes, so repeated refresh
            // events cost little.
            if (m_Pet.gameObject.layer == LayerMask.NameToLayer(VisitFriendProxy.CurPetLayer.ToString()))
            {
                return;
            }
            petLast = m_Pet.transform.GetComponent<FriendPet>();
        }

        // Takes the first tagged object on the current layer; if none matches, the old pet stays.
        GameObject[] petAvatars = GameObject.FindGameObjectsWithTag("Player");
        GameObject petLatest = null;
        for (int i = 0; i < petAvatars.Length; i++)
        {
            if (petAvatars[i].layer == LayerMask.NameToLayer(VisitFriendProxy.CurPetLayer.ToString()))
            {
                petLatest = petAvatars[i];
                break;
            }
        }
        if (petLatest == null)
        {
            return;
        }
        m_Pet = petLatest;

        // On a real change the old pet's exit hook runs before the new pet's enter hook, and then
        // the camera refocuses.
        if (player != m_Pet)
        {
            player = m_Pet;


            // 退出宠物时的设定
            if (petLast != null)
            {
                petLast.CameraExitSetting();
            }

            // 进入宠物时设定相机
            FriendPet petLatestFriend = m_Pet.transform.GetComponent<FriendPet>();
            if (petLatestFriend != null)
            {
                petLatestFriend.CameraEnterSetting();
            }

            if (player.transform != null)
            {
                refreshCamFocusToPlayerPos();
            }
        }
    }

    #region 摄像机方式 选择

    /// <summary>
    /// 摄影机方式
    /// </summary>
    public FreeCamera.CameraType cameratype = FreeCamera.CameraType.None;
    public FreeCamera.CameraType SetCameraType
    {
        set
        {
            #region 选择摄影机方式

            camTween = 10f;//摄像机过渡速度
            // Only three modes are handled; any other value just resets camTween and is recorded
            // in cameratype.
            switch (value)
            {
                case FreeCamera.CameraType.PetPlaySelf:
                    {
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        cam.conf = LoadLastCameraSetting();
                        cam.conf.camTween = 10f;

                        cam.camEnumType = Enum_CameraType.fixedY;
                        cam.camStyle = Enum_CamerStyleInRpgMode.normal;
                        cam.camType = FreeCamera.CameraType.PetPlaySelf;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }
                case FreeCamera.CameraType.LookAtInteractionPoint:
                    {
                        float dis = 2.5f;
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        cam.conf = new PetYardConfig.CameraConfig();

                        cam.conf.backDis = dis;
                        cam.conf.upOffset = 0.4f;

                        cam.conf.deltX = base.m_deltX;

                        PetMoveMgr petController = null;

                        if (m_Pet != null && m_Pet.GetComponent<PetMoveMgr>() != null)
                        {
                            petController = m_Pet.GetComponent<PetMoveMgr>();
                            cam.conf.deltX = petController.JudgeInteractionPos();

                        }
                        // If the camera yaw is within 10 degrees of the pet's heading, it is moved
                        // to the camera's current yaw plus 20, not the interaction yaw. Example: a
                        // current yaw of 350 gives (350 + 20) % 360 = 10.
                        if (Mathf.Abs(m_Pet.transform.rotation.eulerAngles.y - cam.conf.deltX) < 10f)
                        {
                            cam.conf.deltX = (base.m_deltX + 20) % 360;
                        }

                        cam.conf.deltY = 4;
                        cam.conf.deltYMin = this.deltaY_Min;
                        cam.conf.deltYMax = this.deltaY_Max;

                        cam.conf.camTween = 10f;

                        cam.camEnumType = Enum_CameraType.fixedY;
                        cam.camStyle = Enum_CamerStyleInRpgMode.lookPlayer;
                        cam.camType = FreeCamera.CameraType.LookAtInteractionPoint;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }

                case FreeCamera.CameraType.PetReachedFeed:
                    {
                        // Friend 宠物吃
                        PetYardConfig.CameraConfigFull cam = new PetYardConfig.CameraConfigFull();
                        cam.conf = new PetYardConfig.CameraConfig();

                        cam.conf.backDis = 1.2f;
                        cam.conf.upOffset = 0.4f;

                        // Faces the pet's front, or yaw 0 when no pet is held.
                        cam.conf.deltX = GetFaceToPetDeltaX();
                        cam.conf.deltY = 17;
                        cam.conf.deltYMin = m_LastNormalCameraSetting.deltYMin;
                        cam.conf.deltYMax = m_LastNormalCameraSetting.deltYMax;
                        cam.conf.camTween = 3;

                        cam.camEnumType = Enum_CameraType.fixedY;
                        // The style depends on the pet slot: pet1 uses lookPlayer, and any other
                        // layer uses normal.
                        if (VisitFriendProxy.CurPetLayer == Enum_Layer.pet1)
                        {
                            cam.camStyle = Enum_CamerStyleInRpgMode.lookPlayer;
                        }
                        else // pet2
                        {
                            cam.camStyle = Enum_CamerStyleInRpgMode.normal;
                        }

                        cam.camType = FreeCamera.CameraType.PetReachedFeed;
                        cam.player = this.m_Pet;
                        DoOneSetting(cam);
                        break;
                    }
            }
            // IE_DoOneSetting has already run up to its first yield, so its check saw the previous
            // mode.
            cameratype = value;
            #endregion 选择摄影机方式
        }
    }




    #endregion  摄像机方式 选择
    #region 处理一次动作
    private void DoOneSetting(PetYardConfig.CameraConfigFull con)
    {
        // Always uses the coroutine, and stopping by name cancels a pending earlier setting.
        StopCoroutine("IE_DoOneSetting");
        StartCoroutine("IE_DoOneSetting", con);
    }

    private IEnumerator IE_DoOneSetting(PetYardConfig.CameraConfigFull con)
    {
        // Saves the free view only when leaving PetPlaySelf.
        if (this.cameratype == FreeCamera.CameraType.PetPlaySelf)
        {
            SaveLastCameraSetting();
        }
        this.backDis = con.conf.backDis;
        this.UpOffset = con.conf.upOffset;

        this.m_deltX = con.conf.deltX;
        this.m_deltY = con.conf.deltY;
        this.deltaY_Min = con.conf.deltYMin;
        this.deltaY_Max = con.conf.deltYMax;
        this.camTween = con.conf.camTween;

        this.cameraType = con.camEnumType;
        this.CamerStyleInRpgMode = con.camStyle;

        this.cameratype = con.camType;

        //切换player之前要把动画完成，否则摄像机会跳动
        this.player = con.player;

        // The refocus and callback wait for the end of the frame, after the new values are set.
        yield return new WaitForEndOfFrame();

        // 有延迟，1帧刷新一次摄像机
        if (this.player != null && this.player.transform != null)
        {
            this.refreshCamFocusToPlayerPos();
        }
        if (con.callback != null)
        {
            con.callback();
        }
    }
    #endregion 处理一次动作
    #region 摄像机位置


    /// <summary>
    /// 获取面向宠物的x偏移
    /// </summary>
    /// <returns></returns>
    private float GetFaceToPetDeltaX()
    {
        if (m_Pet == null)
        {
            // Yaw 0 when no pet is held, so feed framing still works.
            return 0;
        }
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
        // Fixed tween of 10, not the current camTween, so a restored view always eases at that
        // speed.
        m_LastNormalCameraSetting.camTween = 10f;
    }
    /// <summary>
    /// 读取最后的摄像机
    /// </summary>
    /// <returns></returns>
    private PetYardConfig.CameraConfig LoadLastCameraSetting()
    {
        // Returns a new config, so callers can change camTween without touching the saved copy.
        PetYardConfig.CameraConfig con = new PetYardConfig.CameraConfig();
        con.backDis = m_LastNormalCameraSetting.backDis;
        con.upOffset = m_LastNormalCameraSetting.upOffset;
        // The first call uses the saved yaw (0 by default); later calls keep the current yaw.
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
    #endregion 摄像机位置
    #region 游戏基本数据设置
    /// <summary>
    /// 默认设置
    /// </summary>
    private void DefaultSetting()
    {
        cameratype = FreeCamera.CameraType.None;

        // Any "Player"-tagged object, whatever its layer; RefreshPlayer narrows it later.
        m_Pet = GameObject.FindGameObjectWithTag("Player");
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
}
