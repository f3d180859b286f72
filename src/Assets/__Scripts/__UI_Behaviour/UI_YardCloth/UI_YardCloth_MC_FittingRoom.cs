/*
 * Runs the fitting-room panel of the yard cloth view. It shows three wear slots, a score readout,
 * an upgrade-cloth button and a score help button. GameAwake wires the buttons, attaches a
 * UI_YardClothWearItem to each slot, subscribes to refresh and upgrade-response events, and hides
 * the panel. After that, only a YardClothType.FittingRoom refresh shows it, and the score is
 * recomputed from the current pet's data on Init, ChangeEquip and SwitchPet refreshes and after an
 * upgrade response. While the panel is active, any left click outside the slot-related objects
 * dispatches YardCloth_SelectOneWearCloth with true.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace melbeVo
{
    public class UI_YardCloth_MC_FittingRoom : ViewBasic
    {
        Transform m_Cloth;
        Transform[] m_Cloths;

        Transform _upgradeCloth;

        Transform _score;
        Transform _scoreHelp;
        Text _score1;
        Text _score2;

        UI_PetInfoProxy uiPetInfoProxy;
		/// <summary>
		/// The proxy is fetched from the facade on first use and cached, so the facade must already
		/// hold the UI_PetInfoCommand proxy before any member that reads it runs.
		/// </summary>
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
            _upgradeCloth = transform.FindChild("UpgradeCloth");
            // The button setup is passed as a callback to PrefabInPrefab.GetChild rather than
            // applied to _upgradeCloth directly.
            PrefabInPrefab.GetChild(_upgradeCloth, (x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                {
                    text = ConvertDataMgr.GetTextByID("571"),
                    clickEvent = OnClickUpgradeCloth,
                });
            });

            _score = transform.FindChild("Score");
            _score1 = _score.FindChild("Score1").GetComponent<Text>();
            _score2 = _score.FindChild("Score2").GetComponent<Text>();

            _scoreHelp = _score.FindChild("ScoreHelp");
            PrefabInPrefab.GetChild(_scoreHelp, (x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                {
                    clickEvent = OnClickScoreHelp,
                });
            });

            m_Cloth = transform.FindChild("Clothes");
            // There are exactly three slots, and index i maps to the child Cloth{i} and to an
            // equip position: 0 is the hat, 1 the coat and 2 the trousers. JudgeHideAll matches
            // the same names Cloth0 to Cloth2, so renaming a slot affects both places.
            m_Cloths = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                m_Cloths[i] = m_Cloth.FindChild(string.Format("Cloth{0}", i));
                // The wear item is added at runtime, so the prefab slots must not already carry
                // one.
                UI_YardClothWearItem comp = m_Cloths[i].gameObject.AddComponent<UI_YardClothWearItem>();
                UI_YardClothWearItem.YardClothWearItemInitData data = new UI_YardClothWearItem.YardClothWearItemInitData();
                data.eq = null;
                switch (i)
                {
                    case 0:
                        data.type = proto.EQUIP_POS.POS_HAT;
                        break;
                    case 1:
                        data.type = proto.EQUIP_POS.POS_COAT;
                        break;
                    case 2:
                        data.type = proto.EQUIP_POS.POS_TROUSER;
                        break;
                }
                comp.InitData(data);
            }

            // Each subscription is removed in GameOnDestroy with the same event name and handler,
            // so the two lists must stay in step.
            facade.AddEvent(Event_Enum.YardCloth_Refresh.ToString(), EventRefresh);
            facade.AddEvent(Event_Enum.UpgradeCloth_UpgradeClothRsp.ToString(), EventUpgradeClothRsp);

            this.gameObject.SetActive(false);
        }

        protected override void GameStart()
        {
            // With AutoOpenUpgradeCloth set, the upgrade flow starts at once, as if the button had
            // been clicked; the null sender is never read by the handler.
            if (TUIPetInfoProxy._extendCmd == UI_PetInfoProxy.ExtendCmd.AutoOpenUpgradeCloth)
            {
                OnClickUpgradeCloth(null);
            }
        }
        protected override void GameUpdate()
        {
            JudgeHideAll();
        }
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.YardCloth_Refresh.ToString(), EventRefresh);
            facade.RemoveEvent(Event_Enum.UpgradeCloth_UpgradeClothRsp.ToString(), EventUpgradeClothRsp);
        }

        void JudgeHideAll()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Clicks that land on the game guider canvas leave the current slot selection
                // untouched.
                if (UIHelper.RayOverUI(new string[] { Enum_Canvas.UI_GameGuiderCanvas.ToString() }))
                {
                    return;
                }

                // A click on nothing selectable is handled like a click on an unrelated object.
                if (EventSystem.current.currentSelectedGameObject == null)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_SelectOneWearCloth.ToString(), true));
                    return;
                }

                string objectName = EventSystem.current.currentSelectedGameObject.name;
                // Matching is by GameObject name only, so clicks on these five objects keep the
                // selection, and renaming them in the prefab changes this behaviour.
                if (objectName.Equals("GetOff1") || objectName.Equals("Info1") || objectName.Equals("Cloth0")
                    || objectName.Equals("Cloth1") || objectName.Equals("Cloth2"))
                {
                    return;
                }

                facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_SelectOneWearCloth.ToString(), true));
            }
        }

        bool EventUpgradeClothRsp(object[] args)
        {
            RefreshScore();
            return true;
        }
        bool EventRefresh(object[] args)
        {
            // Events without exactly two arguments are ignored, but still report true.
            if (args == null || args.Length != 2)
            {
                return true;
            }
            // Both arguments arrive as boxed ints and are unboxed before the enum cast: args[0] is
            // the view state and args[1] is the refresh kind.
            UI_YardCloth.YardClothType state = (UI_YardCloth.YardClothType)(int)args[0];
            UI_YardCloth.YardClothRefreshType type = (UI_YardCloth.YardClothRefreshType)(int)args[1];
            // Info hides the panel and FittingRoom shows it; any other state leaves visibility as
            // it is.
            switch (state)
            {
                case UI_YardCloth.YardClothType.Info:
                    this.gameObject.SetActive(false);
                    break;
                case UI_YardCloth.YardClothType.FittingRoom:
                    this.gameObject.SetActive(true);
                    break;
            }
            // The score is refreshed even while the panel is hidden, so it is current when the
            // panel is shown; SwitchPanel and other kinds leave it unchanged.
            switch (type)
            {
                case UI_YardCloth.YardClothRefreshType.Init:
                case UI_YardCloth.YardClothRefreshType.ChangeEquip:
                case UI_YardCloth.YardClothRefreshType.SwitchPet:
                    RefreshScore();
                    break;
            }
            return true;
        }
        void RefreshScore() {
            float score1 = 0, score2 = 0, score3 = 0;
            // The three partial scores fill the first line, and the second line shows their sum;
            // for example 10, 20 and 30 show a total of 60.
            CommonDataMgr.GetClothScore(TUIPetInfoProxy.CurPetInfo.PetData, out score1, out score2, out score3);

            _score1.text = ConvertDataMgr.GetTextByID("572", UIHelper.BuildReplaceContent(score1, score2, score3));
            _score2.text = ConvertDataMgr.GetTextByID("573", UIHelper.BuildReplaceContent(score1 + score2 + score3));
        }

        void OnClickScoreHelp(GameObject go)
        {
            UI_PopTipMediator.ShowTip(new UI_PopTipProxy.PopTipData()
            {
                title = ConvertDataMgr.GetTextByID("120"),
                content = ConvertDataMgr.GetTextByID("121"),
            });
        }
        void OnClickUpgradeCloth(GameObject go) {
            // Upgrading needs an owned pet with loaded data, otherwise a message is shown. The
            // command is registered right before each execution.
            if (TUIPetInfoProxy.CurPetInfo.State == UI_PetInfoProxy.PetState.Have &&
                TUIPetInfoProxy.CurPetInfo.PetData != null)
            {
                facade.RegisterCmd(typeof(UI_UpgradeClothCommand), UI_UpgradeClothCommand.NAME);
                facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_UpgradeCloth.ToString(), null));
            }
            else
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("574"));
            }
        }
	}
}
