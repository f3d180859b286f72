/*
 * Shows a home-screen tip for the current main mission, with its name, up to two rewards with
 * amount and icon, and an Animator state marking it done. Awake subscribes to the mission query
 * response and schedules a delayed show attempt; the attempt reuses a mission cached within the
 * last second or else sends a query, and the response handler picks the first mission whose config
 * type2 is "999", caches it in static fields and fills the tip. After a show, a task checks every
 * 180 seconds and hides the tip once the mission is missing or not done. The cached mission, its
 * index and its timestamp are static, so every instance shares them.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_MainMissionTip : ViewBasic
    {
        /// <summary>
        /// Goes up by one on each SetMainMission; CleanData sets it back to 0.
        /// </summary>
        public static int _curMainMissionIdx;
        public static proto.Mission _curMainMission = null;
        /// <summary>
        /// realtimeSinceStartup at the last SetMainMission, used for the one-second reuse window.
        /// </summary>
        private static float _curMainMissionSetTime;

        private Text _mainMissionText;
        private Transform _mainMissionOut0Icon;
        private Text _mainMissionOut0Num;
        private Transform _mainMissionOut1Icon;
        private Transform _mainMissionBtn;
        private Text _mainMissionOut1Num;
        private CoroutineTask _mainMissionTask;
        private CoroutineTask _tryShowMainMissionTipTask;
        /// <summary>
        /// Set when a show is requested and cleared when the tip is shown or the request is
        /// withdrawn; the delayed attempt and the query response both check it.
        /// </summary>
        private bool _ready2ShowMainMissionTip;
        private Animator _mainMissionTipCtr;
        private Transform _mainMissionDone;
        private UI_HomeProxy _uiHomeProxy;

        protected override void GameAwake()
        {
            _mainMissionText = transform.FindChild("Image/Text").GetComponent<Text>();
            _mainMissionOut0Icon = transform.FindChild("Image/Out0/icon");
            _mainMissionOut0Num = transform.FindChild("Image/Out0/num").GetComponent<Text>();
            _mainMissionOut1Icon = transform.FindChild("Image/Out1/icon");
            _mainMissionOut1Num = transform.FindChild("Image/Out1/num").GetComponent<Text>();
            _mainMissionBtn = transform.FindChild("Image");
            _mainMissionTipCtr = _mainMissionBtn.GetComponent<Animator>();
            _mainMissionDone = _mainMissionBtn.FindChild("Done");

            // The handler is added before the first show attempt so a response to its query is
            // handled; GameOnDestroy removes it.
            facade.AddEvent(Event_Enum.MainMission_QueryRsp.ToString(), EventMainMissionQueryRsp);

            UGUIEventListener.Get(_mainMissionBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).
                onClick += (go)=>
            {
                if (!HomeProxy.IsFunctionOpen("OrderMission", false))
                {
                    return;
                }

                // A one-second debounce shared with the other home nodes: with the last click at
                // 10.0, a click at 10.4 is ignored and one at 11.2 opens the order missions.
                if (Time.realtimeSinceStartup - UI_HomeNode.HomeNodeLastClickTime < 1f)
                {
                    return;
                }

                UI_HomeNode.HomeNodeLastClickTime = Time.realtimeSinceStartup;

                UI_OrderMissionCtrMediator.OpenOrderMission(UI_OrderMissionCtrProxy.TabType.MainMission);
            };

            // wait true delays the first attempt by two seconds.
            TryShowMainMissionTip(true);
        }

        private void OnEnable()
        {
            // Applies the done or not-done Animator state again each time the tip is enabled.
            RefreshMainMissionTipAnim();
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.MainMission_QueryRsp.ToString(), EventMainMissionQueryRsp);

            // Both tasks are stopped and released on destroy.
            if (_mainMissionTask != null)
            {
                _mainMissionTask.Stop();
                _mainMissionTask = null;
            }

            if (_tryShowMainMissionTipTask != null)
            {
                _tryShowMainMissionTipTask.Stop();
                _tryShowMainMissionTipTask = null;
            }
        }

        public static void CleanData()
        {
            // Only the index is reset; the cached mission and its timestamp stay.
            _curMainMissionIdx = 0;
        }

        public void CleanReady2Show()
        {
            // Once the main mission is done, a pending show request is kept.
            if (GameProxy.m_PlayerInfo.playervo.main_mission_done)
            {
                return;
            }

            _ready2ShowMainMissionTip = false;
        }

        public void TryShowMainMissionTip(bool wait = false)
        {
            _ready2ShowMainMissionTip = true;

            // If OrderMission is closed, nothing is scheduled, but the ready flag stays set, so a
            // later query response still shows the tip.
            if (HomeProxy.IsFunctionOpen("OrderMission", false))
            {
                if (_tryShowMainMissionTipTask != null)
                {
                    // Any earlier pending attempt is stopped so only the newest one runs.
                    _tryShowMainMissionTipTask.Stop();
                    _tryShowMainMissionTipTask = null;
                }

                _tryShowMainMissionTipTask = new CoroutineTask(IE_TryShowMainMissionTip(wait));
            }
        }

        private IEnumerator IE_TryShowMainMissionTip(bool wait)
        {
            if (wait)
            {
                yield return new WaitForSeconds(2f);
            }

            // CleanReady2Show or an earlier show may have cleared the flag during the wait, and
            // then nothing is shown.
            if (!_ready2ShowMainMissionTip)
            {
                yield break;
            }

            // Reuses the cache only if it was set under a second ago: set at 50.2, an attempt at
            // 50.9 reuses it, while one at 51.3 sends a query.
            if (Time.realtimeSinceStartup - _curMainMissionSetTime < 1f && _curMainMission != null)
            {
                MainMissionTipShow(_curMainMission, true);
            }
            else
            {
                // Nothing is shown here; the tip is filled by EventMainMissionQueryRsp when the
                // response event arrives.
                new C2S_MISSION_QUERY_REQ().execute(new C2S_MISSION_QUERY_REQ.TaskQueryData
                {
                    taskType = Enum_taskType.MainMission,
                    majorSeries = 999
                });
            }
        }

        private void RefreshMainMissionTipAnim()
        {
            if (_curMainMission == null)
            {
                return;
            }

            // this == null catches a destroyed Unity object, and the Animator cannot take
            // parameters while inactive.
            if (this == null || !gameObject.activeInHierarchy)
            {
                return;
            }

            if (_mainMissionTipCtr == null || !_mainMissionTipCtr.isInitialized || !_mainMissionTipCtr.gameObject.activeInHierarchy)
            {
                return;
            }

            // MS_DONE sets id 1 and shows the Done marker; every other state sets id 0 and hides
            // it.
            switch (_curMainMission.state)
            {
                case proto.MISSION_STATE.MS_DONE:
                {
                    _mainMissionTipCtr.SetInteger("id", 1);
                    _mainMissionDone.gameObject.SetActive(true);
                    break;
                }

                default:
                {
                    _mainMissionTipCtr.SetInteger("id", 0);
                    _mainMissionDone.gameObject.SetActive(false);
                    break;
                }
            }
        }

        private void MainMissionTipShow(proto.Mission mission, bool show)
        {
            // Showing fulfils the pending request, so the flag is cleared first.
            _ready2ShowMainMissionTip = false;

            // The object is activated before refreshing the animation, because
            // RefreshMainMissionTipAnim returns early while inactive.
            gameObject.SetActive(true);

            RefreshMainMissionTipAnim();

            MissionVO mVo = DataBase.GetData<MissionVO>(mission.id.ToString());
            if (mVo != null)
            {
                _mainMissionText.text = ConvertDataMgr.GetTextByID(mVo.name);

                // Only the first two rewards are shown; any further entries are ignored.
                List<proto.Res> rewardList = UIHelper.String2ResList(mVo.taskReward);
                if (rewardList != null)
                {
                    if (rewardList.Count > 0)
                    {
                        _mainMissionOut0Num.text = rewardList[0].amount.ToString();

                        ResVO rVo = DataBase.GetData<ResVO>(rewardList[0].id.ToString());
                        if (rVo != null)
                        {
                            // The icon is cloned under its slot in the load callback, once the
                            // prefab is available.
                            UGUItools.LoadAssetByAssetBundle<GameObject>(rVo.bundle, rVo.prefab1, (obj) =>
                            {
                                UIHelper.CloneGo(_mainMissionOut0Icon, obj);
                            });
                        }
                    }

                    if (rewardList.Count > 1)
                    {
                        _mainMissionOut1Num.text = rewardList[1].amount.ToString();

                        ResVO rVo = DataBase.GetData<ResVO>(rewardList[1].id.ToString());
                        if (rVo != null)
                        {
                            UGUItools.LoadAssetByAssetBundle<GameObject>(rVo.bundle, rVo.prefab1, (obj) =>
                            {
                                UIHelper.CloneGo(_mainMissionOut1Icon, obj);
                            });
                        }
                    }
                }
            }

            // Only a pending show restarts the hide timer; a plain refresh keeps the current one.
            if (show)
            {
                if (_mainMissionTask != null)
                {
                    _mainMissionTask.Stop();
                    _mainMissionTask = null;
                }

                _mainMissionTask = new CoroutineTask(IE_WaitMainMissionTipHide());
            }
        }

        private IEnumerator IE_WaitMainMissionTipHide()
        {
            while (true)
            {
                // Checks every 180 seconds: the tip stays while the cached mission is done, and
                // hides at the first check where it is not.
                yield return new WaitForSeconds(180);

                if (_curMainMission == null || _curMainMission.state != proto.MISSION_STATE.MS_DONE)
                {
                    break;
                }
            }

            gameObject.SetActive(false);
        }

        private bool EventMainMissionQueryRsp(object[] args)
        {
            // Malformed arguments are ignored, but the handler still returns true.
            if (args == null || args.Length != 1)
            {
                return true;
            }

            List<proto.Mission> missionList = (List<proto.Mission>) args[0];

            proto.Mission mission = null;

            // Missions without a MissionVO entry are skipped, and the first one with type2 "999"
            // wins.
            foreach (proto.Mission m in missionList)
            {
                if (!DataBase.HasData<MissionVO>(m.id.ToString()))
                {
                    continue;
                }

                MissionVO vo = DataBase.GetData<MissionVO>(m.id.ToString());

                if (vo != null && vo.type2 == "999")
                {
                    mission = m;
                    break;
                }
            }

            if (mission == null)
            {
                // With no matching mission the cache, the tip and the MainMission_DataReady event
                // are all left alone.
                return true;
            }

            SetMainMission(mission);

            // The tip is filled if a show is pending or it is already visible; only a pending show
            // passes show = true and restarts the hide timer.
            if (_ready2ShowMainMissionTip || gameObject.activeSelf)
            {
                MainMissionTipShow(mission, _ready2ShowMainMissionTip);
            }

            // Dispatched whenever a matching mission was found, even if the tip stayed hidden.
            facade.DispatchEvent(new GameEvent(Event_Enum.MainMission_DataReady.ToString()));

            return true;
        }

        private UI_HomeProxy TUIHomeProxy
        {
            get
            {
                // Looked up from the facade on first use and cached afterwards.
                if (_uiHomeProxy == null)
                {
                    _uiHomeProxy = ((UI_HomeProxy) (facade.GetProxy(UI_HomeCommand.NAME)));
                }

                return _uiHomeProxy;
            }
        }

        private static void SetMainMission(proto.Mission mission)
        {
            _curMainMission = mission;

            // Each new mission bumps the index and stamps the time that IE_TryShowMainMissionTip
            // compares against.
            _curMainMissionIdx++;
            _curMainMissionSetTime = Time.realtimeSinceStartup;
        }
    }
}
