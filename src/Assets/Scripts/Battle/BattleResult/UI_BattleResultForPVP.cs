/*
 * Drives the PVP battle result screen through three timed stages. InitData locates the child
 * widgets once, fills in the medal text and grade bar, and starts a coroutine that shows the cups
 * and rolls the score up. It then raises a score-list event and starts growing the grade bar each
 * frame in GameUpdate. When the BattleResult_HideScoreList event arrives, both pets are moved into
 * UI slots to dance, and player cards show the pot going to the winner. Chained TimerMgr callbacks
 * then play the card animation, fly rewards on a win, and finally show the buttons. The confirm
 * button hands control back through UI_BattleResultProxy.BackFromBattle.
 */
using AssetBundles;
using proto;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_BattleResultForPVP : ViewBasic
    {
        /// <summary>
        /// Guards the confirm button so BackFromBattle is sent once; it starts true, is set false
        /// after the first confirm click, and is not set back to true anywhere in this class.
        /// </summary>
        bool is_can_click = true;

        #region/**************** Define */
        Transform bgTrans;

        Transform maskTrans;

        GameObject vsGO;

        #region Cup
        Transform m_cupTrans; RectTransform[] m_cupList;
        #endregion

        #region Score
        Transform m_scoreTrans; NumImageCtr m_numCtr;
        #endregion

        BattleResultData resultData;

        #region First
        Transform pvpWinTrans; GameObject confirmBtn; GameObject m_showBtn;
        #endregion

        #region Medal
        Transform medalTrans; Text addMedalNumTex; Text m_gradeTex; Text m_medalTex; Scrollbar m_scrollBar;
        #endregion

        #region Second
        /// <summary>
        /// Fractions of the current grade's medal span before and after this battle; GameUpdate
        /// grows the scrollbar from one to the other.
        /// </summary>
        Transform secondTrans; public float m_beforeLimit; public float m_afterLimit;
        Text m_titleTex;

        #region  Detial
        Transform m_thirdTrans;
        #region LeftDetial
        Transform m_leftDogTrans;
        Transform m_rightDogTrans;
        #endregion


        #region Front
        Transform m_frontDetialTrans; Transform m_leftHeadTrans; Transform m_rightHeadTrans; Transform m_headEffectTrans;
        Transform m_leftPoint; Transform m_rightPoint;

        #region Part1
        Transform m_part1Trans; Animator m_cardEffect;
        #endregion

        #region Part2
        Transform m_part2Trans; Text m_part2TitleTex; Text m_part2NumTex;
        #endregion

        #region Front

        Transform winDog;
        #endregion
        #endregion

        #endregion

        #endregion
        #endregion

        /// <summary>
        /// Set to Match on confirm and passed to BackFromBattle.
        /// </summary>
        Enum_BackToState m_backState;

        /// <summary>
        /// Reads the current grade's PvpVO and takes the second '^'-separated number of its prefab
        /// field as the medal span of the grade. For example, a span of 100, totalMedalnum 60 and
        /// medalNum 20 give a before value of 0.4 and an after value of 0.6. A loss shows the after
        /// value at once; otherwise the bar starts at the before value and GameUpdate fills it.
        /// </summary>
        void initGradeData()
        {
            PvpVO _pvpVO = DataBase.GetData<PvpVO>(resultData.curGrade.ToString());

            int[] temp_data = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(_pvpVO.prefab), '^');
            int temp_alllevel = temp_data[1];

            int minusMedalNum = ((resultData.totalMedalnum - resultData.medalNum));

            m_beforeLimit = (float)minusMedalNum / (float)temp_alllevel;
            m_afterLimit = (float)resultData.totalMedalnum / (float)temp_alllevel;

            m_gradeTex.text = string.Format("{0}{1}", ConvertDataMgr.GetTextByID("207"), ConvertDataMgr.GetTextByID(_pvpVO.name9));

            if (resultData.BattleResult == Battle_Result.F)
            {
                m_scrollBar.size = m_afterLimit;
            }
            else
            {
                m_scrollBar.size = m_beforeLimit;
            }

            // An empty bar after the battle hides the scrollbar handle.
            if (m_afterLimit == 0)
            {
                UIHelper.SetActive(false, m_scrollBar.handleRect.gameObject);
            }
        }

        /// <summary>
        /// Entry point. Order matters: initUI must bind the widgets before isShowFail and
        /// initGradeData write to them, and resultData must be set first because both read it.
        /// </summary>
        public void InitData(BattleResultData result_data)
        {
            this.resultData = result_data;

            initUI();
            UIHelper.SetActive(true, this.gameObject, maskTrans.gameObject);

            isShowFail(result_data.BattleResult);

            // The match item prefab is loaded only once per view; InitOnePlayer later instantiates
            // playerItemGO, so the load must finish before the third stage starts.
            if (playerItemGO == null)
            {
                StartCoroutine(LoadPrefabs());
            }
			
			initGradeData();

            StartCoroutine(waitForShowUI(0));
        }


        /// <summary>
        /// A loss shows medalNum as-is in red; any other result prefixes it with '+'. The running
        /// medal total is shown in both cases.
        /// </summary>
        void isShowFail(Battle_Result result)
        {
            if (result == Battle_Result.F)
            {
                addMedalNumTex.text = resultData.medalNum.ToString();
                addMedalNumTex.color = new Color32(254, 0, 20, 255);
            }
            else
            {
                addMedalNumTex.text = string.Format("+{0}",resultData.medalNum);
            }
            m_medalTex.text = resultData.totalMedalnum.ToString();
        }

        /// <summary>
        /// Runs the lookups only while maskTrans is still null, so calling InitData again reuses
        /// the bound widgets. The buttons come from nested prefabs through callbacks, which must
        /// have run before OnClick is wired below, or confirmBtn and m_showBtn would still be null
        /// there.
        /// </summary>
        void initUI()
        {
            if (maskTrans == null)
            {
                #region Basic
                maskTrans = transform.FindChild("mask");

                #region Second
                bgTrans = transform.FindChild("bg");
                secondTrans = bgTrans.FindChild("second");

                m_scoreTrans = transform.FindChild("Basic/score");
                m_numCtr = (m_scoreTrans.gameObject).AddComponent<NumImageCtr>();
                m_numCtr.InitImageList(4, 1);
                m_cupTrans = transform.FindChild("Basic/Cupbg");
                // One RectTransform per direct child of Cup; waitForShowUI shows one for each cup
                // won.
                m_cupList = UIHelper.FindComsInDirectChilren<RectTransform>(m_cupTrans.FindChild("Cup"));
                #endregion
                #endregion

                #region BtnClick
                pvpWinTrans = bgTrans.transform.FindChild("PVPWin");
                PrefabInPrefab.GetChild(pvpWinTrans.FindChild("showBtn"),
                    (obj) =>
                    {
                        m_showBtn = obj;
                        UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData()
                            {
                                text = ConvertDataMgr.GetTextByID("206"),
                                type = UIHelper.BtnAnimType.Y
                            });
                    }
                );

                PrefabInPrefab.GetChild(pvpWinTrans.FindChild("pvpOkBtn"),
                    (obj) =>
                    {
                        confirmBtn = obj;
                        UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData()
                            {
                                text =ConvertDataMgr.GetTextByID("764"),
                                type = UIHelper.BtnAnimType.Y
                            });
                    }
                );
                #endregion

                #region Medal
                medalTrans = bgTrans.transform.FindChild("medal");

                addMedalNumTex = medalTrans.FindChild("addNum").GetComponent<Text>();
                m_gradeTex = medalTrans.FindChild("level").GetComponent<Text>();
                m_medalTex = medalTrans.FindChild("Num").GetComponent<Text>();
                m_scrollBar = medalTrans.FindChild("progressbg/progress").GetComponent<Scrollbar>();
                #endregion


                #region Second
                m_titleTex = secondTrans.FindChild("title/Text").GetComponent<Text>();

                m_thirdTrans = secondTrans.FindChild("third");
                m_leftDogTrans = m_thirdTrans.FindChild("left/dogL");
                m_rightDogTrans = m_thirdTrans.FindChild("right/dogR");
                m_leftPoint = m_thirdTrans.FindChild("left/leftPoint");
                m_rightPoint = m_thirdTrans.FindChild("right/rightPoint");
                m_frontDetialTrans = m_thirdTrans.FindChild("frontDetial");
                m_leftHeadTrans = m_frontDetialTrans.FindChild("player");
                m_rightHeadTrans = m_frontDetialTrans.FindChild("enemy");
                m_headEffectTrans = m_frontDetialTrans.FindChild("headEffect");

                #region ThirdList
                m_part1Trans = m_frontDetialTrans.FindChild("part1");
                m_cardEffect = m_part1Trans.FindChild("Item_card_01").GetComponent<Animator>();

                m_part2Trans = m_frontDetialTrans.FindChild("part2");
                m_part2TitleTex = m_part2Trans.FindChild("Text").GetComponent<Text>();
                m_part2NumTex = m_part2Trans.FindChild("reward/Text").GetComponent<Text>();
                m_part2TitleTex.text = ConvertDataMgr.GetTextByID("1325");
                #endregion


                UIHelper.SetActive(false, pvpWinTrans.gameObject);
                // Both buttons share handleClick, which tells them apart by reference.
                UIHelper.OnClick(handleClick, confirmBtn, m_showBtn);
                UIHelper.SetActive(false, bgTrans.gameObject);
                #endregion
            }
        }

        /// <summary>
        /// 第一个步骤 :: 宠物胜利和失败
        /// </summary>
        IEnumerator waitForShowUI(float time)
        {
            // Called with 0 from InitData, so the panel appears on the next frame.
            yield return new WaitForSeconds(time);

            UIHelper.SetActive(true, bgTrans.gameObject);
            UIHelper.SetActive(false, pvpWinTrans.gameObject);

            UIHelper.SetActive(true, m_cupTrans.gameObject);

            int _cup_num = resultData.gotCupNum;

            // Shows the first gotCupNum cups and hides the rest; with 3 cups and gotCupNum 2, cups
            // 0 and 1 are shown and cup 2 is hidden.
            for (int i = 0; i < m_cupList.Length; i++)
            {
                if (i < _cup_num)
                {
                    UIHelper.SetActive(true, m_cupList[i].gameObject);
                }
                else
                {
                    UIHelper.SetActive(false, m_cupList[i].gameObject);
                }
            }

            UIHelper.SetActive(true, m_scoreTrans.gameObject);
            // Rolls the score text from 0 up to the arena total over 2 seconds.
            RollNumber.Get(m_scoreTrans.gameObject).DoRoll(0, resultData.arenaScoreData.total, 2f, iTween.EaseType.linear, false);

            facade.DispatchEvent(new GameEvent(Event_Enum.BattleResult_ShowScoreList.ToString(), new object[] { true }));


            yield return new WaitForSeconds(0.2f);
            // Starts the grade bar animation in GameUpdate.
            initSecond();
            try
            {
                StartCoroutine(selectDog(CMD_Enum.BattlePet_enemy.ToString()));
                StartCoroutine(selectDog(CMD_Enum.BattlePet_mine.ToString()));
            }
            catch (Exception e)
            {
                DebugTool.LogGreen(e.Message);
            }
        }

        void initSecond()
        {
            m_isStart = true;
        }

        /// <summary>
        /// Finds the live pet object by name and removes its CharacterController. It then hides the
        /// pet and shows it again after the end of the frame. Failures while toggling are only
        /// logged.
        /// </summary>
        IEnumerator selectDog(string cmd_name)
        {
            GameObject _dog = GameObject.Find(cmd_name);

            CharacterController _character = _dog.GetComponent<CharacterController>();

            if (_character != null)
            {
                Destroy(_character);
            }
            try
            {
                UIHelper.SetActive(false, _dog.gameObject);
            }
            catch (Exception e)
            {
                DebugTool.LogGreen(e.Message);
            }
            yield return new WaitForEndOfFrame();
            try
            {
                UIHelper.SetActive(true, _dog.gameObject);
            }
            catch (Exception e)
            {
                DebugTool.LogGreen(e.Message);
            }
        }
        /// <summary>
        /// Moves a battle pet into a UI slot. The slot's old children are cleared and its rotation
        /// reset, then the pet is reparented at the slot origin. The pet is scaled by 300 times its
        /// PetVO scaleBattle, while the slot itself is scaled by 1.5. The pet goes to layer 20, and
        /// its shadow is switched from the pet-shadow layer to the UI pet layer. The PetVO id comes
        /// from the player's pet for the mine name and from the enemy's battle attributes
        /// otherwise.
        /// </summary>
        Transform getDog(string cmd_name, Transform _trans)
        {
            UIHelper.DestroyAllChildren(_trans);
            _trans.localRotation = Quaternion.Euler(Vector3.zero);
            GameObject _gameObject = GameObject.Find(cmd_name);
            _gameObject.transform.SetParent(_trans);

            _gameObject.transform.localPosition = new Vector3(0, 0, 0);
            string _id = cmd_name.Equals(CMD_Enum.BattlePet_mine.ToString()) ?
                GameProxy.m_PlayerInfo.playervo.pet.id.ToString() : battleProxy().EnemyPetAttr.petAttr.id.ToString();

            _gameObject.transform.localScale = Vector3.one * 300.0f * DataBase.GetData<PetVO>(_id).scaleBattle;
            int layer = 20;
            _trans.transform.localScale = Vector3.one * 1.5f;

            UIHelper.ChangeLayer(layer, _gameObject);

            Shadow _shadow = GameObject.Find(string.Format("Shadow_{0}", cmd_name)).GetComponent<Shadow>();
            _shadow.ResetLayer(Enum_Layer.PetShadow, Enum_Layer.UIPet);
            _shadow.RefreshPos(true);

            return _gameObject.transform;
        }

        /// <summary>
        /// Destroys any open UI_GetReward panel under the lower root canvas and unregisters its
        /// command; both button paths call this before leaving or showing a message.
        /// </summary>
        void removeReward()
        {
                Transform TempRewardObj = UGUItools.RootCanvasGo_DOWN.transform.FindChild("UI_GetReward");
                if (TempRewardObj != null)
                    GameObject.Destroy(TempRewardObj.gameObject);
                Facade.instance.RemoveCmd(UI_GetRewardCommand.NAME);
        }


        /// <summary>
        /// Confirm leaves the result screen with the Match state, but only on the first click. The
        /// show button clears rewards and shows a text message, and it can be clicked any number of
        /// times.
        /// </summary>
        void handleClick(GameObject go)
        {
            if (go == confirmBtn)
            {
                if (is_can_click)
                {
                    m_backState = Enum_BackToState.Match;
                    removeReward();
                    UI_BattleResultProxy.BackFromBattle(m_backState);
                    is_can_click = false;
                }
            }
            else if (go == m_showBtn.gameObject)
            {
                removeReward();
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("33"));
            }
        }


        /// <summary>
        /// Final state: hides the reward pot and shows the button panel. On a loss the show button
        /// and its parent are hidden, so only confirm remains.
        /// </summary>
        void waitForHide()
        {
            DebugTool.LogGreen("waitForHide():: false");
            UIHelper.SetActive(false, m_part2Trans.gameObject);
            UIHelper.SetActive(true, pvpWinTrans.gameObject);
            if (resultData.BattleResult == Battle_Result.F)
            {
                UIHelper.SetActive(false, m_showBtn.gameObject, m_showBtn.transform.parent.gameObject);
            }
            else
            {
                UIHelper.SetActive(true, m_showBtn.gameObject, m_showBtn.transform.parent.gameObject);
            }

        }

        BattleProxy battleProxy()
        {
            return ((BattleProxy)facade.GetProxy(BattleCommand.NAME));
        }

        #region/**************** GameAwake */
        protected override void GameAwake()
        {

        }
        #endregion

        #region/**************** GameStart */
        /// <summary>
        /// Subscribes to the event that starts the second stage; GameOnDestroy removes the same
        /// handler.
        /// </summary>
        protected override void GameStart()
        {
            facade.AddEvent(Event_Enum.BattleResult_HideScoreList.ToString(), BattleResult_HideScoreList);
        }

        /// <summary>
        /// Grade row of the opponent, read when the second stage starts; its totalQuantity doubled
        /// is the pot shown and handed to the winner.
        /// </summary>
        PvpVO _cur_pvp;
        UI_MatchItem _self_item;
        UI_MatchItem _oppo_item;
        /// <summary>
        /// True while the grade bar is being filled in GameUpdate.
        /// </summary>
        private bool m_isStart;

        /// <summary>
        /// Second-stage handler. The title and pot use the enemy's grade; with totalQuantity 50 the
        /// pot text reads 100. InitSecondToThird must run before InitThird, because it sets winDog
        /// and switches the panels that InitThird fills.
        /// </summary>
        bool BattleResult_HideScoreList(object[] args)
        {
            _cur_pvp = DataBase.GetData<PvpVO>(gameProxy().enemyPetBattleData.grade.ToString());
            m_titleTex.text = ConvertDataMgr.GetTextByID("1329", ConvertDataMgr.GetTextByID(_cur_pvp.name9.ToString()));
            m_part2NumTex.text = (_cur_pvp.totalQuantity * 2).ToString();
			
            InitSecondToThird();
            InitThird();

            return true;
        }

        GameProxy gameProxy()
        {
            return ((GameProxy)Facade.instance.GetProxy(GameCommand.NAME));
        }
        /// <summary>
        /// 第二个步骤 :: 双方宠物按胜负跳舞
        /// </summary>
        void InitSecondToThird()
        {
            // Keeps the card animation from playing until endPlay enables it.
            m_cardEffect.enabled = false;

            UIHelper.SetActive(true, secondTrans.gameObject, m_part1Trans.gameObject, m_part2Trans.gameObject);
            UIHelper.SetActive(false, m_frontDetialTrans.gameObject, transform.FindChild("Basic").gameObject, medalTrans.gameObject);

            // Puts the player's pet on the left slot and the enemy's pet on the right slot,
            // matching the head cards placed by InitThird.
            getDog(CMD_Enum.BattlePet_mine.ToString(), m_leftDogTrans);
            getDog(CMD_Enum.BattlePet_enemy.ToString(), m_rightDogTrans);

            // The losing side is sent 7 and the winning side 8 in the dance event. winDog is the
            // marker on the winner's side and becomes the fly target for rewards in endPlay.
            if (resultData.BattleResult == Battle_Result.F)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.ResultPetDanceByTime.ToString(), new object[] { CMD_Enum.BattlePet_mine.ToString(), 7 }));
                facade.DispatchEvent(new GameEvent(Event_Enum.ResultPetDanceByTime.ToString(), new object[] { CMD_Enum.BattlePet_enemy.ToString(), 8 }));
                winDog = m_rightPoint; ;
            }
            else
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.ResultPetDanceByTime.ToString(), new object[] { CMD_Enum.BattlePet_mine.ToString(), 8 }));
                facade.DispatchEvent(new GameEvent(Event_Enum.ResultPetDanceByTime.ToString(), new object[] { CMD_Enum.BattlePet_enemy.ToString(), 7 }));
                winDog = m_leftPoint;
            }
        }

        /// <summary>
        /// 胜负头像出现，然后牌翻开
        /// </summary>
        void InitThird()
        {
            // The winner's card is built with an end number equal to the pot, and the loser's card
            // with 0. After 1 second the winning pet's battleWin clip plays, if it has one. The
            // head effect is moved to the winner's x position, and endPlay follows after 2
            // seconds.
            UIHelper.SetActive(true, m_frontDetialTrans.gameObject);

            //左侧
            _self_item = InitOnePlayer(gameProxy().selectPetBattleData, m_leftHeadTrans, resultData.BattleResult == Battle_Result.F ? 0 : _cur_pvp.totalQuantity * 2);
            //右侧
            _oppo_item = InitOnePlayer(gameProxy().enemyPetBattleData, m_rightHeadTrans, resultData.BattleResult == Battle_Result.F ? (int)_cur_pvp.totalQuantity * 2 : 0);

            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.pipei_2);
            TimerMgr.Register("pet_audio", 1f, () =>
            {
                if (resultData.BattleResult == Battle_Result.F)
                {
                    PetAudioVO _petAudio = DataBase.GetData<PetAudioVO>(battleProxy().EnemyPetAttr.petAttr.id.ToString());
                    if (!string.IsNullOrEmpty(_petAudio.battleWin))
                    {
                        BackGroundMusic.PlayEffectSoundFromBundle(gameObject, _petAudio.bundle, _petAudio.battleWin, 0.8f);
                    }
                }
                else
                {
                    PetAudioVO _petAudio = DataBase.GetData<PetAudioVO>(battleProxy().PlayerPetAttr.petAttr.id.ToString());
                    if (!string.IsNullOrEmpty(_petAudio.battleWin))
                    {
                        BackGroundMusic.PlayEffectSoundFromBundle(gameObject, _petAudio.bundle, _petAudio.battleWin, 0.8f);
                    }
                }
            });

            if (resultData.BattleResult == Battle_Result.F)
            {
                m_headEffectTrans.localPosition = new Vector3(m_rightHeadTrans.localPosition.x, m_headEffectTrans.localPosition.y, m_headEffectTrans.localPosition.z);
            }
            else
            {
                m_headEffectTrans.localPosition = new Vector3(m_leftHeadTrans.localPosition.x, m_headEffectTrans.localPosition.y, m_headEffectTrans.localPosition.z);
            }

            TimerMgr.Register("setColor", 2, () =>
            {
                endPlay();
            });
        }

        /// <summary>
        /// 第三个步骤 :: 最后显示卡片背面，红色慢慢用掉
        /// </summary>
        void endPlay()
        {
            // Plays Item_Card_02 on a loss and Item_Card_03 otherwise, resets both player cards
            // and rolls the pot text from its full value down to 0 over 1.5 seconds. After 2.5
            // seconds the card parts are hidden. A loss goes straight to waitForHide. A win first
            // shows the normal drops starting at y -350 and flying up to winDog, then calls
            // waitForHide 2 seconds later.
            UIHelper.SetActive(true, m_part1Trans.gameObject, m_part2Trans.gameObject);
            DebugTool.LogGreen("endPlay():: true");

            m_cardEffect.enabled = true;

            if (resultData.BattleResult == Battle_Result.F)
            {
                m_cardEffect.Play("Item_Card_02");
            }
            else
            {
                m_cardEffect.Play("Item_Card_03");
            }
            _self_item.Reset();
            _oppo_item.Reset();
            RollNumber.Get(m_part2NumTex.gameObject).DoRoll(_cur_pvp.totalQuantity * 2, 0, 1.5f, iTween.EaseType.linear, false);

            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.touzhu);

            UIHelper.SetActive(true, m_headEffectTrans.gameObject);

            TimerMgr.Register("InitThird()::", 2.5f, () =>
            {
                DebugTool.LogGreen("InitThird():: false");
                m_cardEffect.enabled = false;

                UIHelper.SetActive(false, m_part1Trans.gameObject, m_part2Trans.gameObject);

                if (resultData.BattleResult == Battle_Result.F)
                {
                    waitForHide();
                }
                else
                {
                    CommonDataMgr.GetNormalReward(new GetRewardData
                    {
                        drop_list = resultData.dropDatasNormal,
                        pos = new Vector3(0, -350f, 0),
                        isAutoQuit = true,
                        quitTime = 0.5f,
                        isFlyToUp = true,
                        target = winDog
                    });
                    TimerMgr.Register("waitForHide", 2f, () =>
                    {
                        waitForHide();
                    });
                }

            });
        }

        /// <summary>
        /// Clears the head slot, builds a MatchItem from the pet data, and instantiates
        /// playerItemGO under the slot at zero offset and unit scale. The name and time strings
        /// come from GetMedalAndLV, and the last argument is the end number of the card.
        /// playerItemGO must already be loaded by LoadPrefabs.
        /// </summary>
        UI_MatchItem InitOnePlayer(PetBasicAttribateData _data, Transform _parent, int end_num)
        {
            UIHelper.DestroyAllChildren(_parent);
            DebugTool.LogGreen("_data.avatarIcon : " + _data.avatarIcon);
            string _head_icon = ConvertDataMgr.CheckHeadUrl(_data.avatarIcon);

            string _name_str_id, _time;
            ConvertDataMgr.GetMedalAndLV(_data.lev, _data.accountName, _data.grade, _data.medal, out _name_str_id, out _time);
            MatchItem _match_item_data = new MatchItem(_name_str_id, _head_icon, _time, _data.grade, _data.sex, 0, end_num);

            UI_MatchItem _item = UGUItools.createCompByPrefab<UI_MatchItem>(playerItemGO, _parent.gameObject);
            _item.InitData(_match_item_data, true);
            _item.transform.localPosition = Vector3.zero;
            _item.transform.localScale = Vector3.one;
            return _item;
        }
        #endregion
        /// <summary>
        /// Grows the bar by 0.005 each frame until it reaches m_afterLimit, then clamps it and
        /// stops. From 0.4 to 0.6 this takes 40 frames. On a loss the bar already sits at the
        /// target, so the first frame clamps it. A non-positive target hides the handle.
        /// </summary>
        protected override void GameUpdate()
        {
            if (m_isStart)
            {
                m_scrollBar.size += 0.005f;
                if (m_scrollBar.size >= m_afterLimit)
                {
                    m_scrollBar.size = m_afterLimit;
                    m_isStart = false;

                    if (m_afterLimit <= 0)
                    {
                        UIHelper.SetActive(false, m_scrollBar.handleRect.gameObject);
                    }
                }
            }
        }

        #region/**************** GameOnDestroy */
        /// <summary>
        /// Removes the event handler, drops the loaded prefab reference so the next InitData loads
        /// it again, and destroys the button panel.
        /// </summary>
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.BattleResult_HideScoreList.ToString(), BattleResult_HideScoreList);
            playerItemGO = null;

            if (pvpWinTrans != null)
            {
                Destroy(pvpWinTrans.gameObject);
            }
        }
        #endregion

        #region 加载预制件
        GameObject playerItemGO;

        /// <summary>
        /// Loads the UI_MatchItem prefab from the ui bundle through AssetBundleManager's coroutine
        /// runner and stores it in playerItemGO when the callback fires.
        /// </summary>
        IEnumerator LoadPrefabs()
        {
            string ui_bundle = Enum_Bundle.ui_bundle.ToString();

            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_MatchItem", (obj) =>
            {
                playerItemGO = obj;
            }), string.Empty);
        }
        #endregion
    }
}
