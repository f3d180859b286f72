/*
 * Keeps the client's list of order missions and the selected one, and turns server replies and
 * player actions into state changes and requests. Server replies come in through ResetDatas,
 * DeleteBack and CleanCDBack. These store the mission records, give a head picture to missions
 * that lack one, reselect the current mission and, for ResetDatas and DeleteBack, re-arm a
 * cooldown timer that queries the server again. Player actions (CleanCD, SendOrder, DeleteOrder)
 * set the selected mission's state to NONE and then send a request keyed by _curOrderIdx, so
 * SelectOne must have found a mission first. MarkViewed makes up a name from the RandomNameVO
 * table the first time a mission is viewed and reports it to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace melbeVo
{
    public class UI_OrderMissionCtrProxy : ProxyBasic
    {
        public const int OrderMissionOpenLev = 7;
        public const float MainMissionTipReadyTime = 2f;
        /// <summary>
        /// 3 * 60.0f evaluates to 180.
        /// </summary>
        public const float MainMissionTipShowTime = 3 * 60.0f;

        /// <summary>
        /// The view's SwitchTab and FillData branch on these values to pick which panel to show.
        /// </summary>
        public enum TabType
        {
            MainMission = 0,
            OrderMission = 1,
        }

        /// <summary>
        /// Holds a mission's idx field, not a position in _orderInfos; it is 0 after OnCreate.
        /// </summary>
        public int _curOrderIdx = 0;
        /// <summary>
        /// Null whenever no stored mission has idx equal to _curOrderIdx.
        /// </summary>
        public proto.OrderMission _curOrder;
        public List<proto.OrderMission> _orderInfos = new List<proto.OrderMission>();
        /// <summary>
        /// Alternates between 0 and 1 to choose which of the two cooldown timer names CheckCD
        /// registers.
        /// </summary>
        private int _checkCDTimeIdx = 0;

        /// <summary>
        /// Word pools for RandomName, filled once by RandomNameInit from the adjective, surName and
        /// name columns.
        /// </summary>
        private List<string> _randomNameListWord1 = new List<string>();
        private List<string> _randomNameListWord2 = new List<string>();
        private List<string> _randomNameListWord3 = new List<string>();
        private bool _randomNameInited = false;

        public UI_OrderMissionCtrProxy(string NAME) : base(NAME)
        {

        }

        public override void OnCreate()
        {
            _curOrderIdx = 0;
        }

        public override void OnDispose()
        {
            
        }

        public void QueryAll()
        {
            new C2S_ORDER_MISSION_QUERY_REQ().execute();
        }

        /// <summary>
        /// Swaps in the server's updated record for the matching idx, or ignores it if no stored
        /// record matches. It re-arms the cooldown timer, then returns true if the record is the
        /// selected mission, or false after asking that mission's head to refresh.
        /// </summary>
        public bool DeleteBack(proto.OrderMission info)
        {
            if (info == null)
                return false;
            CheckHeadUrl(info);
            int idx = _orderInfos.FindIndex(x => { return x.idx == info.idx; });
            if (idx >= 0)
            {
                // The slot now holds a new object, so _curOrder may still point at the old one;
                // SelectOne below re-points it.
                _orderInfos[idx] = info;
            }
            CheckCD();
            if (info.idx == _curOrderIdx)
            {
                SelectOne(_curOrderIdx);
                return true;
            }
            else
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.OrderMission_RefreshOneHead.ToString(), info.idx));
                return false;
            }
        }

        /// <summary>
        /// Works like DeleteBack but does not re-check cooldowns.
        /// </summary>
        public bool CleanCDBack(proto.OrderMission info)
        {
            if (info == null)
                return false;
            CheckHeadUrl(info);
            int idx = _orderInfos.FindIndex(x => { return x.idx == info.idx; });
            if (idx >= 0)
            {
                _orderInfos[idx] = info;
            }
            if (info.idx == _curOrderIdx)
            {
                SelectOne(_curOrderIdx);
                return true;
            }
            else
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.OrderMission_RefreshOneHead.ToString(), info.idx));
                return false;
            }
        }

        /// <summary>
        /// Adopts the given list by reference, so later edits through _orderInfos change the
        /// caller's list. Each NEW or PROGRESS mission with an empty head url sends its own
        /// mark-viewed request.
        /// </summary>
        public void ResetDatas(List<proto.OrderMission> infos, int curOrderIdx = 0)
        {
            _orderInfos = infos;
            foreach (var info in _orderInfos)
            {
                CheckHeadUrl(info);
            }
            // Re-points _curOrder into the new list; if the stored idx is gone, _curOrder becomes
            // null.
            SelectOne(_curOrderIdx);
            CheckCD();
        }


        /// <summary>
        /// Acts only the first time: once player_name is set locally, later calls send nothing. The
        /// name goes out with an empty headurl.
        /// </summary>
        public void MarkViewed()
        {
            if (_curOrder != null)
            {
                if(string.IsNullOrEmpty(_curOrder.player_name))
                {
                    _curOrder.player_name = RandomName();
                    SendMarkViewed(_curOrder.idx, name: _curOrder.player_name);
                }
            }
        }

        public void SelectOne(int idx)
        {
            _curOrderIdx = idx;
            _curOrder = _orderInfos.Find(x => { return x.idx == _curOrderIdx; });
        }

        /// <summary>
        /// Requires _curOrder to be non-null. Setting the state to NONE locally makes the head hide
        /// right away, before the server replies.
        /// </summary>
        public void CleanCD()
        {
            _curOrder.state = proto.ORDER_MISSION_STATE.NONE;
            new C2S_ORDER_MISSION_CLEAR_CD_REQ().execute(new C2S_ORDER_MISSION_COMMIT_REQ.OrderMissionReqData
            {
                idx = _curOrderIdx,
            });
        }

        public void SendOrder()
        {
            _curOrder.state = proto.ORDER_MISSION_STATE.NONE;
            new C2S_ORDER_MISSION_COMMIT_REQ().execute(new C2S_ORDER_MISSION_COMMIT_REQ.OrderMissionReqData
            {
                idx = _curOrderIdx,
            });
        }

        public void DeleteOrder()
        {
            _curOrder.state = proto.ORDER_MISSION_STATE.NONE;
            new C2S_ORDER_MISSION_GIVE_UP_REQ().execute(new C2S_ORDER_MISSION_COMMIT_REQ.OrderMissionReqData
            {
                idx = _curOrderIdx,
            });
        }

        void SendMarkViewed(int idx, string headurl = "", string name = "")
        {
            new C2S_ORDER_MISSION_MARK_VIEWED_REQ().execute(new C2S_ORDER_MISSION_MARK_VIEWED_REQ.OrderMissionMarkViewedReqData {
                idx = idx,
                player_headurl = headurl,
                player_name = name,
            });
        }

        /// <summary>
        /// Finds the nearest cooldown end among COOLDOWN missions and schedules a re-query for it.
        /// Example: cd_timestamp 1000 with server time 400 gives 600, so QueryAll runs after a
        /// delay of 600. A remaining time of 0 or less queries at once. Remaining times over 1800,
        /// or no cooldowns, schedule nothing, because the start value 1801 is only replaced by
        /// smaller values.
        /// </summary>
        void CheckCD()
        {
            long minCDTs = 30 * 60 + 1;
            foreach(var info in _orderInfos)
            {
                if(info.state == proto.ORDER_MISSION_STATE.COOLDOWN)
                {
                    long ts = info.cd_timestamp - GameProxy.ServerTimestamp;
                    if (ts < minCDTs)
                        minCDTs = ts;
                }
            }
            if (minCDTs > 0 && minCDTs < 30 * 60 + 1)
            {
                // Clearing both names leaves at most the one registered below pending. The name
                // alternates on every call.
                TimerMgr.UnRegister("OrderTaskNotice0");
                TimerMgr.UnRegister("OrderTaskNotice1");
                TimerMgr.Register(string.Format("OrderTaskNotice{0}", _checkCDTimeIdx), minCDTs, () => {
                    QueryAll();
                });
                _checkCDTimeIdx = (_checkCDTimeIdx + 1) % 2;
            }
            else if(minCDTs <= 0)
            {
                QueryAll();
            }
        }

        /// <summary>
        /// Mutates the record in place. COOLDOWN missions get head "0". NEW or PROGRESS missions
        /// with an empty url get a random one, which is reported to the server.
        /// </summary>
        void CheckHeadUrl(proto.OrderMission info)
        {
            if (info == null)
                return;
            if (info.state == proto.ORDER_MISSION_STATE.COOLDOWN)
            {
                info.player_headurl = "0";
            }
            else if(info.state == proto.ORDER_MISSION_STATE.PROGRESS
                 || info.state == proto.ORDER_MISSION_STATE.NEW)
            {
                if (string.IsNullOrEmpty(info.player_headurl))
                {
                    // The integer Range(1, 13) returns 1 to 12, so the url is "2" to "13"; for
                    // example, 5 becomes "6".
                    info.player_headurl = string.Format("{0}", UnityEngine.Random.Range(1, 13) + 1);
                    SendMarkViewed(info.idx, headurl: info.player_headurl);
                }
            }
        }

        void RandomNameInit()
        {
            if (_randomNameInited)
                return;
            // The flag is set before the table is read, so the pools are built at most once per
            // proxy.
            _randomNameInited = true;

            _randomNameListWord1.Clear();
            _randomNameListWord2.Clear();
            _randomNameListWord3.Clear();
            var datas = DataBase.GetDataDictionary<RandomNameVO>();
            foreach (var each in datas)
            {
                if (!string.IsNullOrEmpty(each.Value.adjective))
                    _randomNameListWord1.Add(each.Value.adjective);
                if (!string.IsNullOrEmpty(each.Value.surName))
                    _randomNameListWord2.Add(each.Value.surName);
                if (!string.IsNullOrEmpty(each.Value.name))
                    _randomNameListWord3.Add(each.Value.name);
            }
        }

        /// <summary>
        /// The integer Range(0, 4) yields 0 to 3. Cases 0 and 1 both give three parts, so about
        /// half of the names use all three pools; case 2 gives adjective plus surname, and case 3
        /// gives surname plus name.
        /// </summary>
        string RandomName()
        {
            RandomNameInit();
            int rand = UnityEngine.Random.Range(0, 4);
            switch (rand)
            {
                case 0:
                case 1:
                    return string.Format("{0}{1}{2}", GetWord1(), GetWord2(), GetWord3());
                case 2:
                    return string.Format("{0}{1}", GetWord1(), GetWord2());
                case 3:
                    return string.Format("{0}{1}", GetWord2(), GetWord3());
            }
            return "name";
        }

        /// <summary>
        /// Returns an empty string when the pool is empty, so a name can come out shorter or empty.
        /// The same holds for GetWord2 and GetWord3.
        /// </summary>
        string GetWord1()
        {
            if (_randomNameListWord1 == null || _randomNameListWord1.Count <= 0)
                return string.Empty;
            return _randomNameListWord1[UnityEngine.Random.Range(0, _randomNameListWord1.Count)];
        }

        string GetWord2()
        {
            if (_randomNameListWord2 == null || _randomNameListWord2.Count <= 0)
                return string.Empty;
            return _randomNameListWord2[UnityEngine.Random.Range(0, _randomNameListWord2.Count)];
        }

        string GetWord3()
        {
            if (_randomNameListWord3 == null || _randomNameListWord3.Count <= 0)
                return string.Empty;
            return _randomNameListWord3[UnityEngine.Random.Range(0, _randomNameListWord3.Count)];
        }
    }
}
