/*
 * Runs the order-mission panel. GameAwake finds the child transforms, wires the buttons, hides
 * every section and subscribes to the facade events that carry server replies. Each reply updates
 * the order list and current order held in the UI_OrderMissionCtrProxy. FillData then rebuilds up
 * to five head slots, spread over frames, before FillInfo shows either the cooldown view or the
 * work view for the current order. The button handlers check that the panel is visible and that
 * the current order's state allows the action, then ask the proxy to clear a cooldown, send the
 * order or delete it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using proto;
using UnityEngine.UI;
using System;

namespace melbeVo
{ 
	public class UI_OrderMission : ViewBasic 
	{
		private Transform m_Main;
        private Transform _AwardNode;

		private Transform _Head;
		/// <summary>
		/// Five head slots, matched to orders by each order's idx field, so an order with idx 2
		/// goes under Head2.
		/// </summary>
		private Transform[] _HeadPoint = new Transform[5];

		private Transform _OrderContent;
		private Transform _OrderContentWait;
		private Text _OrderContentWaitTime;
        private Transform _OrderContentWork;
        private Text _OrderContentWorkName;
        private Text _OrderContentWorkContent;
        private Text _OrderContentWorkAddress;
        private Text _OrderContentWorkOut0Num;
        private Text _OrderContentWorkOut1Num;

		private Transform _Collect;
		private Transform _CollectWait;
        private Transform _CollectWork;
        /// <summary>
        /// Four collect slots; FillInfoWork shows one per entry of item_list, so items after the
        /// fourth are not displayed.
        /// </summary>
        private Transform[] _CollectWorkCollectPoint = new Transform[4];
        private UI_OrderMissionCollect[] _OrderMissionCollects = new UI_OrderMissionCollect[4];

		private Transform _Ctr;
		private Transform _CtrWait;
        private Transform _CtrWaitOK;
        private Transform _CtrWork;
        private Transform _CtrWorkSend;
        private Transform _CtrWorkDelete;

		private Transform _HeadPrefab;
		private Transform _CollectPrefab;
   
		/// <summary>
		/// Real time in seconds of the last accepted send click, used to ignore repeat sends within
		/// 0.5 seconds.
		/// </summary>
		private float lastSendOrderTime = 0.0f;

        /// <summary>
        /// Filled lazily by the TOrderTaskProxy getter.
        /// </summary>
        private UI_OrderMissionCtrProxy _OrderTaskProxy;

		//-------------------------------------------------
		protected override void GameAwake ()
		{
			// Every named child looked up here must exist, because each result is used at once
			// without a null check.
			m_Main = transform.FindChild ("OrderMission");
            _AwardNode = transform.FindChild("AwardNode");

			_Head = m_Main.FindChild ("Head");
			for (int i = 0; i < 5;i++){
				_HeadPoint[i] = _Head.FindChild(string.Format("Head{0}",i));
			}

			_OrderContent = m_Main.FindChild ("OrderContent");
			_OrderContentWait = _OrderContent.FindChild ("wait");
			_OrderContentWaitTime = _OrderContentWait.FindChild ("Time").GetComponent<Text>();

            _OrderContentWork = _OrderContent.FindChild("work");
            _OrderContentWorkName = _OrderContentWork.FindChild("Name").GetComponent<Text>();
            _OrderContentWorkContent = _OrderContentWork.FindChild("Content").GetComponent<Text>();
            _OrderContentWorkAddress = _OrderContentWork.FindChild("Address").GetComponent<Text>();
            _OrderContentWorkOut0Num = _OrderContentWork.FindChild("Out0/num").GetComponent<Text>();
            _OrderContentWorkOut1Num = _OrderContentWork.FindChild("Out1/num").GetComponent<Text>();

			_Collect = m_Main.FindChild ("Collect");
			_CollectWait = _Collect.FindChild ("wait");
			_CollectWork = _Collect.FindChild ("work");
            // The prefab templates are deactivated so they serve only as sources for clones and
            // never show in place.
            _CollectPrefab = m_Main.FindChild("CollectPrefab");
            _CollectPrefab.gameObject.SetActive(false);
            for (int i = 0; i < 4; i++)
            {
                _CollectWorkCollectPoint[i] = _CollectWork.FindChild(string.Format("Collect{0}", i));
                _OrderMissionCollects[i] = _CollectWorkCollectPoint[i].gameObject.AddComponent<UI_OrderMissionCollect>();
                // Each collect slot gets the shared prefab now but clones it only when it is first
                // shown.
                _OrderMissionCollects[i].InitData(new UI_OrderMissionCollect.OrderMissionCollectInitData() 
                { 
                    prefab = _CollectPrefab.gameObject
                });
            }
            
			_Ctr = m_Main.FindChild ("Ctr");
			_CtrWait = _Ctr.FindChild ("wait");
            _CtrWaitOK = _CtrWait.FindChild("OK");
            _CtrWork = _Ctr.FindChild("work");
            _CtrWorkSend = _CtrWork.FindChild("Send");
            _CtrWorkDelete = _CtrWork.FindChild("Delete");
            // The callback fills the send button with its text, its click handler and its
            // animation type.
            PrefabInPrefab.GetChild(_CtrWorkSend, (x) => 
			{
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() 
				{
					text = ConvertDataMgr.GetTextByID("23"),
					clickEvent = OnClickWorkSend,
					type = UIHelper.BtnAnimType.Y
				});
			} );
            PrefabInPrefab.GetChild(_CtrWaitOK, (x) =>
            {
                // The button displays the same cost of 10 that OnClickWaitOK checks against the
                // player's diamonds.
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() 
				{
					num = "10",
					text = ConvertDataMgr.GetTextByID("737"),
					iconID = "2",
					clickEvent = OnClickWaitOK
				});
            });
            UGUIEventListener.Get(_CtrWorkDelete.gameObject).onClick += OnClickWorkDelete;

			_HeadPrefab = m_Main.FindChild ("HeadPrefab");
			_HeadPrefab.gameObject.SetActive (false);

			// All four sections start hidden; FillData and FillInfo turn them on once order data
			// arrives.
			_Head.gameObject.SetActive (false);
			_OrderContent.gameObject.SetActive (false);
			_Collect.gameObject.SetActive (false);
			_Ctr.gameObject.SetActive (false);

            // Every AddEvent here is paired with a RemoveEvent in GameOnDestroy, so adding an
            // event here needs a matching removal there.
            facade.AddEvent(Event_Enum.OrderMission_QueryBack.ToString(), EventQueryBack);
            facade.AddEvent(Event_Enum.OrderMission_SelectOne.ToString(), EventSelectOne);
            facade.AddEvent(Event_Enum.OrderMission_SendBack.ToString(), EventSendBack);
            facade.AddEvent(Event_Enum.OrderMission_DeleteBack.ToString(), EventDeleteBack);
            facade.AddEvent(Event_Enum.OrderMission_CleanCDBack.ToString(), EventCleanCDBack);
            facade.AddEvent(Event_Enum.OrderMission_RefreshOneHead.ToString(), EventRefreshOneHead);
            facade.AddEvent(Event_Enum.OrderMission_ShowOrHide.ToString(), EventShowOrHide);

			TranslateStaticLabel();
		}

		protected override void GameStart ()
		{
		}

		protected override void GameUpdate ()
		{
		}

		protected override void GameOnDestroy ()
		{
            facade.RemoveEvent(Event_Enum.OrderMission_QueryBack.ToString(), EventQueryBack);
            facade.RemoveEvent(Event_Enum.OrderMission_SelectOne.ToString(), EventSelectOne);
            facade.RemoveEvent(Event_Enum.OrderMission_SendBack.ToString(), EventSendBack);
            facade.RemoveEvent(Event_Enum.OrderMission_DeleteBack.ToString(), EventDeleteBack);
            facade.RemoveEvent(Event_Enum.OrderMission_CleanCDBack.ToString(), EventCleanCDBack);
            facade.RemoveEvent(Event_Enum.OrderMission_RefreshOneHead.ToString(), EventRefreshOneHead);
            facade.RemoveEvent(Event_Enum.OrderMission_ShowOrHide.ToString(), EventShowOrHide);
		}

        /// <summary>
        /// Expects exactly one bool argument and otherwise does nothing. Showing the panel also
        /// calls QueryAll each time, while hiding it only deactivates m_Main. Every event handler
        /// in this class returns true on every path, including input it ignores.
        /// </summary>
        private bool EventShowOrHide(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            if ((bool)args[0])
            {
                this.m_Main.gameObject.SetActive(true);
                TOrderTaskProxy.QueryAll();
            }
            else
            {
                this.m_Main.gameObject.SetActive(false);
            }
            
            return true;
        }

        private bool EventQueryBack(object[] args)
        {
            if (args == null)
            {
                return true;
            }
            // args[0] must be a List<OrderMission>. The proxy's own _curOrderIdx is passed back
            // in, so the reset is asked to keep the current index.
            TOrderTaskProxy.ResetDatas((List<OrderMission>)args[0], TOrderTaskProxy._curOrderIdx);
            this.FillData();
            return true;
        }

        private bool EventSendBack(object[] args)
        {
            if (args == null)
            {
                return true;
            }
            TOrderTaskProxy.ResetDatas((List<OrderMission>)args[0], TOrderTaskProxy._curOrderIdx);
            this.FillData();
            // args[1] must be a List<Res>. The rewards are shown as a popup that starts at
            // _AwardNode and closes itself after one second.
            CommonDataMgr.GetNormalReward(new GetRewardData()
		    {
                drop_list = ConvertDataMgr.Res2DropData((List<Res>)args[1]),
                pos = UIHelper.CalUIPosRelateToCanvas(_AwardNode),
			    isAutoQuit = true,
			    quitTime = 1f,
			    isFlyToUp = true
		    });
            return true;
        }

        private bool EventDeleteBack(object[] args)
        {
            if (args == null)
            {
                return true;
            }
            // The panel is redrawn only when DeleteBack reports true.
            if (TOrderTaskProxy.DeleteBack((OrderMission)args[0]))
            {
                this.FillData();
            }
            return true;
        }

        private bool EventRefreshOneHead(object[] args)
        {
            if (args == null)
            {
                return true;
            }
            int idx = (int)args[0];
            // If no order has this idx, Find returns null and FillOneHead returns without touching
            // the slot.
            this.FillOneHead(idx, TOrderTaskProxy._orderInfos.Find((x) => { return x.idx == idx; }));
            return true;
        }

        private bool EventCleanCDBack(object[] args)
        {
            if (args == null)
            {
                return true;
            }
            if (TOrderTaskProxy.CleanCDBack((OrderMission)args[0]))
            {
                this.FillData();
            }
            return true;
        }

        private bool EventSelectOne(object[] args)
        {
            if (args == null)
            {
                return true;
            }
            // The argument's contents are ignored; only the detail sections are redrawn, not the
            // heads.
            this.FillInfo();
            return true;
        }

		private void OnClickWaitOK(GameObject go){
            if (!this.m_Main.gameObject.activeSelf)
            {
                return;
            }
            // Clearing a cooldown is allowed only while the current order is in the CD state.
            // Below 10 diamonds a confirm box is shown that leads to the diamond recharge;
            // otherwise CleanCD is called.
            if (TOrderTaskProxy._curOrder == null || TOrderTaskProxy._curOrder.state != ORDER_MISSION_STATE.ORDER_MISSION_STATE_CD || TOrderTaskProxy._curOrder.state == ORDER_MISSION_STATE.ORDER_MISSION_STATE_EMPTY)
            {
                return;
            }
            if (GameProxy.m_PlayerInfo.playervo.diamond < 10)
            {
               
                MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("783"), 
                    BuyDiamond);
            }
            else
            {
                TOrderTaskProxy.CleanCD();
            }
		}

        private void BuyDiamond()
        {
            UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Diamond);
        }
		private void OnClickWorkSend(GameObject go){
            if (!this.m_Main.gameObject.activeSelf)
            {
                return;
            }
            // Sending needs a current order that is neither in CD nor EMPTY. Any state other than
            // DONE shows message 784 instead. Example of the throttle: a click at 3.2 s followed
            // by one at 3.5 s gives 0.3 < 0.5, so the second is ignored; a click at 3.8 s gives
            // 0.6 and is accepted.
            if (TOrderTaskProxy._curOrder == null || TOrderTaskProxy._curOrder.state == ORDER_MISSION_STATE.ORDER_MISSION_STATE_CD || TOrderTaskProxy._curOrder.state == ORDER_MISSION_STATE.ORDER_MISSION_STATE_EMPTY)
            {
                return;
            }
            // 条件判定
            if (TOrderTaskProxy._curOrder.state != ORDER_MISSION_STATE.ORDER_MISSION_STATE_DONE)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("784"));
            }
            else
            {
                if (Time.realtimeSinceStartup - lastSendOrderTime < 0.5f)
                {
                    return;
                }
                lastSendOrderTime = Time.realtimeSinceStartup;
                TOrderTaskProxy.SendOrder();
            }
		}

        private void OnClickWorkDelete(GameObject go)
        {
            if (!this.m_Main.gameObject.activeSelf)
            {
                return;
            }
            // Deleting is allowed for any current order that is not in CD or EMPTY, whether or not
            // it is DONE.
            if (TOrderTaskProxy._curOrder == null || TOrderTaskProxy._curOrder.state == ORDER_MISSION_STATE.ORDER_MISSION_STATE_CD || TOrderTaskProxy._curOrder.state == ORDER_MISSION_STATE.ORDER_MISSION_STATE_EMPTY)
            {
                return;
            }
            TOrderTaskProxy.DeleteOrder();
        }

		//---------------------------------------------
		private void FillData()
		{
            // Any running refresh is stopped before a new one starts, so two passes never
            // interleave. The coroutine is started by name because StopCoroutine with a string
            // only stops coroutines started that way.
            StopCoroutine("IE_FillHead");
            StartCoroutine("IE_FillHead");
		}
	
		private IEnumerator IE_FillHead(){
            // With a null or empty list the head strip is hidden and FillInfo is skipped, so the
            // detail sections keep whatever they showed before.
            if (TOrderTaskProxy._orderInfos == null || TOrderTaskProxy._orderInfos.Count <= 0)
            {
                _Head.gameObject.SetActive(false);
                yield break;
            }
            _Head.gameObject.SetActive(true);
			for (int i = 0; i < 5;i++){
				// The lambda reads i synchronously inside Find, so each pass matches the current
				// slot index.
				OrderMission info = TOrderTaskProxy._orderInfos.Find((x) => { return  x.idx == i; });
                if (info == null)
                {
                    // A slot with no order loses its head object and costs no frame wait.
                    UIHelper.DestroyAllChildren(_HeadPoint[i]);
                    continue;
                }
				FillOneHead(i, info);
				// Each filled slot waits until the end of a frame, so five filled slots spread the
				// work over five frames before FillInfo runs.
				yield return new WaitForEndOfFrame();
			}

			FillInfo();
		}

		/// <summary>
		/// Reuses the slot's first child if it carries a UI_OrderMissionHead and refreshes it.
		/// Otherwise it clones _HeadPrefab into the slot and initializes the clone. notViewed is
		/// true whenever player_name is null or empty.
		/// </summary>
		private void FillOneHead(int idx,OrderMission info)
		{
            if (info == null)
            {
                return;
            }
			UI_OrderMissionHead missionHead = null;
			if (_HeadPoint[idx].childCount > 0) {
				Transform child = _HeadPoint[idx].GetChild(0);
				if (child != null && child.GetComponent<UI_OrderMissionHead> () != null) {
					missionHead = child.GetComponent<UI_OrderMissionHead> ();
				}
			}
			if (missionHead != null) {
				missionHead.RefreshData(new UI_OrderMissionHead.OrderMissionHeadData () {
                idx = info.idx,
                headurl = GetHeadUrl(info.player_headurl),
                state = info.state,
                notViewed = string.IsNullOrEmpty(info.player_name)
			    });
			} else {
				missionHead = UIHelper.CloneT<UI_OrderMissionHead>(_HeadPoint[idx],_HeadPrefab.gameObject);
				missionHead.InitData (new UI_OrderMissionHead.OrderMissionHeadData () {
                    idx = info.idx,
                    headurl = GetHeadUrl(info.player_headurl),
                    state = info.state,
                    notViewed = string.IsNullOrEmpty(info.player_name)
				});
			}
		}

        private string GetHeadUrl(string url)
        {
            // A null or empty url is replaced by "0" before it is passed to the head.
            if (string.IsNullOrEmpty(url))
            {
                return "0";
            }
            return url;
        }

		//------------------------------------
		private void FillInfo()
		{
			// A null or EMPTY current order hides all three detail sections.
			if (TOrderTaskProxy._curOrder == null || TOrderTaskProxy._curOrder.state == ORDER_MISSION_STATE.ORDER_MISSION_STATE_EMPTY){
				_OrderContent.gameObject.SetActive (false);
				_Collect.gameObject.SetActive (false);
				_Ctr.gameObject.SetActive (false);
				return;
			}

			// CD shows the wait view; every other state, including DONE, shows the work view.
			switch(TOrderTaskProxy._curOrder.state)	{
			case ORDER_MISSION_STATE.ORDER_MISSION_STATE_CD:
				FillInfoWait(TOrderTaskProxy._curOrder);
				break;
			default:
				FillInfoWork(TOrderTaskProxy._curOrder);
				break;
			}
			
			_OrderContent.gameObject.SetActive (true);
			_Collect.gameObject.SetActive (true);
			_Ctr.gameObject.SetActive (true);
		}
	
		private void FillInfoWait(OrderMission info)
		{
			_OrderContentWait.gameObject.SetActive (true);
            _OrderContentWork.gameObject.SetActive(false);
            StopCoroutine("CDCoolDown");
            // Any earlier countdown is stopped first, so switching orders never leaves two timers
            // writing the same label.
            StartCoroutine("CDCoolDown", info.cd_timestamp);

			_CollectWait.gameObject.SetActive (true);
			_CollectWork.gameObject.SetActive (false);

			_CtrWait.gameObject.SetActive (true);
			_CtrWork.gameObject.SetActive (false);
		}

        private void FillInfoWork(OrderMission info)
        {
            // The work view has no timer, so any countdown still running is stopped.
            StopCoroutine("CDCoolDown");

            _OrderContentWait.gameObject.SetActive(false);
            _OrderContentWork.gameObject.SetActive(true);
            // The description lookup must succeed, because its des and address fields are read
            // below without a null check.
            var xxx = DataBase.GetData<OrderMissionDescVO>(info.desc_id.ToString());
            _OrderContentWorkName.text = ConvertDataMgr.GetTextByID("785", info.player_name);
            // The text is prefixed with two full-width spaces as a first-line indent.
            _OrderContentWorkContent.text = "　　" + ConvertDataMgr.GetTextByID(xxx.des);
            _OrderContentWorkAddress.text = ConvertDataMgr.GetTextByID("786", ConvertDataMgr.GetTextByID(xxx.address));
            // The reward labels are written only for rewards that exist; with zero rewards or one
            // reward, the unwritten label keeps its previous text.
            if (info.reward_list != null && info.reward_list.Count > 0)
            {
                _OrderContentWorkOut0Num.text = info.reward_list[0].amount.ToString();
                if (info.reward_list.Count > 1)
                {
                    _OrderContentWorkOut1Num.text = info.reward_list[1].amount.ToString();
                }
            }

            _CollectWait.gameObject.SetActive(false);
            _CollectWork.gameObject.SetActive(true);
            for (int i = 0; i < 4;i++ )
            {
                // item_list must not be null here, since its Count is read without a check.
                if (info.item_list.Count > i)
                {
                    _OrderMissionCollects[i].ShowOrHide(true, info.item_list[i]);
                }
                else
                {
                    _OrderMissionCollects[i].ShowOrHide(false);
                }
            }

            _CtrWait.gameObject.SetActive(false);
            _CtrWork.gameObject.SetActive(true);
        }

		/// <summary>
		/// Updates the label once per waited second. It stops when the current order is null or
		/// leaves CD, or after writing a remaining time of 0. Example: with endTimeStamp 1000 and
		/// ServerTimestamp 995, remain is 5; when the server time reaches 1003, remain is -3 and is
		/// clamped to 0, shown, and the loop ends.
		/// </summary>
		private IEnumerator CDCoolDown(long endTimeStamp)
		{
            long remain = 0;
            while (true)
            {
                if(TOrderTaskProxy._curOrder == null || TOrderTaskProxy._curOrder.state != ORDER_MISSION_STATE.ORDER_MISSION_STATE_CD)
                {
                    yield break;
                }
                remain = endTimeStamp - GameProxy.ServerTimestamp;
                if (remain < 0)
                {
                    remain = 0;
                }
                _OrderContentWaitTime.text = UIHelper.TimeFormat(remain);
                if (remain == 0)
                {
                    break;
                }
                yield return new WaitForSeconds(1.0f);
            }
		}
        /// <summary>
        /// Looks up the proxy registered under UI_OrderMissionCtrCommand.NAME and caches it; a null
        /// result is looked up again on the next access.
        /// </summary>
        private UI_OrderMissionCtrProxy TOrderTaskProxy
        {
            get
            {
                if (_OrderTaskProxy == null)
                {
                    _OrderTaskProxy = (UI_OrderMissionCtrProxy)facade.GetProxy(UI_OrderMissionCtrCommand.NAME);
                }
                return _OrderTaskProxy;
            }
        }

		/// <summary>
		/// Sets the fixed labels from text IDs, each found at a path under this transform.
		/// </summary>
		private void TranslateStaticLabel()
		{
			UIHelper.TranslateStaticLable (transform, "787", string.Empty, "UI/Main/TG/Text");
			UIHelper.TranslateStaticLable (transform, "788", string.Empty, "UI/Main/OrderContent/work/Text");
            UIHelper.TranslateStaticLable(transform, "789", string.Empty, "UI/Main/Ctr/work/Delete/Text");
			UIHelper.TranslateStaticLable (transform, "790", string.Empty, "UI/Main/Ctr/work/EnterBackpack/Text");

			UIHelper.TranslateStaticLable (transform, "813", string.Empty, "UI/Main/Collect/wait/Content");
			UIHelper.TranslateStaticLable (transform, "814", string.Empty, "UI/Main/OrderContent/wait/Name");
            UIHelper.TranslateStaticLable(transform, "815", string.Empty, "UI/Main/OrderContent/wait/Content");

			UIHelper.TranslateStaticLable (transform, "2067", string.Empty, "MainMission/Tip/Text");
		}
	}
}
