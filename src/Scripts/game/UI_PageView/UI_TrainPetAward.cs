/*
 * Runs the award sequence at the end of a training mission. The mission-finish event shows this
 * view, re-arms its flags and sends the train-done request with the star count. The award response
 * shows the score and lights one star per half second, then loads a box chosen by star count and
 * spins it. The first click after the box appears starts ShowAward, which fills up to three slots
 * with UI_TrainPetActionLevUp animations and refills a slot from the remaining actions each time
 * one finishes. When all have finished, reward items fly out, feeding is cleared, a level-up check
 * runs and PetTrain_Awarded is dispatched.
 */
using System;
using System.Collections;
using UnityEngine;
using melbeVo.Utils;
namespace melbeVo
{
    public class UI_TrainPetAward : ViewBasic
    {
        /// <summary>
        /// Starts true so clicks are ignored until EventFinishPetMission clears it; OnClickBox sets
        /// it again on the first accepted click.
        /// </summary>
        private bool m_Clicked = true;
        #region 宝箱获取

        Transform m_BoxPoint;
        Vector3 m_AwardBoxSourceRotation;
        Transform m_Box;

        #endregion

        #region 星级表现

        Transform m_Star;
        Transform[] m_Stars;
        Transform m_StarScore;
        NumImageCtr _numImageCtr;
        #endregion

        #region 奖励属性

        Transform m_Award;
        Transform m_ProPrefab;
        Transform[] m_Pros;
        Transform _awardNode;
        #endregion

        #region 数据部分

        public UI_TrainPetAward()
        {

        }

        /// <summary>
        /// Becomes true once the box is shown, whether or not its prefab loaded; clicks before that
        /// are dropped.
        /// </summary>
        bool m_AwardRsp = false;
        /// <summary>
        /// Count of action animations still running; IE_WaitAwardFinish waits for it to reach zero.
        /// </summary>
        int m_FinishCnt = 0;
        /// <summary>
        /// Next index in m_ActionAttrChangeData to place in a slot. It is shared by ShowAward and
        /// the slot finish callbacks.
        /// </summary>
        int _nextShowAwardIdx = 0;

        /// <summary>
        /// Fetches the proxy from the facade on first use and caches it.
        /// </summary>
        UI_TrainPetProxy TTrainPetProxy
        {
            get
            {
                if (this._trainPetProxy == null)
                {
                    this._trainPetProxy = (this.facade.GetProxy(UI_TrainPetCommand.NAME) as UI_TrainPetProxy);
                }
                return this._trainPetProxy;
            }
        }

        UI_TrainPetProxy _trainPetProxy;

        PlayMakerFSM PetFsm
        {
            get { return FSMHelper.GetPetFsm(CMD_Enum.YardPet); }
        }
        #endregion

