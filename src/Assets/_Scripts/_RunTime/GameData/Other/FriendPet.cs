/*
 * Runs one pet in a friend's yard during a visit. GameAwake subscribes five facade event handlers
 * and GameOnDestroy removes the same five. GameStart reads the creation data, strips clothing when
 * the pet counts as sick, loads its PetVO and yard config, attaches the configured PlayMaker FSM
 * and writes the pet type's number into the FSM's "PetData" variable. Most handlers compare an
 * incoming id with that variable so only the matching pet reacts. Write-only properties let the
 * FSM trigger UI events and effects. OnAnimatorIK eases a head look-at point and weight chosen by
 * the current look type, using click state that ages with each call.
 */
using System;
using UnityEngine;
using melbeVo;
using melbeVo.Utils;
using HutongGames.PlayMaker;
using CoreGameLib;

/// <summary>
/// 好友玩具
/// </summary>
public class FriendPet : ClientPet
{
    /// <summary>
    /// 宠物别名用到的表。
    /// </summary>
    public PetYardConfig m_PetYardConfig = null;
    /// <summary>
    /// Built in GameStart from the pet's id and bundle; until then it is null, which EventPlayAudio
    /// checks for.
    /// </summary>
    private YardPetAudioMgr _audioMgr;
    private PetVO m_PetVO;
    /// <summary>
    /// Assigned from createPar in GameStart; LowAttrState tolerates null, but GameStart after that
    /// point and the camera, move and look code read it directly, so they need it set.
    /// </summary>
    public FriendPetCreateData _createData;
    /// <summary>
    /// Created in GameStart; its "PetData" int is the identity the event handlers match against.
    /// </summary>
    private PlayMakerFSM fsm;
    private PetMoveMgr _petMoveMgr;
    /// <summary>
    /// Set by ToSick; LeaveSick leaves it unchanged.
    /// </summary>
    public bool _everEnterSickAnim = false;
    /// <summary>
    /// One-shot flag: armed in GameAwake and cleared the first time AfterJudgeSick opens the friend
    /// sub UI, so that UI opens at most once per instance.
    /// </summary>
    bool _dirtyAuto2FriendSub;
    /// <summary>
    /// Head bone of a humanoid Animator; while null, UpdateLookPos skips the head-relative checks.
    /// </summary>
    private Transform m_HeadBone;
    private LookType m_LookType;
    private LookBoundaryMode m_LookBoundaryMode;
    /// <summary>
    /// Target used by LookType.Tar; when null GetLookPos reports no target.
    /// </summary>
    private Transform m_CurLookTar;
    private Vector3 lookAtPosTarget;


    public YardPetAudioMgr AudioMgr
    {
        get { return _audioMgr; }
    }

