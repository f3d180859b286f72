/*
 * Drives one card in a list of pet motions. The first fill finds and caches the card's child
 * widgets. Each fill then shows either the locked state or the owned art, level, stars and a chip
 * progress bar measured against the next upgrade, plus a red or green badge. InitData is the list
 * entry point and wires the click once; InitDataForUpdate fills the same card, records how the
 * screen was entered and destroys its Image component. A click dispatches ClickOneAction carrying
 * curAction, index and typeIndex. The fields _last_graphical and star_count cache what was last
 * built so refills can skip rebuilding prefabs and stars.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_ActionItem : ViewBasic
    {
        PetMotionVO motionData;
        /// <summary>
        /// Set on every fill and sent as the payload of the ClickOneAction event.
        /// </summary>
        public ActionItemData curAction;
        GameObject notGetObj;
        GameObject isNewObj;
        Transform selectTrans;

        Transform enoughImage;
        Transform notEnoughtImage;
        Transform canUpdateTrans;
        Text updateTex;
        Scrollbar progressBar;
        /// <summary>
        /// Sent with the click event; InitData assigns it only after the card has been filled.
        /// </summary>
        public int index;
        public int typeIndex;

        Transform iconBg;
        Transform itemBgParent;
        Transform graphicalParent;
        Transform m_starTrans;
        Text lvTex;
        Text nameTex;

        /// <summary>
        /// 两种图标
        /// </summary>
        RectTransform m_handleBlue;
        /// <summary>
        /// When chips reach the requirement the green handle is the scrollbar's handleRect;
        /// otherwise the blue one is. Only the assigned handle is active.
        /// </summary>
        RectTransform m_handleGreen;

        /// <summary>
        /// Assigned inside the PrefabInPrefab.GetChild callback. If that callback never runs, this
        /// stays null and CheckIsShowTip hides the badge.
        /// </summary>
        ClientRedPoint clientRedPoint;

        /// <summary>
        /// Set when initUI first finds the widgets and cleared by InitData after it adds the click
        /// handler, so a reused card does not stack handlers.
        /// </summary>
        bool is_first = false;
        /// <summary>
        /// Holds the graphicalType whose background and graphical prefabs are currently built,
        /// starting at 0.
        /// </summary>
        int _last_graphical = 0;
        /// <summary>
        /// Starts at -1 so that any non-negative starNum draws the stars on the first fill.
        /// </summary>
        int star_count = -1;
        Enum_enterActionDetial enterType = Enum_enterActionDetial.FromAction;
        protected override void GameAwake()
        {
        }
        protected override void GameStart()
        {

        }

        void initUI()
        {
            // The null check makes the widget lookup run once per card; later calls reuse the
            // cached references.
            if (canUpdateTrans == null)
            {
                canUpdateTrans = transform.FindChild("update");
                updateTex = canUpdateTrans.FindChild("tiao/Text").GetComponent<Text>();
                progressBar = canUpdateTrans.FindChild("tiao/Scrollbar").GetComponent<Scrollbar>();
                m_handleBlue = progressBar.transform.FindChild("Sliding Area/Handle_blue").GetComponent<RectTransform>();
                m_handleGreen = progressBar.transform.FindChild("Sliding Area/Handle").GetComponent<RectTransform>();
                notGetObj = transform.FindChild("notGet").gameObject;
                notGetObj.transform.FindChild("notGet/Text").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("1060");
                isNewObj = transform.FindChild("isNew").gameObject;
                PrefabInPrefab.GetChild(isNewObj.transform, (obj) =>
                {
                    clientRedPoint = new ClientRedPoint(obj.transform);
                }); 
                selectTrans = transform.FindChild("select");
                enoughImage = canUpdateTrans.FindChild("Image/enough");
                notEnoughtImage = canUpdateTrans.FindChild("Image/notEnough");
                initBasic();
                is_first = true;
            }
        }
        /// <summary>
        /// A new motion gets a red badge. A motion that is not new but has enough chips gets green
        /// only if the player's gold covers GetUpGold, and None otherwise. Any other case keeps the
        /// RedPointData default type. The badge is shown only for a type other than None and only
        /// when clientRedPoint exists.
        /// </summary>
        void CheckIsShowTip(bool is_new, bool is_can_update, ActionItemData _data)
        {

            ClientRedPoint.RedPointData data = new ClientRedPoint.RedPointData();
            int needGold = ConvertDataMgr.GetUpGold(_data.curLevel, _data.petMotion);
            if (is_new)
            {
                data.type = ClientRedPoint.RedPointType.Red;
            }
            else
            {
                if (is_can_update)
                {
                    if (needGold > GameProxy.m_PlayerInfo.playervo.gold)
                    {
                        data.type = ClientRedPoint.RedPointType.None;
                    }
                    else
                    {
                        data.type = ClientRedPoint.RedPointType.Green;
                    }
                }
            }
            if (data.type == ClientRedPoint.RedPointType.None)
            {
                UIHelper.SetActive(false, isNewObj);
            }
            else
            {
                UIHelper.SetActive(true, isNewObj);
                if (clientRedPoint != null)
                {
                    clientRedPoint.SetState(data);
                }
                else
                {
                    UIHelper.SetActive(false, isNewObj);
                }
            }
        }
        /// <summary>
        /// Finds the icon parts once, keyed on iconBg being null, and always activates the card.
        /// </summary>
        void initBasic()
        {
            if (iconBg == null)
            {
                iconBg = transform.FindChild("actionImage");
                itemBgParent = iconBg.FindChild("itemBgParent");
                graphicalParent = iconBg.FindChild("attributebgParent");
                m_starTrans = iconBg.FindChild("Sater");
                nameTex = iconBg.FindChild("Name").GetComponent<Text>();
                lvTex = iconBg.FindChild("lv").GetComponent<Text>();

            }
            UIHelper.SetActive(true, gameObject);
        }
        /// <summary>
        /// Needs initUI to have run, since it uses canUpdateTrans, progressBar and the handles. An
        /// unowned motion hides the icon and update panel and returns early, leaving progress and
        /// badge untouched. At max level the update panel is hidden, but the bar is still filled.
        /// </summary>
        void initBasicData(ActionItemData _data)
        {
            UIHelper.SetActive(true, gameObject);
            transform.name = _data.petMotion.id;
            if (!_data.isGet)
            {
                UIHelper.SetActive(false, iconBg.gameObject, canUpdateTrans.gameObject);
                return;
            }
            UIHelper.SetActive(true, iconBg.gameObject);
            if (_data.curLevel == _data.petMotion.maxLevel)
            {
                UIHelper.SetActive(false, canUpdateTrans.gameObject);
            }
            else
            {
                UIHelper.SetActive(true, canUpdateTrans.gameObject);
            }
            initBgImage(_data);
            int curPoint = _data.chipCount;
            int needPoint = ConvertDataMgr.GetPointUp(_data.curLevel, _data.petMotion);
            updateTex.text = curPoint + "/" + needPoint;
            // Example: chipCount 3 and GetPointUp 10 give the text "3/10", size 0.3, the blue
            // handle and the notEnough image. Chips at 10 or more switch to green.
            float _size = (float)curPoint / needPoint;
            bool is_enough = curPoint >= needPoint ? true : false;
            if (is_enough)
            {
                progressBar.handleRect = m_handleGreen;
                UIHelper.SetActive(true, m_handleGreen.gameObject);
                UIHelper.SetActive(false, m_handleBlue.gameObject);
            }
            else
            {
                progressBar.handleRect = m_handleBlue;
                UIHelper.SetActive(false, m_handleGreen.gameObject);
                UIHelper.SetActive(true, m_handleBlue.gameObject);
            }
            progressBar.size = _size;
            // With zero chips the active handle is hidden as well, so an empty bar shows no
            // handle.
            if (curPoint == 0)
            {
                UIHelper.SetActive(false, progressBar.handleRect.gameObject);
            }
            else
            {
                UIHelper.SetActive(true, progressBar.handleRect.gameObject);
            }
            UIHelper.SetActive(is_enough, enoughImage.gameObject);
            UIHelper.SetActive(!is_enough, notEnoughtImage.gameObject);
            CheckIsShowTip(_data.isNew, is_enough, _data);
        }
        /// <summary>
        /// The param row is looked up by petMotion.type4, but rebuilding is keyed only on
        /// graphicalType. A new type4 with an unchanged graphicalType therefore keeps the old
        /// prefabs. The old children are destroyed before new prefabs are created under each
        /// parent.
        /// </summary>
        void initBgImage(ActionItemData _data)
        {
            ParamVO paramData = DataBase.GetData<ParamVO>(_data.petMotion.type4.ToString());
            if (_last_graphical != (int)_data.graphicalType)
            {
                UIHelper.DestroyAllChildren(itemBgParent);
                CommonDataMgr.createPrefab(itemBgParent.gameObject, paramData.bundle, UIHelper.GetPrefByName(paramData.functionValue1, UIHelper.Enum_ActionIconType.BGForCard), null, true);
                _last_graphical = (int)_data.graphicalType;
                UIHelper.DestroyAllChildren(graphicalParent);
                CommonDataMgr.createPrefab(graphicalParent.gameObject, paramData.bundle, UIHelper.GetPrefByName(paramData.functionValue1, UIHelper.Enum_ActionIconType.GraphicalForCard), null, true);
            }
            // The name comes from text 342 with the current level passed as its argument.
            nameTex.text = ConvertDataMgr.GetTextByID("342", _data.curLevel + "");
            UIHelper.SetActive(true, lvTex.gameObject);
            lvTex.text = "Lv." + _data.curLevel;
            // Stars are redrawn only when the count differs from the last one drawn.
            if (star_count != _data.starNum)
            {
                star_count = _data.starNum;
                UIHelper.SetItemStars(m_starTrans, _data.starNum, UIHelper.Enum_StarUseType.Action);
            }
        }
        /// <summary>
        /// Hides the selection marker; InitData ends with it so that a reused card starts
        /// unselected.
        /// </summary>
        public void updateOneAction()
        {
            UIHelper.SetActive(false, selectTrans.gameObject);
        }

        void handleSelectOne(GameObject go)
        {
            if (enterType == Enum_enterActionDetial.FromShop)//动作商店 不存在选中
            {
                return;
            }
            if (go == gameObject)
            {

            }
        }
        public void ShowSelect()
        {
            UIHelper.SetActive(true, selectTrans.gameObject);
        }
        /// <summary>
        /// Wraps the motion at the given level, defaulting to 1, with mediatorName set to
        /// "DancePet".
        /// </summary>
        DogBattleData initOneDogBattle(PetMotionVO _pet, int action_level = 1)
        {
            DogBattleData petBase = new DogBattleData(_pet, action_level);
            petBase.mediatorName = "DancePet";
            return petBase;
        }
        /// <summary>
        /// Only a click on this card's own object plays the select sound and dispatches the event.
        /// </summary>
        void handleClickSelect(GameObject go)
        {
            if (go == gameObject)
            {
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.xuanzhong);
                facade.DispatchEvent(new GameEvent(Event_Enum.ClickOneAction.ToString(), curAction, index, typeIndex));
            }
        }
        /// <summary>
        /// Fetches the proxy registered under HomeCommand.NAME and casts it to HomeProxy.
        /// </summary>
        HomeProxy homeProxy()
        {
            return (HomeProxy)facade.GetProxy(HomeCommand.NAME);
        }

        public void DestroyCollider()
        {
            Destroy(transform.GetComponent<Image>());
        }
        /// <summary>
        /// initUI must run before initBasicData, which reads the cached widgets. This path does not
        /// change notGetObj, index or the click handler.
        /// </summary>
        public void InitDataForUpdate(ActionItemData motion, Enum_enterActionDetial enter_type = Enum_enterActionDetial.FromAction)
        {
            enterType = enter_type;
            initUI();
            initBasic();
            curAction = motion;
            initBasicData(motion);
            Destroy(gameObject.GetComponent<Image>());
        }
        public void InitData(ActionItemData motion, int _index, int type_index = 0)
        {
            name = "Card" + _index;
            UIHelper.SetActive(true, gameObject);
            curAction = motion;
            initUI();
            if (!motion.isGet)
            {
                UIHelper.SetActive(true, notGetObj);
                UIHelper.SetActive(false, isNewObj);
            }
            else
            {
                UIHelper.SetActive(false, notGetObj);
                // For owned cards initBasicData then calls CheckIsShowTip, which decides the final
                // badge visibility.
                UIHelper.SetActive(motion.isNew, isNewObj);
            }
            initBasicData(motion);
            if (is_first)
            {
                // Registered only on the fill that follows the first widget lookup.
                UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString(), false).onClicked += handleClickSelect;
                is_first = false;
            }
            index = _index;
            typeIndex = type_index;
            updateOneAction();
        }


        protected override void GameUpdate()
        {

        }
        protected override void GameOnDestroy()
        {
        }
    }
}
