/*
 * Drives a pet's move panel: a strip of move cards, a pet summary with per-star card counts, a
 * move detail view with an upgrade progress bar and button, and a 3D pet model built under the top
 * area. InitData binds the UI once through initUI, then onDanceToggleChange swaps in the model and
 * fills the lists from the current pet data held by the action proxy. Selecting a card fills the
 * detail view through InitActionDetial, which stores the chip cost and gold cost that
 * initUplevelBtn and checkCanUpdateLevel then read. Three facade events are subscribed in addEvent
 * and removed in GameOnDestroy, so the two lists must stay in step.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using proto;
using System;
using melbeVo;

namespace melbeVo
{
    public class UI_MyAction:ViewBasic
    {
        /// <summary>
        /// Star count whose icons are currently built in the detail view; -1 matches no real count,
        /// so the first InitActionDetial call always builds them.
        /// </summary>
        private int last_star_count = -1;
        /// <summary>
        /// When true, InitData defers the first panel fill by 0.2 seconds instead of running it at
        /// once.
        /// </summary>
        private bool isFirst=true;
        //////////////////////原面板相关
        private Transform danceParentTrans;///舞蹈部件
        private Text top_petNameTex;
        private GameObject top_Sex_F;
        private GameObject top_Sex_M;
        private Transform topOutScroll;
        private Transform outTypeGrid;///角色对象

        /// <summary>
        /// Right-hand area that holds both the pet summary and the move detail; only one of the two
        /// is shown at a time.
        /// </summary>
        private Transform totalDetialTrans;///右侧星级详情
        private Transform petDetialTrans;
        private Text petDetial_petNameTex;
        private Text petDetial_totalLV;
        /// <summary>
        /// One entry per direct child of the aboutStar node, indexed in parallel with the pet's
        /// actionStarList.
        /// </summary>
        private Transform[] petDetial_startList;
        //////结束//////

        private Transform actionDetialTrans;///出招详情
        private Text actionDetial_actionNameTex;
        private Transform actionDetial_starParentTrans;
        private Text actionDetial_tagNumTex;
        private Text actionDetial_NameTex;
        private Text actionDetial_tagAddTex;
        private Transform actionDetial_progressTrans;
        private Scrollbar actionDetial_progress;
        /// <summary>
        /// Blue and green handles of the same scrollbar; one is assigned as the handle depending on
        /// whether enough chips are held.
        /// </summary>
        private RectTransform m_handleBlue;
        private RectTransform m_handleGreen;
        private Text actionDetial_progressTex;
        private GameObject actionDetial_enough;
        private GameObject actionDetial_notEnough;
        private GameObject actionDetial_updateBtn;
        private GameObject actionDetial_notEnoughtBtn;

        private Transform cardBottomTrans;///出招条
        private Transform forPageTrans;///父对象
        private Transform outScrollTrans;
        private Transform outGridTrans;
        /// <summary>
        /// Sorted move data for the current pet, index-aligned with actionPetTagList after
        /// InitActionItemData.
        /// </summary>
        private List<ActionItemData> actionList=new List<ActionItemData>();
        /// <summary>
        /// Reused card views; entries past the current move count are hidden rather than destroyed.
        /// </summary>
        private List<UI_ActionItem> actionPetTagList=new List<UI_ActionItem>();
        /// <summary>
        /// Card template taken out of the itemGO node and kept inactive; every card is cloned from
        /// it.
        /// </summary>
        public GameObject actionItem;
        private GameObject clickBtn;

        private Canvas canvas;
        /// <summary>
        /// Shown and hidden positions of the card strip; downPos sits 500 units below normalPos.
        /// </summary>
        private Vector3 normalPos;
        private Vector3 downPos;


        private GridLayoutGroup _layOutGroup;
        private GameObject detialUplevelEffect;

        #region life cycle

        protected override void GameAwake()
        {

        }

        private void initUI()
        {
            // canvas doubles as the done flag, so the lookups and event subscriptions below run
            // only once per instance.
            if (canvas == null)
            {
                canvas = GameConfig.CANVAS;
                danceParentTrans = transform.FindChild("danceParent");

                topOutScroll = danceParentTrans.transform.FindChild("TopOutScroll");

                outTypeGrid = topOutScroll.FindChild("OutTypeScroll");

                top_petNameTex = topOutScroll.transform.FindChild("petnameBG/Text").GetComponent<Text>();
                top_Sex_F = topOutScroll.transform.FindChild("Lv/Sex_F").gameObject;
                top_Sex_M = topOutScroll.transform.FindChild("Lv/Sex_M").gameObject;


                cardBottomTrans = danceParentTrans.transform.FindChild("cardBottom");
                forPageTrans = cardBottomTrans.transform.FindChild("ForPage");
                outScrollTrans = forPageTrans.FindChild("outScroll");

                outGridTrans = outScrollTrans.FindChild("Content");

                // Card template is taken from a nested prefab and switched off so it never shows
                // as a card itself.
                PrefabInPrefab.GetChild(cardBottomTrans.FindChild("itemGO"), delegate(GameObject _go)
                {
                    actionItem = _go;
                    UIHelper.SetActive(false, _go);
                });
                clickBtn = cardBottomTrans.FindChild("ClickBtn").gameObject;
                normalPos = cardBottomTrans.transform.localPosition;
                // Example: a normal position of (0, -300, 0) gives a hidden position of (0, -800,
                // 0).
                downPos = new Vector3(normalPos.x, normalPos.y - 500, normalPos.z);

                // initDetialUI is called first so the update-button field it fills is available
                // when the click handler is bound.
                initDetialUI();
                UIHelper.SetActive(true, cardBottomTrans.gameObject);
                // Both buttons share handleDown, which tells them apart by the clicked object.
                UIHelper.OnClick(handleDown, clickBtn, actionDetial_updateBtn);

                addEvent();
                _layOutGroup = outGridTrans.GetComponent<GridLayoutGroup>();

                // The grid layout is switched on here and again in InitActionItemData, before
                // cards are placed.
                _layOutGroup.enabled = true;
            }
        }

        private void onDanceToggleChange()
        {
            UIHelper.SetActive(true, danceParentTrans.gameObject);
            // Loads the model and lists first, then starts with the card strip hidden; entering
            // from the action flow brings the strip back up.
            InitItemData();
            hideCard();
            if (UI_ActionProxy.IsEnterFromAction)
            {
                ClickCheck();
            }
        }

        ActionItemData curActionData;
        /// <summary>
        /// Chip count needed for the next level of the selected move; set in InitActionDetial, read
        /// by the upgrade check.
        /// </summary>
        private int point_up;
        /// <summary>
        /// Gold cost of the next level of the selected move; it stays 0 until InitActionDetial sets
        /// it, so the buttons filled in initDetialUI show that value until initUplevelBtn refills
        /// them.
        /// </summary>
        private int buy_gold;

        private void initDetialUI()
        {
            totalDetialTrans = danceParentTrans.transform.FindChild("Detial");
            petDetialTrans = totalDetialTrans.FindChild("petDetial");
            petDetial_petNameTex = petDetialTrans.FindChild("petName").GetComponent<Text>();
            petDetial_totalLV = petDetialTrans.FindChild("totalLv").GetComponent<Text>();
            petDetial_startList = UIHelper.FindComsInDirectChilren<Transform>(petDetialTrans.FindChild("aboutStar"));
            actionDetialTrans = totalDetialTrans.FindChild("actionDetial");
            // The detail node is turned on while its children are looked up and turned off again
            // at the end of this method.
            UIHelper.SetActive(true, actionDetialTrans.gameObject);
            actionDetial_actionNameTex = actionDetialTrans.FindChild("actionName").GetComponent<Text>();
            actionDetial_starParentTrans = actionDetialTrans.FindChild("starParent");
            actionDetial_tagNumTex = actionDetialTrans.FindChild("line/tagNum").GetComponent<Text>();
            actionDetial_NameTex = actionDetialTrans.FindChild("line/tagName").GetComponent<Text>();
            actionDetial_NameTex.text = ConvertDataMgr.GetTextByID("1304");
            actionDetial_tagAddTex = actionDetialTrans.FindChild("line/tagNumAdd").GetComponent<Text>();
            actionDetial_progressTrans = actionDetialTrans.FindChild("update");
            actionDetial_progress = actionDetialTrans.FindChild("update/tiao/Scrollbar").GetComponent<Scrollbar>();
            actionDetial_progressTex = actionDetialTrans.FindChild("update/tiao/Text").GetComponent<Text>();
            m_handleBlue = actionDetial_progress.transform.FindChild("Sliding Area/Handle_blue").GetComponent<RectTransform>();
            m_handleGreen = actionDetial_progress.transform.FindChild("Sliding Area/Handle").GetComponent<RectTransform>();
            actionDetial_enough = actionDetialTrans.FindChild("update/Image/enough").gameObject;
            actionDetial_notEnough = actionDetialTrans.FindChild("update/Image/notEnough").gameObject;
            PrefabInPrefab.GetChild(actionDetialTrans.FindChild("updateBtn"), delegate(GameObject obj)
            {
                actionDetial_updateBtn = obj;
            });

            PrefabInPrefab.GetChild(actionDetialTrans.FindChild("notEnoughBtn"), delegate(GameObject obj)
            {
                actionDetial_notEnoughtBtn = obj;
            });

            // Both buttons get the same label and icon; only the update button gets the Y
            // animation type, and the gold number is refreshed later by initUplevelBtn.
            UIHelper.FillCommonBtn(actionDetial_updateBtn, new UIHelper.FillCommonBtnData()
            {
                num = buy_gold.ToString(),
                text = ConvertDataMgr.GetTextByID("744"),
                iconID = "1",
                type = UIHelper.BtnAnimType.Y,
            });
            UIHelper.FillCommonBtn(actionDetial_notEnoughtBtn, new UIHelper.FillCommonBtnData()
            {
                num = buy_gold.ToString(),
                text = ConvertDataMgr.GetTextByID("744"),
                iconID = "1",
            });
            UIHelper.SetActive(false, actionDetialTrans.gameObject);
        }

        public void UpdatePetName(string name)
        {
            top_petNameTex.text = name;
        }

        public void InitPetDetial(ActionTypeData pet_data)
        {
            // Switches the right-hand area from move detail to pet summary.
            UIHelper.SetActive(false, actionDetialTrans.gameObject);
            UIHelper.SetActive(true, petDetialTrans.gameObject);
            PetVO petVO = DataBase.GetData<PetVO>(pet_data.petID.ToString());
            petDetial_petNameTex.text = ConvertDataMgr.GetTextByID(petVO.name9.ToString()) + ConvertDataMgr.GetTextByID("101");
            top_petNameTex.text = pet_data.petName;

            // Each star tier with no cards at all hides its row; the others show "tier name:
            // got/total", such as 3/8 for three of eight cards. The star UI list must have at
            // least as many entries as actionStarList.
            for (int i = 0; i < pet_data.actionStarList.Count; i++)
            {
                ActionStarData star = pet_data.actionStarList[i];
                if (star.totalCardNum <= 0)
                {
                    UIHelper.SetActive(false, petDetial_startList[i].gameObject);
                }
                else
                {
                    UIHelper.SetActive(true, petDetial_startList[i].gameObject);
                    Text num = petDetial_startList[i].FindChild("greenCard").GetComponent<Text>();
                    ParamVO vo = DataBase.GetData<ParamVO>(star.starNum.ToString());
                    num.text = ConvertDataMgr.GetTextByID(vo.name9) + ":" + star.gotCardNum + "/" + star.totalCardNum;
                }
            }


            // With no pet object, both sex icons are hidden; any sex other than female shows the
            // male icon.
            if (pet_data.pet == null)
            {
                UIHelper.SetActive(false, top_Sex_F);
                UIHelper.SetActive(false, top_Sex_M);
            }
            else
            {
                if (pet_data.pet.sex == SEX.SEX_FEMALE)
                {
                    UIHelper.SetActive(true, top_Sex_F);
                    UIHelper.SetActive(false, top_Sex_M);
                }
                else
                {
                    UIHelper.SetActive(false, top_Sex_F);
                    UIHelper.SetActive(true, top_Sex_M);
                }
            }


            petDetial_totalLV.text = ConvertDataMgr.GetTextByID("106") + pet_data.totalLV;

            UIHelper.SetActive(pet_data.isGet);
        }

        /// <summary>
        /// Fills the move detail for one card and stores it as the current selection, deriving the
        /// chip and gold cost of its next level from the current level and the move.
        /// </summary>
        public void InitActionDetial(ActionItemData action_item)
        {
            UIHelper.SetActive(true, actionDetialTrans.gameObject);
            UIHelper.SetActive(false, petDetialTrans.gameObject);
            curActionData = action_item;
            point_up = ConvertDataMgr.GetPointUp(curActionData.curLevel, curActionData.petMotion);
            buy_gold = ConvertDataMgr.GetUpGold(curActionData.curLevel, curActionData.petMotion);
            // Star icons are rebuilt only when the star count differs from the last one built, so
            // moving between moves of the same star count keeps the existing icons.
            if (last_star_count != action_item.starNum)
            {
                UIHelper.DestroyAllChildren(actionDetial_starParentTrans);
                last_star_count = action_item.starNum;
                UIHelper.SetItemStars(actionDetial_starParentTrans, action_item.starNum, UIHelper.Enum_StarUseType.Normal);
            }
            ResVO resvo = DataBase.GetData<ResVO>(action_item.petMotion.id);
            actionDetial_actionNameTex.text = ConvertDataMgr.GetTextByID("342", action_item.curLevel.ToString()) + ConvertDataMgr.GetTextByID(resvo.name.ToString());
            actionDetial_tagNumTex.text = ConvertDataMgr.GetPetTagScore(action_item.starNum, action_item.curLevel).ToString();
            // Shows the tag score gained by the next level only below max level.
            if (curActionData.curLevel < curActionData.petMotion.maxLevel)
            {
                UIHelper.SetActive(true, actionDetial_tagAddTex.gameObject);
                string tagAdd = ConvertDataMgr.GetPetTagDeltaScore(action_item.starNum, action_item.petMotion, action_item.curLevel).ToString();
                actionDetial_tagAddTex.text = string.Format("+{0}", tagAdd);
            }
            else
            {
                UIHelper.SetActive(false, actionDetial_tagAddTex.gameObject);
            }

            // The chip check below sets the tag-gain label's visibility again, so its result is
            // what finally shows.
            bool isEnough = action_item.chipCount >= point_up;
            if (isEnough)
            {
                actionDetial_progress.handleRect = m_handleGreen;
                UIHelper.SetActive(true, m_handleGreen.gameObject);
                UIHelper.SetActive(false, m_handleBlue.gameObject);
                UIHelper.SetActive(true, actionDetial_tagAddTex.gameObject);
            }
            else
            {
                actionDetial_progress.handleRect = m_handleBlue;
                UIHelper.SetActive(false, m_handleGreen.gameObject);
                UIHelper.SetActive(true, m_handleBlue.gameObject);
                UIHelper.SetActive(false, actionDetial_tagAddTex.gameObject);
            }

            // Bar fill is held chips over required chips; for example 30 of 50 gives 0.6, and a
            // count above the cost gives a value over 1.
            float progress = (float)action_item.chipCount / (float)point_up;
            // Runs after handleRect was assigned above, so it hides whichever handle is current
            // when no chips are held.
            if (progress <= 0)
            {
                UIHelper.SetActive(false, actionDetial_progress.handleRect.gameObject);
            }
            actionDetial_progress.size = progress;
            actionDetial_progressTex.text = action_item.chipCount + "/" + point_up;

            if (action_item.chipCount >= point_up)
            {
                UIHelper.SetActive(true, actionDetial_enough);
                UIHelper.SetActive(false, actionDetial_notEnough);
            }
            else
            {
                UIHelper.SetActive(false, actionDetial_enough);
                UIHelper.SetActive(true, actionDetial_notEnough);
            }


            // initUplevelBtn reads curActionData, point_up and buy_gold, so it must run after they
            // are set above.
            initUplevelBtn();
            UIHelper.SetActive(false, petDetialTrans.gameObject);
            UIHelper.SetActive(true, actionDetialTrans.gameObject);
        }

        private void addEvent()
        {
            facade.AddEvent(Event_Enum.UpdateActionPanel.ToString(), UpdateActionPanel);
            facade.AddEvent(Event_Enum.SwapeActionPetModel.ToString(), SwapeActionPetModel);
            facade.AddEvent(Event_Enum.PetInfo_ClickActionUp.ToString(), ShowCardBottom);
        }

        /// <summary>
        /// Handler for UpdateActionPanel: reloads pet data from the proxy, refills the cards and
        /// marks the selected move again by its id. Returns true, as all handlers here do.
        /// </summary>
        private bool UpdateActionPanel(object[] args)
        {
            actionProxy().updatePetData();
            InitActionItemData(actionProxy().GetCurPetData());
            UpdateCurSelectAction();
            return true;
        }

        #endregion

        protected override void GameStart()
        {
            // Tells the surrounding pet info screen that this sub-module has started.
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_SubModuleOK.ToString(), null));
        }

        public void InitData()
        {
            initUI();
            if (isFirst)
            {
                // On the first open the fill waits 0.2 seconds on a named timer; otherwise it runs
                // at once.
                TimerMgr.Register("wait_for_init", 0.2f, delegate()
                {
                    onDanceToggleChange();
                });
            }
            else
            {
                onDanceToggleChange();
            }
        }

        public void InitItemData()
        {
            UIHelper.SetActive(true, gameObject);
            // Called with null because the handler ignores its arguments and reads the current pet
            // from the proxy.
            SwapeActionPetModel(null);
        }
        ActionTypeData m_lastPetData;

        /// <summary>
        /// Fills the card strip from one pet's move list, reusing the existing card views where it
        /// can.
        /// </summary>
        public void InitActionItemData(ActionTypeData out_action_datas)
        {
            // Nothing is built while the grid is not active in the hierarchy; the cards are filled
            // on a later call.
            if (!outGridTrans.gameObject.activeInHierarchy)
            {
                return;
            }
            _layOutGroup.enabled = true;

            

            actionList = out_action_datas.childrenActions;
            // Unowned moves (isGet false) sort before owned ones; inside each group the numeric
            // move id is ascending. The list is sorted in place, so the pet data's own
            // childrenActions changes order too.
            actionList.Sort(
                delegate (ActionItemData a, ActionItemData b)
                {
                    if (a.isGet && !b.isGet)
                    {
                        return 1;
                    }
                    else if (!a.isGet && b.isGet)
                    {
                        return -1;
                    }
                    else
                    {
                        return Convert.ToInt32(a.petMotion.id) < Convert.ToInt32(b.petMotion.id) ? -1 : 1;
                    }
                });

            // First build: the grid is cleared and one card is made per move. Each new card
            // becomes the first child, so the last move in the list ends up first in the grid.
            if (actionPetTagList == null || actionPetTagList.Count == 0)//初始化
            {
                UIHelper.DestroyAllChildren(outGridTrans);
                for (int i = 0; i < actionList.Count; i++)
                {
                    actionPetTagList.Add(initOneAction(actionList[i], i));
                }
            }
            else
            {
                // When there are at least as many cards as moves, card i takes move i and the rest
                // are hidden; otherwise the existing cards are refilled and new ones are added for
                // the extra moves.
                if (actionPetTagList.Count >= actionList.Count)//多余的格子隐藏
                {
                    for (int i = 0; i < actionPetTagList.Count; i++)
                    {
                        if (i >= actionList.Count)
                        {
                            UIHelper.SetActive(false, actionPetTagList[i].gameObject);
                        }
                        else
                        {
                            actionPetTagList[i].InitData(actionList[i], i, 0);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < actionList.Count; i++)
                    {
                        if (i < actionPetTagList.Count)
                        {
                            actionPetTagList[i].InitData(actionList[i], i, 0);
                        }
                        else
                        {
                            actionPetTagList.Add(initOneAction(actionList[i], i));
                        }
                    }
                }

            }
        }

        UI_ActionItem curCardItem;

        /// <summary>
        /// Refreshes every card; when is_all is false it also selects the card at cur_index and
        /// shows its detail. cur_index must be inside actionPetTagList.
        /// </summary>
        public void updateActionItem(int cur_index, bool is_all, int cur_type_index = 0)
        {
            for (int i = 0; i < actionPetTagList.Count; i++)
            {
                actionPetTagList[i].updateOneAction();
            }
            if (!is_all)
            {
                actionPetTagList[cur_index].ShowSelect();
                InitActionDetial(actionPetTagList[cur_index].curAction);
            }
        }

        public void UpdateCurSelectAction()
        {
            // Selection is matched by move id, so it survives the re-sort and reuse of cards; with
            // no selection yet, nothing is marked.
            if (curActionData != null)
            {
                for (int i = 0; i < actionPetTagList.Count; i++)
                {
                    if (actionPetTagList[i].curAction.petMotion.id.Equals(curActionData.petMotion.id))
                    {
                        actionPetTagList[i].ShowSelect();
                    }
                }
            }

        }

        ///输出对象框
        UI_ActionItem initOneAction(ActionItemData action, int index)
        {
            // Clones the card template into the grid, resets its rotation, fills it and moves it
            // to the front of the sibling order before showing it.
            UI_ActionItem script = UGUItools.createCompByPrefab<UI_ActionItem>(actionItem, outGridTrans.gameObject);
            script.transform.localRotation = Quaternion.Euler(Vector3.zero);
            script.InitData(action, index, 0);
            script.transform.SetAsFirstSibling();
            UIHelper.SetActive(true, script.gameObject);
            return script;
        }

        #region 交互

        private void handleDown(GameObject go)
        {
            if (go == clickBtn)
            {
                clickToShowOrHideCard();
            }
            else if (go == actionDetial_updateBtn)
            {
                checkCanUpdateLevel();
            }
        }

        private void clickToShowOrHideCard()
        {
            // Hides the card strip and goes back to the pet summary, telling other modules to show
            // pet info and to put the model in its idle state for this dance screen.
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ShowOrHidePetsInfo.ToString(), true));
            toBottom(true);
            UI_PetInfoProxy._isFromModelEnter = false;
            facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(0,CMD_Enum.DancePet.ToString()),false,true));
            InitPetDetial(actionProxy().GetCurPetData());
        }

        /// <summary>
        /// true moves the strip to downPos and deactivates it; false puts it back at normalPos and
        /// activates it.
        /// </summary>
        private void toBottom(bool is_to_bottom)
        {
            if (is_to_bottom)
            {
                cardBottomTrans.transform.localPosition = downPos;
                UIHelper.SetActive(false, cardBottomTrans.gameObject);
            }
            else
            {
                cardBottomTrans.transform.localPosition = normalPos;
                UIHelper.SetActive(true, cardBottomTrans.gameObject);
            }
        }

        public void ChangeCurSelectActionState(string _id)
        {
            for (int i = 0; i < actionPetTagList.Count; i++)
            {
                // The id comparison reads the card before the null test, so a null entry in the
                // list would fail at the comparison.
                if (_id.Equals(actionPetTagList[i].curAction.petMotion.id) && actionPetTagList[i] != null)
                {
                    actionPetTagList[i].ShowSelect();
                }
            }
        }

        public void ClickCheck()
        {
            toBottom(false);
        }

        private void hideCard()
        {
            toBottom(true);
        }

        /// <summary>
        /// Upgrade checks in order: enough chips, below max level, enough gold, and move level
        /// below the player's level. Only when all pass is the request sent with the numeric move
        /// id.
        /// </summary>
        private void checkCanUpdateLevel()
        {
            if (curActionData.chipCount >= point_up)
            {
                if (curActionData.curLevel >= curActionData.petMotion.maxLevel)
                {
                    return;
                }
                // Not enough gold opens a confirm box whose OK action opens the gold recharge
                // screen.
                if (buy_gold > gameProxy().me.playervo.gold)
                {
                    MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("125"), delegate()
                    {
                        UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Gold);
                    });
                    return;
                }
                // Example: a move at level 10 with a player at level 10 stops here with a message,
                // so a move never goes above the player level.
                if (curActionData.curLevel >= gameProxy().me.playervo.lev)//升到和主角等级同级时，需要判断一次等级是否到达
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1231"));
                    return;
                }
                C2S_MOTION_UPGRADE_rqst req = new C2S_MOTION_UPGRADE_rqst();
                req.execute(new C2S_MOTION_UPGRADE_rqst.MotionUpgradeReqData()
                {

                    motion_id = (uint)Convert.ToInt32(curActionData.petMotion.id)
                });
            }
        }

        private void initUplevelBtn()
        {
            // At max level the update button, the progress bar and the not-enough button are all
            // hidden.
            if (curActionData.curLevel == curActionData.petMotion.maxLevel)
            {
                UIHelper.SetActive(false, actionDetial_updateBtn, actionDetial_progressTrans.gameObject, actionDetial_notEnoughtBtn.gameObject);
            }
            else
            {
                UIHelper.SetActive(true, actionDetial_progressTrans.gameObject);
                bool isEnough = true;
                // Which button shows comes from the data's isCanUpdate flag, not from the chip
                // count worked out in InitActionDetial.
                isEnough = curActionData.isCanUpdate;
                if (!isEnough)
                {
                    UIHelper.SetActive(true, actionDetial_notEnoughtBtn);
                    UIHelper.SetActive(false, actionDetial_updateBtn);
                    UIHelper.FillCommonBtn(actionDetial_notEnoughtBtn, new UIHelper.FillCommonBtnData()
                    {
                        num = "<color=#FFFF00FF>" + buy_gold.ToString() + "</color>",
                    });
                }
                else
                {
                    UIHelper.SetActive(true, actionDetial_updateBtn);
                    UIHelper.SetActive(false, actionDetial_notEnoughtBtn);
                    // The cost is tinted yellow through rich text when gold is short; for example
                    // a cost of 200 against 150 gold shows yellow.
                    bool isHaveCashEnough = buy_gold <= gameProxy().me.playervo.gold;
                    UIHelper.FillCommonBtn(actionDetial_updateBtn, new UIHelper.FillCommonBtnData()
                    {
                        num = isHaveCashEnough ? buy_gold.ToString() : "<color=#FFFF00FF>" + buy_gold.ToString() + "</color>",
                    });
                }
            }
        }

        /// <summary>
        /// Refills the cards and the pet summary for the current pet, then rebuilds the 3D model
        /// only when the pet changed. Returns true and does nothing when the proxy has no current
        /// pet.
        /// </summary>
        public bool SwapeActionPetModel(object[] args)
        {
            ActionTypeData curData = actionProxy().GetCurPetData();
            if (curData == null)
                return true;

            InitActionItemData(curData);
            InitPetDetial(curData);

            // A rebuild happens on the first call, whenever the current pet object is null, or
            // when the pet object differs from the last one shown.
            if (m_lastPetData == null || curData.pet == null || (m_lastPetData != null && m_lastPetData.pet != curData.pet))
            {
                m_lastPetData = curData;
                #region 交换模型
                PetVO outvo = DataBase.GetData<PetVO>(curData.petID.ToString());
                string res = outvo.prefabBattle;
                string bundle = outvo.bundle;

                Pet pet = curData.pet;
                // Clothing ids come from the pet's equipment slots; with no pet object the model
                // is built without them.
                uint[] suits = pet == null ? null : ConvertDataMgr.GetClothIDs(pet.equip_slot_list);
                ClothMgr.PoseType poseType = ClothMgr.PoseType.LikeHuman;
                // A pet with no battle prefab name keeps the old model, since the grid is cleared
                // only when a new one is about to be built.
                if (!string.IsNullOrEmpty(res))
                {
                    UIHelper.DestroyAllChildren(outTypeGrid);
                    StructPet playerStruct = CommonDataMgr.InitStructPetData(outTypeGrid.gameObject, Vector3.zero, Vector3.zero, Vector3.one * outvo.scaleBattle, CMD_Enum.DancePet.ToString(), bundle, res, suits, poseType, Enum_Layer.UIPet);
                    playerStruct.isLocalPos = true;
                    playerStruct.isLocalRotate = true;
                    CommonDataMgr.CreateDog(playerStruct);
                }
                #endregion
            }
            return true;
        }

        /// <summary>
        /// Handler for PetInfo_ClickActionUp: raises the card strip and tells the pet info screen
        /// to hide its info.
        /// </summary>
        private bool ShowCardBottom(object[] args)
        {
            UI_PetInfoProxy._isFromModelEnter = false;
            toBottom(false);
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ShowOrHidePetsInfo.ToString(), false));
            return true;
        }
        #endregion

        private static UI_ActionProxy actionProxy()
        {
            // Both helpers fetch the proxy from the global facade on each call rather than caching
            // it.
            return (UI_ActionProxy)Facade.instance.GetProxy(UI_ActionCommand.NAME);
        }
        private static GameProxy gameProxy()
        {
            return (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
        }
        protected override void GameUpdate()
        {

        }
        /// <summary>
        /// Removes the same three handlers that addEvent registered, so the facade keeps no
        /// references to this destroyed view.
        /// </summary>
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.UpdateActionPanel.ToString(), UpdateActionPanel);
            facade.RemoveEvent(Event_Enum.SwapeActionPetModel.ToString(), SwapeActionPetModel);
            facade.RemoveEvent(Event_Enum.PetInfo_ClickActionUp.ToString(), ShowCardBottom);
        }
    }
}