    /// <summary>
    /// 上线觉醒
    /// </summary>
    protected override void GameAwake()
    {
        base.GameAwake();
        _dirtyAuto2FriendSub = true;
        // Each AddEvent here must be matched by a RemoveEvent with the same handler in
        // GameOnDestroy.
        facade.AddEvent(Event_Enum.Pet_PlayAudio.ToString(), EventPlayAudio);
        facade.AddEvent(Event_Enum.Pet_PlayEffect.ToString(), EventPlayEffect);
        facade.AddEvent(Event_Enum.VisitFriend_FriendMy2FindMeRest.ToString(), EventFriendMy2FindMeRest);
        facade.AddEvent(Event_Enum.VisitFriend_AfterJudgeSick.ToString(), AfterJudgeSick);
        facade.AddEvent(Event_Enum.Pet_FsmPetClick.ToString(), EventPetClick);


    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void GameStart()
    {
        if (createPar!=null)
        {
            // Direct cast: a createPar of another type throws InvalidCastException.
            _createData = (FriendPetCreateData)createPar;
        }
        if (LowAttrState() == PetEnum.AIState.Sick )
        {
            // Cloth ids are cleared before base.GameStart runs so that call sees no clothing for a
            // sick pet.
            if (m_clothData != null)
            {
                m_clothData.clothIDs = null;
            }
        }
        base.GameStart();
        if (GetAnimator != null)
        {
            m_HeadBone = GetAnimator.GetBoneTransform(HumanBodyBones.Head);
        }
        // Requires _createData; without creation data this line throws NullReferenceException.
        m_PetVO = DataBase.GetData<PetVO>(_createData.petID.ToString());
        m_PetYardConfig = new PetYardConfig(m_PetVO.YardConfigID);
        _audioMgr = new YardPetAudioMgr(m_PetVO.id, m_PetVO.bundle);
        
        fsm = FSMHelper.AddFSM(transform, m_PetYardConfig.friendFsmName);

        var fsmPetData = fsm.FsmVariables.GetFsmInt("PetData");
        if (fsmPetData != null)
        {
            // GetHashCode on an enum returns its underlying integer, so PetData holds the PetType
            // value; senders pass that same integer as args[0].
            fsmPetData.Value = _createData.fsmPetData.GetHashCode();
        }

        if (m_CharacterCtr!=null)
        {
            m_CharacterCtr.enabled = true;
        }
        _petMoveMgr = PetMoveMgr.Set(transform);
        // Reports the pet's layer as the single argument, then asks listeners to refresh.
        facade.DispatchEvent(new GameEvent(Event_Enum.VisitFriend_PetCreated.ToString(), new object[] { _createData.petLayer }));
        facade.DispatchEvent(new GameEvent(Event_Enum.VisitFriend_RefreshPet.ToString()));
    }

    /// <summary>
    /// 每帧更新。
    /// </summary>
    protected override void GameUpdate()
    {
        base.GameUpdate();
    }

    /// <summary>
    /// 销毁调用
    /// </summary>
    protected override void GameOnDestroy()
    {
        base.GameOnDestroy();
        facade.RemoveEvent(Event_Enum.Pet_PlayAudio.ToString(), EventPlayAudio);
        facade.RemoveEvent(Event_Enum.Pet_PlayEffect.ToString(), EventPlayEffect);
        facade.RemoveEvent(Event_Enum.VisitFriend_FriendMy2FindMeRest.ToString(), EventFriendMy2FindMeRest);
        facade.RemoveEvent(Event_Enum.VisitFriend_AfterJudgeSick.ToString(), AfterJudgeSick);
        facade.RemoveEvent(Event_Enum.Pet_FsmPetClick.ToString(), EventPetClick);

    }

    /// <summary>
    /// Reacts only to exactly one argument equal to this pet's PetData, and only the FriendHe pet
    /// opens the sub UI. Every path returns true.
    /// </summary>
    bool AfterJudgeSick(object[] args)
    {
        if (args==null || args.Length != 1)
        {
            return true;
        }
        var fsmPetData = fsm.FsmVariables.GetFsmInt("PetData");
        if (fsmPetData == null)
        {
            return true;
        }
        // Unboxing cast: args[0] must be a boxed int, or InvalidCastException is thrown.
        int checkPetData= (int)args[0];
        if (fsmPetData.Value != checkPetData)
        {
            return true;
        }
        if (fsmPetData.Value == PetEnum.PetType.FriendHe.GetHashCode())
        {
            if (_dirtyAuto2FriendSub)
            {
                _dirtyAuto2FriendSub = false;
                UI_FriendSubMediator.ShowFriendSub();
            }
        }
        return true;
    }

    public void CameraEnterSetting()
    {
        // Both layers switch to the PetPlaySelf camera; pet1 gets SET_MY_FREE, pet2
        // OUT_BREAK_TO_FIND_ME, any other layer nothing.
        switch (_createData.petLayer)
        {
            case Enum_Layer.pet1:
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Home_SwitchCamera.ToString(), FreeCamera.CameraType.PetPlaySelf));
                fsm.SendEvent("SET_MY_FREE");
                break;
            case Enum_Layer.pet2:
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Home_SwitchCamera.ToString(), FreeCamera.CameraType.PetPlaySelf));
                fsm.SendEvent("OUT_BREAK_TO_FIND_ME");
                break;
        }
    }

    public void CameraExitSetting()
    {
        // Only pet2 receives an FSM event on exit; the camera is not switched here.
        switch (_createData.petLayer)
        {
            case Enum_Layer.pet1:
                break;
            case Enum_Layer.pet2:
                fsm.SendEvent("OUT_BREAK_TO_FREE");
                break;
        }
    }

    /// <summary>
    /// Only the pet1 pet handles this; args are [bool isMustFindMe, Vector3 defaultPos]. The move
    /// target is set before the FSM event so the FSM state entered can use it.
    /// </summary>
    bool EventFriendMy2FindMeRest(object[] args)
    {
        if (_createData.petLayer != Enum_Layer.pet1)
        {
            return true;
        }
        if (args == null || args.Length != 2)
        {
            return true;
        }
        bool isMustFindMe = (bool)args[0];
        Vector3 defaultPos = (Vector3)args[1];
        _petMoveMgr.SetFriendHePos(defaultPos, isMustFindMe);
        fsm.SendEvent("AWAY_OR_CLOSE_FRIEND_HE");
        return true;
    }

    /// <summary>
    /// FSM
    /// </summary>
    public bool FriendHeFindMeReached
    {
        set
        {
            // The assigned value is ignored; any assignment from the FSM sets the proxy flag to
            // true.
            UI_FriendSubProxy.FriendHeFindMeReached = true;
        }
    }

    public bool MoMoEnd
    {
        set
        {
            // Acts as a trigger: assigning any value dispatches MoMoEnd.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIFriendSub_MoMoEnd.ToString()));
        }
    }

    /// <summary>
    /// 点到这只宠物 (场景发来的 Pet_FsmPetClick 是它的 PetData): FSM 挨打
    /// </summary>
    bool EventPetClick(object[] args)
    {
        // fsm is checked here because a click can arrive before GameStart has attached it; other
        // handlers read fsm directly.
        var fsmPetData = fsm != null ? fsm.FsmVariables.GetFsmInt("PetData") : null;
        if (args != null && args.Length == 1 && fsmPetData != null && fsmPetData.Value == (int)args[0])
        {
            fsm.SendEvent("PET_CLICK");
        }
        return true;
    }

    /// <summary>
    /// FSM: 挨打做完, 告知界面 (H_back_eventName)
    /// </summary>
    public string HitBack
    {
        set
        {
            // The assigned string is the event name, dispatched with no arguments.
            facade.DispatchEvent(new GameEvent(value));
        }
    }

    bool EventPlayEffect(object[] args)
    {
        // Unlike the audio and click handlers, no PetData check is made, so every instance
        // receiving the event plays the effect.
        if (args == null || args.Length < 1)
        {
            return true;
        }
        string oneEffectName = (string)args[0];
        DoPlayEffect(oneEffectName);
        return true;
    }

    public string PlayEffect
    {
        set
        {
            DoPlayEffect(value);
        }
    }

    /// <summary>
    /// "addExp" spawns E_TouchGet at the clicked point for 2 seconds; "yun" plays a UI sound and a
    /// dizzy effect parented 0.6 above the pet's origin for 1.5 seconds; other names do nothing.
    /// </summary>
    void DoPlayEffect(string effectName) 
    {
        if (string.IsNullOrEmpty(effectName))
        {
            return;
        }
        switch (effectName)
        {
            case "addExp":
                EffectHelper.EffectData oneEffect = new EffectHelper.EffectData
                {
                    Bundle = Enum_Bundle.general_bundle.ToString(),
                    Prefab = "E_TouchGet",
                    Time = 2f,
                    Pos = GetHitPetPos(),
                    DeleteOld = true
                };
                EffectHelper.PlayFx(oneEffect);
                break;
            case "yun":
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.maoxingxing);

                EffectHelper.EffectData yunEffect = new EffectHelper.EffectData
                {
                    Parent = transform,
                    Bundle = Enum_Bundle.general_bundle.ToString(),
                    Prefab = "E_Xuanyun",
                    Time = 1.5f,
                    Pos = new Vector3(0f, 0.6f, 0f),
                    DeleteOld = true
                };
                EffectHelper.PlayFx(yunEffect);
                break;

        }
    }

    Vector3 GetHitPetPos()
    {
        // Mask bit for the layer named after petLayer; for layer index 9 it is 1 << 9 = 512.
        int petMask = 1 << LayerMask.NameToLayer(_createData.petLayer.ToString());
        m_Ray = Camera.main.ScreenPointToRay(UIHelper.GetClickPos());
        // Hits only this pet's layer within 100 units; on a miss the click's screen position is
        // returned as it comes from UIHelper.
        if (Physics.Raycast(m_Ray, out m_HitInfo, 100f, petMask))
        {
            return m_HitInfo.point;
        }
        return UIHelper.GetClickPos(); 
    }

    /// <summary>
    /// 当前看的方式
    /// </summary>
    public LookType SetLookType
    {
        set
        {
            // Changing the type resets the click counter to -1 so a stale click cannot steer the
            // new look mode.
            if (value == m_LookType)
            {
                return;
            }
            m_LastClickScreenFrame = -1;
            m_LookType = value;
        }
    }
    /// <summary>
    /// 一般情况下，宠物转头的范围。
    /// </summary>
    public LookBoundaryMode SetLookBoundaryMode
    {
        set
        {
            if (value == m_LookBoundaryMode)
            {
                return;
            }
            m_LookBoundaryMode = value;
        }
    }
    /// <summary>
    /// 看的位置
    /// </summary>
    public Vector3 SetLookAtPosTarget
    {
        set
        {
            lookAtPosTarget = value;
        }
    }
    bool EventSetLookAtPos(object[] args)
    {
        // Expects exactly one boxed Vector3.
        if (args == null || args.Length != 1)
        {
            return true;
        }
        lookAtPosTarget = (Vector3)args[0];
        DebugTool.LogOrange("look target = " + lookAtPosTarget);
        return true;
    }
    #region Look

    /// <summary>
    /// Distance used by LookType.Camera to shift the look point down and forward from the camera.
    /// </summary>
    public float m_LookCameraOffset = 0.74f;
    /// <summary>
    /// 正常情况下最大旋转角
    /// </summary>
    public float m_Angle = 50f;
    Vector3 m_CurLookPos = Vector3.zero;
    public float fBody = 0;
    /// <summary>
    /// Body, head, eye and clamp weights passed to SetLookAtWeight.
    /// </summary>
    public float fHead = 0.35f;
    public float fEye = 0.1f;
    public float fClamp = 0.5f;
    float m_CurLookWeight = 0f;

    /// <summary>
    /// Easing rate: the lerp factor is deltaTime * 6, so at 60 fps each call moves about 10% of the
    /// remaining distance.
    /// </summary>
    public float m_LookTimeScale = 6f;
    GameObject m_TmpForLook1;
    GameObject TmpForLook1
    {
        get
        {
            // Created lazily under the pet; if m_HeadBone is null the assignment throws, the
            // warning is logged, and the object is still returned at the pet's origin.
            if (m_TmpForLook1 == null)
            {
                try
                {
                    m_TmpForLook1 = new GameObject("TmpForLook");
                    m_TmpForLook1.transform.SetParent(transform);
                    m_TmpForLook1.transform.localPosition = Vector3.zero;
                    m_TmpForLook1.transform.localScale = Vector3.one;
                    // Zero local rotation makes its forward equal the pet's forward, the reference
                    // for the angle test.
                    m_TmpForLook1.transform.localRotation = Quaternion.Euler(Vector3.zero);

                    m_TmpForLook1.transform.position = m_HeadBone.position;
                }
                catch (Exception e)
                {
                    Debug.LogWarning("e.Message : " + e.Message);
                }
            }
            return m_TmpForLook1;
        }
    }

    bool IsAngleOut(Vector3 from, Vector3 to, float maxAngle)
    {
        // Uses the absolute angle, so equal to maxAngle still counts as inside.
        if (Mathf.Abs(FSMHelper.CalVector3Angle(from, to)) > maxAngle)
        {
            return true;
        }
        return false;
    }

    bool m_HaveLookPos;
    bool GetLookPos(out Vector3 pos)
    {
        // Ages the last click by one per call; -1 means no click is remembered and is left alone.
        if (m_LastClickScreenFrame != -1)
        {
            m_LastClickScreenFrame++;
        }
        
        pos = Vector3.zero;
        switch (m_LookType)
        {
            case LookType.Camera:
                // With offset 0.74 the point is 0.74 below and 0.74 in front of the camera.
                if (Camera.main == null)
                {
                    return false;
                }
                //有一个距离，取看向摄像机的方向，偏摄像机Y轴偏移。
                pos = Camera.main.transform.position
                    - Camera.main.transform.up * m_LookCameraOffset
                    + Camera.main.transform.forward * m_LookCameraOffset;
                return true;
            case LookType.NormalCamera:
                if (Camera.main == null)
                {
                    return false;
                }
                pos = Camera.main.transform.position;
                return true;
            case LookType.Free:
                return false;
            case LookType.Tar:
                if (m_CurLookTar == null)
                {
                    return false;
                }
                pos = m_CurLookTar.position;
                return true;
            case LookType.PlayWithHost:
                #region PlayWithHost
                // Prefers a remembered screen click; otherwise looks at the camera.
                if (GetClickScreenInfo(out pos, true))
                {
                    return true;
                }
                else
                {
                    if (Camera.main == null)
                    {
                        return false;
                    }
                    pos = Camera.main.transform.position;
                    return true;
                }
                #endregion
            case LookType.LookAtPos:
                #region LookAtPos
                pos = lookAtPosTarget;
                return true;
                #endregion
            default:
                return false;
        }
    }

    /// <summary>
    /// 当前看的位置。
    /// 默认一个方向，不行再改。
    /// </summary>
    Vector3 UpdateLookPos(out bool haveLookPos)
    {
        // Without a head bone none of the checks run, and Vector3.zero is returned with
        // haveLookPos true.
        haveLookPos = false;

        Vector3 lookAtPos = Vector3.zero;

        if (m_HeadBone != null)
        {
            TmpForLook1.transform.position = m_HeadBone.position;

            if (!GetLookPos(out lookAtPos))
            {
                // No target: look 2 units straight ahead and report no look position, so the IK
                // weight fades out.
                return TmpForLook1.transform.position + TmpForLook1.transform.forward * 2f;
            }

            // Targets beyond m_Angle are treated like no target unless the boundary mode is Free.
            if (m_LookBoundaryMode != LookBoundaryMode.Free && IsAngleOut(TmpForLook1.transform.forward, (lookAtPos - TmpForLook1.transform.position), m_Angle))
            {
                return TmpForLook1.transform.position + TmpForLook1.transform.forward * 2f;
            }
        }

        haveLookPos = true;
        return lookAtPos;
    }

    private void OnAnimatorIK()
    {
        if (GetAnimator == null)
        {
            return;
        }
        // Position and weight are both eased at the same rate; the weight heads to 1 with a target
        // and to 0 without.
        m_CurLookPos = Vector3.Lerp(m_CurLookPos, UpdateLookPos(out m_HaveLookPos), Time.deltaTime * m_LookTimeScale);

        GetAnimator.SetLookAtPosition(m_CurLookPos);
        m_CurLookWeight = Mathf.Lerp(m_CurLookWeight, m_HaveLookPos ? 1 : 0, Time.deltaTime * m_LookTimeScale);
        GetAnimator.SetLookAtWeight(m_CurLookWeight, fBody, fHead, fEye, fClamp);
    }

    /// <summary>
    /// 获取单击时，屏幕上最新的一个位置
    /// 以0.3m的距为基准，调用时使用的是外面不用记差值。
    /// </summary>
    private int m_LastClickScreenFrame = -1;
    /// <summary>
    /// Click point in world space at roughly the pet's depth, reused while the counter is alive.
    /// </summary>
    private Vector3 m_LastClickScreenPos;
    /// <summary>
    /// m_ClickScreenLiveFrames帧过后，认为单击点失效。比如用户单击后m_ClickScreenFrame过去了很久。
    /// 用这个来判定【比如点击后一只宠物待机，另一只肯定不会待机，无限循环下去。】
    /// </summary>
    public int m_ClickScreenLiveFrames = 70;
    Ray m_Ray;
    RaycastHit m_HitInfo;
    public bool m_ShowClickScreenPoint = false;
    /// <summary>
    /// 以为自己的宠物受这里坐标的影响
    /// 以及被看。
    /// </summary>
    public float m_ClickScreenDisScale = 0.3f;
    /// <summary>
    /// While button 0 is down, pressed or released, the point 0.3 in front of the pet is projected
    /// to screen for its depth, x and y are replaced by the click, and it is unprojected into world
    /// space. With ignorePet, a click on this pet's layer returns false without storing anything.
    /// </summary>
    private bool GetClickScreenInfo(out Vector3 pos, bool ignorePet = false)
    {
        pos = Vector3.zero;

        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(0))
        {
            m_LastClickScreenPos = Camera.main.WorldToScreenPoint(transform.position + transform.forward * m_ClickScreenDisScale);
            m_LastClickScreenPos.x = UIHelper.GetClickPos().x;
            m_LastClickScreenPos.y = UIHelper.GetClickPos().y;
            m_LastClickScreenPos = Camera.main.ScreenToWorldPoint(m_LastClickScreenPos);
            //只作用于  桌上的。
            if (ignorePet)
            {
                int petMask = 1 << LayerMask.NameToLayer(_createData.petLayer.ToString());
                //大部分情况进这里
                m_Ray = Camera.main.ScreenPointToRay(UIHelper.GetClickPos());
                if (Physics.Raycast(m_Ray, out m_HitInfo, 100f, petMask))
                {
                    return false;
                }
            }
            pos = m_LastClickScreenPos;
            // Restarts the age; the next GetLookPos call raises it to 1, inside the live window.
            m_LastClickScreenFrame = 0;
            return true;
        }
        else
        {
            if (m_LastClickScreenFrame < m_ClickScreenLiveFrames && m_LastClickScreenFrame > 0)
            {
                //需要使用过去的值
                pos = m_LastClickScreenPos;
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    #endregion

    #region 宠物表演

    /// <summary>
    /// Args are [int petData, int audioID, optional float volume]; volume defaults to 1. The clip
    /// loads asynchronously and plays on the GameApp object, not on the pet.
    /// </summary>
    bool EventPlayAudio(object[] args)
    {
        if (args == null || args.Length < 2)
        {
            return true;
        }
        var fsmPetData = fsm.FsmVariables.GetFsmInt("PetData");
        if (fsmPetData == null)
        {
            return true;
        }
        int checkPetData = (int)args[0];
        if (fsmPetData.Value != checkPetData)
        {
            return true;
        }
        PetEnum.AudioID audioID = (PetEnum.AudioID)(int)args[1];
        if (_audioMgr == null)
        {
            return true;
        }
        float vol = 1;
        if (args.Length > 2)
        {
            // Must be a boxed float; a boxed double or int throws InvalidCastException.
            vol = (float)args[2];
        }
        YardPetAudioMgr.PetAudioData pad = _audioMgr.GetAudioData(audioID);
        if (pad == null)
        {
            return true;
        }
        if (string.IsNullOrEmpty(pad.bundle) || string.IsNullOrEmpty(pad.prefab))
        {
            return true;
        }
        UGUItools.LoadAssetByAssetBundle<AudioClip>(pad.bundle, pad.prefab, (audio) =>
        {
            BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, audio, vol);
        });
        return true;
    }

    #endregion

    protected UI_VisitFriendProxy TUIVisitFriendProxy
    {
        get
        {
            // Fetched only once the command is registered; otherwise it stays null and is retried
            // on the next access.
            if (_uiVisitFriendProxy == null && Facade.instance.HasCmd( UI_VisitFriendCommand.NAME ))
            {
                _uiVisitFriendProxy = (UI_VisitFriendProxy)facade.GetProxy(UI_VisitFriendCommand.NAME);
            }
            return _uiVisitFriendProxy;
        }
    }

    UI_VisitFriendProxy _uiVisitFriendProxy;
    #region 负面状态
    /// <summary>
    /// Pets whose type is not FriendHe are never sick; FriendHe, or a pet without creation data, is
    /// sick when the visited home's heied flag is set.
    /// </summary>
    public PetEnum.AIState LowAttrState()
    {
        if (_createData != null 
            && _createData.fsmPetData != PetEnum.PetType.FriendHe
            )
        {
            return PetEnum.AIState.None;
        }
        if (TUIVisitFriendProxy != null && TUIVisitFriendProxy.home!=null && TUIVisitFriendProxy.home.heied)
        {
            return PetEnum.AIState.Sick;
        }
        return PetEnum.AIState.None;
    }

    public void ToSick()
    {
        // Records that the sick animation has been entered.
        _everEnterSickAnim = true;
        EffectHelper.EffectData yunEffect = new EffectHelper.EffectData
        {
            Bundle = Enum_Bundle.general_bundle.ToString(),
            Prefab = "E_shuipingguodu",
            Parent = transform,
            Time = 1
        };
        EffectHelper.PlayFx(yunEffect);
        Transform toyPoint = transform.FindChild("toy");
        if (toyPoint != null)
        {
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.item_bundle.ToString(), "Item_diaoshuiping", (obj) =>
            {
                // toyPoint is rechecked because the load completes later and the pet may be
                // destroyed by then; Unity's == reports a destroyed Transform as null.
                if (toyPoint != null)
                {
                    var item = UIHelper.CloneGo(toyPoint, obj, 1f);
                    if (item != null)
                    {
                        UIHelper.ChangeLayer(gameObject.layer, item);
                        ShaderTools.ForceShaderSpecifyObj(item);
                    }
                }
            });
        }

        // Needs m_PetVO from GameStart; called earlier it throws NullReferenceException.
        GetClothMgr.GetOns(new uint[] { (uint)m_PetVO.sickClothID });
    }

    public void LeaveSick()
    {
        //玩具
        Transform toyPoint = transform.FindChild("toy");
        if (toyPoint != null)
        {
            // Removes the sick item that ToSick attached, then restores clothing from the follow
            // pet's wear list.
            UIHelper.DestroyAllChildren(toyPoint);
        }
        GetClothMgr.GetOns(CommonDataMgr.GetFollowPetWearCloth().ToArray());
    }

    #endregion
    #region 数据
    /// <summary>
    /// Passed as createPar; the layer picks camera and FSM behaviour and the physics mask, and
    /// fsmPetData becomes the FSM's PetData.
    /// </summary>
    public class FriendPetCreateData
    {
        public uint petID;
        public PetEnum.PetType fsmPetData;
        public Enum_Layer petLayer;
    }

    #endregion
}