        protected override void GameAwake()
        {
            UGUIEventListener.Get(this.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClick += this.OnClickBox;
            this.m_Box = this.transform.FindChild("Box");
            this.m_Box.gameObject.SetActive(false);
            this.m_BoxPoint = this.m_Box.FindChild("BoxPoint/BoxPoint");
            if (this.m_BoxPoint != null)
            {
                // Saves the box point's starting rotation so RollBox can reset it before each
                // spin.
                this.m_AwardBoxSourceRotation = this.m_BoxPoint.localRotation.eulerAngles;
            }

            this.m_Star = this.transform.FindChild("Star");
            this.m_Star.gameObject.SetActive(false);
            // Three star nodes and three slots. IE_ShowStar indexes m_Stars by TrainScoreStar, so
            // that count must not exceed 3.
            this.m_Stars = new Transform[3];
            for (var idx = 0; idx < 3; idx++)
            {
                this.m_Stars[idx] = this.transform.FindChild(string.Format("Star/upStar/Star{0}", idx + 1));
                this.m_Stars[idx].gameObject.SetActive(false);
            }
            this.m_StarScore = this.transform.FindChild("Star/score");
            this._numImageCtr = this.m_StarScore.gameObject.AddComponent<NumImageCtr>();
            this._numImageCtr.InitImageList(4, 1f);

            this._awardNode = this.transform.FindChild("AwardNode");

            this.m_Award = this.transform.FindChild("Award");
            this.m_Award.gameObject.SetActive(false);
            this.m_ProPrefab = this.m_Award.FindChild("proPrefab");
            this.m_ProPrefab.gameObject.SetActive(false);
            this.m_Pros = new Transform[3];
            for (var idx = 0; idx < 3; idx++)
            {
                this.m_Pros[idx] = this.m_Award.FindChild(string.Format("p{0}", idx));
            }
            // Starts inactive; EventFinishPetMission activates it for each mission.
            this.gameObject.SetActive(false);

            this.facade.AddEvent(Event_Enum.PetTrain_AwardRsp.ToString(), EventAwardRsp);
            this.facade.AddEvent(Event_Enum.PetTrain_FinishPetMission.ToString(), EventFinishPetMission);
        }

        protected override void GameStart()
        {
        }
        protected override void GameUpdate()
        {
        }
        protected override void GameOnDestroy()
        {
            UI_DoRaiseProxy.IsInFeeding = false;
            this.facade.RemoveEvent(Event_Enum.PetTrain_FinishPetMission.ToString(), EventFinishPetMission);
            this.facade.RemoveEvent(Event_Enum.PetTrain_AwardRsp.ToString(), EventAwardRsp);
        }

        bool EventAwardRsp(object[] args)
        {
            // Starts the chain IE_ShowStar, then IE_LoadBox, then RollBox.
            this.StartCoroutine("IE_ShowStar");
            return true;
        }

        IEnumerator IE_ShowStar()
        {
            this.m_Star.gameObject.SetActive(true);

            this._numImageCtr.ShowNum(TTrainPetProxy.TrainScore.ToString());
            // One star per iteration, each with a sound and a 0.5 s pause. A score of 2 stars
            // lights Star1 and Star2 over about 1 s, and a final 0.5 s pause follows before the
            // star panel hides.
            for (int i = 0, imax = TTrainPetProxy.TrainScoreStar; i < imax; i++)
            {
                this.m_Stars[i].gameObject.SetActive(true);
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.shengli);

                yield return new WaitForSeconds(0.5f);
            }
            yield return new WaitForSeconds(0.5f);
            this.m_Star.gameObject.SetActive(false);

            this.StartCoroutine("IE_LoadBox");

        }

