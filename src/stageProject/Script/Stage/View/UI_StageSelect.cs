/*
 * Drives a stage detail panel. GameAwake caches child references by path, GameStart subscribes to
 * change-set, shop-buy and dialog-mark events, and GameOnDestroy removes those same subscriptions.
 * A caller fills the panel through InitBasicData, which sets the title, cost, sweep count and
 * start-button state, builds both pets with their talent icons, the boss star display and the
 * target list. Button clicks all go through handleClick, which leads to JumpToScene, toSweep,
 * closing, or the change-set switch. Talent tag arrays gathered while building the pets
 * (needTagArray, self_talent, enemy_talent) decide which talent icons and targets are highlighted,
 * so InitBasicData sets needTagArray before InitDog and runs InitDog before createTotalTarget.
 */
using melbeVo.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    class UI_StageSelect : UI_CommonAni
    {
        //上部分
        Text stageName;
        Text m_bossStageName;
        Transform m_titleTrans;
        GameObject oneSweepBtn;
        GameObject startBtn;
        GameObject m_normalStartGO;
        GameObject m_grayStartGO;
        Text m_vitTex;
        Text m_nameTex;
        Text m_swapeVitTex;
        GameObject closeBtn;
        GameObject changeBtn;
        GameObject canUseChangeGO;
        GameObject canNotUseChangeGO;
        Text changeNameTex;
        Text swapeNameTex;
        Transform FinishResultParent;

        //第二部分
        private StageItemData stageData;

        StageVO stageVO;
        Transform topTrans;
        Transform centerTrans;
        Transform leftDogTrans;
        Transform leftParent;
        Transform rightDogTrans;
        Transform rightParent;
        Text rightPetNameTex;
        Transform m_leftTalentGrid;
        Transform m_rightTalentGrid;
        GameObject m_talentItemGO;
        Transform bottomTrans;

        Transform targetGridTrans;

        /// <summary>
        /// 自己狗的当前竞技力
        /// </summary>
        Text m_selfPowerTex;
        private Transform m_singleBG;
        private Transform m_doubleBG;
        private Transform m_passFriendTrans;
        /// <summary>
        /// Makes the pass-friend container get cleared only on the first InitBasicData call of this
        /// instance.
        /// </summary>
        private bool is_first_create_friend = true;
        private Transform m_starTrans;
        /// <summary>
        /// Indexed in parallel with m_starList in createGrade, so star i reads entry i of both
        /// arrays.
        /// </summary>
        private MeshRenderer[] m_starModelArray;
        private RectTransform[] m_starList;
        private Text loadTipTex;
        ResVO res_vo;

        /// <summary>
        /// Every lookup below uses a fixed child path under the panel root. If a path is missing
        /// from the prefab, FindChild returns null and the chained GetComponent or gameObject
        /// access throws.
        /// </summary>
        protected override void GameAwake()
        {
            base.GameAwake();
            topTrans = m_uiTrans.FindChild("Top");
            stageName = topTrans.FindChild("stageName").GetComponent<Text>();
            m_titleTrans = topTrans.FindChild("title");
            m_bossStageName = m_titleTrans.FindChild("stageName").GetComponent<Text>();
            closeBtn = topTrans.FindChild("close/close").gameObject;
            FinishResultParent = topTrans.FindChild("itemParent");//关卡完成后显示的奖励

            centerTrans = m_uiTrans.FindChild("Center");
            leftDogTrans = centerTrans.FindChild("aboutDogLeft");
            leftParent = leftDogTrans.FindChild("dog");
            rightDogTrans = centerTrans.FindChild("aboutDogRight");
            rightParent = rightDogTrans.FindChild("dog");
            rightPetNameTex = rightDogTrans.FindChild("PetNameParent/PetName").GetComponent<Text>();


            bottomTrans = m_uiTrans.FindChild("Bottom");
            oneSweepBtn = bottomTrans.FindChild("onetime").gameObject;
            changeBtn = bottomTrans.FindChild("change").gameObject;
            canUseChangeGO = changeBtn.transform.FindChild("canUse").gameObject;
            canNotUseChangeGO = changeBtn.transform.FindChild("canNotUse").gameObject;
            changeNameTex = changeBtn.transform.FindChild("PetName").GetComponent<Text>();
            changeNameTex.text = ConvertDataMgr.GetTextByID("1001");
            swapeNameTex = oneSweepBtn.transform.FindChild("Text").GetComponent<Text>();
            m_passFriendTrans = m_uiTrans.FindChild("passFriendParent");
            m_starTrans = m_uiTrans.FindChild("Star");
            m_starList = UIHelper.FindComsInDirectChilren<RectTransform>(m_starTrans.FindChild("upStar"));
            m_starModelArray = UIHelper.FindComsInDirectChilren<MeshRenderer>(m_starTrans.FindChild("bg"));
            for (int i = 0; i < m_starModelArray.Length; i++)
            {
                ShaderTools.ForceShaderSpecifyObj(m_starModelArray[i].gameObject);
            }
            // The star block starts hidden; createGrade shows it only for boss stages.
            UIHelper.SetActive(false, m_starTrans.gameObject);

            m_selfPowerTex = leftDogTrans.FindChild("power").GetComponent<Text>();
            m_singleBG = leftDogTrans.FindChild("singlebg");
            m_doubleBG = leftDogTrans.FindChild("doublebg");

            m_leftTalentGrid = leftDogTrans.FindChild("Grid");//天赋
            m_rightTalentGrid = rightDogTrans.FindChild("Grid");//天赋
            m_talentItemGO = centerTrans.FindChild("TalentItemGO").gameObject;


            m_swapeVitTex = oneSweepBtn.transform.FindChild("Image/Text").GetComponent<Text>();

            // This is the default sweep label; InitBasicData replaces it with a remaining/limit
            // count when swapeNum is nonzero.
            swapeNameTex.text = ConvertDataMgr.GetTextByID("185");

            targetGridTrans = m_uiTrans.FindChild("target/targetScroll/grid");

            startBtn = bottomTrans.FindChild("jixu/jixu").gameObject;
            m_normalStartGO = startBtn.transform.FindChild("Normal").gameObject;
            m_grayStartGO = startBtn.transform.FindChild("Gray").gameObject;
            m_vitTex = startBtn.transform.FindChild("Icon/Num").GetComponent<Text>();
            m_nameTex = startBtn.transform.FindChild("Icon/Text").GetComponent<Text>();
            loadTipTex = bottomTrans.FindChild("loadTip").GetComponent<Text>();
            loadTipTex.text = ConvertDataMgr.GetTextByID("2030");
            // The load tip stays hidden until the timer registered in JumpToScene shows it.
            UIHelper.SetActive(false, loadTipTex.gameObject);
            // One handler serves all four buttons; handleClick tells them apart by comparing the
            // clicked object against each cached reference.
            UIHelper.OnClick(handleClick, closeBtn, startBtn, oneSweepBtn, changeBtn);

        }

        /// <summary>
        /// Picks one of three start-button looks. If the stage is not opened, it shows gray with
        /// the level-limit text. If it is opened but the stage cost exceeds the player's sp, it
        /// shows gray with text "1". Otherwise it shows the normal look. For example, actionforce 6
        /// and sp 5 gives gray. The cost number is written in all three cases.
        /// </summary>
        private void changeStartState()
        {
            string temp_vit_text = string.Empty;
            string temp_content_text = string.Empty;
            if (!stageData.isOped)
            {
                UIHelper.SetActive(false, m_normalStartGO);
                UIHelper.SetActive(true, m_grayStartGO);
                temp_vit_text = stageData.stageVoData.actionforce.ToString();
                temp_content_text = ConvertDataMgr.GetTextByID("1074", stageData.stageVoData.lvLimit.ToString());
            }
            else
            {
                if (stageData.stageVoData.actionforce > gameproxy().me.playervo.sp)
                {
                    UIHelper.SetActive(false, m_normalStartGO);
                    UIHelper.SetActive(true, m_grayStartGO);
                    temp_vit_text = stageData.stageVoData.actionforce.ToString();
                    temp_content_text = ConvertDataMgr.GetTextByID("1");
                }
                else
                {
                    UIHelper.SetActive(false, m_grayStartGO);
                    UIHelper.SetActive(true, m_normalStartGO);
                    temp_content_text = ConvertDataMgr.GetTextByID("184");
                    temp_vit_text = stageData.stageVoData.actionforce.ToString();
                    // Only the normal branch sets the label color, so the gray branches leave
                    // whatever color the label already had.
                    m_nameTex.color = Color.white;
                }
            }
            m_nameTex.text = temp_content_text;
            m_vitTex.text = temp_vit_text;
        }

        /// <summary>
        /// Clears the grid first so repeated calls replace the icons instead of adding to them; a
        /// null or empty id list leaves the grid empty. Each id is looked up twice under the same
        /// key: TalentVO supplies fight_id for highlighting, and ResVO supplies the icon bundle and
        /// prefab.
        /// </summary>
        private void InitTalent(int[] talent_ids, GameObject _parent)
        {
            UIHelper.DestroyAllChildren(_parent.transform);
            if (talent_ids == null || talent_ids.Length == 0)
            {
                return;
            }
            for (int k = 0; k < talent_ids.Length; k++)
            {
                TalentVO talent_vo = DataBase.GetData<TalentVO>(talent_ids[k].ToString());
                // Highlights a talent when its fight_id is among the stage's display labels that
                // InitBasicData put in needTagArray.
                bool isHighLight = UIHelper.IsContains(needTagArray, talent_vo.fight_id);
                GameObject go = UGUItools.CreateCompByPrefab(m_talentItemGO, _parent);
                UIHelper.SetActive(true, go);
                ResVO res = DataBase.GetData<ResVO>(talent_ids[k].ToString());
                CommonDataMgr.createPrefab(go.transform.FindChild("parent").gameObject, res.bundle, res.prefab1);
                if (isHighLight)
                {
                    GameObject effect_go = go.transform.FindChild("effect").gameObject;
                    // The highlight effect is a separate prefab created inside the icon's "effect"
                    // child.
                    CommonDataMgr.createPrefab(effect_go, Enum_Bundle.ui_bundle.ToString(), "E_UI_icon");
                }
            }
        }

        /// <summary>
        /// 初始狗的部分
        /// </summary>
        public void InitDog(bool is_first = true)
        {
            UIHelper.SetActive(true, centerTrans.gameObject, leftParent.gameObject, rightParent.gameObject);
            if (stageData.isBoss)
            {
                UIHelper.SetActive(true, leftDogTrans.gameObject, rightDogTrans.gameObject, m_doubleBG.gameObject);
                UIHelper.SetActive(false, m_singleBG.gameObject);
                // Boss stages move the player pet left to x = -120 to leave room for the enemy;
                // other stages center it at x = 0.
                leftDogTrans.localPosition = new Vector3(-120f, leftDogTrans.localPosition.y, leftDogTrans.localPosition.z);
                // The enemy pet and its talents are rebuilt only when is_first is true;
                // InitBasicData always passes true.
                if (is_first)
                {
                    UIHelper.DestroyAllChildren(rightParent);
                    MonsterAiVO aiVO = DataBase.GetData<MonsterAiVO>(stageVO.monsterAiId.ToString());
                    List<uint> list = new List<uint>();
                    // ClothIds is split on '|' into entries, and each entry is split on ',' with
                    // only its first number kept. For example, "101,2|205,1" gives cloth ids [101,
                    // 205].
                    string[] clothids = aiVO.ClothIds.StringToTArray<string>('|');
                    if (clothids != null && clothids.Length > 0)
                    {
                        for (int i = 0; i < clothids.Length; i++)
                        {
                            uint[] itemid = clothids[i].StringToTArray<uint>(',');
                            list.Add(itemid[0]);
                        }
                    } uint[] cothids = list.ToArray();

                    stageSelectProxy().CreateDog(aiVO.petAvatarId.ToString(), rightParent.gameObject, CMD_Enum.StageDetialPet_enemy.ToString(), 0, cothids, new Vector3(0f, -170f, 0f));
                    rightPetNameTex.text = ConvertDataMgr.GetTextByID(aiVO.name); 
                    // The talent string uses the same format; the first number of each entry is a
                    // talent id, and that talent's fight_id is collected for highlighting.
                    string[] talent_list_str = aiVO.talent.StringToTArray<string>('|');
                    List<int> tali_ids = new List<int>();//填的天赋id
                    List<int> tali_tag_ids = new List<int>();//天赋id对应的天赋tag 用来判断是高亮
                    for (int i = 0; i < talent_list_str.Length; i++)
                    {
                        int[] temp = talent_list_str[i].StringToTArray<int>(',');
                        tali_ids.Add(temp[0]);
                        tali_tag_ids.Add(DataBase.GetData<TalentVO>(temp[0].ToString()).fight_id);
                    }
                    // createTotalTarget reads this to highlight targets that match enemy talents;
                    // it is assigned only on this boss path.
                    enemy_talent = tali_tag_ids.ToArray();
                    InitTalent(tali_ids.ToArray(), m_rightTalentGrid.gameObject);
                }
            }
            else
            {
                UIHelper.SetActive(true, leftDogTrans.gameObject, m_singleBG.gameObject);
                UIHelper.SetActive(false, rightDogTrans.gameObject, m_doubleBG.gameObject);
                leftDogTrans.localPosition = new Vector3(0f, leftDogTrans.localPosition.y, leftDogTrans.localPosition.z);
            }
            // The player's pet is handled on both paths, after the boss/normal layout is set.
            initSelfDog();
        }

        proto.Pet _last_self = null;
        int[] self_talent;
        int[] enemy_talent;


        /// <summary>
        /// Rebuilds the player's pet model, talent tag array and power label only when the current
        /// pet differs (by !=) from the one last built. handleClick clears _last_self to force a
        /// rebuild after a change-set switch. Talent icons are rebuilt on every call because
        /// needTagArray can differ from one stage to the next.
        /// </summary>
        private void initSelfDog()
        {
            if (_last_self == null || _last_self != gameproxy().me.playervo.pet)
            {
                UIHelper.DestroyAllChildren(leftParent);
                self_talent = ConvertDataMgr.GetTalentTagArray(gameproxy().me.playervo.pet);
                uint[] cothids = ConvertDataMgr.GetClothIDs(gameproxy().me.playervo.pet.equip_slot_list);
                // The model's vertical offset is 170 on boss stages and 180 otherwise.
                Vector3 dog_pos = stageData.isBoss ? new Vector3(0f, 170f, 0f) : new Vector3(0f, 180f, 0f);
                stageSelectProxy().CreateDog(gameproxy().me.playervo.pet.id.ToString(), leftParent.gameObject, CMD_Enum.StageDetialPet_mine.ToString(), 1, cothids, dog_pos);
                _last_self = gameproxy().me.playervo.pet;
                m_selfPowerTex.text = ConvertDataMgr.GetTextByID("360") +  gameproxy().me.playervo.pet.power;
            }
            else
            {
                
            }
            InitTalent(ConvertDataMgr.GetTalentArray(gameproxy().me.playervo.pet), m_leftTalentGrid.gameObject);

        }


        /// <summary>
        /// Clears the reward container, then, for boss stages only, sets each star slot from the
        /// star count of finishResult. Slots below the count show the flat star; the rest show the
        /// 3D model and reset the flat star's scale (360 for index 1, 400 for the others). For
        /// example, two stars out of three slots shows slots 0 and 1 flat and slot 2 as a model at
        /// scale 400.
        /// </summary>
        private void createGrade(GameObject go)
        {
            UIHelper.DestroyAllChildren(FinishResultParent);
            int star_num = ConvertDataMgr.GetStarNumByResult(stageData.finishResult);
            if (stageData.isBoss)
            {
                UIHelper.SetActive(true, m_starTrans.gameObject);
                for (int i = 0; i < m_starList.Length; i++)
                {
                    if (i <= star_num - 1)//是星星的话
                    {
                        UIHelper.SetActive(true, m_starList[i].gameObject);
                        UIHelper.SetActive(false, m_starModelArray[i].gameObject);
                    }
                    else
                    {
                        UIHelper.SetActive(false, m_starList[i].gameObject);
                        m_starList[i].FindChild("star").localScale = (i == 1 ? 360f : 400f) * Vector3.one;
                        UIHelper.SetActive(true, m_starModelArray[i].gameObject);
                    }
                } 
            }
            else
            {
                UIHelper.SetActive(false, m_starTrans.gameObject);
            }
        }

        protected override void GameOnDestroy()
        {
            // These three removals must stay matched with the three AddEvent calls in GameStart,
            // using the same names and handlers.
            facade.RemoveEvent(Event_Enum.ChangeSet_UpdateChangeBtn.ToString(), UpdateChangeBtn);
            facade.RemoveEvent(Event_Enum.Shop_Buy_rsp.ToString(), ShopBuy);
            facade.RemoveEvent(Event_Enum.StageDialog_DialogMark_Rsp.ToString(), StageDialog_DialogMark_Rsp);
            targetItem = null;
        }

        protected override void GameStart()
        {
            // The tags come from the stage currently selected in GameProxy at start time and are
            // registered with the change-set module.
            int[] tags = gameproxy().curSelectStageItemData.stageVoData.displayAttributeLabel.StringToTArray<int>(',');
            CommonDataMgr.RegisterChangeSet(tags);
            facade.AddEvent(Event_Enum.ChangeSet_UpdateChangeBtn.ToString(), UpdateChangeBtn);
            facade.AddEvent(Event_Enum.Shop_Buy_rsp.ToString(), ShopBuy);
            facade.AddEvent(Event_Enum.StageDialog_DialogMark_Rsp.ToString(), StageDialog_DialogMark_Rsp);
        }

        /// <summary>
        /// Refreshes the start-button state after a purchase only if the panel is active and the
        /// response's player diff carries an sp value, so a stamina purchase updates the "not
        /// enough stamina" state. It returns true in every case.
        /// </summary>
        private bool ShopBuy(params object[] args)
        {
            proto.SHOP_BUY_RSP pb = (proto.SHOP_BUY_RSP)args[0];
            if (this.gameObject.activeSelf)//提示语没有刷新 点完购买的时候 会提示体力不够
                if (pb.diff_player.spSpecified)
                {
                    changeStartState();
                }
            return true;
        }

        bool is_can_change = false;
        /// <summary>
        /// 更新换词条
        /// </summary>
        private bool UpdateChangeBtn(params object[] args)
        {
            is_can_change = Convert.ToBoolean(args[0]);
            UIHelper.SetActive(is_can_change, canUseChangeGO);
            UIHelper.SetActive(!is_can_change, canNotUseChangeGO);
            changeBtn.GetComponent<Image>().raycastTarget = is_can_change;
            changeBtn.GetComponent<Animator>().enabled = is_can_change;
            return true;
        }

        /// <summary>
        /// Non-boss stages are always rejected with message 280. A boss stage must have been played
        /// and finished with result S (otherwise 278), and its swapeNum must be below
        /// challengeNumberLimit (otherwise 279). Then, if the cost exceeds sp, the stamina-buy
        /// module opens. Otherwise the easy-pass request is sent only when StageProxy.ticketNum
        /// &gt; 0, and message 1216 is shown if not. For example, a limit of 3 with swapeNum 3
        /// stops at 279.
        /// </summary>
        private void toSweep()
        {
            if (stageData.isBoss)
            {
                if (!stageData.isPlayed)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("278"));
                    return;
                }
                else if (stageData.finishResult != Battle_Result.S)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("278"));
                    return;
                }
            }
            else
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("280"));
                return;
            }
           

            if (stageData.swapeNum >= stageData.stageVoData.challengeNumberLimit)
            {
                if (stageData.isBoss)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("279"));
                    return;
                }
            }
            if (stageData.isBoss)
            {
                if (stageVO.actionforce > gameproxy().me.playervo.sp)
                {
                    DebugTool.LogGreen("创建通用购买体力模块");
                    CommonDataMgr.RegisterCommonBuy();

                }
                else
                {
                    if (StageProxy.ticketNum > 0)
                    {
                        C2S_EASY_PASS_STAGE_REQ_rqst rqst = new C2S_EASY_PASS_STAGE_REQ_rqst();
                        rqst.execute(new C2S_EASY_PASS_STAGE_REQ_rqst.StageEasyPassData()
                        {
                            stage_id = (uint)Convert.ToInt32(stageData.stageVoData.id)
                        });
                    }
                    else
                    {
                        MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1216"));
                    }

                }
            }
            return;
        }

        private void handleClick(GameObject go)
        {
            if (go == startBtn)
            {
                JumpToScene();
            }
            else if (go == closeBtn)
            {
                // Close is ignored while isClickStart is set.
                if (isClickStart)
                {
                    return;
                }
                // Clears the battle music and its timer and hides the title, stars and pet roots
                // before hiding the panel itself.
                ResMgr.battleBGMusic = null;
                TimerMgr.UnRegister("Enum_BgMusicType");
                FalseTitle();
                UIHelper.SetActive(false, this.gameObject);
            }
            else if (go == oneSweepBtn)
            {
                if (isCanSweep)
                {
                    // Debounces sweep presses for 0.5 seconds through the "isCanSweep" timer. The
                    // flag is cleared before the isClickStart check, so a press made while
                    // starting still uses up the window.
                    isCanSweep = false;
                    TimerMgr.Register("isCanSweep", 0.5f, () => { isCanSweep = true; });
                    if (isClickStart)
                    {
                        return;
                    }
                    toSweep();
                }
            }
            else if (go == changeBtn)
            {
                if (isClickStart)
                {
                    return;
                }
                if (is_can_change)
                {
                    // Forces initSelfDog to rebuild the pet model on its next call, since the
                    // change set alters the pet.
                    _last_self = null;//改变了条件 重新创建
                    facade.DispatchEvent(new GameEvent(Event_Enum.ChangeSet_ClickChange.ToString()));//点击换标签
                }
                else
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("358"));
                }
            }
        }

        private bool isCanSweep = true;
        /// <summary>
        /// 更新扫荡次数
        /// </summary>
        public void UpdateSwapeNum(StageItemData stage_data)
        {
            stageData = stage_data;
            string swapeText = string.Format("{0}/{1}", stage_data.stageVoData.challengeNumberLimit - stage_data.swapeNum, stage_data.stageVoData.challengeNumberLimit);
            swapeNameTex.text = swapeText;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitBasicData(StageItemData stage_data, GameObject target_item, GameObject grade_go)
        {
            isClickStart = false;
            isCanSweep = true;
            stageData = stage_data;

            // With no sweeps used, the label shows text 185 instead of a count.
            if (stage_data.swapeNum != 0)
            {
                UpdateSwapeNum(stageData);
            }
            else
            {
                swapeNameTex.text = ConvertDataMgr.GetTextByID("185");

            }
            // Read from the stage selected in GameProxy, not from the stage_data parameter.
            needTagArray = gameproxy().curSelectStageItemData.stageVoData.displayAttributeLabel.StringToTArray<int>(',');
            if (is_first_create_friend)
            {
                UIHelper.DestroyAllChildren(m_passFriendTrans);
                is_first_create_friend = false;
            }

            targetItem = target_item;
            // The StageVO lookup supplies the name, monster AI id and the actionforce used by
            // JumpToScene and toSweep; the button cost uses stageVoData.
            stageVO = DataBase.GetData<StageVO>(stage_data.stageID.ToString());
            UIHelper.FillCommonBtn(startBtn, new UIHelper.FillCommonBtnData()
            {
                num = stageData.stageVoData.actionforce.ToString()
            });
            if (stage_data.isBoss)//是否是boss关卡
            {
                UIHelper.SetActive(true, m_titleTrans.gameObject);
                m_bossStageName.text = ConvertDataMgr.GetTextByID(stageVO.name);
                UIHelper.SetActive(false, stageName.gameObject);
            }
            else
            {
                UIHelper.SetActive(false, m_titleTrans.gameObject);
                UIHelper.SetActive(true, stageName.gameObject);
                stageName.text = ConvertDataMgr.GetTextByID(stageVO.name);
            }
            m_swapeVitTex.text = stage_data.stageVoData.actionforce.ToString();


            if (stage_data.isOped && stage_data.isPlayed)
            {
                UIHelper.SetActive(true, FinishResultParent.gameObject);
            }
            changeStartState();
            InitDog(true);

            createGrade(grade_go);
            createTotalTarget();

            if (stage_data.isBoss && stage_data.isPlayed)
            {
                // Passes 0 as the score when GameProxy has no selected stage.
                CommonDataMgr.RegisterPassFriend(m_passFriendTrans, gameproxy().curSelectStageItemData == null ? 0 : gameproxy().curSelectStageItemData.score);
            }

            UIHelper.SetActive(false, loadTipTex.gameObject);
            UIHelper.SetActive(true, startBtn);
            stageProxy().isStartLoadAudio = false;
            // Resetting enter_time lets JumpToScene proceed again for this stage.
            enter_time = 0;
        }

        /// <summary>
        /// Checked by close, sweep and change clicks. InitBasicData resets it, and JumpToScene sets
        /// it and clears it again before returning.
        /// </summary>
        public bool isClickStart = false;
        int enter_time;
        private void FalseTitle()
        {
            UIHelper.SetActive(false, m_titleTrans.gameObject, m_starTrans.gameObject, leftParent.gameObject, rightParent.gameObject);
        }
        private UI_StageSelectProxy stageSelectProxy()
        {
            return (UI_StageSelectProxy)facade.GetProxy(UI_StageSelectCommand.NAME);
        }

        private GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }
        /// <summary>
        /// game unity trigger message
        /// </summary>
        protected override void GameUpdate()
        {
        }

        private StageProxy stageProxy()
        {
            return (StageProxy)Facade.instance.GetProxy(StageCommand.NAME);
        }

        /// <summary>
        /// 跳到场景
        /// </summary>
        private void JumpToScene()
        {
            int powerNeed = stageVO.actionforce;
            if (!stageData.isOped)
            {
                MessageBox.SendSimpleMsg("该关卡尚未开放");
                return;
            }
            else if (powerNeed > gameproxy().me.playervo.sp)
            {
              
                DebugTool.LogGreen("创建通用购买体力模块");
                CommonDataMgr.RegisterCommonBuy();
                return;
            }
            else
            {

                isClickStart = true;
                stageProxy().isStartLoadAudio = true;
                if (isClickStart && enter_time == 0)
                {
                    // The delayed callback checks loadTipTex and startBtn for null before using
                    // them.
                    TimerMgr.Register("JumpToScene", 0.5f, () =>
                    {
                        if (loadTipTex != null)
                        {
                            UIHelper.SetActive(true, loadTipTex.gameObject);
                        }
                        if (startBtn != null)
                        {
                            UIHelper.SetActive(false, startBtn.gameObject);
                        }
                    });
                    bool stageDialogMark = CommonDataMgr.CheckIsNeedDialog(true);
                    if (!stageDialogMark)
                    { 
                        facade.DispatchEvent(new GameEvent(Event_Enum.SelectToStart.ToString()));
                    }
                    UIHelper.SetActive(false, this.gameObject);
                    isClickStart = false;
                    stageProxy().isStartLoadAudio = false;
                    enter_time = 0;
                    enter_time++;
                }
            }

        }

        /// <summary>
        /// A true answer dispatches SelectToStart to begin the stage; false opens the stage dialog
        /// through UI_StageDialogMediator.
        /// </summary>
        private bool StageDialog_DialogMark_Rsp(params object[] args)
        {
            bool temp = Convert.ToBoolean(args[0]);
            if (temp)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.SelectToStart.ToString()));
            }
            else
            {
                UI_StageDialogMediator.RegisterStageDialog(true);
            }
            return true;
        }

        private UI_StageSelectProxy selectProxy()
        {
            return (UI_StageSelectProxy)facade.GetProxy(UI_StageSelectCommand.NAME);
        }



        int[] needTagArray;
        GameObject targetItem;
        /// <summary>
        /// Rebuilds the target list from UI_StageSelectProxy.targetDatas, using the targetItem
        /// prefab passed to InitBasicData. A target is highlighted when its tagID appears in the
        /// player's talent tags, or failing that in the enemy's.
        /// </summary>
        private void createTotalTarget()
        {
            List<StageTargetData> totalTargetDatas = selectProxy().targetDatas;
            UIHelper.DestroyAllChildren(targetGridTrans);
            for (int i = 0; i < totalTargetDatas.Count; i++)
            {

                UI_BattleTargetItem item = UIHelper.CreateOnePrefab<UI_BattleTargetItem>(targetItem, targetGridTrans.gameObject);//创建天赋对应的怪物
                bool isHighLight = UIHelper.IsContains(self_talent, totalTargetDatas[i].tagID);
                if (!isHighLight)
                {
                    isHighLight = UIHelper.IsContains(enemy_talent, totalTargetDatas[i].tagID);
                }
                item.InitData(totalTargetDatas[i], isHighLight);
            }

        }

        /// <summary>
        /// Loads the UI_BattleTargetItem prefab from the UI bundle as a coroutine and stores it in
        /// targetItem when the callback fires.
        /// </summary>
        IEnumerator loadPrefab()
        {
            yield return AssetBundles.AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(Enum_Bundle.ui_bundle.ToString(), "UI_BattleTargetItem", (GameObject obj) =>
            {
                targetItem = obj;
            }), string.Empty);
        }
        public override void Show()
        {

        }
    }
}
