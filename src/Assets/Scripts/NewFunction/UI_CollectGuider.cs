/*
 * Runs a chained collect guide for the yard pet. Once both GameAwake and InitData have run, it
 * hides the home UI and loads the CollectGuiderVO record with ID "1000". It stores that record's
 * camera config and pet target pose in static fields on the proxy and sends COLLECT_BEGIN to the
 * pet FSM. A ReachedTar event shows the UI guider for the current record. A DoNext event moves on
 * to the record's nextID. When there is no next record, the guide sends COLLECT_END, shows the
 * home UI again and removes its own command.
 */
using UnityEngine;
using System.Collections;

namespace melbeVo
{
    public class UI_CollectGuider : ViewBasic
    {
        /// <summary>
        /// Set by GameAwake and InitData respectively, so TryWork starts the guide only once both
        /// have run, in whichever order they arrive.
        /// </summary>
        private bool _awaked = false;
        private bool _inited = false;
        private UI_CollectGuiderProxy _collectGuiderProxy;

        /// <summary>
        /// Both listeners are removed with the same handler pair in GameOnDestroy.
        /// </summary>
        protected override void GameAwake()
        {
            facade.AddEvent(Event_Enum.CollectGuider_ReachedTar.ToString(), EventReachedTar);
            facade.AddEvent(Event_Enum.CollectGuider_DoNext.ToString(), EventDoNext);

            _awaked = true;
            TryWork();
        }


        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.CollectGuider_ReachedTar.ToString(), EventReachedTar);
            facade.RemoveEvent(Event_Enum.CollectGuider_DoNext.ToString(), EventDoNext);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            _inited = true;
            TryWork();
        }

        /// <summary>
        /// Every call that passes the gate restarts the guide from its first record, including
        /// repeat InitData calls made by the command.
        /// </summary>
        private void TryWork()
        {
            if (!_awaked || !_inited)
                return;

            // The false argument hides the home UI; DoExit sends the same event with true to bring
            // it back.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));

            StartCoroutine(DoOneGuider(true));
        }

        private System.Collections.IEnumerator DoOneGuider(bool first = false)
        {
            // The first step forces the ID to "1000" whatever the proxy held before. Later steps
            // follow nextID and exit if the current record or its nextID is missing.
            if (first)
            {
                TCollectGuiderProxy._curID = "1000";
            }

            else
            {
                if (TCollectGuiderProxy._curVO == null)
                {
                    DoExit();
                    yield break;
                }
                TCollectGuiderProxy._curID = TCollectGuiderProxy._curVO.nextID;
                if (string.IsNullOrEmpty(TCollectGuiderProxy._curID))
                {
                    DoExit();
                    yield break;
                }
            }


            // The lookup happens one frame-end later, so a DoNext event only takes effect on the
            // following frame.
            yield return new WaitForEndOfFrame();
            // An ID with no matching record returns null and ends the guide.
            TCollectGuiderProxy._curVO = DataBase.GetData<CollectGuiderVO>(TCollectGuiderProxy._curID.ToString());


            if (TCollectGuiderProxy._curVO == null)
            {
                DoExit();
                yield break;
            }
            // Static fields hold these values, so they are shared across all proxy instances
            // rather than stored on this one.
            UI_CollectGuiderProxy.CurCamera = PetYardConfig.FillCameraConfig(TCollectGuiderProxy._curVO.cameraConfig);
            // Position and rotation strings are split on '|' before becoming vectors.
            UI_CollectGuiderProxy.CurPetTarPos = UIHelper.String2Vector3(TCollectGuiderProxy._curVO.petPos, '|');
            UI_CollectGuiderProxy.CurPetTarRot = UIHelper.String2Vector3(TCollectGuiderProxy._curVO.petRotate, '|');

            // With no pet FSM, the record is still loaded but COLLECT_BEGIN is not sent.
            if (PetFSM != null)
            {
                PetFSM.SendEvent("COLLECT_BEGIN");
            }
        }

        private bool EventReachedTar(object[] args)
        {
            StartCoroutine("WaitGameGuider");

            return true;
        }

        private bool EventDoNext(object[] args)
        {
            StartCoroutine(DoOneGuider(false));
            return true;
        }

        /// <summary>
        /// Waits until the end of the frame, then asks the game guider to show the message linked
        /// to whichever record is current at that point.
        /// </summary>
        private IEnumerator WaitGameGuider()
        {
            yield return new WaitForEndOfFrame();
            UI_GameGuider.CheckUIGameGuider(TCollectGuiderProxy._curVO.uiGuiderMsgID);
        }

        /// <summary>
        /// Reverses TryWork: sends COLLECT_END to the pet, shows the home UI, and removes the
        /// command under its NAME.
        /// </summary>
        private void DoExit()
        {
            if (PetFSM != null)
            {
                PetFSM.SendEvent("COLLECT_END");
            }

            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
            facade.RemoveCmd(UI_CollectGuiderCommand.NAME);
        }

        /// <summary>
        /// The FSM is looked up again on each access, not cached.
        /// </summary>
        public PlayMakerFSM PetFSM
        {
            get
            {
                return FSMHelper.GetPetFsm(CMD_Enum.YardPet);
            }
        }

        /// <summary>
        /// Fetched lazily from the facade under the command's NAME and then cached for the view's
        /// lifetime.
        /// </summary>
        private UI_CollectGuiderProxy TCollectGuiderProxy
        {
            get
            {
                if (_collectGuiderProxy == null)
                {
                    _collectGuiderProxy = (UI_CollectGuiderProxy)facade.GetProxy(UI_CollectGuiderCommand.NAME);
                }
                return _collectGuiderProxy;
            }
        }
    }

}
