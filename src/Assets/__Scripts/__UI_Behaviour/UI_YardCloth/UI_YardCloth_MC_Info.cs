/*
 * Runs the info panel of the yard cloth view, holding the property and about subpanels, an about
 * button and a change-name button. GameAwake activates both subpanels, attaches their components,
 * translates the static labels, subscribes to events and then hides the panel. Refresh events
 * drive its visibility opposite to the fitting room: Info shows it and FittingRoom hides it. Init
 * or SwitchPet refreshes that arrive while the fitting room is showing set m_Dirty, and the next
 * SwitchPanel in Info state resets the subpanel choice and the rename button. The rename button is
 * visible only for an owned pet with loaded data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace melbeVo
{
    public class UI_YardCloth_MC_Info : ViewBasic
    {
        Transform m_AboutBtn;
        Transform m_ChangeNameBtn;

        Transform m_AboutPanel;
        Transform m_PropertyPanel;

        /// <summary>
        /// The flag is set by Init or SwitchPet in FittingRoom state, then read and cleared by the
        /// next SwitchPanel in Info state.
        /// </summary>
        bool m_Dirty;           // 模型那边需要刷新

        UI_PetInfoProxy uiPetInfoProxy;
		UI_PetInfoProxy TUIPetInfoProxy
		{
			get
			{
				if (uiPetInfoProxy == null)
					uiPetInfoProxy = (UI_PetInfoProxy)facade.GetProxy(UI_PetInfoCommand.NAME);
				return uiPetInfoProxy;
			}
		}

        protected override void GameAwake()
        {
            m_Dirty = false;
            m_AboutBtn = transform.FindChild("About");
            PrefabInPrefab.GetChild(m_AboutBtn, (x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                {
                    clickEvent = OnClickAboutBtn,
                });
            });

            m_ChangeNameBtn = transform.FindChild("ChangeName");
            // The rename button gets its click through UGUIEventListener with the anniu sound,
            // unlike the about button, which goes through UIHelper.FillCommonBtn.
            UGUIEventListener.Get(m_ChangeNameBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClick += OnClickChangeNameBtn;

            m_PropertyPanel = transform.FindChild("PropertyPanel");
            // Both subpanels are made active before their components are added, so Unity runs each
            // added component's Awake at once. Which subpanel is visible is then decided through
            // YardCloth_ShowAboutOrProperty events.
            m_PropertyPanel.gameObject.SetActive(true);
            m_PropertyPanel.gameObject.AddComponent<UI_YardCloth_PropertyPanel>();
            m_AboutPanel = transform.FindChild("AboutPanel");
            m_AboutPanel.gameObject.SetActive(true);
            m_AboutPanel.gameObject.AddComponent<UI_YardCloth_AboutPanel>();

            facade.AddEvent(Event_Enum.YardCloth_Refresh.ToString(), EventRefresh);
            facade.AddEvent(Event_Enum.PetInfo_CurPetBuyFinish.ToString(), EventCurPetBuyFinish);

            // The labels are translated before the panel hides itself; the label paths are
            // relative to this transform.
            TranslateStaticLabel();

            this.gameObject.SetActive(false);
        }
        protected override void GameStart()
        {
        }
        protected override void GameUpdate()
        {
        }
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.YardCloth_Refresh.ToString(), EventRefresh);
            facade.RemoveEvent(Event_Enum.PetInfo_CurPetBuyFinish.ToString(), EventCurPetBuyFinish);
        }

        /// <summary>
        /// Buying the current pet can make it owned, so the rename button's visibility is checked
        /// again.
        /// </summary>
        bool EventCurPetBuyFinish(object[] args)
        {
            RefreshChangeNameBtn();
            return true;
        }
        bool EventRefresh(object[] args)
        {
            if (args == null || args.Length != 2)
            {
                return true;
            }
            UI_YardCloth.YardClothType state = (UI_YardCloth.YardClothType)(int)args[0];
            UI_YardCloth.YardClothRefreshType type = (UI_YardCloth.YardClothRefreshType)(int)args[1];
            // The arguments are unboxed from ints as in the fitting room; events without exactly
            // two arguments never reach Refresh.
            Refresh(state, type);
            return true;
        }

        void Refresh(UI_YardCloth.YardClothType state, UI_YardCloth.YardClothRefreshType type)
        {
            switch (state)
            {
                case UI_YardCloth.YardClothType.Info:
                    this.gameObject.SetActive(true);
                    switch (type)
                    {
                        case UI_YardCloth.YardClothRefreshType.Init:
                            // The false payload is the same value OnClickAboutBtn sends while the
                            // property panel is inactive.
                            facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_ShowAboutOrProperty.ToString(), false));
                            RefreshChangeNameBtn();
                            break;
                        case UI_YardCloth.YardClothRefreshType.SwitchPanel:
                            // The subpanel is only reset if the fitting room saw an Init or
                            // SwitchPet; a plain switch back keeps whatever subpanel was showing.
                            if (m_Dirty)
                            {
                                facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_ShowAboutOrProperty.ToString(), false));
                                RefreshChangeNameBtn();
                                m_Dirty = false;
                            }
                            break;
                        // A pet switch while Info is showing only updates the rename button, and
                        // the subpanel choice stays as it is.
                        case UI_YardCloth.YardClothRefreshType.SwitchPet:
                            RefreshChangeNameBtn();
                            break;
                    }
                    break;
                case UI_YardCloth.YardClothType.FittingRoom:
                    this.gameObject.SetActive(false);
                    switch (type)
                    {
                        case UI_YardCloth.YardClothRefreshType.Init:
                            // Changes seen while this panel is hidden are deferred through m_Dirty
                            // instead of being applied now.
                            m_Dirty = true;
                            break;
                        case UI_YardCloth.YardClothRefreshType.SwitchPet:
                            m_Dirty = true;
                            break;
                    }
                    break;
            }
        }

        void OnClickAboutBtn(GameObject go)
        {
            // The payload is the property panel's current active flag, for example true while it
            // is showing.
            facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_ShowAboutOrProperty.ToString(), m_PropertyPanel.gameObject.activeSelf));
        }
        void OnClickChangeNameBtn(GameObject go)
        {
            // A click without an owned, loaded pet does nothing, and no message is shown. The
            // command is registered before each execution.
            if (TUIPetInfoProxy.CurPetInfo.State == UI_PetInfoProxy.PetState.Have &&
                TUIPetInfoProxy.CurPetInfo.PetData != null)
            {
                facade.RegisterCmd(typeof(UI_SetNameCommand), UI_SetNameCommand.NAME);
                facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_SetName.ToString(), new UI_SetNameProxy.SetNameData
                {
                    oldName = TUIPetInfoProxy.CurPetInfo.PetData.name,
                    petID = TUIPetInfoProxy.CurPetInfo.ID,
                    type = UI_SetNameProxy.SetNameType.Pet,
                }));
            }
        }
        void RefreshChangeNameBtn()
        {
            // This uses the same condition as OnClickChangeNameBtn, so the button is visible
            // exactly when a click would act.
            if (TUIPetInfoProxy.CurPetInfo.State == UI_PetInfoProxy.PetState.Have &&
                TUIPetInfoProxy.CurPetInfo.PetData != null)
            {
                m_ChangeNameBtn.gameObject.SetActive(true);
            }
            else
            {
                m_ChangeNameBtn.gameObject.SetActive(false);
            }
        }

        // 静态文本国际化
        void TranslateStaticLabel()
        {
            // Each call passes a text ID, an empty second argument and a label path under this
            // transform.
            UIHelper.TranslateStaticLable(this.transform, "564", string.Empty, "PropertyPanel/Attr/BQ/Name");
            UIHelper.TranslateStaticLable(this.transform, "565", string.Empty, "PropertyPanel/Attr/XK/Name");
            UIHelper.TranslateStaticLable(this.transform, "566", string.Empty, "PropertyPanel/Attr/JZ/Name");
            UIHelper.TranslateStaticLable(this.transform, "567", string.Empty, "PropertyPanel/Attr/WP/Name");
            UIHelper.TranslateStaticLable(this.transform, "568", string.Empty, "PropertyPanel/Attr/DM/Name");
            UIHelper.TranslateStaticLable(this.transform, "569", string.Empty, "PropertyPanel/Attr/QH/Name");
            UIHelper.TranslateStaticLable(this.transform, "570", string.Empty, "AboutPanel/Title");
        }
    }
}
