/*
 * Shows a step-by-step tutorial overlay on top of the game UI. It starts only after both GameAwake
 * and InitData have run and GameGuiderMgr.CheckGuider accepts the given level or id. Each step is
 * handled by m_GameGuiderMgr.state. A Story step slides bars over the screen, drives the yard
 * pet's FSM and animator, and shows a speech bubble for a set time. A UI step finds a scene object
 * by path, lifts it above the mask canvas and keeps a pointer animation on it. A step ends through
 * FinishOneStep_Pre, then FinishOneStep_Do, then FinishStep and BeginOneStep, until the state
 * becomes None. Facade events let other screens report opens and closes, change the pointer
 * direction, or stop the guide. Coroutines are started and stopped by name, so each
 * StopCoroutine(string) only affects ones started with the same string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using CoreGameLib;

namespace melbeVo
{
    /// <summary>
    /// 引导界面
    /// </summary>
    public class UI_GameGuider : ViewBasic
    {
        //遮罩
        private Canvas m_CanvasMask;
        //在某些需要在最上层显示的界面
        private Canvas m_CanvasTop;
        //点击框UI的遮罩
        private Transform m_Mask;
        //点击资源框UI的遮罩
        private Transform m_CurrencyMask;
        //替代显示界面
        private RectTransform m_Replacement;
        //引导框的根节点
        private Transform m_UIType;
        /// <summary>
        /// Node that holds the pointer Animator. Its integer parameter "ID" picks the pointer
        /// animation, and 0 is the value written whenever nothing should be pointed at.
        /// </summary>
        private Transform m_UIAnimNode;
        private Animator m_UIAnim;
        /// <summary>
        /// Drag hint rect. ShowUIType resizes it for the DragCard and DragFood pointer types.
        /// </summary>
        private Transform m_UIType_Drag;
        //引导框内部填充物
        private Transform m_UITypeOther;
        //聊天泡泡
        private Transform m_Tip;
        /// <summary>
        /// Holder that the current pet's model is cloned into when FillTip shows the bubble.
        /// </summary>
        private Transform m_TipIcon;
        private Text m_TipDes;
        //剧情关的遮罩
        private Transform m_StoryMask;
        /// <summary>
        /// Top bar of the story mask. StoryMask slides it down 131 units from its recorded resting
        /// position.
        /// </summary>
        private Transform m_StoryMask_Up;
        /// <summary>
        /// Resting local position of the top bar. MarkOriginPos captures it once, and every slide
        /// is relative to it.
        /// </summary>
        private Vector3 m_StoryMask_Up_OriginPos;
        private Transform m_StoryMask_Down;
        private Vector3 m_StoryMask_Down_OriginPos;
        /// <summary>
        /// Set once MarkOriginPos has captured both resting positions, so they are not overwritten
        /// later while the bars are mid-slide.
        /// </summary>
        private bool originPosMarked;
        //剧情关宠物框
        private Transform m_PetNode;
        /// <summary>
        /// Speech text of the story pet. StoryPetAct fills it from the current storyVO.text.
        /// </summary>
        private Text m_PetText;
        /// <summary>
        /// Holds the guide's progress: current state, guider, story and UI step data, and the
        /// camera name. It is created in GameAwake and never replaced.
        /// </summary>
        private GameGuiderMgr m_GameGuiderMgr;
        //是否已经初始化界面
        private bool _awaked;
        //是否已经获取数据
        private bool _inited;
        /// <summary>
        /// Set by InitData. CheckDataPass needs lev &gt;= 0 or a non-empty id.
        /// </summary>
        public GameGuiderData _data;
        //剧情关模型
        private Animator m_MainPetAnim;
        //点击框需要高亮的UI
        private GameObject m_CurUIGo;
        /// <summary>
        /// Scene object the current UI step points at. It is null while searching, for path-less
        /// steps, and after UnHighLight.
        /// </summary>
        private bool m_CurUIGoHasButton;
        /// <summary>
        /// The four fields below record what the target had before HighLight2D changed it.
        /// UnHighLight2D then removes only the components it added and restores the canvas settings
        /// it overwrote.
        /// </summary>
        private bool m_CurUIGoHasCanvas;
        private bool m_CurUIGoHasRaycaster;
        /// <summary>
        /// True only after HighLight2D has touched the target's canvas. It keeps UnHighLight2D from
        /// restoring values that were never recorded.
        /// </summary>
        private bool m_CurUIGoCanvasChanged;
        private bool m_CurUIGoCanvasOverride;
        private int m_CurUIGoCanvasOrder;
        //辅助对象
        private GameObject m_GuiderPetFather;
        private GameObject GuiderPerFather
        {
            get
            {
                // Created lazily on the first read and reused afterwards, as long as the object
                // still exists.
                if (m_GuiderPetFather == null)
                {
                    m_GuiderPetFather = new GameObject("GuiderPetFather");
                }
                return m_GuiderPetFather;
            }
        }
        //点击遮罩反应
        private string _lastClickUIID = string.Empty;
        private float _lastClickTime;
        private PlayMakerFSM PetFSM
        {
            // Looked up again on every access, so it may be null until the yard pet exists.
            // StoryInit waits for it to become non-null.
            get { return FSMHelper.GetPetFsm(CMD_Enum.YardPet); }
        }
        //是否已经收到协议
        private bool m_GameGuiderInited;
        //==============================
        // Use this for initialization
        protected override void GameAwake()
        {
            // Caches every overlay node and puts the overlays in their start state (masks,
            // replacement, tip and pet bubble hidden, pointer ID 0). It registers the five facade
            // handlers, then marks the view awake and calls TryWork, which starts the guide if
            // InitData has already supplied data.
            m_CanvasMask = transform.GetComponent<Canvas>();
            // For an int-based enum, GetHashCode returns the member's numeric value, so the
            // configured enum value becomes the canvas sorting order.
            m_CanvasMask.sortingOrder = Enum_Canvas.UI_GameGuiderCanvas.GetHashCode();
            m_CanvasTop = transform.FindChild("GuiderFrontCanvas").GetComponent<Canvas>();
            m_CanvasTop.sortingOrder = Enum_Canvas.GuiderFrontCanvas.GetHashCode();
            m_Mask = m_CanvasMask.transform.FindChild("GuiderMask");
            m_Mask.gameObject.SetActive(false);
            // Clicks on the full-screen mask only advance a UI step whose end type is Mask; see
            // OnClickMask.
            UGUIEventListener.Get(m_Mask.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.up).onClick += OnClickMask;
            m_CurrencyMask = m_CanvasMask.transform.FindChild("CurrencyMask");
            m_CurrencyMask.gameObject.SetActive(false);
            m_Replacement = m_CanvasMask.transform.FindChild("Replacement") as RectTransform;
            // Clicking the replacement panel broadcasts an event for other code to react to, then
            // hides the panel. It does not advance the step by itself.
            UGUIEventListener.Get(m_Replacement.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.up).onClick += delegate(GameObject go)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.GameGuider_OnReplacementOnClick.ToString()));
                m_Replacement.gameObject.SetActive(false);
            };
            m_Replacement.gameObject.SetActive(false);
            m_UIType = m_CanvasTop.transform.FindChild("UIType");
            m_UIType.gameObject.SetActive(true);
            m_UIAnimNode = m_UIType.FindChild("UI_GameGuider_Type");
            m_UIAnim = m_UIAnimNode.GetComponent<Animator>();
            m_UIAnim.SetInteger("ID", 0);
            m_UIType_Drag = m_UIAnimNode.FindChild("Drag");
            m_UITypeOther = m_UIType.FindChild("Other");
            m_UITypeOther.gameObject.SetActive(false);
            m_Tip = m_CanvasTop.transform.FindChild("Tip");
            m_Tip.gameObject.SetActive(false);
            m_TipDes = m_Tip.FindChild("Des").GetComponent<Text>();
            m_TipIcon = m_Tip.FindChild("PetInfo/Head");
            m_StoryMask = m_CanvasTop.transform.FindChild("StoryMask");
            m_StoryMask_Up = m_StoryMask.FindChild("Up");
            m_StoryMask_Down = m_StoryMask.FindChild("Down");
            // The resting positions are captured later, in MarkOriginPos, once the canvas has a
            // real size.
            originPosMarked = false;
            m_PetNode = m_StoryMask.FindChild("Pet");
            m_PetNode.gameObject.SetActive(false);
            m_PetText = m_PetNode.FindChild("Image/Text").GetComponent<Text>();
            m_CurUIGo = null;
            m_GameGuiderMgr = new GameGuiderMgr();
            // 注册
            facade.AddEvent(Event_Enum.GameGuider_CheckUIGameGuider.ToString(), EventCheckUIGameGuider);
            facade.AddEvent(Event_Enum.GameGuider_Inited.ToString(), EventGameGuiderInited);
            facade.AddEvent(Event_Enum.GameGuider_HideDir.ToString(), EventGameGuiderHideDir);
            facade.AddEvent(Event_Enum.GameGuider_ChangeDir.ToString(), EventGameGuiderChangeDir);
            facade.AddEvent(Event_Enum.GameGuider_StopGuider.ToString(), EventStopGuider);

            // TryWork needs both _awaked and _inited, so whichever of GameAwake or InitData runs
            // second starts the guide.
            _awaked = true;
            TryWork();
        }

        protected override void GameStart()
        {

        }

        // Update is called once per frame
        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.GameGuider_CheckUIGameGuider.ToString(), EventCheckUIGameGuider);
            facade.RemoveEvent(Event_Enum.GameGuider_Inited.ToString(), EventGameGuiderInited);
            facade.RemoveEvent(Event_Enum.GameGuider_HideDir.ToString(), EventGameGuiderHideDir);
            facade.RemoveEvent(Event_Enum.GameGuider_ChangeDir.ToString(), EventGameGuiderChangeDir);
            facade.RemoveEvent(Event_Enum.GameGuider_StopGuider.ToString(), EventStopGuider);
        }

        public override void InitData(IData data)
        {
            // Invalid data leaves _inited unchanged and does not call TryWork.
            base.InitData(data);
            _data = data as GameGuiderData;
            if (!CheckDataPass())
            {
                return;
            }
            _inited = true;
            TryWork();
        }

        private bool CheckDataPass()
        {
            if (_data == null)
            {
                return false;
            }
            // Rejects data only when both keys are missing. For example, lev=-1 with id "" (the
            // defaults) fails, lev=-1 with id "g1" passes, and lev=0 with id "" passes.
            if (_data.lev < 0 && string.IsNullOrEmpty(_data.id))
            {
                return false;
            }
            return true;
        }

        private void TryWork()
        {
            // Checks run in this order: global hide flag, then both init flags, then data
            // validity. Only then is the manager asked whether a guide applies.
            if (GameGuiderProxy.IsHideGuider)
            {
                return;
            }
            if (!_awaked || !_inited)
            {
                return;
            }
            if (!CheckDataPass())
            {
                return;
            }
            DebugTool.LogOrange("guider lev=" + _data.lev + " id=" + _data.id);
            if (m_GameGuiderMgr.CheckGuider(_data.lev, _data.id))
            {
                //移出其它界面
                RemoveOtherOpenedUI();
                // Restarting instead of only starting keeps a single camera-polling loop when
                // TryWork runs more than once.
                StopCoroutine("FindCamera");
                StartCoroutine("FindCamera");

                // Opens the first step; everything after this is chained by finishing steps.
                BeginOneStep();
            }
        }

        IEnumerator FindCamera()
        {
            // Polls without end, until StopAllCoroutines in the None case or in DoStopGuider. It
            // retries every 0.1 s while the mask canvas has no camera, or one whose name differs
            // from cameraName. It attaches the named camera at plane distance 3 and then only
            // rechecks every 0.5 s.
            while (true)
            {
                if (m_CanvasMask.worldCamera == null || !m_CanvasMask.worldCamera.name.Equals(m_GameGuiderMgr.cameraName))
                {
                    GameObject cameraGo = GameObject.Find(m_GameGuiderMgr.cameraName);
                    if (cameraGo != null)
                    {
                        Camera cameraS = cameraGo.GetComponent<Camera>();
                        if (cameraS != null)
                        {
                            m_CanvasMask.worldCamera = cameraS;
                            m_CanvasMask.planeDistance = 3;
                        }
                    }

                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                }

            }
        }

        //================================================
        private void BeginOneStep()
        {
            // Restarting cancels a begin that is still waiting, so two steps never start at once.
            StopCoroutine("IE_BeginOneStep");
            StartCoroutine("IE_BeginOneStep");
        }

        IEnumerator IE_BeginOneStep()
        {
            // Story and UI steps depend on the mask canvas having its world camera, which
            // FindCamera assigns. So they wait here first, and the None state does not.
            if (m_GameGuiderMgr.state != GameGuiderState.None)
            {
                //如果引导的重进时，UGUI还未搭建好，
                //那么可能会需要等待（停止2s以上的才有这样的效果）
                if (m_CanvasMask == null || m_CanvasMask.worldCamera == null)
                {
                    yield return new WaitUntil(() => { return (m_CanvasMask != null && m_CanvasMask.worldCamera != null); });
                }
            }
            switch (m_GameGuiderMgr.state)
            {
                case GameGuiderState.None:
                    m_Mask.gameObject.SetActive(false);
                    m_CurrencyMask.gameObject.SetActive(false);
                    m_CurUIGo = null;
                    m_Tip.gameObject.SetActive(false);

                    // Ending the guide also ends FindCamera polling and any follow or search
                    // loops, before the level-up check runs.
                    StopAllCoroutines();

                    UI_LevUpMediator.CheckLevUp();
                    break;
                case GameGuiderState.Story:
                    GuiderStory();
                    break;
                case GameGuiderState.UI:
                    GuiderUI();
                    break;
            }
        }

        IEnumerator FinishOneStep_Pre()
        {
            // Prepares the current step before it is advanced.
            switch (m_GameGuiderMgr.state)
            {
                case GameGuiderState.None:
                    break;
                case GameGuiderState.Story:
                    // The last story step (no nextID) hands off to StoryEnd(true), which calls
                    // FinishOneStep_Do itself after the bars retract. yield break prevents
                    // advancing twice.
                    if (string.IsNullOrEmpty(m_GameGuiderMgr.storyVO.nextID))
                    {
                        StopCoroutine("StoryEnd");
                        StartCoroutine("StoryEnd", true);
                        yield break;
                    }
                    break;
                case GameGuiderState.UI:
                    // A UI step first undoes its highlight. A non-zero dataId is then logged
                    // through CommonDataMgr.GuiderLog.
                    UnHighLight();
                    if (m_GameGuiderMgr.uiVO != null)
                    {
                        if (m_GameGuiderMgr.uiVO.dataId != 0)
                        {
                            CommonDataMgr.GuiderLog(m_GameGuiderMgr.uiVO.dataId);
                        }
                    }
                    break;
            }
            if (m_GameGuiderMgr.state == GameGuiderState.UI)
            {
                // Two end-of-frame waits let the undone highlight settle before the next UI step
                // searches and highlights. Component removal by Object.Destroy only takes effect
                // after the current frame's update.
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }
            FinishOneStep_Do();
        }

        private void FinishOneStep_Do()
        {
            // Advances the manager's state and step data first, because BeginOneStep reads that
            // state to choose the next handler.
            m_GameGuiderMgr.FinishStep();
            BeginOneStep();
        }

        private bool EventGameGuiderInited(object[] args)
        {
            m_GameGuiderInited = true;
            return true;
        }
        //================================================
        //剧情模块处理
        //================================================
        private void GuiderStory()
        {
            // The first story step of a guide is the one whose id equals guiderVO.stroryID, and it
            // runs the full StoryInit sequence. Later story steps only show the next bubble.
            if (m_GameGuiderMgr.guiderVO.stroryID.Equals(m_GameGuiderMgr.storyVO.id))
            {
                StopCoroutine("StoryInit");
                StartCoroutine("StoryInit");
            }
            else
            {
                StoryOneStep();
            }

        }

        IEnumerator StoryInit()
        {
            // Waits until pending level-up display, level-up animation and pet-show registration
            // have all cleared, and the pet FSM exists, before taking over the screen.
            yield return new WaitUntil(() => { return (!UI_LevUpProxy.m_PetLevUpDirty); });
            yield return new WaitUntil(() => { return (!UI_LevUpProxy.m_IsLevUping); });
            yield return new WaitUntil(() => { return (!Story2Proxy.ReadyRegisterPetShow); });
            yield return new WaitUntil(() => { return (PetFSM != null); });
            StoryMask(true);
            // Marks the time when the bars start sliding, so the first bubble appears no sooner
            // than one second later.
            var startTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(0.3f);
            m_MainPetAnim = PetFSM.GetComponent<Animator>();
            // Clearing the flag before sending GAME_GUIDER_BEGIN stops an earlier Inited event
            // from ending the wait early.
            m_GameGuiderInited = false;
            PetFSM.SendEvent("GAME_GUIDER_BEGIN");
            yield return new WaitUntil(() => { return (m_GameGuiderInited == true); });
            // Once the FSM acknowledges, the pet is placed at its born position and rotation, and
            // the camera event is sent a frame later.
            PetFSM.transform.position = PetEnum.m_YardPetBornPos;
            PetFSM.transform.localRotation = Quaternion.Euler(PetEnum.m_YardPetBornRot);
            yield return new WaitForEndOfFrame();
            PetFSM.SendEvent("GAME_GUIDER_CAMERA");
            // Pads the wait to one second in total. For example, if 0.4 s has passed it waits 0.6
            // s more; if 1.2 s has passed it waits nothing.
            if (Time.realtimeSinceStartup - startTime < 1)
            {
                yield return new WaitForSeconds(1 - (Time.realtimeSinceStartup - startTime));
            }
            StoryOneStep();
        }

        private void StoryOneStep()
        {
            StopCoroutine("StoryPetAct");
            StartCoroutine("StoryPetAct");
        }

        IEnumerator StoryPetAct()
        {
            // The bubble pops from scale 0 to 1 over 0.5 s with an overshoot ease. It stays for
            // storyVO.textTime seconds, then is hidden, and the step is finished.
            m_PetNode.gameObject.SetActive(true);
            m_PetNode.localScale = Vector3.zero;
            m_PetText.text = ConvertDataMgr.GetTextByID(m_GameGuiderMgr.storyVO.text);
            iTween.ScaleTo(m_PetNode.gameObject, iTween.Hash(
                "scale", Vector3.one,
                "time", 0.5f,
                "easeType", iTween.EaseType.easeOutBack
            ));
            SetPetGuideAct();
            yield return new WaitForSeconds(m_GameGuiderMgr.storyVO.textTime);
            m_PetNode.gameObject.SetActive(false);
            StopCoroutine("FinishOneStep_Pre");
            StartCoroutine("FinishOneStep_Pre");
        }

        private void SetPetGuideAct()
        {
            // Cancels the previous act coroutine and resets the animator parameter before starting
            // the new act, so acts never overlap.
            StopPetGuiderAct();
            StartCoroutine("DoPetGuiderAct", m_GameGuiderMgr.storyVO.animationID);
        }

        private void StopPetGuiderAct()
        {
            StopCoroutine("DoPetGuiderAct");
            if (m_MainPetAnim != null)
            {
                m_MainPetAnim.SetInteger(PetEnum.ActIDHash, (int)PetEnum.ActID.Guider_Null);
            }
        }

        /// <summary>
        /// Plays one pet act in two phases, checked at the end of each frame. First it waits for
        /// the animator to leave MoveTree, then plays the mapped sound if any and resets ActID to
        /// Guider_Null so the act does not restart. Then it waits for the return to MoveTree. It
        /// exits at once if no animator is cached.
        /// </summary>
        IEnumerator DoPetGuiderAct(int actID)
        {
            if (m_MainPetAnim == null)
            {
                yield break;
            }
            bool waitedState = false;
            m_MainPetAnim.SetInteger(PetEnum.ActIDHash, actID);
            waitedState = false;
            while (true)
            {
                yield return new WaitForEndOfFrame();
                AnimatorStateInfo stateInfo = m_MainPetAnim.GetCurrentAnimatorStateInfo(PetEnum.ActionLayer);
                if (waitedState)
                {
                    if (stateInfo.IsName(PetEnum.ActState.MoveTree.ToString()))
                    {
                        break;
                    }
                }
                else
                {
                    if (!stateInfo.IsName(PetEnum.ActState.MoveTree.ToString()))
                    {
                        //播放对应的动作声音
                        if (PetAIState.Act2AudioID.ContainsKey((PetEnum.ActID)actID))
                        {
                            // Only acts listed in Act2AudioID play a sound; other acts are silent.
                            facade.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayAudio.ToString(), PetEnum.PetType.HomePet, PetAIState.Act2AudioID[(PetEnum.ActID)actID]));
                        }
                        waitedState = true;
                        m_MainPetAnim.SetInteger(PetEnum.ActIDHash, (int)PetEnum.ActID.Guider_Null);
                    }
                }
            }
        }

        /// <summary>
        /// openNext is false when DoStopGuider calls this, so the overlay is torn down without
        /// advancing the guide.
        /// </summary>
        IEnumerator StoryEnd(bool openNext = true)
        {
            StopPetGuiderAct();
            if (PetFSM != null)
            {
                PetFSM.SendEvent("GAME_GUIDER_END");
            }
            if (m_MainPetAnim != null)
            {
                m_MainPetAnim.SetInteger(PetEnum.ActIDHash, (int)PetEnum.ActID.Guider_Null);
                // Dropping the animator reference makes later StopPetGuiderAct or DoPetGuiderAct
                // calls do nothing until StoryInit caches it again.
                m_MainPetAnim = null;
            }
            StoryMask(false);
            // 0.6 s covers the 0.5 s bar slide before the next step may start.
            yield return new WaitForSeconds(0.6f);
            if (openNext)
            {
                FinishOneStep_Do();
            }
        }

        private void StoryMask(bool show)
        {
            // Sets the global flag, so other code sees the story overlay state right away, before
            // the slide ends.
            GameGuiderProxy.IsShowMask = show;

            MarkOriginPos();

            if (show)
            {
                // The click mask is only shown here, never hidden. Hiding it is left to the None
                // state or DoStopGuider.
                m_Mask.gameObject.SetActive(show);
            }
            m_PetNode.gameObject.SetActive(false);
            // Stopping running tweens first keeps a show and a hide from fighting over the bars.
            iTween.Stop(m_StoryMask_Up.gameObject);
            iTween.Stop(m_StoryMask_Down.gameObject);
            float duration = 0.5f;
            // Showing moves the top bar down and the bottom bar up by 131 units from their resting
            // positions. Hiding returns both to rest, over 0.5 s with linear easing.
            iTween.MoveTo(m_StoryMask_Up.gameObject, iTween.Hash(
                "islocal", true,
                "position", (m_StoryMask_Up_OriginPos + (show ? new Vector3(0, -131, 0) : new Vector3(0, 0, 0))),
                "time", duration,
                "easeType", iTween.EaseType.linear,
                "looptype", iTween.LoopType.none
            ));
            iTween.MoveTo(m_StoryMask_Down.gameObject, iTween.Hash(
                "islocal", true,
                "position", (m_StoryMask_Down_OriginPos + (show ? new Vector3(0, 131, 0) : new Vector3(0, 0, 0))),
                "time", duration,
                "easeType", iTween.EaseType.linear,
                "looptype", iTween.LoopType.none
            ));
            if (show)
            {
                // The home UI is hidden while the bars are shown. On hide it is shown again, with
                // the 0.5 s duration passed along.
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));
            }
            else
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true, duration));
            }
        }

        //================================================
        public static void CheckUIGameGuider(string checkID)
        {
            // Static entry for other screens to report a message id. It only takes effect when a
            // live instance has registered EventCheckUIGameGuider.
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GameGuider_CheckUIGameGuider.ToString(), checkID));
        }



        //================================================
        //UI模块处理
        //================================================
        private void GuiderUI()
        {
            // Only the Auto begin type highlights right away. A step with beginType 2 waits for an
            // Open message in MsgDoUIGameGuider.
            GameGuiderUIBeginEndType beginType = (GameGuiderUIBeginEndType)m_GameGuiderMgr.uiVO.beginType;
            switch (beginType)
            {
                case GameGuiderUIBeginEndType.Auto:
                    DoGuiderUI();
                    break;
            }
        }

        private void DoGuiderUI()
        {
            // Stops the follow loops and any running search before restarting, so a repeated Open
            // never runs two highlights at once.
            StopCoroutine("RefreshUIPos_3D");
            StopCoroutine("RefreshUIPos_2D");
            StopCoroutine("HighLight");
            StartCoroutine("HighLight");
        }

        /// <summary>
        /// Finds the UI step's target, sets up the masks and pointer, then highlights and follows
        /// it.
        /// </summary>
        IEnumerator HighLight()
        {
            m_CurUIGo = null;
            m_CurUIGoCanvasChanged = false;
            // Polls GameObject.Find every 0.1 s until the path resolves, then waits while the
            // object is inactive in the hierarchy. With an empty path the search is skipped and
            // m_CurUIGo stays null.
            if (!string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.path))
            {
                while (m_CurUIGo == null)
                {
                    m_CurUIGo = GameObject.Find(m_GameGuiderMgr.uiVO.path);
                    yield return new WaitForSeconds(0.1f);
                }
                //如果对象被isActive=false之类的语句弄消失了
                while (m_CurUIGo != null && !m_CurUIGo.activeInHierarchy)
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
            // needMask 1 shows the click-blocking mask and 2 shows the currency mask. Any other
            // value shows neither.
            m_Mask.gameObject.SetActive(m_GameGuiderMgr.uiVO.needMask == 1);
            m_CurrencyMask.gameObject.SetActive(m_GameGuiderMgr.uiVO.needMask == 2);
            ShowUIType(true, (GameGuiderUIType)m_GameGuiderMgr.uiVO.type);
            // is3DUI is compared as the string "1"; any other value, including null, takes the 2D
            // path.
            if ("1".Equals(m_GameGuiderMgr.uiVO.is3DUI))
            {
                HighLight3D();
                StopCoroutine("RefreshUIPos_3D");
                StartCoroutine("RefreshUIPos_3D");
            }
            else
            {
                HighLight2D();
                StopCoroutine("RefreshUIPos_2D");
                StartCoroutine("RefreshUIPos_2D");
            }
        }
        //2D
        private void HighLight2D()
        {
            // Without a target there is nothing to lift, so the pointer stays where ShowUIType
            // left it. In replacement mode the sized replacement panel is shown and returns before
            // any component is added, so m_CurUIGoCanvasChanged stays false.
            if (m_CurUIGo == null)
            {
                return;
            }
            if (m_GameGuiderMgr.uiVO.useReplacement == 1)
            {
                //替代显示
                Vector3 replacementSize = UIHelper.String2Vector3(m_GameGuiderMgr.uiVO.replacementSize);
                m_Replacement.sizeDelta = replacementSize;
                m_Replacement.gameObject.SetActive(true);
                return;
            }
            // Gives the target its own Canvas with override sorting, one above the mask canvas, so
            // it draws over the mask. It records an existing canvas's override and order first, so
            // they can be restored.
            Canvas ownCanvas = m_CurUIGo.GetComponent<Canvas>();
            m_CurUIGoHasCanvas = ownCanvas != null;
            if (ownCanvas == null)
            {
                ownCanvas = m_CurUIGo.AddComponent<Canvas>();
            }
            else
            {
                m_CurUIGoCanvasOverride = ownCanvas.overrideSorting;
                m_CurUIGoCanvasOrder = ownCanvas.sortingOrder;
            }
            m_CurUIGoCanvasChanged = true;
            if (ownCanvas != null)
            {
                ownCanvas.overrideSorting = true;
                ownCanvas.sortingOrder = m_CanvasMask.sortingOrder + 1;
            }
            // A GraphicRaycaster is needed so that the target's own canvas still receives clicks
            // above the mask.
            m_CurUIGoHasRaycaster = m_CurUIGo.GetComponent<GraphicRaycaster>() != null;
            if (m_CurUIGo.GetComponent<GraphicRaycaster>() == null)
            {
                m_CurUIGo.AddComponent<GraphicRaycaster>();
            }

            GameGuiderUIBeginEndType endType = (GameGuiderUIBeginEndType)m_GameGuiderMgr.uiVO.endType;
            switch (endType)
            {
                case GameGuiderUIBeginEndType.Auto:
                    // With the Auto end type, clicking the target ends the step. A Button added
                    // here has no transition, so it causes no visual change. Removing the listener
                    // before adding it keeps it from being registered twice.
                    Button button = m_CurUIGo.GetComponent<Button>();
                    if (button == null)
                    {
                        m_CurUIGoHasButton = false;
                        button = m_CurUIGo.AddComponent<Button>();
                        button.transition = Selectable.Transition.None;
                    }
                    else
                    {
                        m_CurUIGoHasButton = true;
                    }
                    if (button != null)
                    {
                        button.onClick.RemoveListener(OnTarClick);
                        button.onClick.AddListener(OnTarClick);
                    }
                    break;
            }
        }

        private void HighLight3D()
        {
            // A 3D step changes no components on the target. It only shows the optional
            // replacement panel and broadcasts the configured begin event.
            if (m_CurUIGo != null)
            {
                if (m_GameGuiderMgr.uiVO.useReplacement == 1)
                {
                    //替代显示
                    Vector3 replacementSize = UIHelper.String2Vector3(m_GameGuiderMgr.uiVO.replacementSize);
                    m_Replacement.sizeDelta = replacementSize;
                    m_Replacement.gameObject.SetActive(true);
                }
            }
            if (!string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.eventName) && !string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.beginPar))
            {
                // Both eventName and beginPar must be non-empty. The parameter string is split
                // into a string array and sent as the event's argument.
                facade.DispatchEvent(new GameEvent(m_GameGuiderMgr.uiVO.eventName, UIHelper.StringToTArray<string>(m_GameGuiderMgr.uiVO.beginPar)));
            }
        }

        IEnumerator RefreshUIPos_3D()
        {
            GameObject camera3DGo = null;
            Camera camera3D = null;
            // Both the 3D camera name and a target path are needed to project the target;
            // otherwise nothing is followed.
            if (string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.cameraName3D) || string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.path))
            {
                yield break;
            }
            GameGuiderUIFollowType followType = (GameGuiderUIFollowType)m_GameGuiderMgr.uiVO.followType;
            Vector3 uiOffset = UIHelper.String2Vector3(m_GameGuiderMgr.uiVO.followOffset);
            Vector3 replaceOffset = Vector3.zero;
            if (m_GameGuiderMgr.uiVO.useReplacement == 1)
            {
                replaceOffset = UIHelper.String2Vector3(m_GameGuiderMgr.uiVO.replacementOffset);
            }
            while (true)
            {

                if (m_CurUIGo == null)
                {
                    break;
                }
                // The 3D camera is looked up only after the mask canvas has its camera, and only
                // until it is found. The target's world position is then projected to screen space
                // and turned into a position on the mask canvas.
                if (m_CanvasMask.worldCamera != null)
                {
                    if (camera3D == null)
                    {
                        camera3DGo = GameObject.Find(m_GameGuiderMgr.uiVO.cameraName3D);
                        if (camera3DGo != null)
                        {
                            camera3D = camera3DGo.GetComponent<Camera>();
                        }
                    }
                    if (camera3D != null)
                    {
                        m_UIType.localPosition = UIHelper.PosScreen2Canvas(m_CanvasMask, camera3D.WorldToScreenPoint(m_CurUIGo.transform.position), m_UIType) + uiOffset;
                        if (m_GameGuiderMgr.uiVO.useReplacement == 1)
                        {
                            m_Replacement.localPosition = UIHelper.PosScreen2Canvas(m_CanvasMask, camera3D.WorldToScreenPoint(m_CurUIGo.transform.position), m_Replacement) + replaceOffset;
                        }
                    }
                }
                // followType None places the pointer once and stops. Frame repeats at each end of
                // frame, and Time repeats every 0.1 s.
                switch (followType)
                {
                    case GameGuiderUIFollowType.None:
                        yield break;
                    case GameGuiderUIFollowType.Frame:
                        yield return new WaitForEndOfFrame();
                        break;
                    case GameGuiderUIFollowType.Time:
                        yield return new WaitForSeconds(0.1f);
                        break;
                }
            }
        }

        IEnumerator RefreshUIPos_2D()
        {
            // Returns at once for a path-less step, so the pointer keeps the zero position set by
            // ShowUIType.
            if (m_CurUIGo == null)
            {
                yield break;
            }
            GameGuiderUIFollowType followType = (GameGuiderUIFollowType)m_GameGuiderMgr.uiVO.followType;
            Vector3 uiOffset = UIHelper.String2Vector3(m_GameGuiderMgr.uiVO.followOffset);
            Vector3 replaceOffset = Vector3.zero;
            if (m_GameGuiderMgr.uiVO.useReplacement == 1)
            {
                replaceOffset = UIHelper.String2Vector3(m_GameGuiderMgr.uiVO.replacementOffset);
            }
            Vector3 uiGoCanvasPos = Vector3.zero;
            while (true)
            {
                if (m_CurUIGo == null)
                {
                    break;
                }
                // The target's canvas-relative position, minus m_UIType's as computed by
                // CalUIPosRelateToCanvas with false, plus the offset, gives the pointer's local
                // position. For example, a target at (200,100), a reference of (0,0) and an offset
                // of (0,50) give (200,150).
                uiGoCanvasPos = UIHelper.CalUIPosRelateToCanvas(m_CurUIGo.transform);
                m_UIType.localPosition = uiGoCanvasPos - UIHelper.CalUIPosRelateToCanvas(m_UIType.transform, false) + uiOffset;
                if (m_GameGuiderMgr.uiVO.useReplacement == 1)
                {
                    m_Replacement.localPosition = uiGoCanvasPos - UIHelper.CalUIPosRelateToCanvas(m_Replacement.transform, false) + replaceOffset;
                }

                switch (followType)
                {
                    case GameGuiderUIFollowType.None:
                        yield break;
                    case GameGuiderUIFollowType.Frame:
                        yield return new WaitForEndOfFrame();
                        break;
                    case GameGuiderUIFollowType.Time:
                        yield return new WaitForSeconds(0.1f);
                        break;
                }
            }
        }

        private void UnHighLight()
        {
            // Outside the UI state uiVO is not used. This return also makes DoStopGuider's call
            // harmless during a story.
            if (m_GameGuiderMgr.state != GameGuiderState.UI)
            {
                return;
            }
            m_Replacement.gameObject.SetActive(false);
            ShowUIType(false);
            // The follow and search loops are stopped before the target is released, so none of
            // them touches m_CurUIGo afterwards.
            StopCoroutine("RefreshUIPos_3D");
            StopCoroutine("RefreshUIPos_2D");
            StopCoroutine("HighLight");
            if ("1".Equals(m_GameGuiderMgr.uiVO.is3DUI))
            {
                UnHighLight3D();
            }
            else
            {
                UnHighLight2D();
            }
        }

        private void UnHighLight3D()
        {
            // Mirrors HighLight3D: sends the same event name with endPar, when both are set.
            if (!string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.eventName) && !string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.endPar))
            {
                facade.DispatchEvent(new GameEvent(m_GameGuiderMgr.uiVO.eventName, UIHelper.StringToTArray<string>(m_GameGuiderMgr.uiVO.endPar)));
            }
            m_CurUIGo = null;
        }
        //2D
        private void UnHighLight2D()
        {
            // Undoes HighLight2D using the recorded flags. A raycaster, canvas or button is
            // destroyed only if it was added here; otherwise the canvas gets back its old override
            // and order. Replacement steps changed nothing, so only the reference is cleared.
            if (m_CurUIGo == null)
            {
                return;
            }
            if (m_GameGuiderMgr.uiVO.useReplacement == 0)
            {
                if (m_CurUIGoCanvasChanged)
                {
                    if (!m_CurUIGoHasRaycaster)
                    {
                        GameObject.Destroy(m_CurUIGo.GetComponent<GraphicRaycaster>());
                    }
                    Canvas ownCanvas = m_CurUIGo.GetComponent<Canvas>();
                    if (!m_CurUIGoHasCanvas)
                    {
                        GameObject.Destroy(ownCanvas);
                    }
                    else if (ownCanvas != null)
                    {
                        ownCanvas.overrideSorting = m_CurUIGoCanvasOverride;
                        ownCanvas.sortingOrder = m_CurUIGoCanvasOrder;
                    }
                    m_CurUIGoCanvasChanged = false;
                }
                GameGuiderUIBeginEndType endType = (GameGuiderUIBeginEndType)m_GameGuiderMgr.uiVO.endType;
                switch (endType)
                {
                    case GameGuiderUIBeginEndType.Auto:
                        Button button = m_CurUIGo.GetComponent<Button>();
                        if (button != null)
                        {
                            button.onClick.RemoveListener(OnTarClick);
                            if (!m_CurUIGoHasButton)
                            {
                                GameObject.Destroy(button);
                            }
                        }
                        break;
                }
            }
            m_CurUIGo = null;
        }

        private bool EventGameGuiderHideDir(object[] args)
        {
            // Only acts on a single-argument message, during a UI step of type 3.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            if (m_GameGuiderMgr.state != GameGuiderState.UI || m_GameGuiderMgr.uiVO.type != 3)
            {
                return true;
            }
            string dirHideGuiderMsg = (string)args[0];
            // The message's guiderUIID is a '|'-separated list, and the current step id must be in
            // it. For example, "a|b" matches a step whose id is "b".
            GameGuiderMsgVO msgVO = DataBase.GetData<GameGuiderMsgVO>(dirHideGuiderMsg);
            if (msgVO == null)
            {
                return true;
            }
            List<string> ids = new List<string>();
            ids.AddRange(UIHelper.StringToTArray<string>(msgVO.guiderUIID, '|'));
            if (!ids.Contains(m_GameGuiderMgr.uiVO.id))
            {
                return true;
            }
            // Re-showing with the default direction None sets the Dir pointer to ID 0, which
            // removes the arrow while keeping the tip.
            ShowUIType(true, (GameGuiderUIType)m_GameGuiderMgr.uiVO.type);
            return true;
        }

        private bool EventGameGuiderChangeDir(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            // args[0] must be a boxed int; any other boxed type makes this unboxing cast throw.
            // There is no state check, so uiVO must be set.
            GameGuiderUITypeDir dir = (GameGuiderUITypeDir)(int)args[0];
            if (m_GameGuiderMgr.uiVO.type == 3)
            {
                ShowUIType(true, (GameGuiderUIType)m_GameGuiderMgr.uiVO.type, dir);
            }
            return true;
        }

        private bool EventCheckUIGameGuider(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            // A non-string argument makes this cast throw.
            string checkID = (string)args[0];
            MsgDoUIGameGuider(checkID);
            return true;
        }
        /// <summary>
        /// 执行对应的引导
        /// </summary>
        /// <param name="checkID"></param>
        private void MsgDoUIGameGuider(string checkID)
        {
            // Acts only during a UI step, and only when the message's '|'-separated guiderUIID
            // lists the current step id.
            if (string.IsNullOrEmpty(checkID))
            {
                return;
            }
            if (m_GameGuiderMgr.state != GameGuiderState.UI)
            {
                return;
            }
            GameGuiderMsgVO msgVO = DataBase.GetData<GameGuiderMsgVO>(checkID);
            if (msgVO == null)
            {
                return;
            }
            List<string> ids = new List<string>();
            ids.AddRange(UIHelper.StringToTArray<string>(msgVO.guiderUIID, '|'));
            if (!ids.Contains(m_GameGuiderMgr.uiVO.id))
            {
                return;
            }
            GameGuiderProxy.MsgCheckType msgCheckType = (GameGuiderProxy.MsgCheckType)msgVO.cmd;
            switch (msgCheckType)
            {
                case GameGuiderProxy.MsgCheckType.Open:
                    // Open starts the highlight only for steps waiting on a message (beginType 2).
                    // Close finishes only steps with endType 2.
                    if (m_GameGuiderMgr.uiVO.beginType == 2)
                    {
                        DoGuiderUI();
                    }
                    break;
                case GameGuiderProxy.MsgCheckType.Close:
                    if (m_GameGuiderMgr.uiVO.endType == 2)
                    {
                        StopCoroutine("FinishOneStep_Pre");
                        StartCoroutine("FinishOneStep_Pre");
                    }
                    break;
                case GameGuiderProxy.MsgCheckType.Reopen:
                    // Reopen passes -1 as the level together with the current guider id to
                    // GameGuiderMediator.MarkGuider.
                    GameGuiderMediator.MarkGuider(-1,m_GameGuiderMgr.guiderID, true);
                    break;
            }
        }

        private void FillTip()
        {
            // Without tipText the bubble is hidden. Otherwise it is placed at tipPos and given the
            // current pet's model, loaded from its resource bundle and cloned into m_TipIcon.
            if (string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.tipText))
            {
                m_Tip.gameObject.SetActive(false);
                return;
            }
            m_Tip.gameObject.SetActive(true);
            m_Tip.localPosition = UIHelper.String2Vector3(m_GameGuiderMgr.uiVO.tipPos);
            m_TipDes.text = ConvertDataMgr.GetTextByID(m_GameGuiderMgr.uiVO.tipText);
            //宠物形象
            ResVO petResVO = DataBase.GetData<ResVO>(GameProxy.m_PlayerInfo.GetCurPet().id.ToString());
            //加载模型
            UGUItools.LoadAssetByAssetBundle<GameObject>(petResVO.bundle, petResVO.prefab1, (GameObject obj) =>
            {
                UIHelper.CloneGo(m_TipIcon, obj, 1.0f, true, false, true);
            });
        }

        private void ShowUIType(bool show, GameGuiderUIType type = GameGuiderUIType.Click, GameGuiderUITypeDir dir = GameGuiderUITypeDir.None)
        {
            // Hiding clears the tip, the pointer animation and the attached UI.
            if (!show)
            {
                m_Tip.gameObject.SetActive(false);
                m_UIAnim.SetInteger("ID", 0);
                m_UITypeOther.gameObject.SetActive(false);
                return;
            }
            FillTip();
            if (type == GameGuiderUIType.None)
            {
                m_UIAnim.SetInteger("ID", 0);
                m_UITypeOther.gameObject.SetActive(false);
                return;
            }
            // Resets to ID 0 and hides the attached UI before applying the new type, so nothing
            // from the previous step remains.
            m_UIAnim.SetInteger("ID", 0);
            m_UITypeOther.gameObject.SetActive(false);
            switch (type)
            {
                // Other clones the prefab named in attachUI from the UI bundle, and shows the
                // holder only once the clone exists.
                case GameGuiderUIType.Other:
                    if (!string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.attachUI))
                    {
                        UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), m_GameGuiderMgr.uiVO.attachUI, (GameObject obj) =>
                        {
                            UIHelper.CloneGo(m_UITypeOther, obj, 1.0f, true, false, true);
                            m_UITypeOther.gameObject.SetActive(true);
                        });
                    }
                    break;
                // Animator IDs: Click 1, Click2 9, DragCard 2, DragFood 3, and Dir Up 4, Down 5,
                // Left 6, Right 7.
                case GameGuiderUIType.Click:
                    m_UIAnim.SetInteger("ID", 1);
                    break;
                case GameGuiderUIType.Click2:
                    m_UIAnim.SetInteger("ID", 9);
                    break;
                case GameGuiderUIType.DragCard:
                    if (!string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.dragSet))
                    {
                        m_UIType_Drag.GetComponent<RectTransform>().sizeDelta = UIHelper.String2Vector2(m_GameGuiderMgr.uiVO.dragSet);
                    }
                    else
                    {
                        // Default drag size when dragSet is empty: 100x180 for cards, and 180x110
                        // for food below.
                        m_UIType_Drag.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 180);
                    }
                    m_UIAnim.SetInteger("ID", 2);
                    break;
                case GameGuiderUIType.DragFood:
                    if (!string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.dragSet))
                    {
                        m_UIType_Drag.GetComponent<RectTransform>().sizeDelta = UIHelper.String2Vector2(m_GameGuiderMgr.uiVO.dragSet);
                    }
                    else
                    {
                        m_UIType_Drag.GetComponent<RectTransform>().sizeDelta = new Vector2(180, 110);
                    }
                    m_UIAnim.SetInteger("ID", 3);
                    break;
                case GameGuiderUIType.Dir:
                    switch (dir)
                    {
                        case GameGuiderUITypeDir.None:
                            m_UIAnim.SetInteger("ID", 0);
                            break;
                        case GameGuiderUITypeDir.Left:
                            m_UIAnim.SetInteger("ID", 6);
                            break;
                        case GameGuiderUITypeDir.Right:
                            m_UIAnim.SetInteger("ID", 7);
                            break;
                        case GameGuiderUITypeDir.Up:
                            m_UIAnim.SetInteger("ID", 4);
                            break;
                        case GameGuiderUITypeDir.Down:
                            m_UIAnim.SetInteger("ID", 5);
                            break;
                    }
                    break;
            }
            // A path-less step has nothing to follow, so the pointer is centred at the canvas
            // origin.
            if (string.IsNullOrEmpty(m_GameGuiderMgr.uiVO.path))
            {
                m_UIType.localPosition = Vector3.zero;
            }
        }

        private void OnTarClick()
        {
            // Removing the listener first means further clicks on the target cannot finish the
            // step again while FinishOneStep_Pre is waiting.
            if (m_CurUIGo != null)
            {
                Button button = m_CurUIGo.GetComponent<Button>();
                if (button != null)
                {
                    button.onClick.RemoveListener(OnTarClick);
                }
            }
            //播放点击音效
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
            StopCoroutine("FinishOneStep_Pre");
            StartCoroutine("FinishOneStep_Pre");
        }

        private void MarkOriginPos()
        {
            // Captures the bars' resting positions only once. It waits until the mask canvas
            // RectTransform is at least 1 unit on both axes, so layout has been applied.
            if (originPosMarked)
            {
                return;
            }
            if (m_CanvasMask == null || m_CanvasMask.GetComponent<RectTransform>().sizeDelta.x < 1 || m_CanvasMask.GetComponent<RectTransform>().sizeDelta.y < 1)
            {
                return;
            }
            if (m_StoryMask_Up == null || m_StoryMask_Down == null)
            {
                return;
            }
            m_StoryMask_Up_OriginPos = m_StoryMask_Up.localPosition;
            m_StoryMask_Down_OriginPos = m_StoryMask_Down.localPosition;
            originPosMarked = true;
        }

        private bool EventStopGuider(object[] args)
        {
            DoStopGuider();
            return true;
        }
        /// <summary>
        /// 点击遮罩，只能点击一次（断线重连后会重新发送引导消息，这个时候可能会有问题）
        /// </summary>
        /// <param name="go"></param>
        private void OnClickMask(GameObject go)
        {
            // Only a UI step with the Mask end type reacts to mask clicks. A click on the same
            // step is ignored if it comes under 1 s after the last accepted one. For example,
            // accepted at 10.0 s, ignored at 10.4 s, accepted at 11.0 s; a different step id is
            // accepted at once.
            switch (m_GameGuiderMgr.state)
            {
                case GameGuiderState.UI:
                    GameGuiderUIBeginEndType endType = (GameGuiderUIBeginEndType)m_GameGuiderMgr.uiVO.endType;
                    switch (endType)
                    {
                        case GameGuiderUIBeginEndType.Mask:
                            if (!m_GameGuiderMgr.uiID.Equals(_lastClickUIID) || (Time.realtimeSinceStartup - _lastClickTime >= 1.0f))
                            {
                                _lastClickUIID = m_GameGuiderMgr.uiID;
                                _lastClickTime = Time.realtimeSinceStartup;
                                OnTarClick();
                            }
                            break;
                    }
                    break;
            }
        }

        private void DebugLog()
        {
            // Writes the current step's key fields to the debug log; the None state logs nothing.
            switch (m_GameGuiderMgr.state)
            {
                case GameGuiderState.None:
                    break;
                case GameGuiderState.Story:
                    DebugTool.LogOrange("Story.Pet:\nid:" + m_GameGuiderMgr.storyVO.id + "\ntext:" + m_GameGuiderMgr.storyVO.text);
                    break;
                case GameGuiderState.UI:
                    DebugTool.LogOrange("UI:\nid:" + m_GameGuiderMgr.uiVO.id + "\ntype:" + (GameGuiderUIType)m_GameGuiderMgr.uiVO.type
                        + "\nbeginType:" + (GameGuiderUIBeginEndType)m_GameGuiderMgr.uiVO.beginType
                        + "\nendType:" + (GameGuiderUIBeginEndType)m_GameGuiderMgr.uiVO.endType
                        + "\npath:" + m_GameGuiderMgr.uiVO.path
                        );
                    break;
            }
        }

        //ui和story的根节点强制恢复
        private void DoStopGuider()
        {
            // Order matters here. All coroutines are stopped first, then a fresh StoryEnd(false)
            // retracts the story bars without advancing. UnHighLight must run while the state is
            // still UI, or it would return early. Only then are the state and the static in-guide
            // flag reset.
            StopAllCoroutines();
            StopCoroutine("StoryEnd");
            StartCoroutine("StoryEnd", false);
            UnHighLight();
            m_Mask.gameObject.SetActive(false);
            m_CurrencyMask.gameObject.SetActive(false);
            m_CurUIGo = null;
            m_GameGuiderMgr.state = GameGuiderState.None;
            GameGuiderMgr.m_InGuider = false;
        }

        private void RemoveOtherOpenedUI()
        {
            // Broadcasts the request; closing the other screens is left to whichever code handles
            // this event.
            facade.DispatchEvent(new GameEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString()));
        }

        public class GameGuiderData : IData
        {
            /// <summary>
            /// With both defaults kept, CheckDataPass rejects the data, so at least one key must be
            /// set.
            /// </summary>
            public int lev = -1;
            public string id = string.Empty;
        }
    }
}
