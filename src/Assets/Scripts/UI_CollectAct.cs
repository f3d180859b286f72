/*
 * Plays one collect sequence. Once awake and initialized, it waits for the pet FSM, slides the top
 * and bottom bars in, and pads the setup to at least one second. It then runs a UI action and a
 * pet action side by side: a progress ring fills, then rewards appear, while the pet plays its
 * collect animation until it returns to its move state. Rewards wait for the pet action. When both
 * actions finish, the bars slide back and, after the slide, the end callback runs and the command
 * removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using proto;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace melbeVo
{
    public class UI_CollectAct : ViewBasic
    {
        /// <summary>
        /// Resting positions are saved at awake so that the mask offsets are relative and sliding
        /// back returns the bars exactly.
        /// </summary>
        private Transform m_Up;
        private Vector3 m_UpPos;
        private Transform _center;
        private Image _circle;
        private Image _circlePro;
        private Transform _icon;
        private Transform m_Down;
        private Vector3 m_DownPos;
        private Transform m_AwardNode;
        /// <summary>
        /// Real time is used so the one-second minimum ignores the time scale.
        /// </summary>
        private float m_LoadStartTime;
        /// <summary>
        /// Both flags must be true before TryDoEnd closes the mask.
        /// </summary>
        private bool petActFinish;
        private bool uiActFinish;
        private Animator m_PetAnim;
        private UI_CollectActProxy.CollectActData _data;
        private bool _inited;
        private bool _awaked;
        protected override void GameAwake()
        {
            m_Up = transform.FindChild("Up");
            m_UpPos = m_Up.localPosition;

            _center = transform.FindChild("Center");
            // Kept hidden until DoUIAct shows the progress ring.
            _center.gameObject.SetActive(false);
            _circle = _center.FindChild("Img").GetComponent<Image>();
            _circlePro = _circle.transform.FindChild("Pro/Pro").GetComponent<Image>();
            _icon = _circle.transform.FindChild("Icon");


            m_Down = transform.FindChild("Down");
            m_DownPos = m_Down.localPosition;

            m_AwardNode = transform.FindChild("AwardNode");

            _awaked = true;
            TranslateStaticLabel();
            TryWork();
        }
        protected override void GameStart() { }
        protected override void GameUpdate() { }
        protected override void GameOnDestroy() { }

        private void TryWork()
        {
            // The same awake-and-init gate as in the guide view; whichever call comes second
            // starts the work.
            if (!_inited || !_awaked)
                return;
            gameObject.SetActive(true);
            StartCoroutine("DoInit");
        }

        public override void InitData(IData data)
        {
            // Data of any other type becomes null, and DoInit then stops before doing anything.
            _data = data as UI_CollectActProxy.CollectActData;
            _inited = true;
            TryWork();
        }

        IEnumerator DoInit()
        {
            // Moving it to last sibling draws this view above its siblings on the canvas.
            transform.SetAsLastSibling();

            if (_data == null)
                yield break;
            yield return new WaitUntil(() => PetFsm != null);
            facade.DispatchEvent(new GameEvent(Event_Enum.Pet_SetLookType.ToString(), LookType.Free, LookBoundaryMode.Forward));
            ShowOrHideMask(true);
            m_LoadStartTime = Time.realtimeSinceStartup;
            // Other-player data is only processed in the yard scene.
            if (CommonDataMgr.IsCurSceneYard() && _data.diffPlayer != null)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), _data.diffPlayer));
            }

            m_PetAnim = PetFsm.GetComponent<Animator>();
            // Pads setup to one second. Example: if setup took 0.3 s, it waits 0.7 s more; if it
            // took 1.2 s, it does not wait.
            if (Time.realtimeSinceStartup - m_LoadStartTime < 1.0f)
            {
                yield return new WaitForSeconds(1.0f - (Time.realtimeSinceStartup - m_LoadStartTime));
            }
            // Each flag is reset before its coroutine starts, so a rerun does not see true left
            // over from an earlier run.
            uiActFinish = false;
            StartCoroutine("DoUIAct");
            petActFinish = false;
            StartCoroutine("DoPetAct");
           
        }
        IEnumerator DoUIAct()
        {
            if (_data == null)
                yield break;
            yield return new WaitForEndOfFrame();    
            _center.gameObject.SetActive(true);
            if (!string.IsNullOrEmpty(_data.bundle) && !string.IsNullOrEmpty(_data.prefab))
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(_data.bundle, _data.prefab, (obj) =>
                {
                    UIHelper.CloneGo(_icon, obj, 1);
                });
            }
            _circlePro.fillAmount = 0;
            //播放音效
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.caiji);
            // The value runs linearly from 0 to 100 over 1 s. Each update sets fill to val/100, so
            // 50 gives 0.5.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 100, "easeType", iTween.EaseType.linear, "time", 1f,
                "loopType", iTween.LoopType.none, "onupdate", "OniTweenUpdate", "oncomplete", "OniTweenComplete"));
        }
        void OniTweenUpdate(int val)
        {
            if (_circlePro != null)
            {
                _circlePro.fillAmount = (val / 100f);
            }
        }
        void OniTweenComplete()
        {
            if (_circlePro != null)
            {
                // Fill is forced to full on completion in case the last update stopped below 100.
                _circlePro.fillAmount = 1.0f;
            }
            _center.gameObject.SetActive(false);
            StartCoroutine("IE_ShowAward");
        }
        IEnumerator IE_ShowAward()
        {
            // Rewards wait for the pet to finish, even though the ring has already completed.
            yield return new WaitUntil(() => petActFinish == true);

            // The reward popup auto-quits after this time, and the coroutine waits it plus 0.3 s,
            // 2.3 s in all, before marking the UI done.
            float rewardTime = 2.0f;
            // In the yard, rewards fly upward with no target; elsewhere they fly toward the
            // back-home position instead.
            if (CommonDataMgr.IsCurSceneYard())
            {
                GetRewardData getRewardData = new GetRewardData ();
				getRewardData.drop_list = ConvertDataMgr.Res2DropData (_data.rewardList);
				getRewardData.pos = UIHelper.CalUIPosRelateToCanvas (m_AwardNode);
				getRewardData.title_content = string.Empty;
				getRewardData.isAutoQuit = true;
				getRewardData.quitTime = rewardTime;
				getRewardData.target = null;
				getRewardData.isFlyToUp = true;
				CommonDataMgr.GetNormalReward (getRewardData);
            }
            else
            {
                GetRewardData getRewardData = new GetRewardData ();
				getRewardData.drop_list = ConvertDataMgr.Res2DropData (_data.rewardList);
				getRewardData.pos = UIHelper.CalUIPosRelateToCanvas (m_AwardNode);
				getRewardData.title_content = string.Empty;
				getRewardData.isAutoQuit = true;
				getRewardData.quitTime = rewardTime;
				getRewardData.target =UI_VisitFriend._BackHomePos;
				getRewardData.isFlyToUp = false;
				CommonDataMgr.GetNormalReward (getRewardData);
            }
            yield return new WaitForSeconds(rewardTime + 0.3f);
            uiActFinish = true;
            TryDoEnd();
        }
        IEnumerator DoPetAct()
        {
            // The collect effect is dispatched before the Animator check, so it plays even when
            // there is no animator.
            if (_data.haveCollectFx)
                facade.DispatchEvent(new GameEvent(Event_Enum.SceneInteraction_PlayCollectEffect.ToString()));
            
            if (m_PetAnim == null)
                yield break;
            bool waitedState;
            m_PetAnim.SetInteger(PetEnum.ActIDHash, (int)PetEnum.ActID.Collect);
            var petData = PetFsm.FsmVariables.GetFsmInt("PetData");
            if (petData != null)
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayAudio.ToString(), petData.Value, PetEnum.AudioID.Collect,1.0f));
            }
            // Two phases: first wait until the animator leaves MoveTree, which means collect has
            // started, and then set the act back to Move. Next wait until it re-enters MoveTree,
            // which marks the pet action done.
            waitedState = false;
            while (true)
            {
                yield return new WaitForEndOfFrame();
                var stateInfo = m_PetAnim.GetCurrentAnimatorStateInfo(PetEnum.ActionLayer);
                if (waitedState)
                {
                    if (stateInfo.IsName(PetEnum.ActState.MoveTree.ToString()))
                        break;
                }
                else if (!stateInfo.IsName(PetEnum.ActState.MoveTree.ToString()))
                {
                    waitedState = true;
                    m_PetAnim.SetInteger(PetEnum.ActIDHash, (int)PetEnum.ActID.Move);
                }
            }
            petActFinish = true;
            TryDoEnd();
        }

        void TryDoEnd()
        {
            if (!petActFinish || !uiActFinish) return;
            ShowOrHideMask(false);
        }
        void ShowOrHideMask(bool show)
        {
            // The center is hidden in both directions, so the ring never shows while the bars
            // move.
            _center.gameObject.SetActive(false);
            // Running tweens on the bars are stopped so a new slide starts from where the bars are
            // now.
            iTween.Stop(m_Up.gameObject);
            iTween.Stop(m_Down.gameObject);
            float Duration = 0.5f;
            // Showing moves Up down by 131 and Down up by 131 in local units; hiding returns both
            // to their saved positions.
            iTween.MoveTo(m_Up.gameObject, iTween.Hash("islocal", true, "position", m_UpPos + new Vector3(0, show ? -131 : 0, 0), "time", Duration
                , "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
            iTween.MoveTo(m_Down.gameObject, iTween.Hash("islocal", true, "position", m_DownPos + new Vector3(0, show ? 131 : 0, 0), "time", Duration
                , "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
            // The start callback fires as the bars begin sliding in; on hiding, the end is delayed
            // by the slide duration.
            if (show)
            {
                if(_data.startAction != null)
                {
                    _data.startAction();
                }
            }
            else
            {
                StartCoroutine(IE_WaitCollectActEnd(Duration));

            }
        }

        IEnumerator IE_WaitCollectActEnd(float time)
        {
            yield return new WaitForSeconds(time);
            CollectActEnd();
        }

        void CollectActEnd()
        {

            if(_data.endAction != null)
            {
                _data.endAction();
            }
            // The flag is cleared here and also when the proxy is disposed.
            UI_CollectActProxy.IsInCollectAct = false;
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_AfterCollect.ToString()));
            facade.RemoveCmd(UI_CollectActCommand.NAME);

            // The level-up check runs after the command has been removed.
            if (UI_LevUpMediator.IsLevUpDirty())
                UI_LevUpMediator.CheckLevUp();
        }

        PlayMakerFSM PetFsm
        {
            get
            {
                // The yard scene uses the yard pet's FSM; any other scene uses FriendPetMy.
                if (CommonDataMgr.IsCurSceneYard())
                    return FSMHelper.GetPetFsm(CMD_Enum.YardPet);
                return FSMHelper.GetPetFsm(CMD_Enum.FriendPetMy);
            }
        }

        void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(transform, "244", string.Empty, "Center/Attr/Food/Text");
        }
    }
}
