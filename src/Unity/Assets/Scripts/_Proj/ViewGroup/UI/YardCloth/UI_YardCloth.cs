/*
 * Root view of the yard clothing screen. Awake activates each child panel and attaches its
 * behaviour component. From then on, the view turns pet-info events into one YardCloth_Refresh
 * event, which carries the current panel type held in UI_YardClothProxy.m_CurType and a refresh
 * reason. EventEnter records the panel type. If the pet-info data is already ready, it refreshes
 * at once; otherwise the refresh waits for PetInfo_PetInfoDataReady. GameStart dispatches
 * PetInfo_SubModuleOK, and every subscription is removed on destroy.
 */
using UnityEngine;
using proto;
using UnityEngine.EventSystems;

namespace melbeVo
{
    public class UI_YardCloth : ViewBasic
    {
        /// <summary>
        /// None means no panel; EventChangeStateFinish uses it for pet states that have no matching
        /// panel.
        /// </summary>
        public enum YardClothType
        {
            None,
            Info,               // 属性
            FittingRoom,        // 打扮屋
        }

        public enum YardClothRefreshType
        {
            Init,               // 初始化刷新, 所有宠物的信息都被刷新
            ChangeEquip,        // 打扮, 需求只刷新打扮部分
            SwitchPanel,        // 切换全屏面板, 需求只刷新相应的面板
            SwitchPet,          // 切换宠物, 刷新显示的宠物信息
            Rename              // 切换宠物名字
        }

        private Transform m_MC;
        private Transform m_MC_Info;
        private Transform m_MC_Common;
        private Transform m_MC_FittingRoom;

        private Transform m_Down;
        private Transform m_Down_FittingRoom;

        private Transform m_DetailPanel;
        
        private UI_YardClothProxy uiYardClothProxy;
        private UI_PetInfoProxy uiPetInfoProxy;

        protected override void GameAwake()
        {
            m_MC = transform.FindChild("MC");
            m_MC_Info = m_MC.FindChild("Info");
            // The panel is activated before AddComponent because Unity runs a new component's
            // Awake immediately only when its GameObject is active.
            m_MC_Info.gameObject.SetActive(true);
            m_MC_Info.gameObject.AddComponent<UI_YardCloth_MC_Info>();
            m_MC_FittingRoom = m_MC.FindChild("FittingRoom");
            m_MC_FittingRoom.gameObject.SetActive(true);
            m_MC_FittingRoom.gameObject.AddComponent<UI_YardCloth_MC_FittingRoom>();
            m_MC_Common = m_MC.FindChild("Common");
            m_MC_Common.gameObject.SetActive(true);
            m_MC_Common.gameObject.AddComponent<UI_YardCloth_MC_Common>();

            m_Down = transform.FindChild("Down");
            m_Down_FittingRoom = m_Down.FindChild("FittingRoom");
            m_Down_FittingRoom.gameObject.SetActive(true);
            m_Down_FittingRoom.gameObject.AddComponent<UI_YardCloth_Down_FittingRoom>();


            m_DetailPanel = transform.FindChild("DetailPanel");
            m_DetailPanel.gameObject.SetActive(true);
            m_DetailPanel.gameObject.AddComponent<UI_YardClothDetail>();

            // Each of these handlers is matched by a RemoveEvent in GameOnDestroy.
            facade.AddEvent(Event_Enum.YardCloth_Enter.ToString(), EventEnter);
            facade.AddEvent(Event_Enum.PetInfo_PetInfoDataReady.ToString(), EventInitData);
            facade.AddEvent(Event_Enum.PetInfo_SwitchPetFinish.ToString(), EventSwitchPetFinish);
            facade.AddEvent(Event_Enum.PetInfo_ChangeStateFinish.ToString(), EventChangeStateFinish);
            facade.AddEvent(Event_Enum.PetInfo_ChangeEquipFinish.ToString(), EventChangeEquipFinish);
            facade.AddEvent(Event_Enum.PetInfo_CurPetRenameFinish.ToString(), EventCurPetRenameFinish);
            facade.AddEvent(Event_Enum.YardCloth_ShowOrHidePetAndClothForTalentEgg.ToString(), EventShowOrHidePetAndClothForTalentEgg);
        }

        protected override void GameStart()
        {
            // Dispatched in Start, after this view's Awake has attached all sub-panel components.
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_SubModuleOK.ToString(), null));
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            if (m_DetailPanel != null
                && m_DetailPanel.gameObject != null)
            {
                GameObject.Destroy(m_DetailPanel.gameObject);
            }

