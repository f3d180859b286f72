/*
 * Runs a shop panel with three tabs: clothes, home themes, and feed with boxes. GameAwake finds
 * every widget by child path, sets the localized labels and routes all button clicks to
 * handleClick. After that, the InitShopData coroutine opens the tab the caller asked for. Each tab
 * switch compares the shop proxy's m_curShopType with m_lastShopType, so a tab's content is
 * rebuilt only when the tab actually changes. The isFirstInit flag mutes the button sound while
 * the code changes toggles itself. The cloth tab keeps each equip slot's scroll progress until a
 * new pet is shown, and red-dot tips refresh on Home_RedDotChange events.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public class UI_Shop : UI_CommonAni
    {
        //商店按钮和关闭按钮
        GameObject backBtn;

        /// <summary>
        /// Template that InitCurBoxData clones, once, into boxGridTrans to show the current grade
        /// box.
        /// </summary>
        GameObject cardShopItem;

        GameObject clothShopBtn;
        GameObject homeThemeShopBtn;
        GameObject feedShopBtn;

        /// <summary>
        /// Box carousel widgets. The arrow images are tinted grey by changeBtnState when no move is
        /// possible in that direction.
        /// </summary>
        Transform boxGridTrans;
        GameObject m_boxLeftBtn;
        GameObject m_boxRightBtn;
        Image m_boxLeftImage;
        Image m_boxRightImage;
        Text boxTips;

        Transform home_trans;
        Transform home_gridTrans;
        ScrollRect home_scroll;
        GameObject home_itemGO;
        Text home_titleTex;
        /// <summary>
        /// Pool of home theme items. It is filled on the first InitHomeShop call and reused on
        /// later calls.
        /// </summary>
        List<UI_ShopHomeItem> home_list = new List<UI_ShopHomeItem>();
        GameObject m_clothTipGO;
        GameObject m_eggTipGO;
        GameObject m_homeTipGO;
        GameObject m_feedTipGO;

        /// <summary>
        /// The order is fixed: index 0 is cloth, 1 is home and 2 is feed. ResetPos and
        /// SetStateByType pass indexes that rely on this order.
        /// </summary>
        List<GameObject> shopBtnList = new List<GameObject>();

        Transform feedBGTrans;
        Transform feedTrans;

        Transform feedParentTrans;
        GameObject raiseItem;
        Toggle foodToggle;
        Toggle waterToggle;
        Toggle clearToggle;
        Toggle moodToggle;
        ScrollRect feedScrollRect;
        Transform feedGridTrans;

        Transform foodSelectTrans;
        Transform waterSelectTrans;
        Transform clearSelectTrans;
        Transform moodSelectTrans;


        Toggle m_headToggle;
        Toggle m_FaceToggle;
        Toggle m_BodyToggle;
        Toggle m_SpecialToggle;

        Transform headSelectTrans;
        Transform faceSelectTrans;
        Transform bodySelectTrans;
        Transform specialSelectTrans;

        Transform clothTrans;
        Transform clothItem;
        Transform clothGridTrans;
        UI_ShopClothLayout clothLayout;
        Transform aboutDogTrans;
        GameObject leftBtn;
        GameObject rightBtn;
        GameObject toClothRoomBtn;
        Transform dogParentTrans;

        Transform rightTrans;
        Text top_petNameTex;
        GameObject top_sexF;
        GameObject top_sexM;

 
        Transform m_eggTrans;
        Text m_eggTitleTex;
        GameObject m_eggTipBtn;
        Transform m_eggParentTrans;
        Text m_eggTex;
        GameObject m_eggBuyBtn;
        GameObject m_dragGO;

        Transform m_aboutClothBtnGroup;

        /// <summary>
        /// Feed category that initFeedShop passes to GetFeedsByType. Each feed toggle handler sets
        /// it, and toFeedShop sets it from the entry data.
        /// </summary>
        Enum_FeedType feedType = Enum_FeedType.Food;
        /// <summary>
        /// While true, the next initFeedShop call rebuilds the feed list. Every feed toggle handler
        /// sets it to true just before calling initFeedShop.
        /// </summary>
        bool isFeedShopFirst = true;
        /// <summary>
        /// Pool of feed item views. createFeedItems grows it, or hides the surplus items, instead
        /// of destroying them.
        /// </summary>
        List<UI_ShopRaiseItem> raiseItems = new List<UI_ShopRaiseItem>();

        EQUIP_POS clothType = EQUIP_POS.ewsHead;
        /// <summary>
        /// When true, initClothShop selects the head toggle first. createDog sets it back to true,
        /// so a dog rebuilt outside initClothShop causes the next initClothShop call to reselect
        /// head.
        /// </summary>
        bool isClothShopFirst = true;
        /// <summary>
        /// The toggle that ctrStateOfInteract last made non-interactable. Feed and cloth toggles
        /// share this field.
        /// </summary>
        Toggle _lastOne = null;

        //egg hatch
        bool isFirstInitEgg = true;
        /// <summary>
        /// Pet id, as a string, that GetClothsByPet filters clothes by. It is updated before every
        /// cloth list rebuild.
        /// </summary>
        string curPetID = string.Empty;
        ShopVO _shop_egg;
        int[] egg_price;//蛋类型|蛋数量|价格类型|价格数量|限购类型|显示排序
        GameObject eggPrefab;
        /// <summary>
        /// Saved scroll progress of the cloth grid for each equip slot. Switching back to a slot
        /// restores its position, and the dictionary is cleared when a new dog is created.
        /// </summary>
        Dictionary<EQUIP_POS, float> _dicClothLastProgress = new Dictionary<EQUIP_POS, float>();

        //box
        int curBoxIndex;
        UI_ShopItem boxShopItemUI;
        /// <summary>
        /// Can be null when the requested index has no data. changeBtnState and the arrow guards in
        /// handleClick both check for that.
        /// </summary>
        GradeShopData curGradeShopData;


        /// <summary>
        /// True while the code drives tabs and toggles itself. The handlers check it and play the
        /// button sound only when it is false.
        /// </summary>
        bool isFirstInit = true;
        public bool isCardShopFirst = true;

        /// <summary>
        /// Resolves every widget by its hierarchy path. It adds the labels, listeners and runtime
        /// components, then hides the feed and cloth panels until a tab is chosen.
        /// </summary>
        protected override void GameAwake()
        {
            base.GameAwake();

            backBtn = m_uiTrans.FindChild("Title/TL/Exit/Exit").gameObject;
            
            clothShopBtn = m_uiTrans.FindChild("Title/toggleBtn/ClothBtn/Btn").gameObject;
            homeThemeShopBtn = m_uiTrans.transform.FindChild("Title/toggleBtn/ActionBtn/Btn").gameObject;
            feedShopBtn = m_uiTrans.transform.FindChild("Title/toggleBtn/FeedBtn/Btn").gameObject;

            shopBtnList.Add(clothShopBtn);
            shopBtnList.Add(homeThemeShopBtn);
            shopBtnList.Add(feedShopBtn);

            feedBGTrans = m_uiTrans.transform.FindChild("newFeedShopBG");
            feedTrans = m_uiTrans.transform.FindChild("newFeedShop");
            feedParentTrans = feedTrans.FindChild("feedShop");
            raiseItem = feedParentTrans.FindChild("RaiseItem").gameObject;
            foodToggle = feedParentTrans.FindChild("aboutFeedBtn/FoodBtn").GetComponent<Toggle>();
            waterToggle = feedParentTrans.FindChild("aboutFeedBtn/WaterBtn").GetComponent<Toggle>();
            clearToggle = feedParentTrans.FindChild("aboutFeedBtn/ClearBtn").GetComponent<Toggle>();
            moodToggle = feedParentTrans.FindChild("aboutFeedBtn/MoodBtn").GetComponent<Toggle>();

            foodSelectTrans = foodToggle.transform.FindChild("select");
            waterSelectTrans = waterToggle.transform.FindChild("select");
            clearSelectTrans = clearToggle.transform.FindChild("select");
            moodSelectTrans = moodToggle.transform.FindChild("select");

            feedScrollRect = feedParentTrans.FindChild("Scroll").GetComponent<ScrollRect>();
            feedGridTrans = feedScrollRect.transform.FindChild("Viewport/Grid");


            boxGridTrans = feedTrans.FindChild("boxShop/Grid");
            m_boxLeftBtn = feedTrans.FindChild("boxShop/left").gameObject;
            m_boxRightBtn = feedTrans.FindChild("boxShop/right").gameObject;
            m_boxLeftImage = m_boxLeftBtn.transform.FindChild("right").GetComponent<Image>();
            m_boxRightImage = m_boxRightBtn.transform.FindChild("right").GetComponent<Image>();
            boxTips = feedTrans.FindChild("boxShop/tips").GetComponent<Text>();

            cardShopItem = m_uiTrans.transform.FindChild("UI_ShopItem").gameObject;

            home_trans = m_uiTrans.transform.FindChild("homeShop");
            home_scroll = home_trans.FindChild("Scroll").GetComponent<ScrollRect>();
            home_gridTrans = home_scroll.transform.FindChild("Viewport/Grid");
            home_itemGO = home_trans.FindChild("homeItem").gameObject;
            home_titleTex = home_trans.FindChild("title/titleTex").GetComponent<Text>();
            // The home tab title is set only once, here. InitHomeShop fills only the items.
            home_titleTex.text = ConvertDataMgr.GetTextByID("379");
            // The home item is a template that CreateOnePrefab copies, so it stays hidden.
            UIHelper.SetActive(false, home_itemGO.gameObject);

            clothTrans = m_uiTrans.transform.FindChild("clothShop");
            clothItem = clothTrans.transform.FindChild("clothItem");
            // clothItem is the prefab the layout copies. It is hidden so the template itself never
            // shows in the grid.
            clothItem.gameObject.SetActive(false);
            clothGridTrans = clothTrans.transform.FindChild("Scroll/Viewport/Grid");
            // The virtualised layout is added to the grid at runtime. createClothItems initialises
            // it on first use and later only refreshes its data.
            clothLayout = clothGridTrans.gameObject.AddComponent<UI_ShopClothLayout>();

            //(子)左侧
            aboutDogTrans = clothTrans.FindChild("aboutCloth/aboutDog");
            leftBtn = aboutDogTrans.FindChild("left").gameObject;
            rightBtn = aboutDogTrans.FindChild("right").gameObject;

            // toClothRoomBtn is assigned only inside this callback, so handleClick can match that
            // button only after the callback has run.
            PrefabInPrefab.GetChild(aboutDogTrans.FindChild("toClothRoom"), (GameObject obj) =>
            {
                toClothRoomBtn = obj;

                UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData()
                {
                    text = ConvertDataMgr.GetTextByID("37"),
                    clickEvent = handleClick,
                });
            });

            dogParentTrans = aboutDogTrans.FindChild("3D/Pet");
            m_dragGO = aboutDogTrans.FindChild("Drag").gameObject;
            //(子)右侧
            rightTrans = clothTrans.FindChild("aboutCloth/right");
            top_petNameTex = rightTrans.FindChild("ChangeName/Text").GetComponent<Text>();
            top_sexF = rightTrans.FindChild("ChangeName/Sex/Sex_F").gameObject;
            top_sexM = rightTrans.FindChild("ChangeName/Sex/Sex_M").gameObject;

            m_aboutClothBtnGroup = clothTrans.FindChild("aboutClothBtn");
            m_headToggle = m_aboutClothBtnGroup.FindChild("HeadBtn").GetComponent<Toggle>();
            m_FaceToggle = m_aboutClothBtnGroup.FindChild("FaceBtn").GetComponent<Toggle>();
            m_BodyToggle = m_aboutClothBtnGroup.FindChild("BodyBtn").GetComponent<Toggle>();
            m_SpecialToggle = m_aboutClothBtnGroup.FindChild("SpecialBtn").GetComponent<Toggle>();
            headSelectTrans = m_headToggle.transform.FindChild("select");
            faceSelectTrans = m_FaceToggle.transform.FindChild("select");
            bodySelectTrans = m_BodyToggle.transform.FindChild("select");
            specialSelectTrans = m_SpecialToggle.transform.FindChild("select");

            m_headToggle.onValueChanged.AddListener(headToggleChange);
            m_FaceToggle.onValueChanged.AddListener(faceToggleChange);
            m_BodyToggle.onValueChanged.AddListener(bodyToggleChange);
            m_SpecialToggle.onValueChanged.AddListener(specialToggleChange);

            m_eggTrans = rightTrans.FindChild("egg");
            m_eggTitleTex = m_eggTrans.Find("Title/Text").GetComponent<Text>();
            // m_eggTipBtn is assigned only in this callback. UIHelper.OnClick below receives
            // whatever value the field holds when it runs.
            PrefabInPrefab.GetChild(m_eggTrans.FindChild("Hintbtn"), (GameObject obj)=> {

                m_eggTipBtn = obj;
            });

            // The buy button and its tip are resolved in this callback. The tip is reparented onto
            // the button so it moves and hides with the button.
            PrefabInPrefab.GetChild(m_eggTrans.FindChild("Buy"), (GameObject obj) =>
            {
                m_eggBuyBtn = obj;

                m_eggTipGO = m_eggTrans.transform.FindChild("Buy/BuyTip").gameObject;
                m_eggTipGO.transform.SetParent(m_eggBuyBtn.transform);
                // Making the tip the last sibling draws it after the button's other children, so
                // it appears on top.
                m_eggTipGO.transform.SetAsLastSibling();
            });

            m_eggParentTrans = m_eggTrans.Find("eggParent/egg");
            m_eggTex = m_eggTrans.Find("chips").GetComponent<Text>();

            m_eggTitleTex.text = ConvertDataMgr.GetTextByID("220");

            foodToggle.onValueChanged.AddListener(foodToggleChange);
            waterToggle.onValueChanged.AddListener(waterToggleChange);
            clearToggle.onValueChanged.AddListener(clearToggleChange);
            moodToggle.onValueChanged.AddListener(moodToggleChange);

            // The feed, feed background and cloth panels start hidden. SetStateByType later shows
            // only the panel for the chosen tab.
            UIHelper.SetActive(false, new GameObject[]
            {
                feedTrans.gameObject,
                clothTrans.gameObject,
                feedBGTrans.gameObject,
            });
            m_clothTipGO = clothShopBtn.transform.FindChild("Tip").gameObject;
            m_homeTipGO = homeThemeShopBtn.transform.FindChild("Tip").gameObject;
            m_feedTipGO = feedShopBtn.transform.FindChild("Tip").gameObject;
            boxTips.text = ConvertDataMgr.GetTextByID("79");
            homeThemeShopBtn.transform.FindChild("Text").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("74");
            clothShopBtn.transform.FindChild("Text").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("73");
            feedShopBtn.transform.FindChild("Text").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("75");

            foodToggle.transform.FindChild("notSelect/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("51");
            foodToggle.transform.FindChild("select/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("51");
            waterToggle.transform.FindChild("notSelect/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("52");
            waterToggle.transform.FindChild("select/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("52");
            clearToggle.transform.FindChild("notSelect/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("53");
            clearToggle.transform.FindChild("select/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("53");
            moodToggle.transform.FindChild("notSelect/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("54");
            moodToggle.transform.FindChild("select/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("54");

            m_headToggle.transform.FindChild("notSelect/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("7");
            m_headToggle.transform.FindChild("select/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("7");
            m_FaceToggle.transform.FindChild("notSelect/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("8");
            m_FaceToggle.transform.FindChild("select/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("8");
            m_BodyToggle.transform.FindChild("notSelect/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("9");
            m_BodyToggle.transform.FindChild("select/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("9");
            m_SpecialToggle.transform.FindChild("notSelect/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("10");
            m_SpecialToggle.transform.FindChild("select/Label").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("10");

            // Every button shares one handler. handleClick tells the buttons apart by comparing
            // the clicked GameObject with these fields.
            UIHelper.OnClick(handleClick,
                      m_boxLeftBtn,
                      m_boxRightBtn,
                      backBtn,
                      leftBtn,
                      rightBtn,
                      clothShopBtn,
                      feedShopBtn,
                      homeThemeShopBtn,
                      m_eggBuyBtn,
                      m_eggTipBtn);

            // Adds the drag handler to the pet view's drag area, but only when that child exists.
            if (m_dragGO != null)
            {
                m_dragGO.AddComponent<UI_YardClothPetDrag>();
            }
            // Sets the tab and egg tips from the current red-dot state before the first event
            // arrives.
            UpdateTip();
        }

        /// <summary>
        /// The cloth tab tip and the egg buy tip both follow the equip lottery red dot. The home
        /// and feed tips are always hidden here.
        /// </summary>
        void UpdateTip()
        {
            bool _show_cloth = GameProxy.m_PlayerInfo.LocalRedDot.equip_lottery_avaliable;

            UIHelper.SetActive(_show_cloth, new GameObject[]
            {
                m_clothTipGO,m_eggTipGO
            });

            UIHelper.SetActive(false, new GameObject[]
            {
                m_homeTipGO,
                m_feedTipGO
            });
        }

        /// <summary>
        /// Locks the given toggle so it cannot be clicked again and unlocks the one locked before
        /// it. It runs on both on and off events, so the toggle whose event fired last ends up
        /// locked. Because _lastOne is shared, a change in one toggle group unlocks the last locked
        /// toggle of the other group.
        /// </summary>
        void ctrStateOfInteract(Toggle toggle)
        {
            if (_lastOne != null)
            {
                _lastOne.GetComponent<Toggle>().interactable = true;
            }
            toggle.GetComponent<Toggle>().interactable = false;
            _lastOne = toggle;
        }

        /// <summary>
        /// When switched on, it sets the Food type and forces a fresh list through isFeedShopFirst
        /// before calling initFeedShop. The final isOn assignment makes direct calls from
        /// toFeedShop move the toggle itself.
        /// </summary>
        void foodToggleChange(bool state)
        {
            if (state)
            {
                if (!isFirstInit)
                {
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu, null);
                }
                feedType = Enum_FeedType.Food;
                isFeedShopFirst = true;
                initFeedShop();
            }

            ctrStateOfInteract(foodToggle);

            UIHelper.SetActive(state, foodSelectTrans.gameObject);
            foodToggle.isOn = state;
        }

        /// <summary>
        /// Same flow as foodToggleChange, but for the Water feed type.
        /// </summary>
        void waterToggleChange(bool state)
        {
            if (state)
            {
                if (!isFirstInit)
                {
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu, null);
                }
                feedType = Enum_FeedType.Water;
                isFeedShopFirst = true;
                initFeedShop();
            }

            ctrStateOfInteract(waterToggle);
            UIHelper.SetActive(state, waterSelectTrans.gameObject);
            waterToggle.isOn = state;

        }

        /// <summary>
        /// Same flow as foodToggleChange, but for the Clean feed type.
        /// </summary>
        void clearToggleChange(bool state)
        {
            if (state)
            {
                if (!isFirstInit)
                {
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu, null);
                }
                feedType = Enum_FeedType.Clean;
                isFeedShopFirst = true;
                initFeedShop();
            }

            ctrStateOfInteract(clearToggle);
            UIHelper.SetActive(state, clearSelectTrans.gameObject);
            clearToggle.isOn = state;
        }

        /// <summary>
        /// Same flow as foodToggleChange, but for the Mood feed type.
        /// </summary>
        void moodToggleChange(bool state)
        {
            if (state)
            {
                if (!isFirstInit)
                {
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu, null);
                }
                feedType = Enum_FeedType.Mood;
                isFeedShopFirst = true;
                initFeedShop();
            }

            ctrStateOfInteract(moodToggle);
            UIHelper.SetActive(state, moodSelectTrans.gameObject);
            moodToggle.isOn = state;
        }

        /// <summary>
        /// Rebuilds the list only when isFeedShopFirst is set, but always scrolls back to the top,
        /// because a vertical scrollbar value of 1 is the top. Clearing the flag afterwards makes
        /// later calls only reset the scroll.
        /// </summary>
        void initFeedShop()
        {
            if (isFeedShopFirst)
            {
                createFeedItems(raiseItem, feedGridTrans, shopProxy().GetFeedsByType((int)feedType));
            }
            feedScrollRect.verticalScrollbar.value = 1f;
            isFeedShopFirst = false;
        }

        /// <summary>
        /// Reuses pooled items instead of recreating them. With an empty pool, it clears the grid
        /// and creates one item per entry. With a pool of 3 and 5 entries, items 0 to 2 are rebound
        /// and 2 new ones are created. With a pool of 5 and 3 entries, items 0 to 2 are rebound and
        /// items 3 and 4 are hidden.
        /// </summary>
        void createFeedItems(GameObject copy_item, Transform parent, List<ShopVO> feed_list)
        {
            if (raiseItems == null || raiseItems.Count == 0)
            {
                // This branch runs only when the pool is empty, so clearing the grid removes
                // nothing that the pool still refers to.
                UIHelper.DestroyAllChildren(parent);
                for (int i = 0; i < feed_list.Count; i++)
                {
                    UI_ShopRaiseItem _raiseItemUI = UIHelper.CreateOnePrefab<UI_ShopRaiseItem>(copy_item, parent.gameObject);
                    _raiseItemUI.InitShopRaiseData(feed_list[i]);
                    UIHelper.SetActive(true, _raiseItemUI.gameObject);
                    raiseItems.Add(_raiseItemUI);
                }
            }
            else
            {
                if (feed_list.Count >= raiseItems.Count)
                {
                    for (int i = 0; i < feed_list.Count; i++)
                    {
                        if (i >= raiseItems.Count)
                        {
                            UI_ShopRaiseItem _raiseItemUI = UIHelper.CreateOnePrefab<UI_ShopRaiseItem>(copy_item, parent.gameObject);
                            _raiseItemUI.InitShopRaiseData(feed_list[i]);
                            UIHelper.SetActive(true, _raiseItemUI.gameObject);
                            raiseItems.Add(_raiseItemUI);
                        }
                        else
                        {
                            raiseItems[i].InitShopRaiseData(feed_list[i]);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < raiseItems.Count; i++)
                    {
                        if (i >= feed_list.Count)
                        {
                            UIHelper.SetActive(false, raiseItems[i].gameObject);
                        }
                        else
                        {
                            raiseItems[i].InitShopRaiseData(feed_list[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks every pooled item whose resID equals res_id and unmarks all the others. Hidden
        /// surplus items are included, because the loop walks the whole pool.
        /// </summary>
        public void UpdateRaiseItemState(string res_id)
        {
            for (int i = 0; i < raiseItems.Count; i++)
            {
                if (raiseItems[i].resID.Equals(res_id))
                {
                    raiseItems[i].IsShowSelect(true);
                }
                else
                {
                    raiseItems[i].IsShowSelect(false);
                }
            }
        }

        /// <summary>
        /// Fetches the shop proxy from the facade by command name on every call. The result is
        /// never cached.
        /// </summary>
        UI_ShopProxy shopProxy()
        {
            return (UI_ShopProxy)facade.GetProxy(UI_ShopCommand.NAME.ToString());
        }

        /*-----------------ClothToggleChange ---star----------------*/
        void headToggleChange(bool state)
        {
            ClothToggleChange(m_headToggle, state, EQUIP_POS.ewsHead, headSelectTrans.gameObject);
        }

        void faceToggleChange(bool state)
        {
            ClothToggleChange(m_FaceToggle, state, EQUIP_POS.ewsFace, faceSelectTrans.gameObject);
        }

        void bodyToggleChange(bool state)
        {
            ClothToggleChange(m_BodyToggle, state, EQUIP_POS.ewsBody, bodySelectTrans.gameObject);
        }

        void specialToggleChange(bool state)
        {
            ClothToggleChange(m_SpecialToggle, state, EQUIP_POS.ewsSpecial, specialSelectTrans.gameObject);
        }

        /// <summary>
        /// Turning on selects the slot and rebuilds the grid, which restores that slot's saved
        /// progress. Turning off saves the grid's progress under the type argument, not under
        /// clothType, so the slot being left is recorded correctly.
        /// </summary>
        void ClothToggleChange(Toggle toggle, bool state,EQUIP_POS type,GameObject selectGo)
        {
            if (state)
            {
                if (!isFirstInit)
                {
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu, null);
                }
                clothType = type;
                createClothItems();
            }
            else
            {
                SetClothLastProgress(type);
            }
            ctrStateOfInteract(toggle);
            UIHelper.SetActive(state, selectGo);
            toggle.isOn = state;
        }
        /*-----------------ClothToggleChange ---end-----------------*/

        void initClothShop(int pet_id)
        {
            curPetID = pet_id.ToString();

            if (isClothShopFirst)
            {
                headToggleChange(true);
            }

            UIHelper.SetActive(false, rightTrans.gameObject);
            dogParentTrans.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

            createDog(pet_id.ToString());
            isClothShopFirst = false;

            UpdateTip();
            InitEgg(shopProxy().clothChips, isFirstInitEgg);
        }

        /// <summary>
        /// Reads the pet at curPetIndex in the proxy's list. An empty name falls back to the
        /// localized default from PetVO.name9. Any sex other than sexF shows the male icon.
        /// </summary>
        void initName()
        {
            Pet _p = shopProxy().petList[shopProxy().curPetIndex];

            PetVO _pet_data = DataBase.GetData<PetVO>(_p.id.ToString());
            top_petNameTex.text = (string.IsNullOrEmpty(_p.name)) ? ConvertDataMgr.GetTextByID(_pet_data.name9.ToString()) : _p.name;

            if (_p.sex == SEX.sexF)
            {
                UIHelper.SetActive(true, top_sexF);
                UIHelper.SetActive(false, top_sexM);
            }
            else {
                UIHelper.SetActive(false, top_sexF);
                UIHelper.SetActive(true, top_sexM);
            }
        }

        /// <summary>
        /// Spins the current egg around the up axis, starting from its present rotation. It does
        /// nothing until the egg model has loaded.
        /// </summary>
        public void RollEgg()
        {
            if (eggPrefab != null)
            {
                StartCoroutine(UIHelper.RollBox(eggPrefab.transform, eggPrefab.transform.localEulerAngles, Vector3.up));
            }
        }

        /// <summary>
        /// Loads the shop entry for the egg and splits its trimmed saleCost on '^' into ints, using
        /// the layout given at egg_price. It reloads a random egg model every call, and the load
        /// callback clears isFirstInitEgg. The buy button's count and icon come from egg_price[1]
        /// and egg_price[0], and are set only when is_first is true.
        /// </summary>
        public void InitEgg(int _cur_chips, bool is_first = false)
        {
            _shop_egg = DataBase.GetData<ShopVO>("90001");
            egg_price = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(_shop_egg.saleCost), '^');

            // Text 46 is formatted with the chip count as its argument.
            m_eggTex.text = ConvertDataMgr.GetTextByID("46", _cur_chips.ToString());

            CommonDataMgr.GetRandomEgg(m_eggParentTrans.gameObject, (GameObject obj) =>
            {
                isFirstInitEgg = false;
                eggPrefab = obj;
            }, true);

            if (is_first)
            {
                UIHelper.FillCommonBtn(m_eggBuyBtn, new UIHelper.FillCommonBtnData()
                {
                    num = egg_price[1].ToString(),
                    text = ConvertDataMgr.GetTextByID("221"),
                    iconID = egg_price[0].ToString()
                });
            }

        }

        public void InitClothTexData()
        {
            UIHelper.SetActive(true, rightTrans.gameObject);
        }

        /// <summary>
        /// Saves the current slot's progress before rebuilding. The rebuild then reads that same
        /// value back, so the grid keeps its scroll position when the pet changes.
        /// </summary>
        public void updateClothUI(int pet_id)
        {
            curPetID = pet_id.ToString();
            SetClothLastProgress(clothType);
            createClothItems();
        }

        /// <summary>
        /// The order matters. The model is built first. Clearing the saved progress means every
        /// slot of the new pet starts at progress 0. Then the grid, the right panel, the name and
        /// the swap arrows are refreshed.
        /// </summary>
        public void createDog(string pet_id)
        {
            PetVO _pet = DataBase.GetData<PetVO>(pet_id);

            isClothShopFirst = true;
            curPetID = pet_id;
            createOneDog(_pet);
            CleanLastProgress();
            createClothItems();
            InitClothTexData();
            initName();
            checkIsCanSwape();
        }

        /// <summary>
        /// Destroys the old model. It also removes the command registered as BattleReadyPet, the
        /// same name passed to InitStructPetData below.
        /// </summary>
        void createOneDog(PetVO _pet)
        {
            UIHelper.DestroyAllChildren(dogParentTrans);

            facade.RemoveCmd(CMD_Enum.BattleReadyPet.ToString());

            // The pet is built with the equipped cloth ids, so the model already wears them.
            uint[] _current_used = shopProxy().getEquipedClothID().ToArray();

            StructPet structPetData = CommonDataMgr.InitStructPetData(dogParentTrans.gameObject,
                Vector3.zero, Vector3.zero, Vector3.one * _pet.scaleBattle,
                CMD_Enum.BattleReadyPet.ToString(), _pet.bundle, _pet.prefabBattle, _current_used,
                ClothMgr.PoseType.LikeHuman, Enum_Layer.UIPet, Shadow.ShadowType.None, 0);

            structPetData.isLocalRotate = true;

            CommonDataMgr.CreateDog(structPetData);
        }

        private void CleanLastProgress()
        {
            _dicClothLastProgress.Clear();
        }

        /// <summary>
        /// Does nothing before the layout has been initialised, because there is no progress to
        /// read yet. Otherwise it adds or overwrites the entry for pos.
        /// </summary>
        private void SetClothLastProgress(EQUIP_POS pos)
        {
            if (!clothLayout.Inited)
            {
                return;
            }
            if (!_dicClothLastProgress.ContainsKey(pos))
            {
                _dicClothLastProgress.Add(pos, clothLayout.CurProgress());
            }
            else
            {
                _dicClothLastProgress[pos] = clothLayout.CurProgress();
            }
        }

        /// <summary>
        /// Returns 0 for a slot that was never saved, so an unvisited slot opens at progress 0.
        /// </summary>
        private float GetClothLastProgress()
        {
            if (_dicClothLastProgress.ContainsKey(clothType))
            {
                return _dicClothLastProgress[clothType];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Clears the proxy's selected cloth id before the list changes. The first call configures
        /// the layout and loads data. Later calls only swap the data and restore the saved progress
        /// of the current slot.
        /// </summary>
        private void createClothItems()
        {
            shopProxy().selectClothID = string.Empty;

            List<UI_ShopClothItem.ShopClothData> _list_data = shopProxy().GetClothsByPet(curPetID, clothType);

            if (!clothLayout.Inited)
            {
                clothLayout.DoInit(new JLayoutConfig
                {
                    prefab = clothItem,
                    dir = GridLayoutGroup.Axis.Vertical,
                    cellSize = new Vector2(144, 224),
                    spacing = new Vector2(6, 8),
                    dirCellWidth = 4,
                    dirViewLen = 355f,
                    frameWorkCnt = 4,
                    progress = GetClothLastProgress(),
                    bufHalfCnt = 1,
                }, _list_data);
            }
            else
            {
                clothLayout.RefreshDatas(_list_data, new ModifyConfig
                {
                    progress = GetClothLastProgress(),
                });
            }

        }

        /// <summary>
        /// Entry coroutine for opening the shop. The panels and the proxy's current type are set
        /// before the 0.2 second wait, and the object is activated after it. The toX(false) calls
        /// skip the panel switching and only rebuild when the current type differs from the last
        /// one. isFirstInit stays true throughout, so no click sound plays.
        /// </summary>
        public IEnumerator InitShopData(Enum_ShopType shop_type, bool is_first)
        {
            isFirstInit = true;

            SetStateByType(shop_type);

            yield return new WaitForSeconds(0.2f);
            UIHelper.SetActive(true, gameObject);

            if (shop_type == Enum_ShopType.HomeShop)
            {
                toHomeThemeShop(false);
            }
            else if (shop_type == Enum_ShopType.ClothShop)
            {
                toClothShop(false);
            }
            else if (shop_type == Enum_ShopType.RaiseShop)
            {
                toFeedShop(false);
            }

            isFirstInit = false;
        }

        GameProxy gameProxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        public void initCardShop()
        {
            createBoxItems();
        }

        /// <summary>
        /// Starts at the box for the player's arena grade minus one. For example, grade 3 gives
        /// index 2. When the shop was entered for box details, that box's data is sent with
        /// ClickShopBoxItem, and it may be null.
        /// </summary>
        void createBoxItems() {
            GradeShopData _gradeShop = InitCurBoxData(GameProxy.m_PlayerInfo.playervo.arena_grade - 1);
            if (shopProxy().m_enterShopData.second_type == Enum_SecondUIType.BoxDetial)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.ClickShopBoxItem.ToString(), _gradeShop));
            }
        }

        /// <summary>
        /// curGradeShopData is assigned even when the lookup returns null, so the arrows show the
        /// empty state. curBoxIndex moves only on a hit. The item view is cloned once and then
        /// reused for every box. The arrow colours are refreshed in every case.
        /// </summary>
        GradeShopData InitCurBoxData(int _index)
        {
            GradeShopData _gradeShop = shopProxy().GetGradeShopDataByIndex(_index);
            curGradeShopData = _gradeShop;
            if (_gradeShop != null)
            {
                curGradeShopData = _gradeShop;
                curBoxIndex = _index;
                if (boxShopItemUI == null)
                {
                    boxShopItemUI = UIHelper.CloneT<UI_ShopItem>(boxGridTrans,
                                                       cardShopItem,
                                                       1,
                                                       true,
                                                       false,
                                                       true);
                }
                boxShopItemUI.InitBoxData(Enum_ShopItemType.FromBox, _gradeShop);
                UIHelper.SetActive(true, boxShopItemUI.gameObject);
            }

            changeBtnState();
            return _gradeShop;
        }

        /// <summary>
        /// Grey with alpha 77 marks a blocked arrow, and opaque white marks an open one. The cases
        /// are checked in order: null dims right, index 0 dims left, index equal to arena_grade
        /// dims right, isEnd dims right, and anything else leaves both open. For example, with
        /// grade 3 and index 3, the right arrow is dimmed.
        /// </summary>
        void changeBtnState() {
            if (curGradeShopData == null)
            {
                m_boxRightImage.color = new Color32(141, 141, 141, 77);
                m_boxLeftImage.color = new Color32(255, 255, 255, 255);
            }
            else if (curGradeShopData.index == 0)
            {
                m_boxLeftImage.color = new Color32(141, 141, 141, 77);
                m_boxRightImage.color = new Color32(255, 255, 255, 255);
            }
            else if (curGradeShopData.index == GameProxy.m_PlayerInfo.playervo.arena_grade)
            {
                m_boxRightImage.color = new Color32(141, 141, 141, 77);
                m_boxLeftImage.color = new Color32(255, 255, 255, 255);
            }
            else if (curGradeShopData.isEnd)
            {
                m_boxRightImage.color = new Color32(141, 141, 141, 77);
                m_boxLeftImage.color = new Color32(255, 255, 255, 255);
            }
            else
            {
                m_boxRightImage.color = new Color32(255, 255, 255, 255); ;
                m_boxLeftImage.color = new Color32(255, 255, 255, 255);
            }
        }

        /// <summary>
        /// The first call builds one item per home data entry. Later calls rebind the pooled items
        /// by index, so the item count stays what the first build produced.
        /// </summary>
        public void InitHomeShop()
        {
            List<ShopHomeDataUI> _home_dataList = shopProxy().homeDataList;
            if (home_list == null || home_list.Count == 0)
            {
                UIHelper.DestroyAllChildren(home_gridTrans);
                for (int i = 0; i < _home_dataList.Count; i++)
                {
                    UI_ShopHomeItem _homeItem = UIHelper.CreateOnePrefab<UI_ShopHomeItem>(home_itemGO, home_gridTrans.gameObject);
                    UIHelper.SetActive(true, _homeItem.gameObject);
                    _homeItem.InitData(_home_dataList[i]);
                    home_list.Add(_homeItem);
                }
            }
            else {
                for (int i = 0; i < home_list.Count; i++)
                {
                    home_list[i].InitData(_home_dataList[i]);
                }
            }
        }

        /// <summary>
        /// Sets the proxy's current type and shows only that tab's panel. It also raises the tab
        /// button whose index matches the order of shopBtnList. Only the feed tab shows
        /// feedBGTrans. A type outside the three handled ones changes nothing.
        /// </summary>
        void SetStateByType(Enum_ShopType _shop_type)
        {
            if (_shop_type == Enum_ShopType.HomeShop)
            {
                //初始化主题
                shopProxy().m_curShopType = Enum_ShopType.HomeShop;
                UIHelper.SetActive(true, home_trans.gameObject);

                UIHelper.SetActive(false, new GameObject[]
                {
                    feedTrans.gameObject,
                    clothTrans.gameObject,feedBGTrans.gameObject
                });
                ResetPos(1);
            }
            else if (_shop_type == Enum_ShopType.ClothShop)
            {
                ResetPos(0);
                UIHelper.SetActive(false, new GameObject[]
                {
                    home_trans.gameObject,
                    feedTrans.gameObject,feedBGTrans.gameObject
                });
                UIHelper.SetActive(true, clothTrans.gameObject);

                shopProxy().m_curShopType = Enum_ShopType.ClothShop;
            }
            else if (_shop_type == Enum_ShopType.RaiseShop)
            {
                shopProxy().m_curShopType = Enum_ShopType.RaiseShop;

                UIHelper.SetActive(false, new GameObject[]
                {
                    home_trans.gameObject,
                    clothTrans.gameObject
                });

                UIHelper.SetActive(true, feedTrans.gameObject);
                UIHelper.SetActive(true, feedBGTrans.gameObject);

                ResetPos(2);
            }
        }

        /// <summary>
        /// A click (is_show true) plays the sound unless setup is running, then sets isFirstInit so
        /// the toggle changes inside initClothShop stay silent. It also switches the panels. The
        /// tab is rebuilt only when the current type differs from m_lastShopType, so clicking the
        /// active tab rebuilds nothing.
        /// </summary>
        void toClothShop(bool is_show = true)
        {
            if (is_show)
            {
                if (!isFirstInit)
                {
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu, null);
                }
                isFirstInit = true;

                shopProxy().m_curShopType = Enum_ShopType.ClothShop;

                UIHelper.SetActive(false, new GameObject[]
                {
                    home_trans.gameObject,
                    feedTrans.gameObject,feedBGTrans.gameObject
                });

                UIHelper.SetActive(true, clothTrans.gameObject);
                ResetPos(0);
            }

            if (shopProxy().m_curShopType != shopProxy().m_lastShopType)
            {
                shopProxy().m_lastShopType = shopProxy().m_curShopType;
                initClothShop(shopProxy().curPetType);

                isFirstInit = false;
            }
        }

        /// <summary>
        /// Same guard as toClothShop. The home tab has no toggles, so isFirstInit is left
        /// untouched.
        /// </summary>
        void toHomeThemeShop(bool is_show = true)
        {
            if (is_show)
            {
                if (!isFirstInit)
                {
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu, null);
                }
                shopProxy().m_curShopType = Enum_ShopType.HomeShop;
                UIHelper.SetActive(true, home_trans.gameObject);

                UIHelper.SetActive(false, new GameObject[]
                {
                    feedTrans.gameObject,
                    clothTrans.gameObject,feedBGTrans.gameObject
                });
                ResetPos(1);
            }

            if (shopProxy().m_curShopType != shopProxy().m_lastShopType)
            {
                shopProxy().m_lastShopType = shopProxy().m_curShopType;
                InitHomeShop();
            }
        }

        /// <summary>
        /// On a rebuild, it refreshes the box carousel and the list for the current feedType. It
        /// then takes raise_type from the entry data and fires the matching toggle handler. That
        /// handler sets isFeedShopFirst, so the list is rebuilt again for that type. For example,
        /// Water calls waterToggleChange(true), and an unknown type falls back to Food.
        /// </summary>
        void toFeedShop(bool is_show = true)
        {
            if (is_show)
            {
                if (!isFirstInit)
                {
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu, null);
                }
                isFirstInit = true;

                shopProxy().m_curShopType = Enum_ShopType.RaiseShop;

                UIHelper.SetActive(false, new GameObject[]
                {
                    home_trans.gameObject,
                    clothTrans.gameObject
                });

                UIHelper.SetActive(true, feedTrans.gameObject);
                UIHelper.SetActive(true, feedBGTrans.gameObject);
                ResetPos(2);
            }

            if (shopProxy().m_curShopType != shopProxy().m_lastShopType)
            {
                shopProxy().m_lastShopType = shopProxy().m_curShopType;

                initCardShop();

                initFeedShop();

                Enum_FeedType _type = shopProxy().m_enterShopData.raise_type;
                feedType = _type;
                switch (_type)
                {
                    case Enum_FeedType.Food:
                        foodToggleChange(true);
                        break;
                    case Enum_FeedType.Water:
                        waterToggleChange(true);
                        break;
                    case Enum_FeedType.Clean:
                        clearToggleChange(true);
                        break;
                    case Enum_FeedType.Mood:
                        moodToggleChange(true);
                        break;
                    default:
                        foodToggleChange(true);
                        break;
                }
                isFirstInit = false;
            }
        }

        /// <summary>
        /// The selected tab button is lifted 15 units on Y, and all the others return to their
        /// local origin.
        /// </summary>
        void ResetPos(int btn_index)
        {
            for (int i = 0; i < shopBtnList.Count; i++)
            {
                if (btn_index == i)
                {
                    shopBtnList[i].transform.localPosition = new Vector3(0f, 15f, 0f);
                }
                else {
                    shopBtnList[i].transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// A single dispatcher for every wired button. The close paths reset m_lastShopType to
        /// None, so the next time a tab opens, its type differs and its content is rebuilt.
        /// </summary>
        void handleClick(GameObject go)
        {
            if (go == backBtn)
            {
                // The back button works only when UI_HomeNode allows closing. Otherwise the click
                // is ignored.
                if (!UI_HomeNode.CanCloseClick())
                {
                    return;
                }
                closeUI(() =>
                {
                    UI_GameGuider.CheckUIGameGuider("10025");
                    facade.DispatchEvent(new GameEvent(Event_Enum.ShopBackHome.ToString()));
                    shopProxy().m_lastShopType = Enum_ShopType.None;
                    UIHelper.SetActive(false, gameObject);
                }, 0.2f);
            }
            else if (go == leftBtn)
            {
                // Asks listeners to swap the shown pet. true is sent for left and false for right.
                facade.DispatchEvent(new GameEvent(Event_Enum.SwapeReadyDog.ToString(), true));
            }
            else if (go == rightBtn)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.SwapeReadyDog.ToString(), false));
            }
            else if (go == m_boxLeftBtn)
            {
                // Moving left is allowed only past index 0. The move uses curBoxIndex, while the
                // guard reads the index of the loaded data.
                if (curGradeShopData != null && curGradeShopData.index > 0)
                {
                    InitCurBoxData(curBoxIndex - 1);
                }
            }
            else if (go == m_boxRightBtn)
            {
                // Moving right is blocked at the player's arena grade and at an end entry. For
                // example, with grade 3 and index 2, the box at curBoxIndex + 1 is loaded.
                if (curGradeShopData != null && curGradeShopData.index < GameProxy.m_PlayerInfo.playervo.arena_grade && !curGradeShopData.isEnd)
                {
                    InitCurBoxData(curBoxIndex + 1);
                }
            }
            else if (go == toClothRoomBtn)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.ShopBackHome.ToString()));
                // Registers the fitting room view for the current pet type before the shop closes.
                CommonDataMgr.RegisterCommonPetUIModel(new UI_PetInfo.PetInfoData
                {
                    enterType = UI_PetInfoProxy.StateType.FittingRoom,
                    petID = (uint)shopProxy().curPetType,
                });
                closeUI(() =>
                {
                    UIHelper.SetActive(false, gameObject);
                    shopProxy().m_lastShopType = Enum_ShopType.None;
                }, 0.2f);

            }
            else if (go == clothShopBtn)
            {

                toClothShop(true);
            }
            else if (go == homeThemeShopBtn)
            {
                toHomeThemeShop(true);
            }
            else if (go == feedShopBtn)
            {
                toFeedShop(true);
            }
            else if (go == m_eggTipBtn)
            {
                UI_PopTipMediator.ShowTip(new UI_PopTipProxy.PopTipData()
                {
                    title = ConvertDataMgr.GetTextByID("222"),
                    content = ConvertDataMgr.GetTextByID("44"),
                }); 
            }
            else if (go == m_eggBuyBtn)
            {
                // Closes the shop first, and opens the cloth egg panel in the close callback.
                closeUI(() =>
               {
                   UIHelper.SetActive(false, gameObject);
                   CommonDataMgr.OpenEggPanel(Enum_EggType.ClothEgg);
               }, 0.2f);
            }
        }

        /// <summary>
        /// The swap arrows are shown only when the proxy reports more than one pet. A totalCount of
        /// 0 or 1 hides both.
        /// </summary>
        void checkIsCanSwape()
        {
            if (shopProxy().totalCount <= 1)
            {
                UIHelper.SetActive(false, new GameObject[] {
                    leftBtn,
                    rightBtn
                });
            }
            else {
                UIHelper.SetActive(true, new GameObject[] {
                    leftBtn,
                    rightBtn
                });
            }
        }


        #region event
        /// <summary>
        /// Expects exactly one argument, a list of the red dots that changed. Any other shape is
        /// ignored. Tips refresh only when the equip lottery dot is in the list, and the method
        /// returns true on every path.
        /// </summary>
        bool EventRedDotChange(params object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            List<Enum_RedDot> _change_reds = (List<Enum_RedDot>)args[0];
            if (_change_reds != null && _change_reds.Contains(Enum_RedDot.EquipLotteryAvaliable))
            {
                UpdateTip();
            }
            return true;
        }
        #endregion


        /// <summary>
        /// Subscribes with the same delegate that GameOnDestroy removes. These two calls must stay
        /// paired so the panel stops receiving events after it is destroyed.
        /// </summary>
        protected override void GameStart()
        {
            facade.AddEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);
        }

        protected override void GameUpdate()
        {
        }
    }
}