        IEnumerator IE_LoadBox()
        {
            yield return new WaitForEndOfFrame();
            var prefabName = "Item_AwardBox_2";
            // 1, 2 and 3 stars map to box 2, 3 and 4; any other count keeps box 2.
            switch (TTrainPetProxy.TrainScoreStar)
            {
                case 1:
                    prefabName = "Item_AwardBox_2";
                    break;
                case 2:
                    prefabName = "Item_AwardBox_3";
                    break;
                case 3:
                    prefabName = "Item_AwardBox_4";
                    break;
                default:
                    break;
            }

            // If the load call throws, the box node is still activated and RollBox started, so the
            // click path stays open.
            try
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.item_bundle.ToString(), prefabName, delegate (GameObject obj)
                {
                    var box = UIHelper.CloneGo(this.m_BoxPoint, obj, 1, true, false, true);
                    if (box.GetComponent<Animator>() != null)
                        box.GetComponent<Animator>().enabled = false;
                    //给宠物训练宝箱添加自发光
                    ShaderTools.ForceShaderSpecifyObj(box);
                    UIHelper.ChangeLayer(LayerMask.NameToLayer(Enum_Layer.UIPet.ToString()), box);

                    // Box clicks count only from this point on.
                    this.m_AwardRsp = true;
                    this.m_Box.gameObject.SetActive(true);
                    this.StartCoroutine("RollBox");
                });
            }
            catch (Exception e)
            {
                EffectHelper.PlayFx(null);
                DebugTool.LogOrange(e.Message);
                this.m_AwardRsp = true;
                this.m_Box.gameObject.SetActive(true);
                this.StartCoroutine("RollBox");
            }

        }

        bool EventFinishPetMission(object[] args)
        {
            this.gameObject.SetActive(true);
            UI_GameGuider.CheckUIGameGuider("10005");
            // Re-arms the click and response flags for this mission before the train-done request
            // goes out.
            this.m_Clicked = false;
            this.m_AwardRsp = false;
            new C2S_TRAIN_DONE_REQ_rqst().execute(new C2S_TRAIN_DONE_REQ_rqst.TrainDoneReqData()
            {
                star = TTrainPetProxy.TrainScoreStar
            });
            return true;
        }

        void OnClickBox(GameObject go)
        {
            if (!this.m_AwardRsp)
            {
                return;
            }

            if (this.m_Clicked)
            {
                return;
            }
            this.m_Clicked = true;
            if (this.PetFsm != null)
            {
                this.PetFsm.SendEvent("OUT_LEAVE_AWARD");
            }
            // Restarting means a second run cannot overlap the first.
            this.StopCoroutine("ShowAward");
            this.StartCoroutine("ShowAward");
        }

        IEnumerator ShowAward()
        {
            yield return new WaitForEndOfFrame();

            // Stops the spin and hides the box before the action slots appear.
            this.StopCoroutine("RollBox");
            this.m_Box.gameObject.SetActive(false);

            // The count starts at the total number of actions, and each finish callback decrements
            // it. Example: with 5 actions, slots 0 to 2 take actions 0, 1 and 2. As slots finish
            // they take 3 and 4, and after five callbacks the count is 0.
            this.m_FinishCnt = TTrainPetProxy.m_ActionAttrChangeData.Count;
            this.m_Award.gameObject.SetActive(true);
            this._nextShowAwardIdx = 0;
            // Slots fill 0.2 s apart; with fewer than three actions the loop stops early and the
            // remaining slots stay empty.
            for (int i = 0; i < 3; i++)
            {
                if (this._nextShowAwardIdx < TTrainPetProxy.m_ActionAttrChangeData.Count)
                {
                    this.FillOneAward(i, this._nextShowAwardIdx++);
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    break;
                }
            }

            if (TTrainPetProxy.m_DiffPlayer != null)
            {
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), TTrainPetProxy.m_DiffPlayer));
            }

            this.StopCoroutine("IE_WaitAwardFinish");
            this.StartCoroutine("IE_WaitAwardFinish");
        }

        void FillOneAward(int pos_idx, int award_idx)
        {
            UIHelper.CloneT<UI_TrainPetActionLevUp>(this.m_Pros[pos_idx], this.m_ProPrefab.gameObject, 1, true, false, true).InitData(new UI_TrainPetActionLevUp.TrainActionLevUpData()
            {
                idx = pos_idx,
                ad = TTrainPetProxy.m_ActionAttrChangeData[award_idx],
                m_Finish = delegate (int idx)
                {
                    // The finishing slot takes the next unplaced action, if any, before the count
                    // is decremented.
                    if (this._nextShowAwardIdx < TTrainPetProxy.m_ActionAttrChangeData.Count)
                    {
                        this.FillOneAward(idx, this._nextShowAwardIdx++);
                    }
                    this.m_FinishCnt--;
                }
            });
        }


        IEnumerator IE_WaitAwardFinish()
        {
            // With no actions, m_FinishCnt is already 0 and this passes at once.
            yield return new WaitUntil(() => { return this.m_FinishCnt <= 0; });
            // Set back to 1 once the wait has passed; ShowAward overwrites it on the next run.
            this.m_FinishCnt = 1;
            if (TTrainPetProxy.m_Award != null && TTrainPetProxy.m_Award.Count >= 0)
            {
                // The reward popup closes itself after waitTime seconds. The coroutine waits the
                // same time before releasing feeding and dispatching PetTrain_Awarded, which
                // UI_TrainPet uses to show its close button again.
                float waitTime = 3;
                CommonDataMgr.GetNormalReward(new GetRewardData()
                {
                    drop_list = ConvertDataMgr.Res2DropData(TTrainPetProxy.m_Award),
                    pos = UIHelper.CalUIPosRelateToCanvas(this._awardNode),
                    isAutoQuit = true,
                    quitTime = waitTime,
                    isFlyToUp = true
                });
                GameProxy.m_scoreTipData.initPos = new Vector3(0, 220, 0);
                CommonDataMgr.OpenScoreTip();

                yield return new WaitForSeconds(waitTime);
            }

            //关闭训练面板操作框,开放操作
            UI_DoRaiseProxy.IsInFeeding = false;
            //检验有没有升级
            UI_LevUpMediator.CheckLevUp();

            //训练领完奖事件
            this.facade.DispatchEvent(new GameEvent(Event_Enum.PetTrain_Awarded.ToString()));
        }
        /// <summary>
        /// Resets the box to its saved rotation, then turns it 1 degree per frame about its local
        /// up axis until ShowAward stops it.
        /// </summary>
        IEnumerator RollBox()
        {
            this.m_BoxPoint.localRotation = Quaternion.Euler(this.m_AwardBoxSourceRotation);
            while (true)
            {
                yield return new WaitForEndOfFrame();
                if (this.m_BoxPoint != null)
                {
                    this.m_BoxPoint.Rotate(Vector3.up, 1, Space.Self);

                }
            }
        }
    }
}
