/*
 * Drives the farm's top control bar: it reacts to facade events by showing a row of seed or
 * harvest icons, a speed-up countdown panel, or flying reward icons, and hides them again on
 * request. GameAwake caches child nodes and subscribes to events, and the view activates only once
 * both GameAwake and InitData have run. EventShowOrHide routes to DoShow, which picks a layout
 * through InitUI and then records the land id and control type in UI_FarmCtrProxy. The countdown
 * coroutine keeps _speedNeedDiamod current for the speed-up button, and reward clones are tracked
 * by key in _dicAwards until the fly event destroys them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    /// <summary>
    /// 关卡 操作条 顶部
    /// </summary>
    public class UI_FarmCtr : ViewBasic
    {
        private Transform tipNode;
        private Transform speed;
        private Text speedTime;
        private Text speedCostNum;
        private Slider speedSlider;
        private Transform itemsBg;
        private Transform items;
        private Transform itemPrefab;
        private Transform selectItem;
        private Transform awardItem;
        private Transform awardItem1;

        private bool _awaked = false;
        private bool _inited = false;
        private bool _isShow = false;
        /// <summary>
        /// Id of the land the bar was last shown for; the speed-up click sends it as land_id, and
        /// DoShow compares it to detect a second tap on the same Get land.
        /// </summary>
        private uint _lastId = 0;
        /// <summary>
        /// Diamond cost last written by RefreshSpeedTimeCost; the speed-up click charges whatever
        /// value the countdown last computed.
        /// </summary>
        private int _speedNeedDiamod = 0;
        private int _awardIdKey = 0;//增长ID键值
        private float _speedUpLastClickTime = 0f;

        /// <summary>
        /// Reward icon clones keyed by numbers from _awardIdKey, held from IE_WaitFly until
        /// EventRewardFlyStarted receives the same key and destroys the clone.
        /// </summary>
        private Dictionary<int, GameObject> _dicAwards = new Dictionary<int, GameObject>();

        private FarmProxy _farmProxy;

        /// <summary>
        /// Every child lookup happens here, so later methods assume these nodes exist; all panels
        /// start hidden, and the item and award templates stay hidden because they are only cloned.
        /// </summary>
        protected override void GameAwake()
        {
            tipNode = transform.FindChild("Tip");
            tipNode.gameObject.SetActive(false);
            speed = transform.FindChild("Speed");
            speed.gameObject.SetActive(false);
            speedCostNum = speed.FindChild("costNum").GetComponent<Text>();
            speedSlider = speed.FindChild("Slider").GetComponent<Slider>();
            speedTime = speed.FindChild("time").GetComponent<Text>();
            itemsBg = transform.FindChild("ItemsBg");
            items = itemsBg.FindChild("Items");
            itemPrefab = itemsBg.FindChild("ItemPrefab");
            itemPrefab.gameObject.SetActive(false);
            itemsBg.gameObject.SetActive(false);
            awardItem = transform.FindChild("AwardItem");
            awardItem.gameObject.SetActive(false);
            awardItem1 = transform.FindChild("AwardItem1");
            awardItem1.gameObject.SetActive(false);

            selectItem = transform.FindChild("SelectItem");

            UGUIEventListener.Get(speed.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClick += (go) =>
            {
                // Ignores taps within 0.5 s of the last accepted one, so a double tap cannot send
                // two speed-up requests.
                if(Time.realtimeSinceStartup - _speedUpLastClickTime < 0.5f)
                {
                    return;
                }
                _speedUpLastClickTime = Time.realtimeSinceStartup;

                // The request is sent from the callback given to JudgeMoney with the current
                // diamond cost; after sending, the bar and the land selection close.
                ConvertDataMgr.JudgeMoney(ConvertDataMgr.MoneyType.Diamond, _speedNeedDiamod, () => 
                {
                    new C2S_FARM_SPEED_UP_REQ().execute(new C2S_FARM_SPEED_UP_REQ.FarmSpeedUpReqData() 
                    {
                        land_id = _lastId
					});

                    DoHide();
                    TFarmProxy.HideSelect();
                });
            };

            // Each handler added here is removed in GameOnDestroy, so the two lists must stay in
            // step.
            facade.AddEvent(Event_Enum.UIFarmCtr_ShowOrHide.ToString(), EventShowOrHide);
            facade.AddEvent(Event_Enum.UIFarmCtr_DragCameraHideTip.ToString(), EventDragCameraHideTip);
            facade.AddEvent(Event_Enum.UIFarmCtr_ShowAward.ToString(), EventShowAward);
            facade.AddEvent(Event_Enum.GetReward_Fly_Started.ToString(), EventRewardFlyStarted);

            _lastId = 0;
            _isShow = false;

            _awaked = true;

            _dicAwards.Clear();
            _awardIdKey = 0;

            // GameAwake and InitData may run in either order; whichever comes second activates the
            // view through TryWork.
            TryWork();
        }

        public override void InitData(IData data)
        {
            _inited = true;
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
            facade.RemoveEvent(Event_Enum.UIFarmCtr_ShowOrHide.ToString(), EventShowOrHide);
            facade.RemoveEvent(Event_Enum.UIFarmCtr_DragCameraHideTip.ToString(), EventDragCameraHideTip);
            facade.RemoveEvent(Event_Enum.UIFarmCtr_ShowAward.ToString(), EventShowAward);
            facade.RemoveEvent(Event_Enum.GetReward_Fly_Started.ToString(), EventRewardFlyStarted);
        }

        private void TryWork()
        {
            if(!_awaked || !_inited)
            {
                return;
            }

            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// 开始飞出之后就销毁奖励图标
        /// </summary>
        private bool EventRewardFlyStarted(params object[] args)
        {
            // args[1] is the key that IE_WaitFly passed to the currency fly effect; any other
            // argument shape is ignored.
            if (args == null || args.Length != 2)
            {
                return true;
            }

            var key = (int)args[1];
            if (_dicAwards != null && _dicAwards.ContainsKey(key))
            {
                if(_dicAwards[key] != null)
                {
                    _dicAwards[key].SetActive(false);
                    GameObject.Destroy(_dicAwards[key]);
                    _dicAwards[key] = null;
                    _dicAwards.Remove(key);
                }
            }

            return true;
        }
        private bool EventShowAward(params object[] args)
        {
            // Expects the reward list in args[0] and the screen position as a Vector3 in args[1].
            if (args == null || args.Length != 2)
            {
                return true;
            }

            // Unity cannot start a coroutine on an inactive GameObject, so rewards are not shown
            // while the bar is inactive.
            if (this != null && this.gameObject != null && this.gameObject.activeInHierarchy)
            {
                StartCoroutine(IE_ShowAwards((List<Res>)args[0], (Vector3)args[1]));
            }

            return true;
        }

        private IEnumerator IE_ShowAwards(List<Res> rewards, Vector3 screenPos)
        {
            // Spawns rewards one at a time, 0.3 s apart, all from the same screen point.
            foreach (var res in rewards)
            {
                CreateOneAward(res, screenPos);
                yield return new WaitForSeconds(0.3f);
            }
        }

        private void CreateOneAward(Res res, Vector3 screenPos)
        {
            // Rewards with no ResVO entry are skipped and get no clone.
            var vo = DataBase.GetData<ResVO>(res.id.ToString());
            if (vo != null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(vo.bundle, vo.prefab1, (obj) =>
                {
                    GameObject go = null;
                    // Type 900 (package) rewards use the AwardItem template; every other type uses
                    // AwardItem1.
                    if (vo.enumType == 900)
                    {
                        go = UIHelper.CloneGo(this.transform, awardItem.gameObject, 1f, false);
                    }
                    else
                    {
                        go = UIHelper.CloneGo(this.transform, awardItem1.gameObject, 1f, false);
                    }

                    // The clone is placed at the screen point converted into canvas space.
                    go.transform.localPosition = UIHelper.PosScreen2Canvas(GameConfig.CANVAS, screenPos, go.transform);

                    var icon = go.transform.FindChild("icon");
                    var num = go.transform.FindChild("num").GetComponent<Text>();

                    UIHelper.CloneGo(icon, obj, 1f, true);
                    // An amount of 5 shows as X5.
                    num.text = string.Format("X{0}", res.amount);
                    StartCoroutine(IE_WaitFly(go, res, vo));
                });
            }
        }

        private IEnumerator IE_WaitFly(GameObject go, Res res, ResVO vo)
        {
            // Waits 0.2 s so the icon is visible before it flies; if the clone or data is gone by
            // then, nothing is registered.
            yield return new WaitForSeconds(0.2f);
            if (go == null || res == null || vo == null)
            {
                yield break;
            }
            // Pre-increment makes keys start at 1; the clone is stored before the effect starts so
            // EventRewardFlyStarted can find it.
            var key = ++_awardIdKey;
            _dicAwards[key] = go;
            // Ids 1 to 4 fly to the gold, diamond, voucher and SP effects; other rewards use the
            // generic item effect, and package-type ones target UI_Farm.PackageTrans.
            switch (res.id)
            {
                case 1:
                    melbeVo.UI_Module.UI_Currency.ShowGet_GOLD_Effect(go.transform, -1, false, key);
                    break;
                case 2:
                    melbeVo.UI_Module.UI_Currency.ShowGet_DIAMOND_Effect(go.transform, -1, false, key);
                    break;
                case 3:
                    melbeVo.UI_Module.UI_Currency.ShowGet_VOUCHER_Effect(go.transform, -1, false, key);
                    break;
                case 4:
                    melbeVo.UI_Module.UI_Currency.ShowGet_SP_Effect(go.transform, -1, false, key);
                    break;
                default:
                    if (vo.enumType == 900)//包裹
                    {
                        melbeVo.UI_Module.UI_Currency.ShowGet_Item_Effect(vo.bundle, vo.prefab1, go.transform, UI_Farm.PackageTrans as RectTransform, false , key);
                    }
                    else
                    {
                        melbeVo.UI_Module.UI_Currency.ShowGet_Item_Effect(vo.bundle, vo.prefab1, go.transform, null, false, key);
                    }
                    break;
            }
        }

        private bool EventDragCameraHideTip(params object[] args)
        {
            // Dragging the camera closes the bar only when the last control shown was a Tip; seed
            // and harvest rows stay open.
            if(UI_FarmCtrProxy.lastCtrType == UI_FarmCtrProxy.FarmCtrType.Tip)
            {
                DoHide();
                TFarmProxy.HideSelect();
            }

            return true;
        }

        private bool EventShowOrHide(params object[] args)
        {
            // args[0] is the show flag; hiding needs nothing else.
            if(args == null || args.Length < 1)
            {
                return true;
            }

            var isShow = (bool)args[0];
            if (!isShow)
            {
                DoHide();
                return true;
            }

            // Showing needs exactly three args: the grid data and the control type boxed as an
            // int.
            if(args.Length != 3)
            {
                return true;
            }

            var data = (FarmGrid.FarmGridInitData)args[1];
            var ctrType = (UI_FarmCtrProxy.FarmCtrType)(int)args[2];
            DoShow(data, ctrType);

            return true;
        }

        private void DoShow(FarmGrid.FarmGridInitData data, UI_FarmCtrProxy.FarmCtrType ctrType)
        {
            // Types other than Plant, Tip and Get build nothing but still reach the bookkeeping
            // after the switch.
            switch (ctrType)
            {
                case UI_FarmCtrProxy.FarmCtrType.Plant:
                    // The same land type is already open, so the existing icon row is kept; this
                    // early return also leaves _lastId and the proxy's last-control record
                    // unchanged.
                    if (EqualLastType(data.farm.type, ctrType) && itemsBg.gameObject.activeSelf)
                    {
                        return;
                    }
                    InitUI(ctrType);
                    // Adds one icon per FarmItemVO of this land type, each named by its id and
                    // sharing the SelectItem drag parent and the tip node.
                    var vos = UI_FarmCtrProxy.GetFarmItemsByType(data.farm.type);
                    foreach (var vo in vos)
                    {
                        var item = UIHelper.CloneT<UI_FarmPlantItem>(items, itemPrefab.gameObject, 1f, false);
                        item.transform.name = vo.id;
                        item.InitData(new UI_FarmPlantItem.UI_FarmPlantItemInitData()
                        {
                            itemVO = vo,
                            farmVO = null,
                            selectParent = selectItem,
                            tip = tipNode
                        });
                    }
                    break;
                // The Tip layout always rebuilds and restarts the countdown, even for the same
                // land.
                case UI_FarmCtrProxy.FarmCtrType.Tip:
                    InitUI(ctrType);
                    FillSpeed(data);
                    break;
                case UI_FarmCtrProxy.FarmCtrType.Get:
                    // A second Get on an open row of the same type: if the land id matches, the
                    // selected grid runs its action through TryDoCtr and the bar closes; a
                    // different land keeps the row as is.
                    if(EqualLastType(data.farm.type, ctrType) && itemsBg.gameObject.activeSelf)
                    {
                        if(data.farm.id == _lastId)
                        {
                            if(FarmProxy.selectCol != null)
                            {
                                var grid = FarmProxy.selectCol.gameObject.GetComponent<FarmGrid>();
                                if(grid != null)
                                {
                                    grid.TryDoCtr();
                                }
                            }

                            DoHide();
                            TFarmProxy.HideSelect();
                        }
                        return;
                    }
                    InitUI(ctrType);
                    // Get shows a single harvest icon from this land type's FarmVO, with no tip.
                    var item2 = UIHelper.CloneT<UI_FarmPlantItem>(items, itemPrefab.gameObject, 1f, false);
                    item2.InitData(new UI_FarmPlantItem.UI_FarmPlantItemInitData()
                    {
                        itemVO = null,
                        farmVO = UI_FarmCtrProxy.GetFarmVOByType(data.farm.type),
                        selectParent = selectItem,
                        tip = null
                    });
                    break;
            }

            // Reached only when a layout was built; MarkOneCtr feeds EqualLastType on the next
            // show.
            _lastId = data.farm.id;
            _isShow = true;
            UI_FarmCtrProxy.MarkOneCtr(data.farm.type, ctrType);
        }
        

        private void FillSpeed(FarmGrid.FarmGridInitData data)
        {
            // A locked or empty land has nothing to speed up, so the bar closes instead.
            if(!data.farm.isOpen || data.farm.IsEmpty())
            {
                DoHide();
                return;
            }
            // Started by name so that StopCoroutine with the same name can stop a previous run,
            // which leaves a single countdown.
            StopCoroutine("IE_SpeedTimeUpdate");
            StartCoroutine("IE_SpeedTimeUpdate", data);
        }

        private IEnumerator IE_SpeedTimeUpdate(FarmGrid.FarmGridInitData data)
        {
            // The panel is placed once over the selected grid's projected screen position and does
            // not follow later camera moves.
            speed.localPosition = UIHelper.PosScreen2Canvas(GameConfig.CANVAS, Camera.main.WorldToScreenPoint(FarmProxy.selectCol.transform.position), speed);

            var itemVO = DataBase.GetData<FarmItemVO>(data.farm.land.item_id.ToString());
            // Remaining seconds are computed once from the land's finish time minus the server
            // timestamp, then counted down locally by 1 each second.
            var remainTime = data.farm.land.time - GameProxy.ServerTimestamp;
            while (remainTime > 0)
            {
                RefreshSpeedTimeCost(remainTime, itemVO);
                yield return new WaitForSeconds(1f);
                remainTime -= 1;
            }
            // The final refresh shows zero time and full progress before the panel and selection
            // close.
            RefreshSpeedTimeCost(remainTime, itemVO);

            TFarmProxy.HideSelect();
            DoHide();
        }

        //刷新加速和时间
        private void RefreshSpeedTimeCost(long remainTime, FarmItemVO vo)
        {
            // Negative values are clamped to 0, so late ticks show 0分0秒 and a cost of 0.
            if(remainTime < 0)
            {
                remainTime = 0;
            }
            if(vo == null)
            {
                return;
            }

            // Cost rounds up to started minutes, then to started ten-minute blocks: 125 s gives 2
            // min 5 s, then 3 minutes and 1 block; 1260 s gives 21 minutes and 3 blocks, so the
            // cost is 3 × speedDiamond.
            var minute = (long)(remainTime / 60);
            var second = remainTime % 60;

            var calMinute = minute;
            if(second != 0)
            {
                calMinute++;
            }

            var tenMinute = (int)calMinute / 10;
            if (calMinute % 10 != 0)
            {
                tenMinute++;
            }

            _speedNeedDiamod = tenMinute * vo.speedDiamond;
            speedCostNum.text = _speedNeedDiamod.ToString();

			speedTime.text = string.Format("{0}分{1}秒", minute, second);
            // vo.time is in minutes, so progress is elapsed seconds over total seconds: with time
            // 30 and 900 s left, the slider reads 0.5.
            speedSlider.value = Mathf.Clamp01(1f - remainTime * 1f / (vo.time * 60));
        }

        private void HideSpeed()
        {
            // Stops the countdown along with hiding, so no later tick overwrites the cost.
            StopCoroutine("IE_SpeedTimeUpdate");
            speed.gameObject.SetActive(false);
        }

        private void InitUI(UI_FarmCtrProxy.FarmCtrType ctrType)
        {
            switch (ctrType)
            {
                case UI_FarmCtrProxy.FarmCtrType.Plant:
                case UI_FarmCtrProxy.FarmCtrType.Get:
                    // Get shows one icon, hence 250 width against 550 for the seed row; old icons
                    // are destroyed before the caller adds new ones.
                    ResizeItemsBg(ctrType == UI_FarmCtrProxy.FarmCtrType.Get ? 250 : 550);
                    itemsBg.gameObject.SetActive(true);
                    HideSpeed();
                    UIHelper.DestroyAllChildren(items);
                    break;
                case UI_FarmCtrProxy.FarmCtrType.Tip:
                    speed.gameObject.SetActive(true);
                    itemsBg.gameObject.SetActive(false);
                    break;
            }
            // The seed tip is hidden on every layout change.
            tipNode.gameObject.SetActive(false);
        }

        private void ResizeItemsBg(float val)
        {
            var rectTransform = itemsBg as RectTransform;
            var size = rectTransform.sizeDelta;
            size.x = val;
            rectTransform.sizeDelta = size;
        }

        private bool EqualLastType(FarmProxy.FarmLandType landType, UI_FarmCtrProxy.FarmCtrType ctrType)
        {
            // Compares with the record from MarkOneCtr; land types must match exactly here, unlike
            // GetGridTypeEqual, which treats mines as equal.
            if(UI_FarmCtrProxy.lastCtrType == ctrType && UI_FarmCtrProxy.lastCtrLandType == landType)
            {
                return true;
            }

            return false;
        }

        private void DoHide()
        {
            // Returns early unless DoShow has set _isShow, so repeated hides do nothing.
            if (!_isShow)
            {
                return;
            }

            _isShow = false;
            tipNode.gameObject.SetActive(false);
            itemsBg.gameObject.SetActive(false);
            HideSpeed();
        }

        //----------------------prop-------------
        private FarmProxy TFarmProxy
        {
            // Fetched from the facade on first use and cached.
            get
            {
                if(_farmProxy == null)
                {
                    _farmProxy = (FarmProxy)facade.GetProxy(FarmCommand.NAME);
                }

                return _farmProxy;
            }
        }
    }
}
