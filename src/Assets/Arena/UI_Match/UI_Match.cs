using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using melbeVo.Net;

namespace melbeVo
{
    /// <summary>
    /// Subclass of UI_CommonAni that overrides the GameAwake, GameStart, GameUpdate and
    /// GameOnDestroy hooks; GameAwake caches every node, GameStart subscribes to server replies,
    /// GameUpdate drives scrolling and timers.
    /// </summary>
    public class UI_Match : UI_CommonAni
    {
        private List<MatchItem> matchItemDatas = new List<MatchItem>();
        /// <summary>
        /// Holds up to 20 names taken from the random-name table; slot 0 is filled but the loop
        /// that builds cards starts at 1, so at most 19 cards come from it.
        /// </summary>
        private string[] matchNameArray = new string[20];
        private Transform m_firstTrans;
        private GameObject goldCupBoxBtn;
        private Text cupTex;
        private Text m_cupTip1;
        private Text m_cupTip2;
        private Scrollbar m_cupScrollBar;
        private Transform boxRecoverTrans;
        private Text boxRecoverTimeTex;
        private Transform m_boxParent;
        private GameObject rewardBtn;
        private Transform m_part1Trans;
        private Transform m_part1MyTrans;
        /// <summary>
        /// Direct children of part1/other; index 0 shows wins and losses, index 1 the win rate,
        /// every later index the score.
        /// </summary>
        private Transform[] m_part1TransList;
        private Transform m_part2Trans;
        private Text m_part2TitleTex;
        private Text m_part2Reward1TipTex;
        private Text m_part2Reward1NumTex;
        private Text m_part2Reward1Num1Tex;
        private Text m_part2Reward2TipTex;
        private Text m_part2Reward2NumTex;
        private Text m_part2Reward2Num1Tex;
        /// <summary>
        /// While true, InitData defers building the page by 0.25 s through a timer; the timer
        /// callback clears it so later calls build at once.
        /// </summary>
        private bool isFirst = true;
        private Transform m_secondTrans;
        private GameObject m_enemyQuardGO;
        private Text m_secondTitleTex;
        private GameObject m_secondDoubtGO;
        private Transform matchGridTrans;
        private Transform matchScrollTrans;
        private GridLayoutGroup gridLayout;
        private Transform m_leftTrans;
        private GameObject myMatchParent;
        private Transform leftAboutDogTrans;
        private Transform leftParent;
        private GameObject m_secondVSGo;
        private Transform m_rightTrans;
        private Transform rightAboutDogTrans;
        private Transform rightParent;
        private GameObject enemyMatchParent;
        private Transform m_thirdTrans;
        private Text m_thirdTitleTex;
        private Text m_thirdNumTex;
        private Transform m_otherTrans;
        private GameObject firstReturnBtn;
        private GameObject matchingBtn;
        private GameObject startMatchBtn;
        private Text matchTex;
        private Text matchingTex;
        private Text recoverPointTex;
        private Text recoverTimeTex;
        private List<UI_MatchItem> matchItemLists = new List<UI_MatchItem>();
        /// <summary>
        /// Y position of each list row, computed once by InitMatchItems; it supplies both the wrap
        /// limit and the row the list stops on.
        /// </summary>
        private List<float> matchPosList = new List<float>();
        private GameObject canvasGO;
        private GameObject matchItem;
        private MatchItem myData;
        /// <summary>
        /// Set once an opponent is found; when checkMatchState runs with isStart false it keeps the
        /// second page visible instead of returning to the first.
        /// </summary>
        private bool isMatchOK;
        /// <summary>
        /// While true, initMatchDatas rebuilds the player's own cards; Match_ResetInitState sets it
        /// back to true.
        /// </summary>
        private bool isFirstInitMyData = true;
        private Dictionary<string, RandomNameVO> m_randomNameDic;
        private PvpVO _pvp_vo;
        private int[] _award_num;
        /// <summary>
        /// checkMatchState creates the player's dog model only while this is true and then clears
        /// it; Match_ResetInitState sets it again.
        /// </summary>
        public bool isFirstInitMyDog = true;
        /// <summary>
        /// Seconds between scroll steps in GameUpdate; each step moves the list 50 units up.
        /// </summary>
        private float total_time = 0.03f;
        /// <summary>
        /// List y at which scrolling wraps back to the start; InitMatchItems replaces this default
        /// with the position of the fourth row from the end.
        /// </summary>
        private int limit = 4200;
        private bool isStartLoad;
        /// <summary>
        /// Decides whether leaveMatch also closes this panel; only the return button sets it, and
        /// the other buttons clear it.
        /// </summary>
        private bool is_from_return;
        /// <summary>
        /// Time of the last accepted click, used by handleClick to drop clicks less than 0.4 s
        /// apart.
        /// </summary>
        private float _lastClickTime;
        private ArenaRankDataUI m_arenaRankData;
        /// <summary>
        /// InitInfoData sets this true only when the box timer has run out and the cups are full; a
        /// fetched chest clears it.
        /// </summary>
        private bool is_can_open_box = true;
        /// <summary>
        /// Card built once under the enemy parent with its icon removed. Unity's null check treats
        /// a destroyed object as null, so the card is rebuilt after InitOKEnemyData clears that
        /// parent.
        /// </summary>
        private UI_MatchItem _testForEnemyBG;
        private UI_MatchItem myMatchItem;
        private UI_MatchItem part1MyItem;
        /// <summary>
        /// Makes the first pass of waitForPlayMatchAudio play the sound without waiting.
        /// </summary>
        private bool isFirstPlay = true;
        /// <summary>
        /// Caches nodes by fixed child paths, fills the static texts from text ids, hides the VS
        /// mark, the enemy quad and the searching button, and wires the click handlers. A missing
        /// path breaks the whole setup, because each later lookup depends on the earlier result.
        /// </summary>
        protected override void GameAwake()
        {
            base.GameAwake();
            m_randomNameDic = DataBase.GetDataDictionary<RandomNameVO>();
            canvasGO = GameConfig.CANVAS.gameObject;
            m_firstTrans = m_uiTrans.FindChild("first");
            goldCupBoxBtn = m_firstTrans.FindChild("goldCupBox").gameObject;
            cupTex = goldCupBoxBtn.transform.FindChild("goldcup/addNum").GetComponent<Text>();
            m_cupTip1 = goldCupBoxBtn.transform.FindChild("goldcup/cupName").GetComponent<Text>();
            m_cupTip2 = goldCupBoxBtn.transform.FindChild("goldcup/cupTip").GetComponent<Text>();
            m_cupScrollBar = goldCupBoxBtn.transform.FindChild("goldcup/cupSlider").GetComponent<Scrollbar>();
            m_boxParent = goldCupBoxBtn.transform.FindChild("boxParent");
            boxRecoverTrans = goldCupBoxBtn.transform.FindChild("recover");
            boxRecoverTimeTex = boxRecoverTrans.FindChild("num").GetComponent<Text>();
            // rewardBtn and m_part1Trans point to the same "part1" node, so a click anywhere on
            // the stats panel opens the reward UI.
            rewardBtn = m_firstTrans.transform.FindChild("part1").gameObject;
            m_part1Trans = m_firstTrans.transform.FindChild("part1");
            m_part1MyTrans = m_part1Trans.transform.FindChild("leftbg");
            m_part1TransList = UIHelper.FindComsInDirectChilren<Transform>(m_part1Trans.FindChild("other"));
            m_part2Trans = m_firstTrans.transform.FindChild("part2");
            m_part2TitleTex = m_part2Trans.FindChild("title").GetComponent<Text>();
            m_part2Reward1TipTex = m_part2Trans.FindChild("reward1/Text").GetComponent<Text>();
            m_part2Reward1NumTex = m_part2Trans.FindChild("reward1/Image/num").GetComponent<Text>();
            m_part2Reward1Num1Tex = m_part2Trans.FindChild("reward1/Image1/num").GetComponent<Text>();
            m_part2Reward2TipTex = m_part2Trans.FindChild("reward2/Text").GetComponent<Text>();
            m_part2Reward2NumTex = m_part2Trans.FindChild("reward2/Image/num").GetComponent<Text>();
            m_part2Reward2Num1Tex = m_part2Trans.FindChild("reward2/Image1/num").GetComponent<Text>();
            m_cupTip1.text = ConvertDataMgr.GetTextByID("1319");
            m_cupTip2.text = ConvertDataMgr.GetTextByID("1320");
            for (int i = 0; i < m_part1TransList.Length; i++) {
                Text titleTex = m_part1TransList[i].FindChild("title").GetComponent<Text>();
                // Picks the title text id by index: 0 uses "1321", 1 uses "1323", and every later
                // child uses "1324".
                string id = i == 0 ? "1321" : i == 1 ? "1323" : "1324";
                titleTex.text = ConvertDataMgr.GetTextByID(id);
            }
            m_part2Reward1TipTex.text = ConvertDataMgr.GetTextByID("1325");
            m_part2Reward2TipTex.text = ConvertDataMgr.GetTextByID("1326");
            m_secondTrans = m_uiTrans.FindChild("second");
            m_secondVSGo = m_secondTrans.FindChild("vs").gameObject;
            UIHelper.SetActive(false, m_secondVSGo);
            m_secondTitleTex = m_secondTrans.FindChild("title/Text").GetComponent<Text>();
            m_secondDoubtGO = m_secondTrans.FindChild("empty").gameObject;
            matchScrollTrans = m_secondTrans.transform.FindChild("matchScroll");
            matchGridTrans = m_secondTrans.transform.FindChild("matchScroll/matchScroll/AnimationListGrid");
            gridLayout = matchGridTrans.GetComponent<GridLayoutGroup>();
            m_leftTrans = m_secondTrans.FindChild("left");
            leftAboutDogTrans = m_leftTrans.transform.FindChild("aboutDog");
            leftParent = leftAboutDogTrans.FindChild("dogL");
            myMatchParent = m_leftTrans.transform.FindChild("player").gameObject;
            m_rightTrans = m_secondTrans.FindChild("right");
            rightAboutDogTrans = m_rightTrans;
            enemyMatchParent = m_rightTrans.transform.FindChild("enemy").gameObject;
            rightAboutDogTrans = m_rightTrans.transform.FindChild("aboutDog");
            rightParent = rightAboutDogTrans.FindChild("dogR");
            m_enemyQuardGO = rightAboutDogTrans.FindChild("rightQuad").gameObject;
            UIHelper.SetActive(false, m_enemyQuardGO);
            m_thirdTrans = m_uiTrans.FindChild("third");
            m_thirdTitleTex = m_thirdTrans.FindChild("part2/Text").GetComponent<Text>();
            m_thirdNumTex = m_thirdTrans.FindChild("part2/reward/Text").GetComponent<Text>();
            m_thirdTitleTex.text = ConvertDataMgr.GetTextByID("1325");
            m_otherTrans = m_uiTrans.FindChild("other");
            // Return and tips are nested prefabs, so each object arrives through a callback.
            // handleClick can only recognise the return button after firstReturnBtn has been set
            // here.
            PrefabInPrefab.GetChild(m_firstTrans.FindChild("Return"), (GameObject obj) =>
            {
                firstReturnBtn = obj;
                UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData()
                {
                    clickEvent = handleClick
                });
            });
            PrefabInPrefab.GetChild(m_firstTrans.FindChild("tips"), (GameObject obj) =>
            {
                UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData()
                {
                    clickEvent = toTip
                });
            });
            startMatchBtn = m_otherTrans.transform.FindChild("Bottom/MatchBtn").gameObject;
            matchTex = startMatchBtn.transform.FindChild("Normal/Up/Text").GetComponent<Text>();
            matchingBtn = m_otherTrans.transform.FindChild("Bottom/MatchingBtn").gameObject;
            matchingTex = matchingBtn.transform.FindChild("Normal/Up/Text").GetComponent<Text>();
            matchTex.text = ConvertDataMgr.GetTextByID("1327");
            matchingTex.text = ConvertDataMgr.GetTextByID("722");
            UIHelper.SetActive(false, matchingBtn);
            recoverPointTex = m_otherTrans.FindChild("Bottom/recover/recoverPoint").GetComponent<Text>();
            recoverTimeTex = m_otherTrans.FindChild("Bottom/recover/Text").GetComponent<Text>();
            // Empties the left dog slot so that the model created later by initDog is its only
            // child.
            UIHelper.DestroyAllChildren(leftParent);
            // One handler serves all four buttons and tells them apart by comparing object
            // identity.
            UIHelper.OnClick(handleClick, goldCupBoxBtn, rewardBtn, startMatchBtn, matchingBtn);
        }

        private void toTip(GameObject go)
        {
            UI_PopTipForMatchMediator.ShowTip();
        }
        /// <summary>
        /// Fills the first page from infoData and _pvp_vo, so InitData must have loaded _pvp_vo
        /// first. With no server info yet, the stats show 0,0, 0% and 0, and the cup bar is empty.
        /// </summary>
        private void InitFirst()
        {
            for (int i = 0; i < m_part1TransList.Length; i++) {
                Text dataTex = m_part1TransList[i].FindChild("desc/tex").GetComponent<Text>();
                dataTex.text = i == 0 ? infoData == null ? ConvertDataMgr.GetTextByID("1322", "0,0") : ConvertDataMgr.GetTextByID("1322", string.Format("{0},{1}", infoData.winNum, infoData.failNum))
                                : i == 1 ? infoData == null ? "0%" : string.Format("{0}%", infoData.winRate)
                                : infoData == null ? "0" : infoData.score.ToString();
            }
            m_part2TitleTex.text = ConvertDataMgr.GetTextByID("1329", ConvertDataMgr.GetTextByID(_pvp_vo.name9.ToString()));
            m_secondTitleTex.text = ConvertDataMgr.GetTextByID("1329", ConvertDataMgr.GetTextByID(_pvp_vo.name9.ToString()));
            // awardNum is split on '|' and needs at least two entries. For "50|10", reward 1 shows
            // the doubled 100 and 20, and reward 2 shows 50 and 10.
            _award_num = UIHelper.StringToTArray<int>(_pvp_vo.awardNum, '|');
            m_part2Reward1NumTex.text = (_award_num[0] * 2).ToString();
            m_part2Reward1Num1Tex.text = (_award_num[1] * 2).ToString();
            m_part2Reward2Num1Tex.text = _award_num[1].ToString();
            m_part2Reward2NumTex.text = _award_num[0].ToString();
            // Cup progress as a ratio; for example, 3 of 5 cups gives a bar size of 0.6. The bar
            // graphic is hidden when the ratio is 0.
            m_cupScrollBar.size = infoData == null ? 0 : (float)infoData.cupNum / (float)infoData.totalCupNum;
            UIHelper.SetActive(m_cupScrollBar.size == 0 ? false : true, m_cupScrollBar.targetGraphic.gameObject);

            // Resets the pot counter to 0 in grey before WaitForShowMatchOK rolls it up and turns
            // it yellow.
            m_thirdNumTex.text = "0";
            m_thirdNumTex.color = new Color32(103, 103, 99, 255);
        }
        /// <summary>
        /// Sends the match request and shows the list cards at the grid's start position. isStart
        /// is only set once Arena_Match_Start_rsp arrives.
        /// </summary>
        private void canStart()
        {
            C2S_ARENA_MATCH_rqst send = new C2S_ARENA_MATCH_rqst();
            send.execute();
            resetGrid(true);
        }

        #region DataProvider
        /// <summary>
        /// Waits 1 or 2 whole seconds, because the integer Range excludes its upper bound. It then
        /// marks the match found and builds an opponent from the PvpEnemyVO keyed by the selected
        /// stage's monsterAiId, with a random head id from 1 to 11.
        /// </summary>
        private IEnumerator waitForGuidePvp()
        {
            int random_time = UnityEngine.Random.Range(1, 3);
            yield return new WaitForSeconds(random_time);
            isMatchOK = true;
            PvpEnemyVO _vo = DataBase.GetData<PvpEnemyVO>(gameproxy().curSelectStageItemData.stageVoData.monsterAiId.ToString());
            oppoData = new proto.ARENA_BATTLE_SYNC_NOTICE.FIGHTER();
            oppoData.lev = Convert.ToInt32(_vo.lev);
            oppoData.grade = (int)_vo.grade;
            oppoData.score = Convert.ToInt32(_vo.medal);
            oppoData.headurl = UnityEngine.Random.Range(1, 12).ToString();
            oppoData.nickname = matchproxy().GetRandomName();
            oppoData.sex = _vo.sex == 1 ? proto.SEX.SEX_MALE : proto.SEX.SEX_FEMALE;
            gameproxy().curBattleType = Enum_BattleType.DoublePVE;
        }
        /// <summary>
        /// Repeats the search sound while isStart holds: once at once on the first pass, then every
        /// 0.501 s, with a re-check after each wait so no sound plays after the search stops.
        /// </summary>
        private IEnumerator waitForPlayMatchAudio()
        {
            while (isStart) {
                if (isFirstPlay) {
                    isFirstPlay = false;
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.pipei_1);
                } else {
                    yield return new WaitForSeconds(0.501f);
                    if (isStart) {
                        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.pipei_1);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Turns isStart and isMatchOK into visible state. While searching, it swaps to the
        /// searching button and the second page, creates the player's dog on the first run, and
        /// restarts the sound loop. When not searching, it stops the sound, restores the start
        /// button, and goes back to the first page unless a match was found.
        /// </summary>
        private void checkMatchState()
        {
            if (isStart) {
                matchTex.text = ConvertDataMgr.GetTextByID("722");
                UIHelper.SetActive(false, startMatchBtn);
                UIHelper.SetActive(true, matchingBtn);
                UIHelper.SetActive(false, m_firstTrans.gameObject);
                UIHelper.SetActive(true, m_secondTrans.gameObject);
                if (isFirstInitMyDog) {
                    initDog(true);
                    isFirstInitMyDog = false;
                }
                isFirstPlay = true;
                // The loop is started by name, so stopping it by name first means only one sound
                // loop runs at a time.
                base.StopCoroutine("waitForPlayMatchAudio");
                base.StartCoroutine("waitForPlayMatchAudio");
            } else {
                base.StopCoroutine("waitForPlayMatchAudio");
                matchTex.text = ConvertDataMgr.GetTextByID("1327");
                if (!isMatchOK) {
                    UIHelper.SetActive(true, m_firstTrans.gameObject);
                    UIHelper.SetActive(false, m_secondTrans.gameObject);
                }
                UIHelper.SetActive(false, matchingBtn);
                UIHelper.SetActive(true, startMatchBtn);
            }
        }
        /// <summary>
        /// Does nothing until server info exists, and shows message 226 when no attempts are left.
        /// While searching with no match yet, it asks the server to leave; otherwise it starts a
        /// search. checkMatchState then reflects the current flags, and the reply handlers flip
        /// isStart later.
        /// </summary>
        private void ClickStartMatch(GameObject go)
        {
            if (infoData == null) {
                return;
            }
            if (infoData.count <= 0) {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("226"));
                return;
            }
            is_from_return = false;
            if (isStart) {
                if (!isMatchOK) {
                    C2S_ARENA_LEAVE_MATCH_rqst send = new C2S_ARENA_LEAVE_MATCH_rqst();
                    send.execute();
                }
            } else {
                canStart();
            }
            checkMatchState();
        }
        /// <summary>
        /// Drops clicks that come within 0.4 s of the last accepted one; for example, clicks at
        /// 10.0 and 10.3 keep only the first, while a click at 10.5 is accepted.
        /// realtimeSinceStartup ignores timeScale.
        /// </summary>
        private void handleClick(GameObject go)
        {
            if (Time.realtimeSinceStartup - _lastClickTime < 0.4f) {
                return;
            }
            _lastClickTime = Time.realtimeSinceStartup;
            // While a search runs, this press only asks to leave the search, and
            // Arena_Leave_Match_rsp then just stops searching. The panel closes through leaveMatch
            // only on a press made when no search is running.
            if (go == firstReturnBtn) {
                is_from_return = true;
                if (isStart) {
                    if (!isMatchOK) {
                        C2S_ARENA_LEAVE_MATCH_rqst send = new C2S_ARENA_LEAVE_MATCH_rqst();
                        send.execute();
                    }
                } else {
                    gameproxy().curSelectStageItemData = null;
                    leaveMatch();
                }
            } else if (go == rewardBtn) {
                is_from_return = false;
                // Hides the chest while the reward UI is open; the HideArenaReward event shows it
                // again through HideBox when the box can be opened.
                UIHelper.SetActive(false, m_boxParent.gameObject);
                openArenaRewardUI();
            } else if (go == startMatchBtn) {
                ClickStartMatch(startMatchBtn);
            } else if (go == matchingBtn) {
                ClickStartMatch(matchingBtn);
            } else if (go == goldCupBoxBtn)//领取奖杯奖励
            {
                is_from_return = false;
                if (infoData == null) {
                    return;
                }
                // Refreshes the cup count first, then refuses with message 224 when cups are short
                // and with message 225 when the box is not ready.
                cupTex.text = string.Format("{0}/{1}", infoData.cupNum, infoData.totalCupNum);
                if (infoData.cupNum < infoData.totalCupNum) {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("224"));
                    return;
                }
                if (!is_can_open_box) {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("225"));
                    return;
                }
                C2S_ARENA_FETCH_CUP_CHEST_rqst send = new C2S_ARENA_FETCH_CUP_CHEST_rqst();
                send.execute();
            }
        }

        /// <summary>
        /// Builds the rank data for the reward UI from the player and infoData. When no info has
        /// arrived, it uses grade 1, 1000 medals, rank 1, 10 wins, a 50 rate and lastTime 10, then
        /// hands the data to CommonDataMgr.
        /// </summary>
        private void openArenaRewardUI()
        {
            string head_url = ConstantUtils.GetIconNameByID(gameproxy().me.HeadUrl);
            m_arenaRankData = new ArenaRankDataUI();
            m_arenaRankData.headURL = head_url;
            m_arenaRankData.playerName = gameproxy().me.playervo.nickname;
            m_arenaRankData.gradeID = infoData == null ? 1 : infoData.grade; 
            m_arenaRankData.medalNum = infoData == null ? 1000 : infoData.score;
            m_arenaRankData.curRank = infoData == null ? 1 : infoData.rank;
            m_arenaRankData.vectoryNum = infoData == null ? 10 : infoData.total_win_num;
            m_arenaRankData.vectoryRate = infoData == null ? 50 : infoData.total_win_rate;
            m_arenaRankData.lastTime = infoData == null ? 10 : infoData.rankTime;
            m_arenaRankData.myData = myData;
            CommonDataMgr.RegisterArenaRank(m_arenaRankData);
        }
        private void changeCurStateAndInitEnemy()
        {
        }
        /// <summary>
        /// Plays the reveal, which needs oppoData to be set. isMatchOK is set before isStart is
        /// cleared so checkMatchState keeps the second page. After 1 s the enemy dog is requested,
        /// which later triggers CreatePetOver; after 2 more seconds the pot rolls from 0 to twice
        /// totalQuantity. MatchOk is dispatched about 6.5 s after the start.
        /// </summary>
        private IEnumerator WaitForShowMatchOK()
        {
            // Only snaps the list onto a row when it has scrolled past limit; otherwise it stays
            // where it was.
            matchOver();
            isMatchOK = true;
            isStart = false;
            checkMatchState();
            UIHelper.SetActive(false, new GameObject[]{m_firstTrans.gameObject, m_otherTrans.gameObject});
            InitOKEnemyData(oppoData.lev, oppoData.nickname, oppoData.grade, oppoData.score, oppoData.headurl);
            yield return new WaitForSeconds(1f);
            UIHelper.SetActive(false, m_secondDoubtGO);
            UIHelper.SetActive(true, leftAboutDogTrans.gameObject);
            initDogItem(oppoData.pet, 1, rightParent.gameObject, CMD_Enum.StageDetialPet_enemy.ToString());
            yield return new WaitForSeconds(2f);
            UIHelper.SetActive(true, new GameObject[]{m_thirdTrans.gameObject, m_secondTrans.gameObject});
            enemyItem.Reset();
            myMatchItem.Reset();
            RollNumber.Get(m_thirdNumTex.gameObject).DoRoll(0, _pvp_vo.totalQuantity * 2, 1.5f, iTween.EaseType.linear);
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.touzhu);
            // Recolours the pot number to yellow one second after the roll begins.
            TimerMgr.Register("InitOKEnemyData", 1, () => {
                m_thirdNumTex.color = new Color32(255, 246, 1, 255);
            });
            yield return new WaitForSeconds(2f);
            yield return new WaitForSeconds(1.5f);
            facade.DispatchEvent(new GameEvent(Event_Enum.MatchOk.ToString(), oppoData));
        }
        private void initMatchData()
        {
            if (matchItemDatas != null && matchItemDatas.Count != 0) {
                return;
            }
            matchItemDatas.Clear();
            int record = 0;
            foreach (var item in m_randomNameDic) {
                if (record < 20) {
                    matchNameArray[record] = item.Value.petName;
                    record++;
                }
            }
            int head_index = 0;
            for (int i = 1; i < matchNameArray.Length; i++) {
                if (head_index > 12) {
                    head_index = 1;
                }
                proto.SEX sex = head_index == 0 ? proto.SEX.SEX_FEMALE : proto.SEX.SEX_MALE;
                string clothid = ConstantUtils.GetIconNameByID(head_index.ToString());
                MatchItem item = new MatchItem(matchNameArray[i], head_index.ToString(), string.Empty, GameProxy.m_PlayerInfo.playervo.arena_grade, sex, 0, 0);
                head_index++;
                matchItemDatas.Add(item);
            }
        }
        private GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }
        /// <summary>
        /// Public entry point. It loads the PvpVO for the player's arena grade and stores the card
        /// prefab. The first call builds after a 0.25 s timer, unregistering any pending "isFirst"
        /// timer so only one is queued.
        /// </summary>
        public void InitData(GameObject match_Item)
        {
            _pvp_vo = DataBase.GetData<PvpVO>(gameproxy().me.playervo.arena_grade.ToString());
            matchItem = match_Item;
            if (isFirst) {
                TimerMgr.UnRegister("isFirst");
                TimerMgr.Register("isFirst", 0.25f, () => {
                    initMatchDatas();
                    isFirst = false;
                });
            } else {
                initMatchDatas();
            }
        }
        private void initMatchDatas()
        {
            UIHelper.SetActive(true, new GameObject[2]{
                m_firstTrans.gameObject,
                m_otherTrans.gameObject
            });
            UIHelper.SetActive(false, new GameObject[2]{
                m_secondTrans.gameObject,
                m_thirdTrans.gameObject
            });
            initMatchData();
            InitFirst();
            if (isFirstInitMyData) {
                initSelfData();
            }
            if (_testForEnemyBG == null) {
                _testForEnemyBG = InitOneMatchItem(myData, enemyMatchParent.gameObject, true, false, true);
                // Removes the icon from the background card so that only its background shows.
                GameObject iconGo = _testForEnemyBG.transform.FindChild("matchIcon/matchIcon/BG/Icon").gameObject;
                Destroy(iconGo);
            }
            InitMatchItems();
        }
        private string iconPrf_Name;
        private MatchItem _last_my_data;
        /// <summary>
        /// Builds the player's card data from level, nickname, grade and score, using grade 1 and
        /// score 0 before server info arrives. Both self cards are rebuilt only when grade, sex,
        /// name or head differ from the last build, so repeated calls with no change keep the
        /// existing cards.
        /// </summary>
        private void initSelfData()
        {
            iconPrf_Name = ConstantUtils.GetIconNameByID(gameproxy().me.HeadUrl);
            string medalStr = string.Empty;
            string player_nameStr = string.Empty;
            if (infoData == null) {
                ConvertDataMgr.GetMedalAndLV(gameproxy().me.playervo.lev, gameproxy().me.playervo.nickname, 1, 0, out medalStr, out player_nameStr);
            } else {
                ConvertDataMgr.GetMedalAndLV(gameproxy().me.playervo.lev, gameproxy().me.playervo.nickname, infoData.grade, infoData.score, out medalStr, out player_nameStr);
            }
            myData = new MatchItem(medalStr, GameProxy.m_PlayerInfo.HeadUrl, player_nameStr, GameProxy.m_PlayerInfo.playervo.arena_grade, GameProxy.m_PlayerInfo.playervo.sex, _pvp_vo.totalQuantity, 0);
            bool is_show = false;
            if (_last_my_data == null) {
                is_show = true;
            } else {
                if (myData.grade == _last_my_data.grade && myData.sex == _last_my_data.sex &&
                    myData.name.Equals(_last_my_data.name) && myData.headUrl.Equals(_last_my_data.headUrl)) {
                    is_show = false;
                } else {
                    is_show = true;
                }
            }
            if (is_show) {
                _last_my_data = myData;
                UIHelper.DestroyAllChildren(myMatchParent.transform);
                myMatchItem = InitOneMatchItem(myData, myMatchParent, true, true, true);
                UIHelper.DestroyAllChildren(m_part1MyTrans);
                part1MyItem = InitOneMatchItem(myData, m_part1MyTrans.gameObject, true, false, true);
            }
        }
        /// <summary>
        /// Handler for Home_RefreshPlayerInfo that rebuilds the self cards when the player's head
        /// or data change.
        /// </summary>
        private bool RefreshHead(object[] args)
        {
            initSelfData();
            return true;
        }
        /// <summary>
        /// Creates list cards and row positions only once, each as y0 + (cell height + spacing) *
        /// i. For example, with y0 206, cell 100 and spacing 10, the rows sit at 206, 316 and 426.
        /// The code needs at least four rows, and the integer cast on the limit truncates.
        /// </summary>
        public void InitMatchItems()
        {
            if (matchItemLists.Count == 0) {
                for (int i = 0; i < matchItemDatas.Count; i++) {
                    matchItemLists.Add(InitOneMatchItem(matchItemDatas[i], matchGridTrans.gameObject, false, false, false));
                }
            }
            if (matchPosList.Count == 0) {
                for (int i = 0; i < matchItemLists.Count; i++) {
                    float y = matchGridTrans.localPosition.y + (gridLayout.cellSize.y + gridLayout.spacing.y) * i;
                    matchPosList.Add(y);
                }
            }
            // Row index the list will stop on; the integer Range excludes its upper bound, so with
            // 19 rows it is 1 to 16. Its minimum of 1 keeps the index used in matchOver at 0 or
            // above.
            random_match_id = UnityEngine.Random.Range(1, matchPosList.Count - 2);
            limit = (int)matchPosList[matchPosList.Count - 4];
            // Start position that resetMatchGrid returns to when the list wraps.
            initGridPos = matchGridTrans.transform.localPosition;
        }
        private UI_MatchProxy matchProxy() { return (UI_MatchProxy)facade.GetProxy(UI_MatchCommand.NAME); }
        /// <summary>
        /// Clones the stored prefab under the given parent, clears its rotation, names it after the
        /// item data, passes the visibility flags to the card and activates it.
        /// </summary>
        private UI_MatchItem InitOneMatchItem(MatchItem item_data, GameObject parent, bool is_show = true, bool is_show_name = true, bool is_show_bg = true)
        {
            UI_MatchItem _item = UGUItools.createCompByPrefab<UI_MatchItem>(matchItem, parent);
            _item.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _item.name = item_data.name;
            _item.InitData(item_data, is_show, is_show_name, is_show_bg);
            UIHelper.SetActive(true, _item.gameObject);
            return _item;
        }
        /// <summary>
        /// Removes exactly the eleven handlers that GameStart adds, pair for pair.
        /// </summary>
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Arena_Start_rsp.ToString(), Arena_Match_rsp);
            facade.RemoveEvent(Event_Enum.Arena_Leave_Match_rsp.ToString(), Arena_Leave_Match_rsp);
            facade.RemoveEvent(Event_Enum.Arena_Query_Info_rsp.ToString(), Arena_Query_Info_rsp);
            facade.RemoveEvent(Event_Enum.Arena_Fetch_Cup_Chest_rsp.ToString(), Arena_Fetch_Cup_Chest_rsp);
            facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), RefreshHead);
            facade.RemoveEvent(Event_Enum.Arena_GuideStart_rsp.ToString(), Arena_GuideStart_rsp);
            facade.RemoveEvent(Event_Enum.Arena_Robot_Start_rsp.ToString(), Arena_Robot_Start_rsp);
            facade.RemoveEvent(Event_Enum.Arena_Match_Start_rsp.ToString(), Arena_Match_Start_rsp);
            facade.RemoveEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
            facade.RemoveEvent(Event_Enum.HideArenaReward.ToString(), HideBox);
            facade.RemoveEvent(Event_Enum.Match_ResetInitState.ToString(), Match_ResetInitState);
        }
        protected override void GameStart()
        {
            facade.AddEvent(Event_Enum.Arena_Start_rsp.ToString(), Arena_Match_rsp);
            facade.AddEvent(Event_Enum.Arena_Leave_Match_rsp.ToString(), Arena_Leave_Match_rsp);
            facade.AddEvent(Event_Enum.Arena_Query_Info_rsp.ToString(), Arena_Query_Info_rsp);
            facade.AddEvent(Event_Enum.Arena_Fetch_Cup_Chest_rsp.ToString(), Arena_Fetch_Cup_Chest_rsp);
            facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), RefreshHead);
            facade.AddEvent(Event_Enum.Arena_GuideStart_rsp.ToString(), Arena_GuideStart_rsp);
            facade.AddEvent(Event_Enum.Arena_Robot_Start_rsp.ToString(), Arena_Robot_Start_rsp);
            facade.AddEvent(Event_Enum.Arena_Match_Start_rsp.ToString(), Arena_Match_Start_rsp);
            facade.AddEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
            facade.AddEvent(Event_Enum.HideArenaReward.ToString(), HideBox);
            facade.AddEvent(Event_Enum.Match_ResetInitState.ToString(), Match_ResetInitState);
        }
        /// <summary>
        /// Makes the next initMatchDatas and the next search rebuild the player's cards and dog.
        /// </summary>
        private bool Match_ResetInitState(object[] args)
        {
            isFirstInitMyDog = true;
            isFirstInitMyData = true;
            return true;
        }
        /// <summary>
        /// Shows the chest again after the reward UI hides, but only when the box can be opened.
        /// </summary>
        private bool HideBox(object[] args)
        {
            if (is_can_open_box) {
                UIHelper.SetActive(true, m_boxParent.gameObject);
            }
            return true;
        }
        /// <summary>
        /// args[1] carries the name of the command that created a pet. Only the enemy dog's
        /// completion sets both dogs to the same idle state, shows the VS mark and the enemy quad,
        /// and plays the second search sound.
        /// </summary>
        private bool CreatePetOver(object[] args)
        {
            string cmd_name = args[1].ToString();
            if (cmd_name.Equals(CMD_Enum.StageDetialPet_enemy.ToString())) {
                facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(4, CMD_Enum.StageDetialPet_enemy.ToString()), true));
                facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(4, CMD_Enum.StageDetialPet_mine.ToString()), true));
                UIHelper.SetActive(true, m_secondVSGo, m_enemyQuardGO);
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.pipei_2);
            }
            return true;
        }
        /// <summary>
        /// When args[0] is true, it leaves the match; when false, the search begins and the UI
        /// switches to searching.
        /// </summary>
        private bool Arena_Match_Start_rsp(object[] args)
        {
            bool is_pairing = Convert.ToBoolean(args[0]);
            if (is_pairing) {
                leaveMatch();
                return true;
            }
            isStart = true;
            checkMatchState();
            return true;
        }
        /// <summary>
        /// When args[0] is true, it switches to robot mode and requests the robot stage; when
        /// false, it leaves and shows tip 400.
        /// </summary>
        private bool Arena_Robot_Start_rsp(object[] args)
        {
            bool is_pairing = Convert.ToBoolean(args[0]);
            if (is_pairing) {
                GameProxy.PvpType = Enum_PvpType.Robot;
                C2S_ARENA_ROBOT_STAGE_START_REQ send = new C2S_ARENA_ROBOT_STAGE_START_REQ();
                send.execute();
                return true;
            }
            leaveMatch();
            MessageBox.ShowTips(ConvertDataMgr.GetTextByID("400"), canvasGO);
            return true;
        }
        /// <summary>
        /// When args[0] is true, the search simply stops. Otherwise args[1] holds the player's
        /// motion list, which becomes the selected actions and pet attributes, and an enemy pet is
        /// built from MonsterAiVO before the reveal starts.
        /// </summary>
        private bool Arena_GuideStart_rsp(object[] args)
        {
            bool is_pairing = Convert.ToBoolean(args[0]);
            if (is_pairing) {
                isStart = false;
                checkMatchState();
                return true;
            }

            List<proto.Motion> motionlist = (List<proto.Motion>)args[1];
            gameproxy().pvpSelfMotionList = motionlist;
            List<uint> ids = new List<uint>();
            for (int i = 0; i < motionlist.Count; i++) {
                ids.Add(motionlist[i].id);
            }
            gameproxy().selectPetBattleData.selectActionItems = ConvertDataMgr.GetCurActionDatasForSelf(ids, gameproxy().pvpSelfMotionList);
            gameproxy().selectActions = gameproxy().selectPetBattleData.selectActionItems;
            gameproxy().selectPetBattleData.initPetAttrForSelf(gameproxy().me.playervo.pet);

            gameproxy().selectPetBattleData.accountName = gameproxy().me.playervo.nickname;
            gameproxy().selectPetBattleData.avatarIcon = GameProxy.m_PlayerInfo.HeadUrl;
            if (GameProxy.PvpType == Enum_PvpType.Robot) {
                oppoData = matchproxy().CheckRobot();
            } else {
                // Outside robot mode, an enemy id is picked from the stage's comma-separated
                // monster list; Range(0, length) can return any index.
                int[] _int = UIHelper.StringToTArray<int>(DataBase.GetData<PvpEnemyVO>(gameproxy().curSelectStageItemData.stageVoData.monsterAiId.ToString()).monsterID, ',');

                int myenemyid;
                int enemyrand = UnityEngine.Random.Range(0, _int.Length);
                myenemyid = _int[enemyrand];
                GameProxy.curRandomEnemyID = myenemyid;
            }
            PetBasicAttribateData attribateData = new PetBasicAttribateData();
            int monsterID = GameProxy.curRandomEnemyID;
            MonsterAiVO monster_vo = DataBase.GetData<MonsterAiVO>(monsterID.ToString());
            int monsterLevel = monster_vo.monsterLevel;
            int[] _int_cloth = UIHelper.StringToTArray<int>(monster_vo.ClothIds, '-');
            // A non-empty ClothIds such as "3-7" gives a random cloth id from 3 to 6, because the
            // integer Range excludes its upper bound; an empty value is passed through as is.
            GameProxy.curRandomEnemyClothID = string.IsNullOrEmpty(monster_vo.ClothIds) ? monster_vo.ClothIds : UnityEngine.Random.Range(_int_cloth[0], _int_cloth[1]).ToString();
            // A failure while building the attributes is only logged, and the reveal still goes
            // ahead with whatever petAttr holds.
            try {
                attribateData.InitPVEEnemyPetAttrByType(monster_vo.petAvatarId, monsterLevel, monster_vo.attributePool, monster_vo.talent, GameProxy.curRandomEnemyClothID);
            } catch (Exception e) { DebugTool.LogError(e.Message); }
            oppoData.pet = attribateData.petAttr;
            StartCoroutine(WaitForShowMatchOK());
            return true;
        }
        /// <summary>
        /// Always re-queries arena info. A reply with no reward list skips the popup; otherwise the
        /// rewards are shown in a popup that closes itself after 3 s. Either way the chest is
        /// locked and the cup bar emptied until the next info reply.
        /// </summary>
        private bool Arena_Fetch_Cup_Chest_rsp(object[] args)
        {
            C2S_ARENA_QUERY_INFO_rqst send = new C2S_ARENA_QUERY_INFO_rqst();
            send.execute();
            if (args.Length == 0) {

            } else {
                List<proto.Res> res = (List<proto.Res>)args[0];
                List<dropData> reward = new List<dropData>();
                reward = ConvertDataMgr.Res2DropData(res, false);
                CommonDataMgr.GetSocialReward(new GetRewardData()
                {
                    drop_list = reward,
                    title_content = ConvertDataMgr.GetTextByID("1232"),
                    button1Name = ConvertDataMgr.GetTextByID("178"),
                    isAutoQuit = true,
                    quitTime = 3,
                    isFlyToUp = true
                });
            }
            is_can_open_box = false;
            m_cupScrollBar.size = 0;
            UIHelper.SetActive(false, m_cupScrollBar.targetGraphic.gameObject);
            showOrHide();
            return true;
        }
        /// <summary>
        /// Stores the info before calling InitInfoData, because InitInfoData reads both the
        /// infoData field and its argument.
        /// </summary>
        private bool Arena_Query_Info_rsp(object[] args)
        {
            infoData = (S2C_ARENA_INFO_rspn.ArenaInfoRspData)args[0];
            matchproxy().InitSelfFighterData(infoData);
            matchproxy().grade = infoData.grade;
            InitInfoData(infoData);
            cupTex.text = infoData.cupNum + "/" + infoData.totalCupNum;
            return true;
        }
        /// <summary>
        /// Replaces the enemy card with the found opponent's data and hides the scrolling list so
        /// that only the real opponent shows.
        /// </summary>
        void InitOKEnemyData(int _lv, string _name, int _grade, int _medal, string head_url)
        {
            string medalStr = string.Empty;
            string player_nameStr = string.Empty;
            ConvertDataMgr.GetMedalAndLV(_lv, _name, _grade, _medal, out medalStr, out player_nameStr);
            enemyData = new MatchItem(medalStr, ConvertDataMgr.CheckHeadUrl(head_url), player_nameStr, _grade, oppoData.sex, Convert.ToInt32(_pvp_vo.totalQuantity), 0);
            UIHelper.DestroyAllChildren(enemyMatchParent.transform);
            UI_MatchItem item = InitOneMatchItem(enemyData, enemyMatchParent.gameObject, true, true);
            UIHelper.SetActive(false, matchScrollTrans.gameObject);
            UIHelper.SetActive(true, item.gameObject);
            enemyItem = item;
        }
        /// <summary>
        /// Computes both countdowns as server deadline minus server time. For example, recoverTime
        /// 1000 at server time 940 gives a 60 s countdown, and a value of 0 or less hides the
        /// timer. The box can be opened only when its time is up and the cups are full, so 5/5 at
        /// -3 s opens it while 5/5 at 20 s does not. Existing self cards are refreshed in place.
        /// </summary>
        private void InitInfoData(S2C_ARENA_INFO_rspn.ArenaInfoRspData info_data)
        {
            recoverPointTex.text = ConvertDataMgr.GetTextByID("1328", infoData.count + "," + infoData.maxCount);
            float total_time = info_data.recoverTime - GameProxy.ServerTimestamp;
            string point_str = UIHelper.GetCDTimeBySecondWithoutHour(total_time, false);
            point_total_time = total_time;
            point_delta_time = 0;
            if (total_time <= 0) {
                UIHelper.SetActive(false, recoverTimeTex.gameObject);
                is_start_point_cd = false;
            } else {
                UIHelper.SetActive(true, recoverTimeTex.gameObject);
                recoverTimeTex.text = point_str;
                is_start_point_cd = true;
            }
            cupTex.text = string.Format("{0}/{1}", info_data.cupNum, info_data.totalCupNum);
            float second = info_data.boxRecoverTime - GameProxy.ServerTimestamp;
            box_delta_time = 0;
            string total_str = UIHelper.GetCDTimeBySecondWithoutHour(second, false);
            box_total_time = second; 
            if (second <= 0) {
                UIHelper.SetActive(false, boxRecoverTrans.gameObject);
                is_start_box_cd = false;
            } else {
                UIHelper.SetActive(true, boxRecoverTrans.gameObject);
                boxRecoverTimeTex.text = total_str;
                is_start_box_cd = true;
            }
            if (second <= 0 && info_data.cupNum >= info_data.totalCupNum) {
                is_can_open_box = true;
            } else {
                is_can_open_box = false;
            }
            showOrHide();
            string medalStr = string.Empty;
            string player_nameStr = string.Empty;
            ConvertDataMgr.GetMedalAndLV(gameproxy().me.playervo.lev, gameproxy().me.playervo.nickname, info_data.grade, info_data.score, out medalStr, out player_nameStr);
            // Loads the PvpVO here as well, in case info arrives before InitData has run.
            if (_pvp_vo == null) {
                _pvp_vo = DataBase.GetData<PvpVO>(gameproxy().me.playervo.arena_grade.ToString());
            }
            myData = new MatchItem(medalStr, GameProxy.m_PlayerInfo.HeadUrl, player_nameStr, GameProxy.m_PlayerInfo.playervo.arena_grade, GameProxy.m_PlayerInfo.playervo.sex, Convert.ToInt32(_pvp_vo.totalQuantity), 0);
            if (myMatchItem != null) {
                myMatchItem.InitData(myData, true, true, true);
            }
            if (part1MyItem != null) {
                part1MyItem.InitData(myData, true, false, true);
            }
        }
        private void showOrHide()
        {
            UIHelper.SetActive(is_can_open_box, m_boxParent.gameObject);
        }
        /// <summary>
        /// args[0] is the opponent sent by the server; storing it comes before the reveal because
        /// the reveal reads it.
        /// </summary>
        private bool Arena_Match_rsp(object[] args)
        {
            oppoData = (proto.ARENA_BATTLE_SYNC_NOTICE.FIGHTER)args[0];
            StartCoroutine(WaitForShowMatchOK());
            return true;
        }
        /// <summary>
        /// During a search, the reply only stops searching and keeps the panel open; otherwise
        /// leaveMatch runs and may close the panel.
        /// </summary>
        private bool Arena_Leave_Match_rsp(object[] args)
        {
            if (isStart) {
                isStart = false;
                checkMatchState();
            } else {
                leaveMatch();
            }
            return true;
        }
        /// <summary>
        /// Puts the grid back at y 206 and shows or hides every list card through change.
        /// </summary>
        private void resetGrid(bool is_show = false)
        {
            gridLayout.transform.localPosition = new Vector3(0, 206, 0);
            for (int i = 0; i < matchItemLists.Count; i++) {
                matchItemLists[i].change(is_show);
            }
        }
        /// <summary>
        /// Clears the search state and the player's back-to data, and hides the list cards. When
        /// the return button started the exit, it shows the arena panel again, resets click state
        /// and deactivates this panel.
        /// </summary>
        private void leaveMatch()
        {
            isStart = false;
            gameproxy().me.m_backToData = null;
            resetGrid();
            StopCoroutine(WaitForShowMatchOK());
            checkMatchState();
            if (is_from_return) {
                facade.DispatchEvent(new GameEvent(Event_Enum.ShowOrHideArenaPanel.ToString(), true));
                facade.DispatchEvent(new GameEvent(Event_Enum.ResetCanClickState.ToString(), null));
                UIHelper.SetActive(false, this.gameObject);
            }
        }
        /// <summary>
        /// Row index chosen by InitMatchItems for the list to stop on.
        /// </summary>
        int random_match_id;
        MatchItem enemyData;
        Vector3 initGridPos;
        /// <summary>
        /// Latest arena info from the server; it stays null until the first Arena_Query_Info_rsp,
        /// and most readers fall back to defaults while it is null.
        /// </summary>
        S2C_ARENA_INFO_rspn.ArenaInfoRspData infoData;
        bool isLoad;
        UI_MatchItem enemyItem;
        /// <summary>
        /// Opponent for the reveal, set by Arena_Match_rsp or, in robot mode, by the guide start
        /// reply.
        /// </summary>
        proto.ARENA_BATTLE_SYNC_NOTICE.FIGHTER oppoData;
        /// <summary>
        /// True while a search runs; it drives scrolling, the sound loop and the page swap.
        /// </summary>
        bool isStart;
        /// <summary>
        /// While searching, the list moves at most one 50-unit step per frame, once total_time has
        /// passed. At 20 fps each 0.05 s frame gets one step, so the list moves 1000 units per
        /// second. Both recovery countdowns tick from frame time and re-query the server when they
        /// end.
        /// </summary>
        protected override void GameUpdate()
        {
            if (isStart) {
                delta_time += Time.deltaTime;
                if (delta_time >= total_time) {
                    delta_time = 0f;
                    gridLayout.transform.localPosition += new Vector3(0, 50, 0);
                    resetMatchGrid();
                } else {
                    resetMatchGrid();
                }
                // Counts whole seconds of searching and clears is_leave after 40 of them.
                cd_test_time += Time.deltaTime;
                if (cd_test_time >= 1) {
                    cd_test_time = 0;
                    cd_test_total_time++;
                    if (is_leave && cd_test_total_time >= 40) {
                        is_leave = false;
                    }
                    
                }
            }
            // Shows the remaining point time every frame. When it runs out, the count goes up by
            // one locally, for example from 2 to 3, until the re-queried info replaces it.
            if (is_start_point_cd) {
                point_delta_time += Time.deltaTime;
                recoverTimeTex.text = UIHelper.GetCDTimeBySecondWithoutHour(point_total_time - point_delta_time, false);
                if (point_delta_time >= point_total_time) {
                    is_start_point_cd = false;
                    point_delta_time = 0;
                    point_total_time = 0;
                    infoData.count++;
                    recoverPointTex.text = ConvertDataMgr.GetTextByID("1328", string.Format("{0},{1}", infoData.count, infoData.maxCount));
                    C2S_ARENA_QUERY_INFO_rqst send = new C2S_ARENA_QUERY_INFO_rqst();
                    send.execute();
                }
            }
            // When the box timer ends, its label is hidden and fresh info is requested, and that
            // info decides whether the chest can open.
            if (is_start_box_cd) {
                box_delta_time += Time.deltaTime;
                boxRecoverTimeTex.text = UIHelper.GetCDTimeBySecondWithoutHour(box_total_time - box_delta_time, false);
                if (box_delta_time >= box_total_time) {
                    is_start_box_cd = false;
                    box_delta_time = 0;
                    box_total_time = 0;
                    UIHelper.SetActive(false, boxRecoverTrans.gameObject);
                    C2S_ARENA_QUERY_INFO_rqst send = new C2S_ARENA_QUERY_INFO_rqst();
                    send.execute();
                }
            }
            
        }
        float delta_time = 0;
        /// <summary>
        /// Wraps the list to its start once it reaches limit. Setting delta_time to total_time
        /// makes the next frame step again at once.
        /// </summary>
        private void resetMatchGrid()
        {
            if (gridLayout.transform.localPosition.y >= limit) {
                gridLayout.transform.localPosition = initGridPos;
                delta_time = total_time;
            }
        }
        private UI_MatchProxy matchproxy() { return (UI_MatchProxy)facade.GetProxy(UI_MatchCommand.NAME); }
        /// <summary>
        /// Removes any command with the same name first, so the later check always passes. The slot
        /// is then emptied and the dog created through the match proxy with cmd_name as its tag,
        /// which CreatePetOver later receives.
        /// </summary>
        private void initDogItem(proto.Pet _pet, int shadow_index, GameObject dog_parent, string cmd_name)
        {
            UIHelper.SetActive(true, dog_parent.gameObject);
            if (facade.HasCmd(cmd_name)) {
                Facade.instance.RemoveCmd(cmd_name);
            }
            if (!facade.HasCmd(cmd_name)) {
                UIHelper.DestroyAllChildren(dog_parent.transform);
                if (matchproxy() != null) {
                    matchproxy().CreateDog(_pet, dog_parent, cmd_name, shadow_index);
                }
            }
        }
        /// <summary>
        /// Creates the player's dog in the left slot only when asked to show it.
        /// </summary>
        public void initDog(bool is_show)
        {
            if (is_show) {
                UIHelper.SetActive(true, leftAboutDogTrans.gameObject);
                initDogItem(gameproxy().me.playervo.pet, 0, leftParent.gameObject, CMD_Enum.StageDetialPet_mine.ToString());
            }
        }
        float cd_test_time = 0;
        float cd_test_total_time = 0;
        bool is_leave = true;
        /// <summary>
        /// Called at reveal time; when the list is past limit, it stops the search and sets y to
        /// the absolute position of row random_match_id - 1.
        /// </summary>
        void matchOver()
        {
            if (gridLayout.transform.localPosition.y >= limit) {
                isStart = false;
                gridLayout.transform.localPosition = new Vector3(gridLayout.transform.localPosition.x, Mathf.Abs(matchPosList[random_match_id - 1]), 0f);
            }
        }
        /// <summary>
        /// Countdown state written by InitInfoData and consumed by GameUpdate: each total is the
        /// remaining seconds from the server, and each delta is the time elapsed since then.
        /// </summary>
        private bool is_start_point_cd = false;
        private float point_total_time;
        private float point_delta_time;
        private bool is_start_box_cd = false;
        private float box_total_time;
        private float box_delta_time;
    }
}