            facade.RemoveEvent(Event_Enum.YardCloth_Enter.ToString(), EventEnter);
            facade.RemoveEvent(Event_Enum.PetInfo_PetInfoDataReady.ToString(), EventInitData);
            facade.RemoveEvent(Event_Enum.PetInfo_SwitchPetFinish.ToString(), EventSwitchPetFinish);
            facade.RemoveEvent(Event_Enum.PetInfo_ChangeStateFinish.ToString(), EventChangeStateFinish);
            facade.RemoveEvent(Event_Enum.PetInfo_ChangeEquipFinish.ToString(), EventChangeEquipFinish);
            facade.RemoveEvent(Event_Enum.PetInfo_CurPetRenameFinish.ToString(), EventCurPetRenameFinish);
            facade.RemoveEvent(Event_Enum.YardCloth_ShowOrHidePetAndClothForTalentEgg.ToString(), EventShowOrHidePetAndClothForTalentEgg);
        }

        private bool EventShowOrHidePetAndClothForTalentEgg( params object[] args )
        {
            // The first argument must be a boxed bool; this handler, unlike EventEnter, does not
            // check the argument count.
            bool show = (bool)args[0];

            // Toggling this GameObject shows or hides every sub-panel beneath it together.
            gameObject.SetActive(show);

            return true;
        }

        private bool EventCurPetRenameFinish(params object[] args)
        {
            // Each refresh event carries the current panel type and a YardClothRefreshType, so
            // subscribers can refresh only the affected part.
            facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_Refresh.ToString(), TUIYardClothProxy.m_CurType, UI_YardCloth.YardClothRefreshType.Rename));
            return true;
        }

        private bool EventEnter(params object[] args)
        {
            // Anything other than exactly one argument, which must be a boxed YardClothType, is
            // ignored.
            if (args == null || args.Length != 1) { return true; }
            YardClothType type = (YardClothType)args[0];

            gameObject.SetActive(true);
            TUIYardClothProxy.m_CurType = type;

            // When the data is already ready, the Init refresh happens at once; otherwise
            // PetInfo_PetInfoDataReady later calls EventInitData.
            if (TUIPetInfoProxy.IsPetInfoDataReady)
            {
                // Passing null is fine because EventInitData ignores its arguments.
                EventInitData(null);
            }

            return true;
        }

        private bool EventSwitchPetFinish(params object[] args)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_Refresh.ToString(), TUIYardClothProxy.m_CurType, UI_YardCloth.YardClothRefreshType.SwitchPet));
            return true;
        }

        private bool EventInitData(params object[] args)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_Refresh.ToString(), TUIYardClothProxy.m_CurType, UI_YardCloth.YardClothRefreshType.Init));
            return true;
        }

        /// <summary>
        /// 打扮成功
        /// </summary>
        private bool EventChangeEquipFinish(params object[] args)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_Refresh.ToString(), TUIYardClothProxy.m_CurType, UI_YardCloth.YardClothRefreshType.ChangeEquip));
            return true;
        }

        /// <summary>
        /// 如果放生或者打扮时突然变心了
        /// </summary>
        private bool EventChangeStateFinish(params object[] args)
        {
            // Maps the pet-info state to a panel: FittingRoom maps to FittingRoom and Attr maps to
            // Info, while any other state stays None.
            YardClothType type = YardClothType.None;

            switch(TUIPetInfoProxy.CurStateType)
            {
                case UI_PetInfoProxy.StateType.FittingRoom:
                    type = YardClothType.FittingRoom;
                    break;
                case UI_PetInfoProxy.StateType.Attr:
                    type = YardClothType.Info;
                    break;
                default:
                    break;
            }

            // An unmapped state or an unchanged panel skips the refresh. For example, if the
            // current panel is Info and the state is Attr, nothing happens. If the state is
            // FittingRoom instead, the type switches and a SwitchPanel refresh is sent.
            if (type == YardClothType.None || type == TUIYardClothProxy.m_CurType)
            {
                return true;
            }

            TUIYardClothProxy.m_CurType = type;
            facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_Refresh.ToString(), TUIYardClothProxy.m_CurType, UI_YardCloth.YardClothRefreshType.SwitchPanel));
                    
            return true;
        }

        /// <summary>
        /// Looks up the proxy by UI_YardClothCommand.NAME on first use and caches it; m_CurType is
        /// read and written through it.
        /// </summary>
        private UI_YardClothProxy TUIYardClothProxy
        {
            get
            {
                if (uiYardClothProxy == null)
                { uiYardClothProxy = (UI_YardClothProxy)facade.GetProxy(UI_YardClothCommand.NAME); }
                return uiYardClothProxy;
            }
        }

        /// <summary>
        /// Looks up the proxy by UI_PetInfoCommand.NAME on first use and caches it; it supplies
        /// IsPetInfoDataReady and CurStateType.
        /// </summary>
        private UI_PetInfoProxy TUIPetInfoProxy
        {
            get
            {
                if (uiPetInfoProxy == null)
                { uiPetInfoProxy = (UI_PetInfoProxy)facade.GetProxy(UI_PetInfoCommand.NAME); }
                return uiPetInfoProxy;
            }
        }
    }
}
