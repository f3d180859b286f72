/*
 * Level-up popup for either the player or the current pet. InitData notes whether the current
 * scene is the home scene. In the home scene it sends the pet FSM into its level-up state, and
 * JudgeShow holds the window until LevUp_PetReady arrives; in other scenes it can show at once. On
 * show, other home UI is collapsed and two mask bars slide in. Then a timed coroutine for the
 * player or the pet shows the level number, effects and a reward or attribute panel. A player
 * level-up with a pending pet level-up continues into the pet sequence. Outside the home scene,
 * when the new level has a guide, it waits for a tap to go home; otherwise the bars slide out and
 * the window hides, restoring the other UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using melbeVo;

namespace melbeVo
{
    // 升级界面
    public class UI_LevUp : UI_AniView
    {
        private Transform _MaskTop;
        /// <summary>
        /// Rest position taken at awake; ShowOrHideMask moves the top bar down 131 units from here
        /// and back.
        /// </summary>
        private Vector3 m_TopPos;

        private Transform _MaskBottom;
        /// <summary>
        /// Rest position of the bottom bar, moved up 131 units when the mask closes in.
        /// </summary>
        private Vector3 m_BottomPos;

        private Transform _Common;
        private Transform _Fx01;
        private Transform _Fx02;

        private Transform _CommonLev;
        private Text _Title;

        private Transform _backTip;

        #region 玩家

        private Transform m_PlayerNode;
        private Transform _playerHeadNode;

        #endregion

        #region Pet

        private Transform m_PetNode;

        private Transform m_Attr;

        private Text m_BQVal;
        private Text m_XKVal;
        private Text m_JZVal;
        private Text m_WPVal;
        private Text m_DMVal;
        private Text m_QHVal;

        private Text m_BQVal2;
        private Text m_XKVal2;
        private Text m_JZVal2;
        private Text m_WPVal2;
        private Text m_DMVal2;
        private Text m_QHVal2;

        #endregion

        private Transform m_AwardNode;


        private LevUpInitData _data;

        /// <summary>
        /// Gate read by JudgeShow; it stays false only while a home-scene pet has not yet sent
        /// LevUp_PetReady.
        /// </summary>
        private bool _petReady = false;

        private NumImageCtr _levCtr;

        /// <summary>
        /// Set in InitData; decides whether the pet FSM is driven and whether the go-home guide
        /// prompt can appear.
        /// </summary>
        private bool _curSceneIsHomeScene = false;
        // 处理新手 让用户去点击npc的标记
        private bool _curNewPlayerLevHaveGuide = false;
        /// <summary>
        /// Set by ShowClick2HomeScene; GameUpdate then waits for the first mouse press.
        /// </summary>
        private bool _waitClickToHome = false;

        protected override void DoGameAwake()
        {
            base.DoGameAwake();

            // Every lookup below uses a fixed child path and uses the result directly, so each
            // path must exist in the prefab.
            _MaskTop = this.transform.FindChild("Mask/Top");
            m_TopPos = _MaskTop.localPosition;
            _MaskBottom = this.transform.FindChild("Mask/Bottom");
            m_BottomPos = _MaskBottom.localPosition;

            // common 需要在这里设置不显示 是由于 前后层级问题
            _Common = _ui.FindChild("Mid/Common");
            _Common.gameObject.SetActive(false);
            _Fx01 = _ui.FindChild("Mid/Common/Fx01");
            _Fx02 = _ui.FindChild("Mid/Common/Fx02");

            _CommonLev = _ui.FindChild("Mid/Common/Lev");
            _levCtr = _CommonLev.gameObject.AddComponent<NumImageCtr>();
            // Prepares the level-number control, which ShowNum later fills from the player or pet
            // level.
            _levCtr.InitImageList( 4, 1f );
            _Title = _ui.FindChild("Mid/Common/Title").GetComponent<Text>();

            _backTip = _ui.FindChild("BackTip");
            _backTip.gameObject.SetActive(false);

            m_AwardNode = _ui.FindChild("Mid/AwardNode");

            m_PlayerNode = _ui.FindChild("Mid/Player");
            m_PlayerNode.gameObject.SetActive(false);
            _playerHeadNode = m_PlayerNode.FindChild("HeadNode");

            m_PetNode = _ui.FindChild("Mid/Pet");
            m_PetNode.gameObject.SetActive(false);

            m_Attr = m_PetNode.FindChild("Attr");

            m_BQVal = m_Attr.FindChild("BQ/Val").GetComponent<Text>();
            m_XKVal = m_Attr.FindChild("XK/Val").GetComponent<Text>();
            m_JZVal = m_Attr.FindChild("JZ/Val").GetComponent<Text>();
            m_WPVal = m_Attr.FindChild("WP/Val").GetComponent<Text>();
            m_DMVal = m_Attr.FindChild("DM/Val").GetComponent<Text>();
            m_QHVal = m_Attr.FindChild("QH/Val").GetComponent<Text>();

            m_BQVal2 = m_Attr.FindChild("BQ/Val2").GetComponent<Text>();
            m_XKVal2 = m_Attr.FindChild("XK/Val2").GetComponent<Text>();
            m_JZVal2 = m_Attr.FindChild("JZ/Val2").GetComponent<Text>();
            m_WPVal2 = m_Attr.FindChild("WP/Val2").GetComponent<Text>();
            m_DMVal2 = m_Attr.FindChild("DM/Val2").GetComponent<Text>();
            m_QHVal2 = m_Attr.FindChild("QH/Val2").GetComponent<Text>();

            // The handler is removed again in GameOnDestroy.
            facade.AddEvent(Event_Enum.LevUp_PetReady.ToString(), EventPetReady);

            UI_LevUpProxy.m_IsLevUping = true;

            TranslateStaticLabel();
             
            // Uses whatever _curSceneIsHomeScene holds at this moment; InitData sets both values
            // again for each level-up.
            _petReady = !_curSceneIsHomeScene; // 首先将petReady 状态置好

            // JudgeShow rejects this attempt while _petReady is false, so the window waits for
            // EventPetReady to retry.
            TryShow(true, true, false);
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();

            facade.RemoveEvent(Event_Enum.LevUp_PetReady.ToString(), EventPetReady);
        }

        protected override void GameUpdate()
        {
            base.GameUpdate();

            // Only fires while the click-to-home prompt is up; the flag is cleared so the first
            // press is the only one handled.
            if( _waitClickToHome && Input.GetMouseButtonDown(0))
            {
                facade.RemoveCmd(UI_LevUpCommand.NAME);

                HomeMediator.DoRegister();
                _waitClickToHome = false;
            }
           
        }

        #region 窗体功能函数

        public override void InitData(IData data)
        {
            base.InitData(data);

            // 初始化数据
            _curSceneIsHomeScene = CommonDataMgr.IsCurScene(CMD_Enum.HomeScene);
            // Per-run flags are reset so a reused view does not carry a guide prompt over from the
            // previous level-up.
            _curNewPlayerLevHaveGuide = false;
            _waitClickToHome = false;

            _data = data as LevUpInitData;

            // In the home scene _petReady is not set here, so showing waits on the pet FSM's ready
            // event; elsewhere it is set so the TryShow below can pass.
            if ( _curSceneIsHomeScene  )
            {
                // 通知小黑,让小黑进入升级状态
                if( PetFsm != null )
                {
                    PetFsm.SendEvent("TO_PET_LEV_UP");
                }
            }
            else
            {
                _petReady = true;
            }

            TryShow(true, true, false);
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);

            // Ends the pet FSM level-up state started by TO_PET_LEV_UP in InitData.
            if (_curSceneIsHomeScene && PetFsm != null)
                PetFsm.SendEvent("END_PET_LEV_UP");

            // 刚好等级提升触发事件质变 并且 升 的 刚好是宠物的等级 那么弹出战力提示框
            if (_data.type == UI_LevUpProxy.LevUpType.Pet)
            {
                // 放在适当的位置跳出战力框
                GameProxy.m_scoreTipData.initPos = new Vector3(0, 330, 0);
                CommonDataMgr.OpenScoreTip();
            }
  
            // 弹出主界面其他界面
            facade.DispatchEvent(new GameEvent(Event_Enum.LevUp_ShowOrHideOtherUIWhenLevUp.ToString(), true));

            // 弹出下方ui  注意不带动画 全部弹出来
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            if( _curSceneIsHomeScene )
                GameGuiderMediator.CheckDirtyGuider();

            // Unregisters the command under NAME once hiding is finished.
            facade.RemoveCmd( UI_LevUpCommand.NAME );
        }

        protected override bool JudgeShow(int flag)
        {
            // Blocks every show attempt until the pet is ready, then defers to the base checks.
            if (!_petReady)
                return false;

            return base.JudgeShow(flag);
        }

        protected override bool BeforeShow(int flag)
        {
            // 收起主界面其他界面
            facade.DispatchEvent(new GameEvent(Event_Enum.LevUp_ShowOrHideOtherUIWhenLevUp.ToString(), false));

            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));

            // Puts the mask bars back at their rest positions and hides all content panels before
            // the opening animation.
            DoInit(false);
            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);

            // The level-up sequence starts only after the mask bars have finished sliding in.
            StartCoroutine(this.ShowOrHideMask(true, AfterOpenMask));
        }

        private void AfterOpenMask()
        {
            // LevUpType.None matches neither case, so no sequence starts.
            switch (_data.type)
            {
                case UI_LevUpProxy.LevUpType.Pet:
                    StartCoroutine("IE_FillPet");
                    break;
                case UI_LevUpProxy.LevUpType.Player:
                    StartCoroutine("IE_FillPlayer");
                    break;
            }
        }
        #endregion

        private PlayMakerFSM PetFsm
        {
            get
            {
                // Looked up on every access and may be null, which is why each caller checks it.
                return FSMHelper.GetPetFsm(CMD_Enum.YardPet);  
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="player2pet">是否为
        ///                         玩家 升 到 宠物 的调用 <see cref="Player2Pet"/></param>
        private void DoInit( bool player2pet )
        {
            // When chaining from the player sequence the masks are already closed in, so only the
            // content panels are reset.
            if (!player2pet)
            {
                _MaskTop.gameObject.SetActive(true);
                _MaskBottom.gameObject.SetActive(true);

                _MaskTop.localPosition = m_TopPos;
                _MaskBottom.localPosition = m_BottomPos;
            }

            _Common.gameObject.SetActive(false);

            m_PlayerNode.gameObject.SetActive(false);
            m_PetNode.gameObject.SetActive(false);
        }

        private IEnumerator ShowOrHideMask(bool isShow, Action act = null)
        {
            // Stops any running bar tween so a new move starts from where the bar is now.
            iTween.Stop(_MaskTop.gameObject);
            iTween.Stop(_MaskBottom.gameObject);

            Hashtable ht;
            float time = 0.5f;

            ht = new Hashtable();
            ht.Add("islocal", true);
            // Showing moves the top bar 131 units down from its rest position, for example from y
            // 400 to y 269; hiding returns it to the rest position.
            ht.Add("position", m_TopPos + new Vector3(0, isShow ? -131 : 0, 0));
            ht.Add("time", time);
            ht.Add("easeType", iTween.EaseType.linear);
            ht.Add("looptype", iTween.LoopType.none);
            iTween.MoveTo(_MaskTop.gameObject, ht);

            ht = new Hashtable();
            ht.Add("islocal", true);
            ht.Add("position", m_BottomPos + new Vector3(0, isShow ? 131 : 0, 0));
            ht.Add("time", time);
            ht.Add("easeType", iTween.EaseType.linear);
            ht.Add("looptype", iTween.LoopType.none);
            iTween.MoveTo(_MaskBottom.gameObject, ht);

            // Waits the same 0.5 s as the tweens, so the callback runs once the bars have stopped.
            yield return new WaitForSeconds(time);

            // Bars are deactivated only after hiding; after showing they stay active and closed
            // in.
            if (!isShow)
            {
                _MaskTop.gameObject.SetActive(false);
                _MaskBottom.gameObject.SetActive(false);
            }

            if (act != null)
                act();
        }

        #region Event
        bool EventPetReady(object[] args)
        {
            // Marks the pet ready and retries the show that JudgeShow blocked earlier.
            _petReady = true;
            TryShow(true, true, false);

            return true;
        }

        #endregion

        #region 升级界面显示流程

        /// <summary>
        /// Timeline: pet FSM event, title, a 3 s upgrade effect on the pet if its PetVO exists,
        /// level number, Fx02 and sound; after 2 s the attribute panel appears; after 2 s more it
        /// hides and the sequence ends in the guide prompt or the closing masks.
        /// </summary>
        private IEnumerator IE_FillPet()
        {
            if (PetFsm != null)
                PetFsm.SendEvent("DO_PET_LEV_UP");

            _Title.text = ConvertDataMgr.GetTextByID("811", string.Empty);

            // 宠物 显示特效
            uint id = GameProxy.m_PlayerInfo.GetCurPet().id;
            PetVO vo = DataBase.GetData<PetVO>(id.ToString());
            if( vo != null && PetFsm != null )
            {
                EffectHelper.PlayFx(new EffectHelper.EffectData()
                {
                    Bundle = vo.upgradeFxBundle,
                    Prefab = vo.upgradeFxPrefab,
                    Parent = PetFsm.transform,
                    Rot = new Vector3(0, 180, 0),
                    Time = 3.0f
                });
            }

            _levCtr.ShowNum( GameProxy.m_PlayerInfo.GetCurPet().lev.ToString() );

            _Fx02.gameObject.SetActive(true);
            _Common.gameObject.SetActive(true);

            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.shengji);

            // 待机中
            yield return new WaitForSeconds(2);

            m_PetNode.gameObject.SetActive(true);

            UI_LevUpMediator.MarkLevUp(UI_LevUpProxy.LevUpType.Pet, false, false);

            // Each attribute row shows the snapshot m_OldFightAttr on the left and the current
            // pet's total on the right.
            m_BQVal.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(UI_LevUpProxy.m_OldFightAttr, proto.FIGHT_ATTR.ATTACK));
            m_BQVal2.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(GameProxy.m_PlayerInfo.GetCurPet().fight_attr, proto.FIGHT_ATTR.ATTACK));

            m_XKVal.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(UI_LevUpProxy.m_OldFightAttr, proto.FIGHT_ATTR.HP));
            m_XKVal2.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(GameProxy.m_PlayerInfo.GetCurPet().fight_attr, proto.FIGHT_ATTR.HP));

            m_JZVal.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(UI_LevUpProxy.m_OldFightAttr, proto.FIGHT_ATTR.PHYSICS_DEF));
            m_JZVal2.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(GameProxy.m_PlayerInfo.GetCurPet().fight_attr, proto.FIGHT_ATTR.PHYSICS_DEF));

            m_WPVal.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(UI_LevUpProxy.m_OldFightAttr, proto.FIGHT_ATTR.MAGIC_DEF));
            m_WPVal2.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(GameProxy.m_PlayerInfo.GetCurPet().fight_attr, proto.FIGHT_ATTR.MAGIC_DEF));

            m_DMVal.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(UI_LevUpProxy.m_OldFightAttr, proto.FIGHT_ATTR.SPEED));
            m_DMVal2.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(GameProxy.m_PlayerInfo.GetCurPet().fight_attr, proto.FIGHT_ATTR.SPEED));

            m_QHVal.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(UI_LevUpProxy.m_OldFightAttr, proto.FIGHT_ATTR.HIT_RATIO));
            m_QHVal2.text = string.Format("{0}",
                UIHelper.GetFightAttrTotalValByType(GameProxy.m_PlayerInfo.GetCurPet().fight_attr, proto.FIGHT_ATTR.HIT_RATIO));

            yield return new WaitForSeconds(2);

            m_PetNode.gameObject.SetActive(false);

            // _curNewPlayerLevHaveGuide is set only by IE_FillPlayer, so this prompt can appear
            // here only when a player level-up chained into this pet sequence.
            if (IsNonHomeSceneAndHaveGuide())
            {
                ShowClick2HomeScene();
            }
            else
            {
                _Common.gameObject.SetActive(false);

                StartCoroutine(ShowOrHideMask(false, AfterCloseMask));
            }


        }

        /// <summary>
        /// Timeline: title, guide lookup for the new player level, head, level number, Fx01 and
        /// sound; after 1 s the player panel and level reward popup appear; after waitTime the
        /// panel hides and the sequence goes on into the pet sequence, the guide prompt or the
        /// closing masks.
        /// </summary>
        private IEnumerator IE_FillPlayer()
        {
            _Title.text = ConvertDataMgr.GetTextByID("966", string.Empty);

            // Records whether a guide entry exists for the player's new level;
            // IsNonHomeSceneAndHaveGuide reads this value.
            _curNewPlayerLevHaveGuide = DataBase.HasData<GameGuiderVO>(GameGuiderMediator.
                GetGuiderID(GameProxy.m_PlayerInfo.playervo.lev));

            PrefabInPrefab.GetChild( _playerHeadNode,(x)=>{
                UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData()
                {
                    sex = GameProxy.m_PlayerInfo.PlayerSex,
                    nickname = GameProxy.m_PlayerInfo.playervo.nickname,
                    headurl = GameProxy.m_PlayerInfo.HeadUrl
                } );
            } );

            _levCtr.ShowNum( GameProxy.m_PlayerInfo.playervo.lev.ToString() );

            _Fx01.gameObject.SetActive(true);
            _Common.gameObject.SetActive(true);

            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.shengji);

            yield return new WaitForSeconds(1);

            m_PlayerNode.gameObject.SetActive(true);

            UI_LevUpMediator.MarkLevUp(UI_LevUpProxy.LevUpType.Player, false, false);

            // Used both as the reward popup's auto-quit time and as the wait below, so both end
            // together.
            float waitTime = 2f;

            // The level row's award string is parsed into drop data for the reward popup.
            LevelVO vo = DataBase.GetData<LevelVO>(GameProxy.m_PlayerInfo.playervo.lev.ToString());
            CommonDataMgr.GetNormalReward(new GetRewardData()
                {
                    drop_list = ConvertDataMgr.Res2DropData(UIHelper.String2ResList(vo.award)),
                    pos = UIHelper.CalUIPosRelateToCanvas(m_AwardNode),
                    title_content = string.Empty,
                    isAutoQuit = true,
                    quitTime = waitTime,
                    isFlyToUp = true
                });

            yield return new WaitForSeconds(waitTime);

            m_PlayerNode.gameObject.SetActive(false);

            // _Common stays visible only when the guide prompt will follow and no pet level-up is
            // pending.
            if (!IsNonHomeSceneAndHaveGuide() || UI_LevUpProxy.m_PetLevUpDirty)
            {
                // 正常进入家园存在 
                // 或者 非家园存在  但是 home的id的引导已经消除过了
                _Common.gameObject.SetActive(false);
            }

           

            // A pending pet level-up comes first, even outside the home scene; the pet sequence
            // then makes its own guide-prompt check.
            if (UI_LevUpProxy.m_PetLevUpDirty)
            {
                // 进行升级表现
                Player2Pet();
            }
            else if (IsNonHomeSceneAndHaveGuide())
            {
                ShowClick2HomeScene();
            }
            else
            {
                StartCoroutine(ShowOrHideMask(false, AfterCloseMask));
            }
        }

        /// <summary>
        /// 播放完 玩家升级 便 重新开始播放宠物升级
        /// </summary>
        void Player2Pet()
        {
            // Switching the type means BeforeHide later treats this as a pet level-up and opens
            // the score tip.
            _data.type = UI_LevUpProxy.LevUpType.Pet;

            DoInit(true);

            // Calls AfterOpenMask directly because the masks are still closed in; it starts
            // IE_FillPet.
            AfterOpenMask();
        }

        /// <summary>
        /// 显示 让 用户点击的操作  必须为 1) 非家园 2) 新手id等级
        /// </summary>
        private void ShowClick2HomeScene()
        {
            // Marks a pending other-scene guide and ends the level-up state, but leaves the window
            // open with the back tip until GameUpdate sees a click.
            UI_LevUpProxy.m_HaveOtherSceneGuide = true;
            UI_LevUpProxy.m_IsLevUping = false;

            _waitClickToHome = true;

            _backTip.gameObject.SetActive(true);
        }

        private bool IsNonHomeSceneAndHaveGuide()
        {
            // True only outside the home scene and only when the level reached has a guide entry.
            if (_curSceneIsHomeScene)
                return false;

            return _curNewPlayerLevHaveGuide;
        }

        private void AfterCloseMask()
        {
            // Stopping by name first means only one IE_WaitEnd runs at a time.
            this.StopCoroutine("IE_WaitEnd");
            this.StartCoroutine("IE_WaitEnd");
        }

        private IEnumerator IE_WaitEnd()
        {
            yield return new WaitForEndOfFrame();

            // Clears the shared flags before TryHide, which goes on through BeforeHide and
            // AfterHide.
            UI_LevUpProxy.m_HaveOtherSceneGuide = false;
            UI_LevUpProxy.m_IsLevUping = false;

            TryHide(true, false);
        }

        #endregion

        private void TranslateStaticLabel()
        {
            // Text IDs 966 and 811 match the ones IE_FillPlayer and IE_FillPet write into _Title.
            UIHelper.TranslateStaticLable(this.transform, "966", string.Empty, "UI/Mid/Player/Title", false);

            UIHelper.TranslateStaticLable(this.transform, "811", string.Empty, "UI/Mid/Pet/Title", false);
            UIHelper.TranslateStaticLable(this.transform, "564", string.Empty, "UI/Mid/Pet/Attr/BQ/Name", false);
            UIHelper.TranslateStaticLable(this.transform, "565", string.Empty, "UI/Mid/Pet/Attr/XK/Name", false);
            UIHelper.TranslateStaticLable(this.transform, "566", string.Empty, "UI/Mid/Pet/Attr/JZ/Name", false);
            UIHelper.TranslateStaticLable(this.transform, "567", string.Empty, "UI/Mid/Pet/Attr/WP/Name", false);
            UIHelper.TranslateStaticLable(this.transform, "568", string.Empty, "UI/Mid/Pet/Attr/DM/Name", false);
            UIHelper.TranslateStaticLable(this.transform, "569", string.Empty, "UI/Mid/Pet/Attr/QH/Name", false);
        }

        #region 内用数据

        /// <summary>
        /// Payload the command passes to InitData; type chooses the sequence and can be changed to
        /// Pet by Player2Pet.
        /// </summary>
        public class LevUpInitData : IData
        {
            public UI_LevUpProxy.LevUpType type;
        }
        #endregion
    }
    
}
