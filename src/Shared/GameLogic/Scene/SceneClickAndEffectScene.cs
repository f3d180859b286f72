/*
 * Turns left-button or touch releases on the 3D scene into game events, and shows or hides two
 * floor effects on request. Each frame GameUpdate first sends press and release gesture events.
 * Once InitData has supplied the scene type, CheckClick records the press time, position and UI
 * state, and on release drops UI hits, moved clicks and holds over one second. A surviving click
 * is raycast from the main camera and routed by the hit object's layer to the Home or Friend
 * handler, each of which gates its events on CheckCondition. The two effect prefabs load
 * asynchronously after start, so ShowOrHideEffect stores each requested state and position in
 * fields that the load callbacks replay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using proto;

namespace melbeVo
{
    public class SceneClickAndEffectScene : SceneBasic
    {
        /// <summary>
        /// When set, the pet, floor and condition checks log their decisions through
        /// DebugTool.LogOrange; it changes no behaviour.
        /// </summary>
        public bool DoDebug;

        /// <summary>
        /// Passed in through InitData; its type field decides whether a hit goes to PostEvent_Home
        /// or PostEvent_Friend.
        /// </summary>
        public class SceneClickAndEffectSceneData : global::IData
        {
            public SceneClickAndEffectProxy.SceneType type;
        }

        private Ray m_Ray;
        /// <summary>
        /// Kept as a field because the Home and Friend handlers read its collider and point after
        /// CheckHit has returned.
        /// </summary>
        private RaycastHit m_HitInfo;
        /// <summary>
        /// Requested visibility for each effect, kept even while the prefabs are still loading so
        /// the load callbacks can apply it.
        /// </summary>
        private bool m_ShowXuanZhongEffect;
        private bool m_ShowNotXuanZhongEffect;
        /// <summary>
        /// Last shown position of each effect; written only on show, so a hide leaves it unchanged.
        /// </summary>
        private Vector3 m_ShowXuanZhongEffectPos;
        private Vector3 m_ShowNotXuanZhongEffectPos;
        /// <summary>
        /// Taken from Time.realtimeSinceStartup at press and compared at release against a
        /// one-second limit.
        /// </summary>
        private float m_LastClickDownTime;
        private int m_ClickDownUIState; // 0 点到UI  1 未点到UI  2 点到引导蒙版
        /// <summary>
        /// Same coding as m_ClickDownUIState, but taken at release.
        /// </summary>
        private int m_ClickUpUIState;
        private Vector3 m_LastClickPos;
        private GameObject m_XuanZhongEffect;
        private GameObject m_NotXuanZhongEffect;

        private SceneClickAndEffectSceneData _data;

        /// <summary>
        /// Chooses between the touch and mouse paths in DragUpdate; set by DragInit.
        /// </summary>
        private bool m_IsPhone = false;

        /// <summary>
        /// Registers the effect event handler, which GameOnDestroy removes; both show flags start
        /// false, so no effect appears until one is requested.
        /// </summary>
        protected override void GameAwake()
        {
            DragInit();

            m_ShowXuanZhongEffect = false;
            m_ShowNotXuanZhongEffect = false;

            facade.AddEvent(Event_Enum.Home_ShowOrHideClickFloorEffect.ToString(), EventShowOrHideClickFloorEffect);
        }

        protected override void GameStart()
        {
            base.GameStart();
            // The coroutine is started by name, so it runs IE_LoadEffect and the bundle requests
            // happen after the first end of frame.
            StartCoroutine("IE_LoadEffect");
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            // The as-cast leaves _data null when another IData type is passed, and GameUpdate then
            // skips click checking entirely.
            _data = data as SceneClickAndEffectSceneData;
        }

        protected override void GameUpdate()
        {
            base.GameUpdate();

            // Gesture events go out every frame, even before InitData has supplied _data.
            DragUpdate();

            if (_data == null)
            {
                return;
            }
            CheckClick();
        }

        protected override void GameOnDestroy()
        {
            // The null and HasEvent checks let destruction go through whether or not the handler
            // is still registered.
            if (facade != null && facade.HasEvent(Event_Enum.Home_ShowOrHideClickFloorEffect.ToString(), EventShowOrHideClickFloorEffect))
            {
                facade.RemoveEvent(Event_Enum.Home_ShowOrHideClickFloorEffect.ToString(), EventShowOrHideClickFloorEffect);
            }
        }

        #region
        /// <summary>
        /// Waits for end of frame, then requests both prefabs from the general bundle. Each
        /// callback clones its prefab under this transform, renames it, and replays any show
        /// request that arrived while it was loading, using the stored position.
        /// </summary>
        private IEnumerator IE_LoadEffect()
        {
            yield return new WaitForEndOfFrame();

            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.general_bundle.ToString(), "E_xuanzhong", obj =>
            {
                m_XuanZhongEffect = UIHelper.CloneGo(transform, obj);
                Utils.ShaderTools.ForceShaderSpecifyObj(m_XuanZhongEffect);
                m_XuanZhongEffect.name = "XuanZhongEffect";

                // While the prefab was missing, ShowOrHideEffect only stored the flag and
                // position; this call applies them to the new object.
                if (m_ShowXuanZhongEffect)
                {
                    ShowOrHideEffect(SceneClickAndEffectProxy.ClickFloorEffectType.XuanZhong, m_ShowXuanZhongEffect, m_ShowXuanZhongEffectPos);
                }
            });

            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.general_bundle.ToString(), "E_NotXuanzhong", obj =>
            {
                m_NotXuanZhongEffect = UIHelper.CloneGo(transform, obj);
                Utils.ShaderTools.ForceShaderSpecifyObj(m_NotXuanZhongEffect);
                m_NotXuanZhongEffect.name = "NotXuanZhongEffect";

                if (m_ShowNotXuanZhongEffect)
                {
                    ShowOrHideEffect(SceneClickAndEffectProxy.ClickFloorEffectType.NotXuanZhong, m_ShowNotXuanZhongEffect, m_ShowNotXuanZhongEffectPos);
                }
            });

        }

        /// <summary>
        /// Auto-hides the NotXuanZhong effect two seconds after it is shown, passing Vector3.zero,
        /// which is ignored on hide.
        /// </summary>
        private IEnumerator IE_DelayHideNotXuanZhongEffect()
        {
            yield return new WaitForSeconds(2f);
            ShowOrHideEffect(SceneClickAndEffectProxy.ClickFloorEffectType.NotXuanZhong, false, Vector3.zero);
        }

        /// <summary>
        /// Always records the requested state, but moves or toggles an object only once it has
        /// loaded. Showing XuanZhong also hides NotXuanZhong; showing NotXuanZhong leaves XuanZhong
        /// as it is.
        /// </summary>
        private void ShowOrHideEffect(SceneClickAndEffectProxy.ClickFloorEffectType type, bool show, Vector3 pos)
        {

            switch (type)
            {
                case SceneClickAndEffectProxy.ClickFloorEffectType.XuanZhong:
                    m_ShowXuanZhongEffect = show;
                    if (show)
                    {
                        m_ShowXuanZhongEffectPos = pos;
                    }
                    if (m_XuanZhongEffect != null)
                    {
                        if (show)
                        {
                            m_XuanZhongEffect.transform.position = m_ShowXuanZhongEffectPos;
                        }
                        m_XuanZhongEffect.gameObject.SetActive(m_ShowXuanZhongEffect);
                    }

                    if (show)
                    {
                        ShowOrHideEffect(SceneClickAndEffectProxy.ClickFloorEffectType.NotXuanZhong, false, Vector3.zero);
                    }

                    break;

                case SceneClickAndEffectProxy.ClickFloorEffectType.NotXuanZhong:
                    m_ShowNotXuanZhongEffect = show;
                    if (show)
                    {
                        m_ShowNotXuanZhongEffectPos = pos;

                        // Stopping the pending hide makes each new show restart the two-second
                        // window: if it is shown at t=0 and again at t=1.5, it hides at t=3.5
                        // rather than t=2.
                        StopCoroutine("IE_DelayHideNotXuanZhongEffect");
                    }
                    if (m_NotXuanZhongEffect != null)
                    {
                        if (show)
                        {
                            m_NotXuanZhongEffect.transform.position = m_ShowNotXuanZhongEffectPos;
                        }
                        m_NotXuanZhongEffect.gameObject.SetActive(m_ShowNotXuanZhongEffect);

                        // The timer starts only when the object exists. A show requested during
                        // loading is replayed by IE_LoadEffect's callback, which calls back into
                        // this method and starts the timer then.
                        if (show)
                        {
                            StartCoroutine("IE_DelayHideNotXuanZhongEffect");
                        }
                    }

                    break;
            }
        }


        /// <summary>
        /// Expects args[0] as a boxed int effect type, args[1] as the show flag and, when showing,
        /// args[2] as the position. With fewer than two args it does nothing, and it returns true
        /// on every path.
        /// </summary>
        private bool EventShowOrHideClickFloorEffect(object[] args)
        {
            if (args == null || args.Length < 2)
            {
                return true;
            }

            SceneClickAndEffectProxy.ClickFloorEffectType type = (SceneClickAndEffectProxy.ClickFloorEffectType)(int)args[0];
            bool show = (bool)args[1];
            Vector3 pos = Vector3.zero;
            if (show)
            {
                pos = (Vector3)args[2];
            }
            ShowOrHideEffect(type, show, pos);
            return true;
        }
        #endregion

        #region 监听点击
        /// <summary>
        /// Records press time, screen position and UI state on mouse button 0 down, then judges the
        /// click at release. Example: a press on the floor at t=5.0 and a release near the same
        /// point at t=5.4 with both states 1 lead to CheckHit(false). If either state is 2, the
        /// guide mask, it leads to CheckHit(true). If either is 0, the click is dropped.
        /// </summary>
        private void CheckClick()
        {
            // 按下鼠标
            if (Input.GetMouseButtonDown(0))
            {
                m_LastClickDownTime = Time.realtimeSinceStartup;
                m_LastClickPos = UIHelper.GetClickPos();
                m_ClickDownUIState = CheckUI();
            }
            // 放下鼠标
            else if (Input.GetMouseButtonUp(0))
            {
                // Sent on every release, before any of the filters below.
                facade.DispatchEvent(new GameEvent(Event_Enum.Home_PlayTouchScreenEffect.ToString()));

                m_ClickUpUIState = CheckUI();

                // 点到UI
                if (m_ClickDownUIState == 0 || m_ClickUpUIState == 0)
                {
                    return;
                }

                // 点击的位置不一样
                if (!RoomMap.Vector3Equal(UIHelper.GetClickPos(), m_LastClickPos, 10f))
                {
                    return;
                }

                // 时间超过限制
                if (Time.realtimeSinceStartup - m_LastClickDownTime > 1f)
                {
                    return;
                }

                // 点击
                if (m_ClickDownUIState == 1 && m_ClickUpUIState == 1)
                {
                    CheckHit(false);
                }
                else
                {
                    CheckHit(true);
                }
            }
        }

        // 判断点击位置的UI状态
        private int CheckUI()
        {
            if (UIHelper.RayOverUI(new string[]
                {
                        Enum_Canvas.Canvas.ToString(),
                        Enum_Canvas.RootCanvas.ToString(),
                        Enum_Canvas.CanvasFront.ToString(),
                        Enum_Canvas.MessageBoxCanvas_2d.ToString(),
                        Enum_Canvas.UI_GameGuiderCanvas.ToString(),
                }))
            {
                if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null
                    && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name.Equals("GuiderMask"))
                {
                    return 2;
                }
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Raycasts up to 100 units from the main camera through the current click position. A
        /// missing camera, a miss, or a hit without a collider sends nothing; otherwise the hit
        /// stays in m_HitInfo for the handlers.
        /// </summary>
        private void CheckHit(bool isClickUI)
        {
            if (Camera.main == null)
            {
                return;
            }
            m_Ray = Camera.main.ScreenPointToRay(UIHelper.GetClickPos());
            if (Physics.Raycast(m_Ray, out m_HitInfo, 100))
            {
                if (m_HitInfo.collider == null || m_HitInfo.collider.gameObject == null)
                {
                    return;
                }
                PostClickEvent(m_HitInfo.collider.gameObject, isClickUI);
            }
        }

        /// <summary>
        /// Turns the layer index into its name for the handlers' string comparisons. Scene types
        /// other than Home and Friend are ignored, and _data is non-null here because GameUpdate
        /// returns early without it.
        /// </summary>
        private void PostClickEvent(GameObject go, bool isClickUI)
        {
            if (go == null)
            {
                return;
            }

            string layer = LayerMask.LayerToName(go.layer);

            switch (_data.type)
            {
                case SceneClickAndEffectProxy.SceneType.Home:

                    PostEvent_Home(layer, isClickUI, go.name);
                    break;

                case SceneClickAndEffectProxy.SceneType.Friend:

                    PostEvent_Friend(layer, isClickUI);
                    break;
            }
        }

        /// <summary>
        /// Tests the hit layer in the order pet, ActThings, animal, floor, and runs only the first
        /// match. Pet clicks pass during a special UI guide, during guide 1002001, or as a non-UI
        /// click outside collect act and scene trigger. Animal clicks also need no sickness and no
        /// guide.
        /// </summary>
        private void PostEvent_Home(string layer, bool isClickUI, string goName)
        {
            if (layer.Equals(PetEnum.PetLayer))
            {
                if (DoDebug)
                {
                    DebugTool.LogOrange("点击宠物 " + isClickUI + " " + GameGuiderMgr.IsUIGameGuider("1002001"));
                }
                if (CheckCondition(SceneClickAndEffectProxy.CheckCondition.InSpecialUIGuider)
                    || (!isClickUI && CheckCondition(SceneClickAndEffectProxy.CheckCondition.NotInCollectAct, SceneClickAndEffectProxy.CheckCondition.NotInSceneTrigger))
                    || GameGuiderMgr.IsUIGameGuider("1002001")
                    )
                {
                    if (DoDebug)
                    {
                        DebugTool.LogOrange("点击宠物成功");
                    }

                    // 播放音效
                    facade.DispatchEvent(new GameEvent(Event_Enum.Home_PlayAudio.ToString(), PetEnum.AudioID.HitAnimal));
                    facade.DispatchEvent(new GameEvent(Event_Enum.Home_PlayClickPetAnimalEffect.ToString()));
                    facade.DispatchEvent(new GameEvent(Event_Enum.Pet_FsmPetClick.ToString(), PetEnum.PetType.HomePet));
                }
            }
            else if (layer.Equals(Enum_Layer.ActThings.ToString()))
            {
                // One-second debounce on UI_HomeNode.HomeNodeLastClickTime, which this method and
                // PostEvent_Friend also set; for example, a click 0.6 s after the last accepted
                // one is dropped.
                if (Time.realtimeSinceStartup - UI_HomeNode.HomeNodeLastClickTime < 1f)
                {
                    return;
                }
                // 点击地图上配置的节点
                if (!isClickUI && CheckCondition(SceneClickAndEffectProxy.CheckCondition.NotInCollectAct, SceneClickAndEffectProxy.CheckCondition.NotSick, SceneClickAndEffectProxy.CheckCondition.NotInSceneTrigger))
                {
                    // During a UI guide step (no story ID, a UI ID and a uiVO), only an object
                    // whose name occurs as a substring of the guide's path accepts the click.
                    if (GameGuiderMgr.m_InGuider && GameGuiderMgr.inst != null && string.IsNullOrEmpty(GameGuiderMgr.inst.storyID)
                        && !string.IsNullOrEmpty(GameGuiderMgr.inst.uiID) && GameGuiderMgr.inst.uiVO != null)
                    {
                        if (!GameGuiderMgr.inst.uiVO.path.Contains(goName))
                        {
                            return;
                        }
                    }
                    UI_HomeNode.HomeNodeLastClickTime = Time.realtimeSinceStartup;
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
                    // Sends the whole RaycastHit, so listeners get both the collider and the
                    // point.
                    facade.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_Clicked.ToString(), m_HitInfo));
                }
            }
            else if (layer.Equals(PetEnum.AnimalLayer))
            {
                // 点击动物
                if (!isClickUI && CheckCondition(SceneClickAndEffectProxy.CheckCondition.NotInCollectAct, SceneClickAndEffectProxy.CheckCondition.NotInSceneTrigger, SceneClickAndEffectProxy.CheckCondition.NotSick, SceneClickAndEffectProxy.CheckCondition.NotHaveGuider))
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Home_AnimalClick.ToString(), m_HitInfo.collider));
                    facade.DispatchEvent(new GameEvent(Event_Enum.Home_PlayClickPetAnimalEffect.ToString()));
                }
            }
            else if (layer.Equals(PetEnum.FloorLayer))
            {
                if (DoDebug)
                {
                    DebugTool.LogOrange("点击地面 " + isClickUI);
                }

                // 点击地面 点击UI时也监听地面的点击事件
                if (CheckCondition(SceneClickAndEffectProxy.CheckCondition.InSpecialUIGuider, SceneClickAndEffectProxy.CheckCondition.NotLowRaise)
                    || (!isClickUI && CheckCondition(SceneClickAndEffectProxy.CheckCondition.NotInCollectAct, SceneClickAndEffectProxy.CheckCondition.NotInSceneTrigger, SceneClickAndEffectProxy.CheckCondition.NotSick, SceneClickAndEffectProxy.CheckCondition.NotLowRaise, SceneClickAndEffectProxy.CheckCondition.NotHaveGuider))
                )
                {
                    if (DoDebug)
                    {
                        DebugTool.LogOrange("点击地面成功");
                    }

                    // Sends the raycast point as the target for the home pet.
                    facade.DispatchEvent(new GameEvent(Event_Enum.Pet_ClickMove.ToString(), PetEnum.PetType.HomePet, m_HitInfo.point));
                }
            }
        }

        /// <summary>
        /// Drops any click that came through the guide mask. Hits on layer pet2 open the friend sub
        /// view when the current pet layer is pet1, or play the pet reaction when it is pet2. Floor
        /// clicks move the FriendMy pet only when it is pet1.
        /// </summary>
        private void PostEvent_Friend(string layer, bool isClickUI)
        {
            if (isClickUI)
            {
                return;
            }

            if (layer.Equals(Enum_Layer.pet2.ToString()))
            {
                // 点击当前好友宠物
                if (CheckCondition(SceneClickAndEffectProxy.CheckCondition.IsCurFriendPetMy, SceneClickAndEffectProxy.CheckCondition.NotInCollectAct, SceneClickAndEffectProxy.CheckCondition.NotInSceneTrigger))
                {
                    // The debounce is checked only after the conditions pass, and it shares its
                    // timestamp with home node clicks.
                    if (Time.realtimeSinceStartup - UI_HomeNode.HomeNodeLastClickTime < 1f)
                    {
                        return;
                    }
                    UI_HomeNode.HomeNodeLastClickTime = Time.realtimeSinceStartup;

                    UI_FriendSubMediator.ShowFriendSub();
                }
                else if (CheckCondition(SceneClickAndEffectProxy.CheckCondition.IsCurFriendPetHe, SceneClickAndEffectProxy.CheckCondition.NotInCollectAct, SceneClickAndEffectProxy.CheckCondition.NotInSceneTrigger))
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Home_PlayAudio.ToString(), PetEnum.AudioID.HitAnimal));
                    facade.DispatchEvent(new GameEvent(Event_Enum.Home_PlayClickPetAnimalEffect.ToString()));
                    facade.DispatchEvent(new GameEvent(Event_Enum.Pet_FsmPetClick.ToString(), PetEnum.PetType.FriendHe));
                }
            }
            else if (layer.Equals(PetEnum.FloorLayer))
            {
                // 点击当前好友地面
                if (CheckCondition(SceneClickAndEffectProxy.CheckCondition.IsCurFriendPetMy, SceneClickAndEffectProxy.CheckCondition.NotInCollectAct, SceneClickAndEffectProxy.CheckCondition.NotInSceneTrigger))
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Pet_ClickMove.ToString(), PetEnum.PetType.FriendMy, m_HitInfo.point));
                }
            }
        }

        /// <summary>
        /// Logical AND over the given conditions, checked in argument order and stopping at the
        /// first failure; no arguments or a null array yield true. Example: (NotInCollectAct,
        /// NotSick) during a collect act returns false without checking sickness. Unlisted enum
        /// values pass.
        /// </summary>
        private bool CheckCondition(params SceneClickAndEffectProxy.CheckCondition[] conditions)
        {
            if (conditions == null)
            {
                return true;
            }

            foreach (var condition in conditions)
            {
                switch (condition)
                {
                    case SceneClickAndEffectProxy.CheckCondition.NotLowRaise:
                        // Fails when the current pet has no feed attributes, or when any attribute
                        // value is zero or below; with values 30, 0 and 50 it fails on the second.
                        if (GameProxy.m_PlayerInfo.GetCurPet().feed_attr == null
                            || GameProxy.m_PlayerInfo.GetCurPet().feed_attr.attrs == null)
                        {
                            if (DoDebug)
                            {
                                DebugTool.LogOrange("lowRaise1");
                            }

                            return false;
                        }
                        foreach (FeedAttr.Attr attr in GameProxy.m_PlayerInfo.GetCurPet().feed_attr.attrs)
                        {
                            if (attr.val <= 0)
                            {
                                if (DoDebug)
                                {
                                    DebugTool.LogOrange("lowRaise2 " + attr.type);
                                }
                                return false;
                            }
                        }
                        break;

                    case SceneClickAndEffectProxy.CheckCondition.NotSick:
                        if (HomeScene.IsPetSick)
                        {
                            if (DoDebug)
                            {
                                DebugTool.LogOrange("sick");
                            }
                            return false;
                        }
                        break;

                    case SceneClickAndEffectProxy.CheckCondition.NotInCollectAct:
                        if (UI_CollectActProxy.IsInCollectAct)
                        {
                            if (DoDebug)
                            {
                                DebugTool.LogOrange("inCollectAct");
                            }
                            return false;
                        }
                        break;

                    case SceneClickAndEffectProxy.CheckCondition.NotInSceneTrigger:
                        if (SceneTriggerProxy.InSceneTrigger)
                        {
                            if (DoDebug)
                            {
                                DebugTool.LogOrange("inSceneTrigger");
                            }
                            return false;
                        }
                        break;

                    case SceneClickAndEffectProxy.CheckCondition.InSpecialUIGuider:
                        // Passes only during a UI guide step with no story ID, a UI ID, a uiVO and
                        // a nonzero specialUI.
                        if (!GameGuiderMgr.m_InGuider)
                        {
                            return false;
                        }
                        if (GameGuiderMgr.inst == null ||
                            !string.IsNullOrEmpty(GameGuiderMgr.inst.storyID) ||
                            string.IsNullOrEmpty(GameGuiderMgr.inst.uiID) ||
                            GameGuiderMgr.inst.uiVO == null ||
                            GameGuiderMgr.inst.uiVO.specialUI == 0)
                        {
                            if (DoDebug)
                            {
                                DebugTool.LogOrange("not InSpecialUIGuider");
                            }
                            return false;
                        }
                        break;

                    case SceneClickAndEffectProxy.CheckCondition.NotHaveGuider:
                        if (GameGuiderMediator.IsDirtyOrInGuider())
                        {
                            if (DoDebug)
                            {
                                DebugTool.LogOrange("haveGuider");
                            }
                            return false;
                        }
                        break;

                    case SceneClickAndEffectProxy.CheckCondition.IsCurFriendPetMy:
                        // The friend checks compare VisitFriendProxy.CurPetLayer with pet1 and
                        // pet2.
                        if (VisitFriendProxy.CurPetLayer != Enum_Layer.pet1)
                        {
                            return false;
                        }
                        break;

                    case SceneClickAndEffectProxy.CheckCondition.IsCurFriendPetHe:
                        if (VisitFriendProxy.CurPetLayer != Enum_Layer.pet2)
                        {
                            return false;
                        }
                        break;
                }
            }
            return true;
        }
        #endregion

        #region 拖动

        /// <summary>
        /// Sets m_IsPhone to true, so DragUpdate takes the touch path.
        /// </summary>
        private void DragInit()
        {
            m_IsPhone = true;
        }

        private void DragUpdate()
        {
            if (m_IsPhone)
            {
                UpdatePhone();
            }
            else
            {
                UpdatePC();
            }
        }

        /// <summary>
        /// Mouse version of UpdatePhone: sends true on a button 0 press and false on release.
        /// </summary>
        private void UpdatePC()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayStopGestureEffect.ToString(), true));
            }
            else if (Input.GetMouseButtonUp(0))
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayStopGestureEffect.ToString(), false));
            }
        }

        /// <summary>
        /// Reads only the first touch. Began sends Pet_PlayStopGestureEffect with true; Ended and
        /// Canceled both send false, so a cancelled touch still stops the effect. Moved and
        /// Stationary send nothing.
        /// </summary>
        private void UpdatePhone()
        {
            if (Input.touchCount > 0)
            {
                Touch firstTouch = Input.touches[0];
                switch (firstTouch.phase)
                {
                    case TouchPhase.Began:
                        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayStopGestureEffect.ToString(), true));
                        break;

                    case TouchPhase.Ended:
                        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayStopGestureEffect.ToString(), false));
                        break;

                    case TouchPhase.Canceled:
                        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayStopGestureEffect.ToString(), false));
                        break;
                }
            }
        }
        #endregion
    }
}
