/*
 * Runs the end-of-battle result screen for stage (PVE) and arena challenge battles. InitData is
 * the entry point: it stores the result, resolves the view's child objects once through initUI,
 * picks the win or lose heading, sets up the experience bar, starts loading the player-item and
 * reward-box prefabs, and works out next-stage and guide flags before starting the waitForShowUI
 * coroutine. That coroutine reveals stars, score, pet and tips in timed steps, then calls
 * initBottom, which shows either a reward box or the choice buttons. Opening the box with two
 * clicks leads to showBtnState. The button handlers all leave through
 * UI_BattleResultProxy.BackFromBattle with a chosen state. For DoublePVE the bottom part is
 * instead started by the BattleResult_HideScoreList event.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using melbeVo.Utils;

namespace melbeVo
{
	public class UI_BattleResultForPVE : ViewBasic
    {
		GameObject challengeS;
		GameObject challengeF;
		GameObject challengeTip;
		Text challengeTipTex;

		Transform leftPlayerTrans;

		Transform TopsTrans;
		Transform TopfTrans;


		RectTransform[] m_starList;
		Transform m_starTrans;
		Transform m_scoreTrans;
		NumImageCtr m_numCtr;

		//获取战斗结果数据
		BattleResultData resultData;

		//两个界面的bg
		Transform bgTrans;
		Transform failTrans;//失败


		//PVE 失败时选项按钮
		GameObject oneMoreBtn;
		GameObject backBtn;
		GameObject nextBtn;

        GameObject m_backTipGO;

		//胜利界面
		Transform bottomTrans;
		Transform dogTrans;
		Transform boxTrans;
		Transform boxParent;
		GameObject tipsBG;
		Text tipsTex;

		//PVE exp
		Transform m_expTrans;
		/// <summary>
		/// Level label, gained-experience label and percentage label inside the experience panel.
		/// </summary>
		Text levelTex;
		Text expTex1;
		Text expPercent;

		Scrollbar m_scrollBar;
		Transform m_scrollBarTrans;

		Transform m_tipTrans;
		Transform m_tip1Trans;
		Text m_tipTex;
		Text m_tip1Tex;

		Transform m_friendTrans;
		Transform frontCanvas;

		Transform secondTrans;
		/// <summary>
		/// Experience values taken from the player after the battle; the "before" value is rebuilt
		/// by subtracting the gain.
		/// </summary>
		int m_beforeExp;
		int m_limitExp;
		int m_afterExp;
		/// <summary>
		/// Whether the stage after the current one may be entered; ToNextBtn checks it and
		/// showBtnState uses it to choose the button set.
		/// </summary>
		bool isCanToNext = true;

		/// <summary>
		/// Fractions of the level's experience cap; the scroll bar grows from the first to the
		/// second in GameUpdate.
		/// </summary>
		public float m_beforeLimit;
		public float m_afterLimit;

		StageItemData m_curStageItemData;

		/// <summary>
		/// Set in InitData only on a win of a first-played stage that matches the hard-coded stage
		/// checks; they force the "back" path and are passed on to BackFromBattle.
		/// </summary>
		bool isNeedGuideElite = false;
		bool isNeedGuideSweep = false;

		GameObject m_backNormalBtn;
		GameObject m_backGrayBtn;
		GameObject m_oneMoreNormalBtn;
		GameObject m_oneMoreGrayBtn;
		GameObject m_nextNormalBtn;
		GameObject m_nextGrayBtn;

		GameObject box_item_go;  // 宝箱。

		/// <summary>
		/// Must run before anything else on this view, since every later step reads resultData and
		/// m_curStageItemData. initUI has to come before isShowFail because isShowFail uses the
		/// transforms that initUI resolves.
		/// </summary>
		public void InitData(BattleResultData result_data)
		{
			resultData = result_data;
			m_curStageItemData = gameproxy().curSelectStageItemData;

		    UIHelper.SetActive(true, gameObject);
		    initUI();
			isShowFail(result_data.BattleResult);

			m_afterExp = gameproxy().me.playervo.exp;
			// Example: exp 300 after the battle and addEXP 100 with a levelExp of 1000 give before
			// 0.2 and after 0.3, so the bar starts at 20% and the label reads "30%".
			m_beforeExp = gameproxy().me.playervo.exp - result_data.addEXP;
			// The cap comes from the player's current level row, so both fractions are measured
			// against that same cap.
			m_limitExp = DataBase.GetData<LevelVO>(gameproxy().me.playervo.lev.ToString()).levelExp;
			m_beforeLimit = (float)m_beforeExp/(float)m_limitExp;
			m_afterLimit = (float)m_afterExp/(float)m_limitExp;
			m_scrollBar.size = m_beforeLimit;
			if(m_afterLimit == 0)
			{
				UIHelper.SetActive(false, m_scrollBar.handleRect.gameObject);
			}
			// The cast truncates, so 0.357 shows as "35%".
			expPercent.text = string.Format("{0}%",(int)(m_afterLimit*100));

			// The prefabs are loaded only once per instance; createOnePlayer and createBox both
			// need playerItemGO and boxItem.
			if (playerItemGO == null)
			{
				StartCoroutine(LoadPrefabs());
			}

		    UIHelper.SetActive(false, failTrans.gameObject);
			levelTex.text = string.Format("{0}{1}", ConvertDataMgr.GetTextByID("352"), gameproxy().me.playervo.lev);
			expTex1.text = string.Format("+{0}", result_data.addEXP);

			// A won DoublePVE battle starts the reveal at once; every other case waits 0.8 seconds
			// first.
			float wait_time = 0;
			if(resultData.battleType == Enum_BattleType.DoublePVE && resultData.BattleResult != Battle_Result.F)
			{
				wait_time = 0f;
			}
			else
			{
				wait_time = 0.8f;
			}

            if (gameproxy().curBattleType != Enum_BattleType.PVPChallenge)
            {
                // A postId of 0 means there is no following stage, so the next button cannot lead
                // anywhere.
                int ToStageID = m_curStageItemData.stageVoData.postId;
                if (ToStageID != 0)
                {
                    StageVO curToStage = DataBase.GetData<StageVO>(ToStageID.ToString());
                    // The following stage is open only when its lvLimit is not above the player's
                    // level; for example, a limit of 20 at player level 18 blocks it.
                    if (curToStage.lvLimit > gameproxy().me.playervo.lev)
                    {
                        isCanToNext = false;
                    }
                    else
                    {
                        isCanToNext = true;
                    }
                }
                else
                {
                    isCanToNext = false;
                }

                if (m_curStageItemData.stageVoData.lvlId == 18 && !m_curStageItemData.isPlayed && resultData.BattleResult != Battle_Result.F)
                {
                    isNeedGuideElite = true;
                }
                if (m_curStageItemData.stageVoData.difficultyLevel == 1 && m_curStageItemData.stageVoData.lvlId == 3 && m_curStageItemData.stageVoData.chapterId == 1 && !m_curStageItemData.isPlayed && resultData.BattleResult != Battle_Result.F)
                {
                    isNeedGuideSweep = true;
                }
            }

         
         
			StartCoroutine(waitForShowUI(wait_time));
		}

		/// <summary>
		/// Makes the three button holders active and fills their normal and gray variants with text
		/// and click handlers. The back text depends on whether the player levelled up, and the tip
		/// marker is shown with that text. showBtnState calls this first each time and then
		/// switches buttons on or off for the situation.
		/// </summary>
		void initbackBtn()
		{		
			string _back_tex;
			if(resultData.isUpLevel)
			{
				_back_tex = ConvertDataMgr.GetTextByID("137");
				UIHelper.SetActive(true, m_backTipGO);
			}
			else
			{
				_back_tex = ConvertDataMgr.GetTextByID("136");
				UIHelper.SetActive(false, m_backTipGO);
			}
			UIHelper.SetActive(true, new GameObject[]{nextBtn, backBtn, oneMoreBtn});
			PrefabInPrefab.GetChild(backBtn.transform.FindChild("backHomeNormal"), obj=>{
				m_backNormalBtn = obj;
				UIHelper.FillCommonBtn(m_backNormalBtn, new UIHelper.FillCommonBtnData(){
					text=_back_tex,
					clickEvent=toBackBtn
				});
			});
			PrefabInPrefab.GetChild(backBtn.transform.FindChild("backHomeGray"), obj=>{
				m_backGrayBtn = obj;
				UIHelper.FillCommonBtn(m_backGrayBtn, new UIHelper.FillCommonBtnData(){
					text=_back_tex
				});
			});
			PrefabInPrefab.GetChild(oneMoreBtn.transform.FindChild("oneMoreBtnNormal"), obj=>{
				m_oneMoreNormalBtn = obj;
				UIHelper.FillCommonBtn(m_oneMoreNormalBtn, new UIHelper.FillCommonBtnData(){
					text=ConvertDataMgr.GetTextByID("762"),
					clickEvent=toOneMoreBtn
				});
			});
			PrefabInPrefab.GetChild(oneMoreBtn.transform.FindChild("oneMoreBtnGray"), obj=>{
				m_oneMoreGrayBtn = obj;
				UIHelper.FillCommonBtn(m_oneMoreGrayBtn, new UIHelper.FillCommonBtnData(){
					text=ConvertDataMgr.GetTextByID("762")
				});
			});
			PrefabInPrefab.GetChild(nextBtn.transform.FindChild("nextBtnNormal"), obj=>{
				m_nextNormalBtn = obj;
				UIHelper.FillCommonBtn(m_nextNormalBtn, new UIHelper.FillCommonBtnData(){
					text=ConvertDataMgr.GetTextByID("139"),
					clickEvent=ToNextBtn
				});
			});
			PrefabInPrefab.GetChild(nextBtn.transform.FindChild("nextBtnGray"), obj=>{
				m_nextGrayBtn = obj;
				UIHelper.FillCommonBtn(m_nextGrayBtn, new UIHelper.FillCommonBtnData(){
					text=ConvertDataMgr.GetTextByID("139")
				});
			});
			// Leaves only the normal variants visible and hides the next button by default;
			// showBtnState turns it back on where it applies.
			UIHelper.SetActive(false, new GameObject[]{m_backGrayBtn, m_nextGrayBtn, m_oneMoreGrayBtn, nextBtn});
			UIHelper.SetActive(true, new GameObject[]{m_backNormalBtn, m_nextNormalBtn, m_oneMoreNormalBtn});
		}

		//是否显示胜利/失败
		void isShowFail(Battle_Result result)
		{
			if(gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
			{
				m_numCtr.ShowNum(resultData.arenaScoreData.total.ToString());
				if(result == Battle_Result.F)
				{
					UIHelper.SetActive(true, new GameObject[]{challengeF});
					challengeF.GetComponent<Animator>().Play("UI_BattleResultText_1");
					UIHelper.SetActive(false, new GameObject[]{challengeS});
				}
				else
				{
					UIHelper.SetActive(true, new GameObject[]{challengeS});
					UIHelper.SetActive(false, new GameObject[]{challengeF});
				}
			}
			else
			{
				if(result == Battle_Result.F)//失败
				{
					UIHelper.SetActive(false, TopsTrans.gameObject);
					UIHelper.SetActive(true, TopfTrans.gameObject);
				}
				else//胜利
				{
					UIHelper.SetActive(false, TopfTrans.gameObject);
					if(resultData.battleType == Enum_BattleType.Single)
					{
						UIHelper.SetActive(true, TopsTrans.gameObject);
						TopsTrans.GetComponent<Animator>().Play("UI_BattleResultText_1");
					}
					else
					{
						TopsTrans.GetComponent<Animator>().Play("UI_BattleResultText");
					}
				}
			}
		}

		//加载UI
		void initUI()
		{
			if(bgTrans == null)
			{
				bgTrans = transform.FindChild("bg");
				secondTrans = bgTrans.FindChild("second");
				leftPlayerTrans = secondTrans.transform.FindChild("leftPlayer");
				TopsTrans = transform.FindChild("Basic/TopS");
				TopfTrans = transform.FindChild("Basic/TopF");

				m_starTrans = transform.FindChild("Basic/Star");
				m_scoreTrans = transform.FindChild("Basic/score");
				m_numCtr = m_scoreTrans.gameObject.AddComponent<NumImageCtr>();
				m_numCtr.InitImageList(4, 1.0f);

				m_starList = UIHelper.FindComsInDirectChilren<RectTransform>(m_starTrans.FindChild("upStar"));

				m_friendTrans = bgTrans.FindChild("friendList");

				challengeS = transform.FindChild("Basic/challengeS").gameObject;
				challengeF = transform.FindChild("Basic/challengeF").gameObject;
				challengeTip = transform.FindChild("Basic/tipbg").gameObject;
				challengeTipTex = challengeTip.transform.FindChild("tex").GetComponent<Text>();

				failTrans = bgTrans.transform.FindChild("PVEFail");
				oneMoreBtn = failTrans.FindChild("PVEFail/oneMoreBtn").gameObject;
				backBtn = failTrans.FindChild("PVEFail/backHome").gameObject;
				nextBtn = failTrans.FindChild("PVEFail/nextBtn").gameObject;

				m_backTipGO = backBtn.transform.FindChild("tips").gameObject;

				m_expTrans = secondTrans.transform.FindChild("PVEexp");
				levelTex = secondTrans.transform.FindChild("PVEexp/level").GetComponent<Text>();
				expTex1 = secondTrans.transform.FindChild("PVEexp/expTex").GetComponent<Text>();
				expPercent = secondTrans.transform.FindChild("PVEexp/percent").GetComponent<Text>();
				m_scrollBarTrans = secondTrans.FindChild("PVEexp/progressbg");
				m_scrollBar = m_scrollBarTrans.FindChild("progress").GetComponent<Scrollbar>();

				m_tipTrans = secondTrans.FindChild("tips");
				m_tipTex = m_tipTrans.FindChild("Text").GetComponent<Text>();
				m_tip1Trans = secondTrans.FindChild("tips1");
				m_tip1Tex = m_tip1Trans.FindChild("Text").GetComponent<Text>();

				bottomTrans = bgTrans.FindChild("Bottom");
				dogTrans = secondTrans.FindChild("Dog");
				boxTrans = bottomTrans.FindChild("Box");
				boxParent = boxTrans.FindChild("BoxParent");
				tipsBG = bottomTrans.FindChild("Image").gameObject;
				tipsTex = bottomTrans.FindChild("tipsTex").GetComponent<Text>();
				tipsTex.text = ConvertDataMgr.GetTextByID("761");
				UIHelper.OnClick(handleClick, boxTrans.gameObject);

				UIHelper.SetActive(false, secondTrans.gameObject, bottomTrans.gameObject, bgTrans.gameObject, m_tipTrans.gameObject, m_tip1Trans.gameObject);
				frontCanvas = UGUItools.RootCanvasGo_DOWN.transform;

			}
		}

        /// <summary>
        /// Shows the middle panel. On a stage win it builds the player item and sets m_isStart so
        /// GameUpdate animates the experience bar. It then moves the player's battle pet, found by
        /// object name, under dogTrans so the pet shows on the UI layer.
        /// </summary>
        void initSecond()
        {
			UIHelper.SetActive(true, secondTrans.gameObject);//界面显示
			if(resultData.BattleResult == Battle_Result.F)
			{
				UIHelper.SetActive(false, leftPlayerTrans.gameObject, m_expTrans.gameObject);//横版任务和经验界面
			}
			else
			{
				if(gameproxy().curBattleType != Enum_BattleType.PVPChallenge)//PVE战斗成功初始化经验
				{
					InitPlayers();
					UIHelper.SetActive(true, m_expTrans.gameObject);
					m_isStart = true;
				}
				else
				{
					m_isStart = false;
					UIHelper.SetActive(false, leftPlayerTrans.gameObject, m_expTrans.gameObject);
				}
			}

			GameObject enemyDog = GameObject.Find("BattlePet_enemy");
			if(enemyDog != null)
			{
				UIHelper.SetActive(false, enemyDog);
			}

			// Clears dogTrans first so a pet from an earlier showing does not stay next to the new
			// one.
			UIHelper.DestroyAllChildren(dogTrans);

			GameObject petGO = GameObject.Find("BattlePet_mine");
			petGO.transform.SetParent(dogTrans);
			petGO.transform.localPosition = new Vector3(0, 0, -70);
			// The pet table's scaleBattle multiplies a base of 300; for example, a scaleBattle of
			// 0.5 gives a local scale of 150.
			petGO.transform.localScale = Vector3.one * 300 * DataBase.GetData<PetVO>(gameproxy().me.playervo.pet.id.ToString()).scaleBattle;

			int layer = 20;
			dogTrans.transform.localScale = Vector3.one * 1.5f;

			UIHelper.ChangeLayer(layer, petGO, null);
			Shadow sd = GameObject.Find("Shadow_BattlePet_mine").GetComponent<Shadow>();
			// The pet's shadow is moved to the UI layers too and repositioned, so it follows the
			// pet into the result view.
			sd.ResetLayer(Enum_Layer.PetShadow, Enum_Layer.UIPet);
			sd.RefreshPos(true);

			facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(0, "BattlePet_mine"), true));
		}

		/// <summary>
		/// Arena battles and stage wins get the reward box. A stage loss shows the button panel
		/// straight away, without the box or its tip.
		/// </summary>
		void initBottom()
		{
			UIHelper.SetActive(true, bottomTrans.gameObject);
			if(gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
			{
			    createBox();
			}
			else
			{
				if(resultData.BattleResult == Battle_Result.F) //PVE战斗失败 显示失败按钮
				{
					UIHelper.SetActive(true, failTrans.gameObject);
					UIHelper.SetActive(false, boxTrans.gameObject, tipsTex.gameObject, nextBtn, tipsBG);
					showBtnState();
				}
				else
				{
					createBox();
				}
			}
        }

		/// <summary>
		/// Builds the reward box from boxItem, which LoadPrefabs must already have filled. A chain
		/// of timers plays the sound, the effect and the idle animation, and only at the end sets
		/// is_can_click_box. That makes the box clickable about 0.95 seconds (0.2 + 0.25 + 0.5)
		/// after creation.
		/// </summary>
		void createBox()
		{	
			GameObject box_item = UGUItools.CreateCompByPrefab(boxItem, boxParent.gameObject, false, false);
			UIHelper.ChangeLayer(20, box_item, null);

			box_item.transform.localPosition = Vector3.zero;
			box_item.transform.localScale = Vector3.one * 400;
			box_item.transform.localRotation = Quaternion.Euler(Vector3.zero);

            box_item_go = box_item.gameObject;
            box_item_go.GetComponent<Animator>().enabled = true;
			boxParent.transform.localScale = Vector3.one;
			boxParent.transform.localPosition = new Vector3(boxParent.transform.localPosition.x, boxParent.transform.localPosition.y, 0);

			ShaderTools.ForceShaderSpecifyObj(box_item_go);

            TimerMgr.Register("box_anim_1", 0.2f, () =>
            {
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.lihe_1);
                TimerMgr.Register("rotation",0.25f, ()=>{
					UIHelper.CreateBoxEffect(box_item);
					TimerMgr.Register("rotation1", 0.5f, ()=>{
						box_item_go.GetComponent<Animator>().Play("Item_AwardBox_2_3");
						is_can_click_box = true;
					});               
                });
            });
        }

		/// <summary>
		/// The game proxy is looked up again on each call rather than cached.
		/// </summary>
		GameProxy gameproxy()
		{
			return (GameProxy)facade.GetProxy(GameCommand.NAME);
		}


		/// <summary>
		/// Runs the timed reveal. It shows the stars one by one 0.2 seconds apart, then the score,
		/// which rolls from 0 to the total over 2 seconds on a win. It then calls initSecond, sends
		/// the pet its idle-state event, sets the win or lose tip and finally calls initBottom.
		/// star_num must not be larger than the number of star children found under upStar, because
		/// it indexes m_starList.
		/// </summary>
		IEnumerator waitForShowUI(float time)
		{
			yield return new WaitForSeconds(time);
			UIHelper.SetActive(true, bgTrans.gameObject);
			int star_num = ConvertDataMgr.GetStarNumByResult(resultData.BattleResult);
			if(star_num> 0)
			{
				UIHelper.SetActive(true, m_starTrans.gameObject);
				for(int i=0; i<star_num; ++i)
				{
					UIHelper.SetActive(true, m_starList[i].gameObject);
					GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.shengli);
					yield return new WaitForSeconds(0.2f);
				}
			}
			else
			{
				UIHelper.SetActive(false, m_starTrans.gameObject);
			}

			if(resultData.BattleResult == Battle_Result.F)
			{
				if(gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
				{
					UIHelper.SetActive(true, m_scoreTrans.gameObject);
				}
				else
				{
					UIHelper.SetActive(false, m_scoreTrans.gameObject);
				}
			}
			else
			{
				if(gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
				{
					UIHelper.SetActive(true, challengeTip.gameObject);
				}
				// The challenge tip text is filled on every win, but it is only shown for arena
				// battles.
				challengeTipTex.text = ConvertDataMgr.GetTextByID("1125", "99.9");

				UIHelper.SetActive(true, m_scoreTrans.gameObject);
				RollNumber.Get(m_scoreTrans.gameObject).DoRoll(0, resultData.arenaScoreData.total, 2f, iTween.EaseType.linear);
				GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.pingfen);
				yield return new WaitForSeconds(0.5f);
			}

			// DoublePVE asks another view to show the score list; initBottom is then skipped below
			// and runs later from BattleResult_HideScoreList.
			if(gameproxy().curBattleType == Enum_BattleType.DoublePVE)
			{
				facade.DispatchEvent(new GameEvent(Event_Enum.BattleResult_ShowScoreList.ToString(), true));
			}	

			initSecond();

			// Waiting one frame lets the pet moved in initSecond settle before the idle-state
			// event is sent.
			yield return new WaitForEndOfFrame();

			if(resultData.BattleResult == Battle_Result.F)
			{
				// Loss and win send the same event with different first values to DogBattleData, 5
				// and 6.
				facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(5, CMD_Enum.BattlePet_mine.ToString()), true));
			}
			else
			{
	            var _vo = DataBase.GetData<PetAudioVO>(battleProxy().PlayerPetAttr.petAttr.id.ToString());
                BackGroundMusic.PlayEffectSoundFromBundle(gameObject, _vo.bundle, _vo.battleWin, 0.8f);

				facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(6, CMD_Enum.BattlePet_mine.ToString()), true));
			}	

			if(resultData.BattleResult == Battle_Result.F)
			{
				m_tip1Tex.text = (resultData.battleType == Enum_BattleType.PVPChallenge) ? ConvertDataMgr.GetTextByID("1161", resultData.arenaScoreData.equip.ToString()) : ConvertDataMgr.GetTextByID("219");
				UIHelper.SetActive(true, m_tip1Trans.gameObject);
				UIHelper.SetActive(false, m_tipTrans.gameObject);
			}
			else
			{
				UIHelper.SetActive(false, m_tip1Trans.gameObject);
				UIHelper.SetActive(true, m_tipTrans.gameObject);
				m_tipTex.text = ConvertDataMgr.GetTextByID("218", resultData.arenaScoreData.equip.ToString());
			}

			// On a win the bottom panel comes 1.5 seconds after the tips; on a loss it comes at
			// once. In both cases DoublePVE leaves it to the event handler.
			if (resultData.BattleResult != Battle_Result.F)
			{
				if (resultData.battleType != Enum_BattleType.DoublePVE)
				{
					yield return new WaitForSeconds(1.5f);
					initBottom();
				}
			}
			else
			{
				if (resultData.battleType != Enum_BattleType.DoublePVE)
				{
					initBottom();
				}
			}

			UI_GameGuider.CheckUIGameGuider("10014");
		}

        BattleProxy battleProxy()
        {
			return (BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME);
        }

		/// <summary>
		/// Box click state: is_first turns the first accepted click into "open". is_can_show_btn is
		/// set once the reward view is up, and the next click then hides the box. is_can_click_box
		/// blocks clicks until the opening animation chain is done.
		/// </summary>
		bool is_first = true;
        bool is_can_show_btn = false;
		bool is_can_click_box = false; // 是否可以点击开宝箱。
		Enum_BackToState m_backState;
		/// <summary>
		/// Drives the experience bar animation in GameUpdate; only initSecond sets it true.
		/// </summary>
		bool m_isStart = false;
        /// <summary>
        /// Every button handler calls this first, so a reward view still open from the box is
        /// closed and its command unregistered before leaving the screen.
        /// </summary>
        void removeReward()
        {
            var reward = UGUItools.RootCanvasGo_DOWN.transform.FindChild("UI_GetReward");
            if (reward != null)
            {
                UnityEngine.Object.Destroy(reward.gameObject);
            }
            Facade.instance.RemoveCmd(UI_GetRewardCommand.NAME);
        }

		/// <summary>
		/// Replays the same stage. When stamina (sp) is below the stage's actionforce it only shows
		/// a message and stays on the screen; otherwise it sends the start-fight request and then
		/// leaves with the Battle state.
		/// </summary>
		void toOneMoreBtn(GameObject go)
		{
            removeReward();
			
			if(gameproxy().me.playervo.sp < m_curStageItemData.stageVoData.actionforce)
			{
				MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1"));
				return;
			}

			C2S_START_STAGE_FIGHT_QUERY_rqst rqst = new C2S_START_STAGE_FIGHT_QUERY_rqst();
            C2S_START_STAGE_FIGHT_QUERY_rqst.StageFightData pm = new C2S_START_STAGE_FIGHT_QUERY_rqst.StageFightData();
            pm.stage_id = (uint)Convert.ToInt32(gameproxy().curSelectStageItemData.stageVoData.id);
            rqst.execute(pm);

			m_backState = Enum_BackToState.Battle;
			UI_BattleResultProxy.BackFromBattle(m_backState, false, false, false);
		}
		/// <summary>
		/// Arena battles always go back to the challenge screen. Stage battles go to stage
		/// selection only when isCanToNext allows it, and the second argument to BackFromBattle is
		/// true only on this path.
		/// </summary>
		void ToNextBtn(GameObject go)
		{
            removeReward();
			
			if(gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
			{
				UI_BattleResultProxy.BackFromBattle(Enum_BackToState.ChallengePVP, false, false, false);
				return;
			}

			if(!isCanToNext)
			{
				MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1073"));
				return;
			}

			m_backState = Enum_BackToState.StageSelect;
			UI_BattleResultProxy.BackFromBattle(m_backState, true, false, false);
			return;
		}
		void toShowBtn(GameObject go)
		{
            removeReward();
			MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("33"));
			return;
		}

		/// <summary>
		/// The checks run in order and the first match wins: arena, then a pending elite or sweep
		/// guide, then level-up, then a loss, and otherwise the stage screen. So a level-up on a
		/// guide stage still goes to Stage.
		/// </summary>
		void toBackBtn(GameObject go)
		{
            removeReward();
			
			if(gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
			{
				m_backState = Enum_BackToState.ChallengePVP;
			}
			else if(isNeedGuideElite || isNeedGuideSweep)
			{
				m_backState = Enum_BackToState.Stage;
			}
			else if(resultData.isUpLevel)
			{
				m_backState = Enum_BackToState.Home;
			}
			else if(resultData.BattleResult == Battle_Result.F)
			{
				m_backState = Enum_BackToState.GetTip;
			}
			else
			{
				m_backState = Enum_BackToState.Stage;
			}

			UI_BattleResultProxy.BackFromBattle(m_backState, false, isNeedGuideElite, isNeedGuideSweep);
			return;
		}

		/// <summary>
		/// The first accepted click plays the opening animation and, 1 second later, registers and
		/// runs the reward command with the drop list. Clicks between that click and the timer do
		/// nothing, because is_first is already false and is_can_show_btn is not yet set. The next
		/// click after the timer removes the command and starts waitForHide.
		/// </summary>
		void handleClick(GameObject go)
		{
			if (go == boxTrans.gameObject)
			{
				if (!is_can_click_box)
				{
					return;
				}
				if (is_first)
				{
					GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.lihe_2);
                    box_item_go.GetComponent<Animator>().enabled = true;
					box_item_go.GetComponent<Animator>().Play("Item_AwardBox_2_2");
					UIHelper.SetActive(false, tipsTex.gameObject, tipsBG);
					TimerMgr.Register("GetReward", 1f, () =>
					{
						facade.RegisterCmd(typeof(UI_GetRewardCommand), UI_GetRewardCommand.NAME.ToString());
						GetRewardData reward_data = new GetRewardData();
						reward_data.drop_list = resultData.dropDatas;
						reward_data.pos = new Vector3(0, -273.9f, 0);
						reward_data.isAutoQuit = false;
						facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_GetReward.ToString(), reward_data));
						is_can_show_btn = true;
					});
					is_first = false;
				}
				else if (is_can_show_btn)
				{
					facade.RemoveCmd(UI_GetRewardCommand.NAME);
					StartCoroutine(waitForHide());
				}
			}
		}

        /// <summary>
        /// Chooses which of back, one-more and next are visible and in what sibling order. Arena
        /// results show a single button. Stage results depend on boss stage, win, level-up, guide
        /// flags, whether the next stage was already played, and isCanToNext.
        /// </summary>
        void showBtnState()
        {
            initbackBtn();
            if(gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
			{
                createFriend();
                if (resultData.BattleResult == Battle_Result.F)
				{
					UIHelper.SetActive(true, backBtn);
					UIHelper.SetActive(false, oneMoreBtn, nextBtn);
					UIHelper.FillCommonBtn(m_backNormalBtn, new UIHelper.FillCommonBtnData(){
						text=ConvertDataMgr.GetTextByID("178")
					});
				}
				else
				{
					UIHelper.SetActive(true, nextBtn);
					UIHelper.SetActive(false, backBtn, oneMoreBtn);
					UIHelper.FillCommonBtn(m_nextNormalBtn, new UIHelper.FillCommonBtnData(){
						text=ConvertDataMgr.GetTextByID("1126")
					});
				}
					
                return;
            }

			bool isBoss = m_curStageItemData.isBoss;
			bool isPassStage = resultData.BattleResult == Battle_Result.F ? false : true;
            bool isLevelUp = resultData.isUpLevel;
			// A missing next stage counts as already played, so that case falls into the
			// back-plus-one-more set instead of offering next.
			bool isPlayedNext = gameproxy().nextStageItemData == null ? true : gameproxy().nextStageItemData.isPlayed;
			bool isEnoughActor = gameproxy().me.playervo.sp >= m_curStageItemData.stageVoData.actionforce;

			if(isBoss)
			{
				// Keeps the higher of the stored and new score; for example, a stored 80 and a
				// total of 95 store 95, and a total of 70 keeps 80.
				m_curStageItemData.score = m_curStageItemData.score < resultData.arenaScoreData.total ? resultData.arenaScoreData.total : m_curStageItemData.score;
				if(resultData.BattleResult != Battle_Result.F)
				{
					createFriend();
				}

				if(isPassStage)
				{
					if(isNeedGuideElite || isNeedGuideSweep)
					{
						UIHelper.SetActive(true, backBtn);
						UIHelper.SetActive(false, nextBtn, oneMoreBtn);
						UIHelper.FillCommonBtn(m_backNormalBtn, new UIHelper.FillCommonBtnData(){
							text=ConvertDataMgr.GetTextByID("136")
						});
						// SetAsLastSibling puts back last among its siblings, which sets its place
						// when the container lays them out in order.
						backBtn.transform.SetAsLastSibling();
					}
					else if(isLevelUp)
					{
						UIHelper.SetActive(true, backBtn);
						UIHelper.SetActive(false, oneMoreBtn, nextBtn);
					}
					else if(isPlayedNext)
					{
						UIHelper.SetActive(true, backBtn, oneMoreBtn);
						UIHelper.SetActive(false, nextBtn);
						UIHelper.FillCommonBtn(m_backNormalBtn, new UIHelper.FillCommonBtnData(){
							text=ConvertDataMgr.GetTextByID("136")
						});
						backBtn.transform.SetAsLastSibling();
					}
					else if(isCanToNext)
					{
						UIHelper.SetActive(true, backBtn, nextBtn, oneMoreBtn);
						backBtn.transform.SetAsLastSibling();
					}
					else
					{
						UIHelper.SetActive(true, nextBtn, backBtn, oneMoreBtn);
						UIHelper.FillCommonBtn(m_backNormalBtn, new UIHelper.FillCommonBtnData(){
							text=ConvertDataMgr.GetTextByID("136")
						});
						oneMoreBtn.transform.SetAsFirstSibling();
						backBtn.transform.SetAsLastSibling();
					}

				}
				else 
				{
					UIHelper.SetActive(true, backBtn, oneMoreBtn);
					UIHelper.SetActive(false, nextBtn);
					backBtn.transform.SetAsLastSibling();
					UIHelper.FillCommonBtn(m_backNormalBtn, new UIHelper.FillCommonBtnData(){
						text=ConvertDataMgr.GetTextByID("137")
					});
				}
			
			}
			else
			{
				if(isPassStage)
				{
					if(isLevelUp)
					{
						UIHelper.SetActive(true, backBtn);
						UIHelper.SetActive(false, oneMoreBtn, nextBtn);
					}
					else
					{
						UIHelper.SetActive(true, backBtn, nextBtn);
						UIHelper.SetActive(false, oneMoreBtn);
						backBtn.transform.SetAsLastSibling();
					}				
				}
				else
				{
					UIHelper.SetActive(true, backBtn, oneMoreBtn);
					UIHelper.SetActive(false, nextBtn);
					backBtn.transform.SetAsLastSibling();
					UIHelper.FillCommonBtn(m_backNormalBtn, new UIHelper.FillCommonBtnData(){
						text=ConvertDataMgr.GetTextByID("137")
					});
				}
			}
        }

        /// <summary>
        /// Passes the friend list holder and the battle's total score to CommonDataMgr.
        /// </summary>
        void createFriend()
		{
            CommonDataMgr.RegisterPassFriend(m_friendTrans, resultData.arenaScoreData.total);
		}
		
		/// <summary>
		/// Runs after the second box click. After 0.1 seconds it hides the box, hands failTrans and
		/// the front canvas to ResetForFrontPos, shows the button panel and sets the buttons up.
		/// </summary>
		IEnumerator waitForHide()
		{
			yield return new WaitForSeconds(0.1f);
			UIHelper.SetActive(false, boxTrans.gameObject);
			UIHelper.ResetForFrontPos(failTrans, frontCanvas);
			UIHelper.SetActive(true, failTrans.gameObject);

			showBtnState();
		}
        

        public void InitPlayers()
        {
            createOnePlayer(resultData.LeftPlayerData, leftPlayerTrans.gameObject);
        }


		GameObject playerItemGO = null;
        /// <summary>
        /// Needs playerItemGO from LoadPrefabs; it creates the item under the given parent, clears
        /// its rotation and passes the data on.
        /// </summary>
        UI_ResultPlayerItem createOnePlayer(ResultPlayerItemData _data, GameObject parent, bool is_pve_enemy = false)
        {
            var comp = UGUItools.createCompByPrefab<UI_ResultPlayerItem>(playerItemGO, parent, true, false);
            comp.transform.rotation = Quaternion.Euler(Vector3.zero);
            comp.InitData(_data, is_pve_enemy);
            return comp;
        }

		/// <summary>
		/// Event handler that starts the bottom panel for DoublePVE, whose reveal coroutine skips
		/// initBottom.
		/// </summary>
		bool BattleResult_HideScoreList(params object[] args)
		{
			initBottom();
			return true;
		}

		protected override void GameAwake()
		{
		}
		
		/// <summary>
		/// The handler is added here and removed in GameOnDestroy, so it is active only while this
		/// view exists.
		/// </summary>
		protected override void GameStart()
		{
			facade.AddEvent(Event_Enum.BattleResult_HideScoreList.ToString(), BattleResult_HideScoreList);
		}
		
		/// <summary>
		/// Grows the experience bar by 0.005 of its full size each frame until it reaches
		/// m_afterLimit, then clamps it there and stops. Going from 0.2 to 0.3 takes 20 frames.
		/// </summary>
		protected override void GameUpdate()
		{
			if(m_isStart)
			{
				m_scrollBar.size += 0.005f;
				if(m_scrollBar.size >= m_afterLimit)
				{
					m_scrollBar.size = m_afterLimit;
					m_isStart = false;
					if(m_afterLimit <= 0)
					{
						UIHelper.SetActive(m_scrollBar.handleRect.gameObject);
					}
				}
			}
		}

		/// <summary>
		/// failTrans is destroyed on its own here; waitForHide passes it to ResetForFrontPos
		/// together with the front canvas.
		/// </summary>
		protected override void GameOnDestroy ()
		{
			facade.RemoveEvent(Event_Enum.BattleResult_HideScoreList.ToString(), BattleResult_HideScoreList);
			playerItemGO = null;
            boxItem = null;
			if(failTrans != null)
			{
				Destroy(failTrans.gameObject);
			}
		}

		GameObject boxItem = null;
		/// <summary>
		/// Loads the player item prefab first, then the reward box. Arena battles use the fixed box
		/// name from the item bundle; stage battles take the bundle and prefab from the ResVO row
		/// named by the stage's firstDrop.
		/// </summary>
		private IEnumerator LoadPrefabs()
		{
			var ui_bundle = Enum_Bundle.ui_bundle.ToString();
			yield return AssetBundles.AssetBundleManager.StartCoroutine(
				UIHelper.LoadPrefab(ui_bundle, "UI_BattleResultPlayerItem", (go) => {
					playerItemGO = go;
				})
			);

			var box_bundle = Enum_Bundle.item_bundle.ToString();
			string box_name = "Item_AwardBox_2";
			if (gameproxy().curBattleType != Enum_BattleType.PVPChallenge)
			{
				var res_vo = DataBase.GetData<ResVO>(m_curStageItemData.stageVoData.firstDrop.ToString());
				box_bundle = res_vo.bundle;
				box_name = res_vo.prefab1;
			}
			yield return AssetBundles.AssetBundleManager.StartCoroutine(
				UIHelper.LoadPrefab(box_bundle, box_name, (go) => {
					boxItem = go;
				})
			);
		}
	}
}
