/*
 * A battle action card view. InitData or initIcon finds the card's child nodes, then loads the
 * graphical and background prefabs named by a ParamVO looked up from the pet motion. Once both
 * have loaded, it reapplies the group or shunzi highlight, the entry animation and the stars.
 * Pressing the card runs CheckDrag: if the button is still held, it clones the itemGO prefab into
 * the canvas as a drag copy with its own view and DragSkillItem, then hides this card. Function
 * effect types add icons and timed effects; QuestionMark runs a six-second countdown in
 * GameUpdate, and a special drag lock drains the cd image before dragging is allowed again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace melbeVo
{
    public class UI_BattleActionItem : ViewBasic
    {
        /// <summary>
        /// Doubles as the one-time guard in initUI: the press listener and child lookups are set up
        /// only while it is null. OnDown and createDragItem also assign it.
        /// </summary>
        Canvas m_Canvas;
        //进入UI绑定
        public ActionItemData actionData;
        /// <summary>
        /// Prefab cloned for the drag copy. createDragItem returns early while it is null, so a
        /// card set up only through initIcon never produces a copy.
        /// </summary>
        GameObject ItemData;
        int CardIndex;
        public bool isClicked = false;
        Transform toMyPointTrans;
        /// <summary>
        /// Gate read by CheckDrag when no special drag lock is pending; GameUpdate sets it true
        /// when a lock ends.
        /// </summary>
        public bool isCanDrag = true;

        Outline nameOutLine;

        Transform iconBg;

        Transform itemBgParent;
        Transform graphicalParent;
        Transform playEffectParentTrans;
        Transform starGridTrans;
        Text nameTex;
        Transform m_funEffectParentTrans;
        Transform m_removeTrans;
        Button m_removeBtn;
        Image m_cdImage;

        Animator _bgAnimator;
        Animator _graphicalAnimator;

        GameObject _groupGO = null;
        GameObject _shunziGO = null;
        Animator[] starList;
        ParamVO graphicalVO;
        /// <summary>
        /// Starts as a default instance so that reads of funType and cardIndex work before
        /// InitData, which replaces it with the caller's object. Later writes to funType therefore
        /// land in that shared object.
        /// </summary>
        BattleActionDataUI actionUIData = new BattleActionDataUI();

        /// <summary>
        /// Copied from InitData and read inside the asynchronous prefab and star callbacks, so the
        /// value that counts is the one present when a callback runs.
        /// </summary>
        bool isNeedShowEffect;
        bool isNeedCreateGroupEffect;

        /// <summary>
        /// Fallback parent for the drag copy when no object named "Canvas" exists.
        /// </summary>
        Transform m_DragPoint;
        /// <summary>
        /// Selects which flag CheckDrag consults: m_isSpeciaCanDrag while true, isCanDrag
        /// otherwise.
        /// </summary>
        bool m_isSpecialDrag;
        bool m_isSpeciaCanDrag = true;

        /// <summary>
        /// Last score and colours, computed in createDragItem or set through ChangeScore.
        /// </summary>
        int m_score = 0;
        Color m_color;
        Color m_colorOutLine;

        //参数类型
        Enum_GroupType _group_type;

        /// <summary>
        /// Parent of the function icon prefab, found by initFunUI under actionImage.
        /// </summary>
        Transform m_funIconTrans;
        Transform m_funEffectTrans;
        Animator m_countDownAni;
        Text m_countDownTex;
        //倒数6秒
        bool is_start = false;
        /// <summary>
        /// Countdown length in seconds, used both as the starting text and as the end threshold.
        /// </summary>
        float _total_time = 6;
        /// <summary>
        /// _delta_time is the total elapsed time, _delta_delta_time collects up to one second, and
        /// _count is the number of whole seconds ticked; the text shows _total_time - _count, so
        /// after two ticks it reads 4.
        /// </summary>
        float _delta_time = 0;
        float _delta_delta_time = 0;
        int _count = 0;
        /// <summary>
        /// Fill drained per second, equal to 1 / m_totalWaitDragTime; with a wait of 1 the cd image
        /// drops from full to empty in one second.
        /// </summary>
        float m_deltaSpeed = 0;
        float m_specialDeltaTime = 0;
        float m_totalWaitDragTime = 0;
        //==========================
        protected override void GameAwake()
        {
        }

        protected override void GameStart()
        {

        }

        /// <summary>
        /// Runs its body once, while m_Canvas is null: it registers OnDown on this object's press
        /// listener with the button sound, then initBasic, then initFunUI, which needs iconBg from
        /// initBasic.
        /// </summary>
        void initUI()
        {
            if (m_Canvas == null)
            {
                m_Canvas = GameConfig.CANVAS;
                UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString()).onDown += OnDown;
                initBasic();
                initFunUI();
            }

        }

        /// <summary>
        /// Guarded by iconBg, so the child lookups by fixed path run once. The remove panel starts
        /// hidden. createDragItem calls this directly on the copy, without initUI.
        /// </summary>
        public void initBasic()
        {
            if (iconBg == null)
            {
                iconBg = transform.FindChild("actionImage");

                itemBgParent = iconBg.transform.FindChild("itemBgParent");
                graphicalParent = iconBg.transform.FindChild("attributebgParent");
                playEffectParentTrans = iconBg.transform.FindChild("playEffectParent");
                starGridTrans = iconBg.transform.FindChild("SaterGrid");

                nameTex = iconBg.transform.FindChild("Name").GetComponent<Text>();
                nameOutLine = nameTex.GetComponent<Outline>();

                _groupGO = transform.FindChild("E_zuhe").gameObject;
                _shunziGO = transform.FindChild("E_Shunzi").gameObject;
                m_funEffectParentTrans = transform.Find("funEffectParent");

                m_cdImage = iconBg.transform.FindChild("cd").GetComponent<Image>();
                m_removeBtn = transform.FindChild("remove/removeBtn").GetComponent<Button>();
                m_removeTrans = transform.FindChild("remove");
                UIHelper.SetActive(false, m_removeTrans.gameObject);
            }
        }

        /// <summary>
        /// Adds a GraphicRaycaster to the remove node if it has none. The listener is removed
        /// before it is added, so repeated showing does not stack handlers.
        /// </summary>
        void AddRemoveEvent()
        {
            if (m_removeBtn != null)
            {
                if (m_removeTrans.GetComponent<GraphicRaycaster>() == null)
                {
                    m_removeTrans.gameObject.AddComponent<GraphicRaycaster>();
                }
                m_removeBtn.onClick.RemoveListener(handleRemoveBtn);
                m_removeBtn.onClick.AddListener(handleRemoveBtn);
            }
        }

        /// <summary>
        /// The listener is attached only when showing; hiding leaves it attached.
        /// </summary>
        public void ShowOrHideRemove(bool is_show)
        {
            UIHelper.SetActive(is_show, m_removeTrans.gameObject);
            if (is_show)
            {
                AddRemoveEvent();
            }
        }

        /// <summary>
        /// Sends cardIndex from actionUIData, which is the default 0 unless InitData supplied a
        /// value.
        /// </summary>
        void handleRemoveBtn()
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_ClickRemoveBtn.ToString(), actionUIData.cardIndex));
        }

        /// <summary>
        /// Looks up the ParamVO keyed by the string of petMotion.type4, then clears both prefab
        /// parents so a re-init does not stack old art.
        /// </summary>
        public void initBasicData(ActionItemData _data)
        {
            actionData = _data;

            graphicalVO = DataBase.GetData<ParamVO>((_data.petMotion.type4).ToString());

            UIHelper.DestroyAllChildren(itemBgParent);
            UIHelper.DestroyAllChildren(graphicalParent);

            // The star callback plays the star animators only when the entry effect was requested.
            UIHelper.SetItemStars(starGridTrans, _data.starNum, UIHelper.Enum_StarUseType.Dance, () =>
             {
                 if (isNeedShowEffect)
                 {
                     ShowStar();
                 }
             });

            // The background prefab (prefab1) is loaded inside the callback of the graphical one
            // (prefab2), so both animators exist only after both loads succeed. Without a ParamVO
            // nothing loads, and ShowAddInEffect keeps returning early.
            if (graphicalParent != null && graphicalVO != null)
            {
                CommonDataMgr.createPrefab(graphicalParent.gameObject, graphicalVO.bundle, graphicalVO.prefab2, (GameObject obj) =>
                     {
                         if (obj != null && itemBgParent != null && graphicalVO != null)
                         {
                             _graphicalAnimator = obj.GetComponent<Animator>();
                             CommonDataMgr.createPrefab(itemBgParent.gameObject, graphicalVO.bundle, graphicalVO.prefab1, (GameObject obj1) =>
                                 {

                                     if (obj1 != null)
                                     {
                                         _bgAnimator = obj1.GetComponent<Animator>();
                                         ShowByType();

                                         if (isNeedShowEffect)
                                         {
                                             ShowAddInEffect();
                                         }
                                         if (isNeedCreateGroupEffect)
                                         {
                                             CreateGroupEffect();
                                         }
                                     }
                                 });
                         }
                     });
            }

            // Applies the optional special effect, and when isSpecialEffectDrag is set, a
            // one-second drag lock with the cd overlay.
            if (actionUIData != null)
            {
                if (actionUIData.isNeedSpecialEffect && actionUIData.dogData != null)
                {
                    PlaySpecialEffect(actionUIData.dogData);
                }
                if (actionUIData.isSpecialEffectDrag)
                {
                    SetSpecialEffectDrag(false, 1, true);
                }
            }
        }

        //Dog主角亮相
        public void ShowAddInEffect(bool is_show = true)
        {
            // Does nothing until the name text and both animators exist. It moves the name to y =
            // 100, switches both animators on or off, and enables the stars either way.
            if (nameTex == null || _bgAnimator == null || _graphicalAnimator == null)
            {
                return;
            }
            nameTex.transform.localPosition = new Vector3(0, 100, 0);
            _bgAnimator.enabled = is_show;
            _graphicalAnimator.enabled = is_show;

            ShowStar();
        }

        private void ShowStar()
        {

            // Collects Animators only from direct children of the star grid and enables each; with
            // none it returns.
            starList = UIHelper.FindComsInDirectChilren<Animator>(starGridTrans);
            if (starList == null || starList.Length == 0)
            {
                return;
            }
            for (int i = 0; i < starList.Length; i++)
            {
                starList[i].enabled = true;
            }
        }

        //特效播放
        public void ShowShunziEffect(bool is_show = true)
        {
            // Shunzi and group highlights are exclusive: this always hides the group object.
            // _group_type records the choice so ShowByType can reapply it after the prefabs load.
            if (is_show)
            {
                _group_type = Enum_GroupType.Shunzi;
            }
            else
            {
                _group_type = Enum_GroupType.Null;
            }
            if (_shunziGO != null)
            {
                UIHelper.SetActive(is_show, _shunziGO);
            }
            if (_groupGO != null)
            {
                UIHelper.SetActive(false, _groupGO);
            }
        }
        public void ShowGroupEffect(bool is_show = true)
        {
            // Mirror of ShowShunziEffect: the shunzi object is always hidden here.
            if (is_show)
            {
                _group_type = Enum_GroupType.Group;
            }
            else
            {
                _group_type = Enum_GroupType.Null;
            }
            if (_groupGO != null)
            {
                UIHelper.SetActive(is_show, _groupGO);
            }
            if (_shunziGO != null)
            {
                UIHelper.SetActive(false, _shunziGO);
            }
        }

        /// <summary>
        /// Reapplies the remembered highlight. For Null it calls both hides, leaving _group_type as
        /// Null.
        /// </summary>
        void ShowByType()
        {
            if (_group_type == Enum_GroupType.Group)
            {
                ShowGroupEffect();
            }
            else if (_group_type == Enum_GroupType.Shunzi)
            {
                ShowShunziEffect();
            }
            else
            {
                ShowGroupEffect(false);
                ShowShunziEffect(false);
            }
        }

        public void CreateGroupEffect()
        {
            // Clearing first hides both highlights, resets _group_type to Null and destroys
            // earlier effects, so only the single prefab3 instance remains.
            DestroyAddInEffects();
            if (playEffectParentTrans != null && graphicalVO != null)
            {
                CommonDataMgr.createPrefab(playEffectParentTrans.gameObject, graphicalVO.bundle, graphicalVO.prefab3);
            }
        }
        public void DestroyAddInEffects()
        {
            ShowGroupEffect(false);
            ShowShunziEffect(false);
            UIHelper.DestroyAllChildren(playEffectParentTrans);
        }

        void OnDown(GameObject go)
        {
            // The "CheckPoint" transform is looked up by name once and then cached.
            if (toMyPointTrans == null)
            {
                m_Canvas = GameConfig.CANVAS;
                toMyPointTrans = GameObject.Find("CheckPoint").transform;
            }
            StartCoroutine("CheckDrag");
        }
        IEnumerator CheckDrag()
        {

            // The while with break runs at most once. If the left button is still held when
            // checked, it waits until the end of the frame and creates one drag copy. The button
            // is not checked again after the wait.
            if (m_isSpecialDrag)
            {
                if (m_isSpeciaCanDrag)
                {
                    while (Input.GetMouseButton(0))
                    {
                        yield return new WaitForEndOfFrame();
                        createDragItem();
                        break;
                    }
                }
            }
            else
            {
                if (isCanDrag)
                {
                    while (Input.GetMouseButton(0))
                    {
                        yield return new WaitForEndOfFrame();
                        createDragItem();
                        break;
                    }

                }
            }
        }

        public void SetSpecialEffectDrag(bool is_can = false, float wait_time = 0, bool is_special_effect_drag = true)
        {
            // Sets the drain rate from wait_time; for example, 1 gives a rate of 1, so the fill is
            // 0.5 after half a second. is_can goes to m_isSpeciaCanDrag, and isCanDrag is not
            // touched. With the default wait_time of 0, GameUpdate ends the lock on its next
            // frame.
            m_totalWaitDragTime = wait_time;
            m_deltaSpeed = 1 / m_totalWaitDragTime;
            m_cdImage.fillAmount = 1;
            UIHelper.SetActive(true, m_cdImage.gameObject);
            m_isSpeciaCanDrag = is_can;
            m_isSpecialDrag = is_special_effect_drag;
        }

        void createDragItem()
        {
            // The select sound plays even when no copy is made.
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.xuanzhong);
            if (ItemData == null)
            {
                return;
            }
            // Prefers an object named "Canvas" as the parent and uses its Canvas for the mouse
            // conversion; otherwise it falls back to m_DragPoint.
            Transform parent_canvas_trans = m_DragPoint;
            GameObject CanvaObj = GameObject.Find("Canvas");
            if (CanvaObj != null)//战斗中
            {
                m_Canvas = CanvaObj.GetComponent<Canvas>();
                parent_canvas_trans = CanvaObj.transform;
            }
            if (ItemData == null || parent_canvas_trans == null)
            {
                return;
            }
            GameObject go = UGUItools.CreateCompByPrefab(ItemData, parent_canvas_trans.gameObject);

            go.name = "DragItem";

            UIHelper.SetActive(true, go);

            // The copy gets a fresh view with a default actionUIData. initUI is not called on it,
            // so this class registers no press listener there, and no special effect or drag lock
            // is applied.
            UI_BattleActionItem _info = go.AddComponent<UI_BattleActionItem>();
            _info.initBasic();
            _info.initBasicData(actionData);

            // The score comes from the player's battle score data and this card's motion and
            // level; it writes the colours into m_color and m_colorOutLine and shows them on the
            // copy.
            m_score = ConvertDataMgr.GetActionScoreByType(battleProxy().PlayerPetAttr.battleScoreData, new DogBattleData(actionData.petMotion, actionData.curLevel), out m_color, out m_colorOutLine);
            _info.ChangeScore(m_score, m_color, m_colorOutLine);

            // Turns off raycasting on the copy's Image so the copy does not catch pointer events
            // meant for what lies beneath it.
            _info.GetComponent<Image>().raycastTarget = false;

            // Places the copy at the mouse in the parent's local space, resets rotation and scale,
            // and draws it on top of its siblings.
            go.transform.localPosition = UIHelper.PosMouse2Canvas(m_Canvas, parent_canvas_trans);
            go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            go.transform.localScale = Vector3.one;
            go.transform.SetAsLastSibling();

            DragSkillItem _skillitem = go.AddComponent<DragSkillItem>();
            _skillitem.Init(m_Canvas, actionData, CardIndex, actionUIData.funType);

            // Hides the source card once the copy exists.
            UIHelper.SetActive(false, gameObject);
        }

        BattleProxy battleProxy()
        {
            // Casts the proxy registered under BattleCommand.NAME.
            return (BattleProxy)facade.GetProxy(BattleCommand.NAME);
        }

        /// <summary>
        /// Shows the score with a plus sign, so 12 becomes "+12". Omitted colours are
        /// default(Color), which is fully transparent black.
        /// </summary>
        public void ChangeScore(int score, Color _color = default(Color), Color _color_outline = default(Color))
        {
            m_score = score;
            m_color = _color;
            m_colorOutLine = _color_outline;
            nameTex.text = string.Format("+{0}", score);
            nameTex.color = _color;
            nameOutLine.effectColor = _color_outline;
        }
            
        //多个UIbasic
        public void initIcon(ActionItemData _data)
        {
            // Set-up path without BattleActionDataUI. The extra initBasic call is a no-op after
            // initUI, and ItemData stays null, so this card cannot make a drag copy.
            initUI();
            initBasic();
            initBasicData(_data);
        }

        public void InitData(BattleActionDataUI _data)
        {
            // actionUIData and the effect flags are set before initBasicData, which reads them.
            // ItemData, the drag point, the index and the group type are assigned after it.
            actionUIData = _data;

            isNeedShowEffect = _data.isNeedShowSetEffect;
            isNeedCreateGroupEffect = _data.isNeedShowGroupEffect;

            actionData = _data.itemData;
            initUI();
            initBasicData(_data.itemData);
            ItemData = _data.itemGO;
            m_DragPoint = _data.dragPoint;
            CardIndex = _data.cardIndex;
            _group_type = _data.groupType;

            InitCardByEffectType(_data.funType); 
        }

        #region 特殊特效Icon
        void initFunUI()
        {
            // Needs iconBg, so it runs after initBasic inside initUI.
            m_funIconTrans = iconBg.transform.FindChild("funIcon");
        }

        public void InitCardByEffectType( Enum_FunEffectType _type)
        {
            // Records the type first. None clears the icon and returns. Once an effect prefab has
            // loaded, later calls only update funType.
            actionUIData.funType = _type;
            if (_type == Enum_FunEffectType.None)
            {
                UIHelper.DestroyAllChildren(m_funIconTrans);
            }
            if (m_funEffectTrans != null || _type == Enum_FunEffectType.None)
            {
                return;
            }
            if (_type != Enum_FunEffectType.None)
            {
                // Looks up the SpecialEffectVO keyed by the enum's integer value as a string.
                SpecialEffectVO _sef_vo = DataBase.GetData<SpecialEffectVO>(((int)_type).ToString());
                CommonDataMgr.createPrefab(m_funIconTrans.gameObject, _sef_vo.bundle, _sef_vo.prefab1, (GameObject obj) =>
                         {
                             // Unity reports a destroyed component as null, so the callback skips
                             // its work if the view was destroyed during the load.
                             if (this != null)
                             {
                                 UIHelper.SetActive(true, m_funIconTrans.gameObject);

                                 m_funEffectTrans = obj.transform;
                                 // Mydestery and QuestionMark both hide the normal graphic.
                                 // QuestionMark also finds the countdown number, shows 6 and
                                 // starts the GameUpdate countdown.
                                 if (_type == Enum_FunEffectType.Mydestery)
                                 {
                                     UIHelper.SetActive(false, graphicalParent.gameObject);
                                 }
                                 else if (_type == Enum_FunEffectType.QuestionMark)
                                 {
                                     UIHelper.SetActive(false, graphicalParent.gameObject);
                                     m_countDownAni = m_funEffectTrans.FindChild("num").GetComponent<Animator>();
                                     m_countDownTex = m_funEffectTrans.FindChild("num/Text").GetComponent<Text>();
                                     m_countDownTex.text = _total_time.ToString();
                                     is_start = true;
                                 }
                             }
                         });
            }
        }

        public void PlaySpecialEffect(DogBattleData _data)
        {
            // The type starts as groupFunType and becomes funType only for AllSingle. Because no
            // effect is created for AllSingle, the created effect always uses groupFunType.
            Enum_FunEffectType _funtype = Enum_FunEffectType.None;

            //格子选中而且不是组合的时候
            _funtype = _data.groupFunType;

            if (_data.permutationType == Enum_FunEffectPermutationType.AllSingle)
            {
                _funtype = _data.funType;
            }

            if (_data.permutationType != Enum_FunEffectPermutationType.AllSingle)
            {
                CreateSpecialEffect(_funtype, _data.isMainCard);
            }
        }

        void CreateSpecialEffect(Enum_FunEffectType _type, bool is_main_card)
        {
            // None and types outside the two lists create nothing useful: None returns here, and
            // the others keep an empty prefab name.
            if (_type == Enum_FunEffectType.None)
            {
                return;
            }
            SpecialEffectVO _sef_vo = DataBase.GetData<SpecialEffectVO>(((int)_type).ToString());

            float wait_time = 0;

            string bundleName = _sef_vo.bundle;
            string prefabName = string.Empty;

            // These four types use prefab2 with no wait. The next four use prefab2 and EffectTime1
            // on the main card, and prefab3 and effectTime2 on the others.
            if (_type == Enum_FunEffectType.Mydestery || _type == Enum_FunEffectType.DoubleScore || _type == Enum_FunEffectType.QuestionMark || _type == Enum_FunEffectType.Shit)
            {
                prefabName = _sef_vo.prefab2;
            }
            else if (_type == Enum_FunEffectType.Bomb || _type == Enum_FunEffectType.Angel || _type == Enum_FunEffectType.BlackHole || _type == Enum_FunEffectType.Devil)
            {
                if (is_main_card)
                {
                    prefabName = _sef_vo.prefab2;
                    wait_time = _sef_vo.EffectTime1;
                }
                else
                {
                    prefabName = _sef_vo.prefab3;
                    wait_time = _sef_vo.effectTime2;
                }
            }

            CommonDataMgr.createPrefab(m_funEffectParentTrans.gameObject, bundleName, prefabName, (GameObject obj) =>
                    {
                        UIHelper.SetActive(true, obj);
                        // BlackHole on a non-main card squashes it after 0.6 s. On the main card
                        // it clears the function icon 0.1 s before its effect time ends. Angel
                        // squashes after the full wait. Bomb hides the card 0.1 s early, so an
                        // effect time of 1.5 hides it at 1.4 s.
                        if (_type == Enum_FunEffectType.BlackHole)
                        {
                            if (!is_main_card)
                            {
                                waitForScale(gameObject, 0.6f);
                            }
                            else
                            {
                                TimerMgr.Register(string.Empty, wait_time - 0.1f, () =>
                                 {
                                     if (m_funIconTrans != null)
                                     {
                                         UIHelper.DestroyAllChildren(m_funIconTrans);
                                     }
                                 });
                            }
                        }
                        else if (_type == Enum_FunEffectType.Angel)
                        {
                            waitForScale(gameObject, wait_time);
                        }
                        else if (_type == Enum_FunEffectType.Bomb)
                        {
                            waitForScale(gameObject, wait_time - 0.1f, true);
                        }
                    });
        }

        void waitForScale(GameObject go, float wait_time, bool is_false = false)
        {
            // After wait_time, the card is either deactivated or its scale tweened to (0, 1, 1)
            // over 0.07 s, which flattens it horizontally. The null check covers an object
            // destroyed while waiting.
            TimerMgr.Register("go", wait_time, () =>
            {
                if (go != null)
                {
                    if (is_false)
                    {
                        UIHelper.SetActive(false, go);
                    }
                    else
                    {
                        UIHelper.ScaleTo(go,new Vector3(0, 1, 1),0.07f,iTween.EaseType.linear);
                    }
                }
            });
        }

        public void changeByFunEffectType()
        {
            // Restores the normal graphic and hides both the function icon and the effect parents.
            UIHelper.SetActive(true, graphicalParent.gameObject);
            UIHelper.SetActive(false, m_funIconTrans.gameObject, m_funEffectParentTrans.gameObject);
        }

        #endregion
        protected override void GameUpdate()
        {
            // Each time the one-second accumulator fills, it is reset to 0, dropping any
            // remainder, and the number text and its animation are updated. After six seconds in
            // total, the graphic comes back, the icon and effect are hidden and the text returns
            // to 6. The counters are reset only by OnEnable.
            if (is_start)
            {
                _delta_time += Time.deltaTime;
                _delta_delta_time += Time.deltaTime;
                if (_delta_delta_time >= 1)
                {
                    _count++;
                    _delta_delta_time = 0;
                    m_countDownTex.text = (_total_time - _count).ToString();

                    m_countDownAni.Play("E_UI_wenhao_anim");
                }
                if (_delta_time >= _total_time)
                {
                    is_start = false;

                    UIHelper.SetActive(true, graphicalParent.gameObject);
                    UIHelper.SetActive(false, m_funEffectTrans.gameObject, m_funIconTrans.gameObject);
                    m_countDownTex.text = _total_time.ToString();
                }
            }

            // Drains the cd fill by m_deltaSpeed per second. When the elapsed time reaches the
            // wait, it clears the lock, allows normal dragging, hides the overlay and refills it
            // for the next use.
            if (m_isSpecialDrag)
            {
                m_specialDeltaTime += Time.deltaTime;
                m_cdImage.fillAmount -= m_deltaSpeed * Time.deltaTime;
                if (m_specialDeltaTime >= m_totalWaitDragTime)
                {
                    m_specialDeltaTime = 0;
                    m_isSpecialDrag = false;
                    isCanDrag = true;
                    UIHelper.SetActive(false, m_cdImage.gameObject);
                    m_cdImage.fillAmount = 1;
                }
            }
        }

        void OnEnable()
        {
            // Restarts the countdown from zero only while the help description command is
            // registered and the card is QuestionMark, and shows the effect again if it has
            // loaded.
            if (Facade.instance.HasCmd(UI_HelpDescribePanelCommand.NAME) && actionUIData.funType == Enum_FunEffectType.QuestionMark)
            {
                _delta_time = 0;
                _delta_delta_time = 0;
                _count = 0;
                is_start = true;
                if (m_funEffectTrans != null)
                {
                    UIHelper.SetActive(true, m_funEffectTrans.gameObject);
                }
            }
        }

        public void ResetGroupEffect()
        {
            // Hides both highlight objects without changing _group_type, so a later ShowByType
            // brings the remembered one back.
            UIHelper.SetActive(false, _shunziGO, _groupGO.gameObject);
        }
        protected override void GameOnDestroy()
        {
        }

    }

    /// <summary>
    /// Settings handed to InitData, which copies them into the view's fields.
    /// </summary>
    public class BattleActionDataUI : IData
    {
        public ActionItemData itemData;
        public Transform dragPoint;
        /// <summary>
        /// Prefab cloned as the drag copy; left null, the card cannot be dragged out.
        /// </summary>
        public GameObject itemGO;
        public int cardIndex;
        /// <summary>
        /// Drives the star animation and the entry effect once the prefabs have loaded.
        /// </summary>
        public bool isNeedShowSetEffect;

        public bool isNeedShowGroupEffect = false;
        public Enum_GroupType groupType = Enum_GroupType.Null;
        public bool isCanDrag = true;
        public Enum_FunEffectType funType;

        public bool isNeedSpecialEffect;//是否需要显示特效
        /// <summary>
        /// Read only when isNeedSpecialEffect is set; it chooses the effect type and whether the
        /// card is the main one.
        /// </summary>
        public DogBattleData dogData;

        //UI移动上限制
        public bool isSpecialEffectDrag;
    }
}
