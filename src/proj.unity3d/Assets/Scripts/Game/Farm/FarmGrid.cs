/*
 * Drives one farm plot in the 3D farm scene and a short planting popup. Once both Unity's awake
 * and InitData have run, FarmGrid works out a display state from the plot's open flag, its planted
 * item and the server time. It loads the matching prefab under its "item" child, adds or clears a
 * harvest effect under "fx", and schedules a coroutine that recomputes the state when the next
 * boundary passes. Clicks and land changes arrive as facade events that every grid receives, so
 * each handler first checks the event belongs to this plot. TryDoCtr later runs the control
 * panel's chosen action once per control id, sending grow or harvest requests. FarmGrowItem is a
 * canvas popup that shows a planted item's icon over the plot, animates it and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using melbeVo;
using proto;
using Object = UnityEngine.Object;

namespace melbeVo {
    public class FarmGrid : ViewBasic{
        /// <summary>
        /// Values are ordered, so None stays the initial value that RefreshState never produces,
        /// and the first refresh always counts as a change and loads a prefab.
        /// </summary>
        public enum GridState {
            None = 0,
            NotOpen,
            Empty,
            Ready,
            Grow,
            OK
        }

        public class FarmGridInitData: IData {
            public FarmProxy.OneFarm farm;

            public FarmGridInitData(FarmProxy.OneFarm _farm) {
                farm = _farm;
            }
        }

        private FarmGridInitData _data;
        /// <summary>
        /// Either GameAwake or InitData may run first; whichever arrives second finds both flags
        /// set and triggers the first RefreshState through TryWork.
        /// </summary>
        private bool _awaked = false;
        private bool _inited = false;

        private Collider coll;
        private GridState curState = GridState.None;
        /// <summary>
        /// Both are rewritten on every RefreshState and read only by LoadItem, which skips loading
        /// if either is empty.
        /// </summary>
        private string itemBundle;
        private string itemPrefab;

        private Transform _itemNode;
        private Transform _fxNode;

        /// <summary>
        /// Last UI_FarmCtrProxy.lastCtrId this grid has consumed; TryDoCtr compares against it so
        /// one panel action is never handled twice by the same grid.
        /// </summary>
        private int curCtrId = 0;

        private FarmProxy _farmProxy;
        /// <summary>
        /// Fetched from the facade on first use and cached in _farmProxy afterwards.
        /// </summary>
        private FarmProxy TFarmProxy {
            get {
                if (_farmProxy == null) {
                    _farmProxy = (FarmProxy)facade.GetProxy(FarmCommand.NAME);
                }
                return _farmProxy;
            }
        }

        public  FarmGrid(){}

        public FarmGridInitData GetData {
            get {
                return _data;
            }
        }

        public GridState GetCurState {
            get {
                return curState;
            }
        }
        protected override void GameAwake()
        {
            // The collider is what EventClickObj compares against, so only clicks on this plot's
            // collider are handled.
            coll = this.transform.GetComponent<Collider>();

            curState = GridState.None;

            _fxNode = this.transform.FindChild("fx");
            _itemNode = this.transform.FindChild("item");

            curCtrId = 0;

            // The three handlers registered here are removed in GameOnDestroy.
            facade.AddEvent(Event_Enum.Farm_Click3DObj.ToString(), EventClickObj);
            facade.AddEvent(Event_Enum.Farm_ChangeOneLand.ToString(), EventChangeOneLand);
            facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshPlayerInfo);

            _awaked = true;
            TryWork();
        }

        public override void InitData(IData data)
        {
            _data = data as FarmGridInitData;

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
            facade.RemoveEvent(Event_Enum.Farm_Click3DObj.ToString(), EventClickObj);
            facade.RemoveEvent(Event_Enum.Farm_ChangeOneLand.ToString(), EventChangeOneLand);
            facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshPlayerInfo);
        }

        void TryWork() {
            if (!_awaked || !_inited)
                return;

            RefreshState();
        }
        /// <summary>
        /// Picks the state and prefab and arms the timer for the next change. Example with
        /// theData.time = 10: the Grow window is deltaTime ≤ 302. At deltaTime 1000 the plot is
        /// Ready and waits 1000 − 300 = 700 s; it then wakes with 300 left, which falls inside the
        /// window, so it becomes Grow and waits 300 s more, after which deltaTime ≤ 0 gives OK.
        /// </summary>
        public void RefreshState() {
            GridState state = GridState.None;
            if (!_data.farm.isOpen || _data.farm.IsEmpty()) {
                itemBundle = _data.farm.farmVO.bundle;
                itemPrefab = _data.farm.isOpen ? _data.farm.farmVO.prefabEmpty : _data.farm.farmVO.prefabNotOpen;
                state = _data.farm.isOpen ? GridState.Empty : GridState.NotOpen;
                // Passing -1 cancels any pending timer without starting a new one, because a
                // locked or empty plot has no time-based change.
                TryWaitStateChange(-1);
            }
            else {
                FarmItemVO theData = DataBase.GetData<FarmItemVO>(_data.farm.land.item_id.ToString());
                itemBundle = theData.bundle;

                // Time left until the crop is ripe; it is passed to WaitForSeconds, so it is
                // treated as seconds.
                long deltaTime = _data.farm.land.time - GameProxy.ServerTimestamp;
                if (deltaTime <= 0) {
                    itemPrefab = theData.prefabOK;
                    state = GridState.OK;

                    TryWaitStateChange(-1);
                }
                else if (deltaTime <= theData.time * 30 + 2) {
                    itemPrefab = theData.prefabGrow;
                    state = GridState.Grow;

                    TryWaitStateChange(deltaTime);
                }
                else {
                    itemPrefab = theData.prefabReady;
                    state = GridState.Ready;

                    TryWaitStateChange(deltaTime - theData.time * 30);
                }
            }

            // The prefab is reloaded only when the state really changes, so repeated refreshes
            // from clicks, timers and events do not clone it again.
            if (state != curState) {
                curState = state;
                LoadItem();
            }
        }

        /// <summary>
        /// Both loads are asynchronous; the clone is made in the callback under the fx or item
        /// node.
        /// </summary>
        void LoadItem() {
            if (string.IsNullOrEmpty(itemBundle) || string.IsNullOrEmpty(itemPrefab))
                return;

            // The effect is shown for a ripe plot, or for a locked plot whose openLev the player's
            // level has reached; any other state clears the effect children.
            if (curState == GridState.OK || (curState == GridState.NotOpen&&(GameProxy.m_PlayerInfo.playervo.lev>=_data.farm.farmVO.openLev))) {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.general_assets_bundle.ToString(), "E_Farm_shouhuo",(GameObject obj) => {
                    GameObject go = UIHelper.CloneGo(_fxNode, obj, 1, true);
                    if(go!=null)
                        melbeVo.Utils.ShaderTools.ForceShaderSpecifyObj(go);
                });
            }
            else {
                UIHelper.DestroyAllChildren(_fxNode);
            }

            UGUItools.LoadAssetByAssetBundle<GameObject>(itemBundle, itemPrefab,(GameObject obj) => {
                GameObject go = UIHelper.CloneGo(_itemNode, obj, 1, true);
                if (go != null)
                    melbeVo.Utils.ShaderTools.ForceShaderSpecifyObj(go);
            });
        }

        /// <summary>
        /// Lets other code take the same path as a real click on this plot's collider.
        /// </summary>
        public void SimItemClick() {
            OnItemClick();
        }

        //农场物品点击
        void OnItemClick() 
        {
            if (!_inited || !_awaked) 
                return;

            //播放音效
            if (_data.farm.land != null && _data.farm.land.item_id != 0) {
                FarmItemVO theData = DataBase.GetData<FarmItemVO>(_data.farm.land.item_id + "");
                if (theData != null) {
                    GameConfig.PlayAudioEffect_UI(FarmProxy.Str2SoundUI(theData.touchAudio), null);
                }
            }
            switch (curState) {
                // A locked plot hides the selection and the control panel and opens the unlock
                // tips for this farm id.
                case GridState.NotOpen:
                    {
                        TFarmProxy.HideSelect();
                        facade.DispatchEvent(new GameEvent(Event_Enum.UIFarmCtr_ShowOrHide.ToString(),false));
                        // 弹出解锁提示框
                        UI_FarmTips.FarmTipsInitData _tipsData = new UI_FarmTips.FarmTipsInitData();
							_tipsData.type = UI_FarmTips.TipsType.FarmOpen;
							_tipsData.openFarmId = _data.farm.id;
							UI_FarmTipsMediator.ShowFarmTips(_tipsData);
                    }
                    break;

                default:
					// The state is refreshed first so that GetCtrType sends the panel the action
					// for the current time, not for a stale state.
					RefreshState();
					TFarmProxy.ShowSelect(this.transform.position,coll,_data.farm.type);
					facade.DispatchEvent(new GameEvent(Event_Enum.UIFarmCtr_ShowOrHide.ToString(),true,_data,GetCtrType()));
                    break;
            }
        }

        /// <summary>
        /// Maps OK to Get, Ready or Grow to Tip, and Empty to Plant; NotOpen and None give None.
        /// </summary>
        UI_FarmCtrProxy.FarmCtrType GetCtrType() {
            UI_FarmCtrProxy.FarmCtrType ctrType = UI_FarmCtrProxy.FarmCtrType.None;
            switch (curState) {
                case GridState.OK:
                    ctrType = UI_FarmCtrProxy.FarmCtrType.Get;
                    break;
                case GridState.Ready:
                case GridState.Grow:
                    ctrType = UI_FarmCtrProxy.FarmCtrType.Tip;
                    break;
                case GridState.Empty:
                    ctrType = UI_FarmCtrProxy.FarmCtrType.Plant;
                    break;
            }
            return ctrType;
        }

        /// <summary>
        /// The checks run in order: a new control id, a matching grid type, then a matching action
        /// type. curCtrId is stored before the later checks, so a grid that fails them will not
        /// retry the same id.
        /// </summary>
        public void TryDoCtr() {//尝试执行农场操作
            if (curCtrId == UI_FarmCtrProxy.lastCtrId)
                return;

            curCtrId = UI_FarmCtrProxy.lastCtrId;

            if (!UI_FarmCtrProxy.GetGridTypeEqual(_data.farm.type))
                return;

            // The state is refreshed before the comparison, so a plot that ripened since the panel
            // opened no longer matches a Tip or Plant action.
            RefreshState();

            if (GetCtrType() != UI_FarmCtrProxy.lastCtrType)
                return;

            switch (UI_FarmCtrProxy.lastCtrType) {
                case UI_FarmCtrProxy.FarmCtrType.Plant:
                    FarmItemVO theData = DataBase.GetData<FarmItemVO>(UI_FarmCtrProxy.lastPlantId);
                    // The grow request goes out only if the player's gold covers buyGold;
                    // otherwise a message is shown and nothing is sent.
                    if (GameProxy.m_PlayerInfo.playervo.gold < theData.buyGold) {
                        MessageBox.SendSimpleMsg("金币不足");
                    }
                    else {
                        // theData.id is split on commas and its first entry is sent as item_id;
                        // for example "3001,2" sends 3001.
                        new C2S_FARM_GROW_REQ().execute(new C2S_FARM_GROW_REQ.FarmGrowReqData() { land_id = _data.farm.id, item_id = UIHelper.StringToTArray<uint>(theData.id, ',')[0] });
                    }
                    break;
                case UI_FarmCtrProxy.FarmCtrType.Get:
                    //播放音效
                    FarmItemVO theData2 = DataBase.GetData<FarmItemVO>(_data.farm.land.item_id + "");
                    if (theData2 != null) {
                        GameConfig.PlayAudioEffect_UI(FarmProxy.Str2SoundUI(theData2.getAudio), null);
                    }
                    new C2S_FARM_HARVEST_REQ().execute(new C2S_FARM_HARVEST_REQ.FarmHarvestReqData() { land_id = _data.farm.id });
                    break;
            }
        }

        /// <summary>
        /// The coroutine is stopped and started by name, as Unity needs for StopCoroutine(string)
        /// to find it, so each grid has at most one pending timer. A wait of zero or less only
        /// cancels.
        /// </summary>
        void TryWaitStateChange(float waitTime) {
            StopCoroutine("IE_WaitStateChange");
            if (waitTime > 0)
                StartCoroutine("IE_WaitStateChange",waitTime);
        }

        IEnumerator IE_WaitStateChange(float waitTime) {
            yield return new WaitForSeconds(waitTime);

            // The refresh schedules the next wait itself, so the timers chain through Ready, Grow
            // and OK.
            RefreshState();
        }

		/// <summary>
		/// Expects one argument, a list of change flags. On a level change, a locked plot gets the
		/// effect only when the level exactly equals openLev; for higher levels LoadItem adds it.
		/// </summary>
		private bool EventRefreshPlayerInfo(object[] args){
			if(args == null || args.Length!=1)
				return true;
			List<Enum_PlayerInfoChange> playerInfoChangeState = (List<Enum_PlayerInfoChange>)args[0];

			if(playerInfoChangeState == null || playerInfoChangeState.Count <= 0)
				return true;

			foreach(Enum_PlayerInfoChange state in playerInfoChangeState){
				switch(state){
				case Enum_PlayerInfoChange.PlayerLev:
					if(curState == GridState.NotOpen && GameProxy.m_PlayerInfo.playervo.lev == _data.farm.farmVO.openLev){
						UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.general_assets_bundle.ToString(), "E_Farm_shouhuo",(GameObject obj) => {
							GameObject go = UIHelper.CloneGo(_fxNode, obj, 1, true);
							if(go!=null)
								melbeVo.Utils.ShaderTools.ForceShaderSpecifyObj(go);
						});
					}
					break;
				}
			}

			return true;

		}
        /// <summary>
        /// Arguments are the land, the action type as a boxed int, and a reward list. Events for
        /// other land ids are ignored.
        /// </summary>
        private bool EventChangeOneLand(object[] args) 
        {
            if (args == null || args.Length != 3)
                return true;

            FarmLand land = (FarmLand)args[0];
            UI_FarmCtrProxy.FarmCtrType ctrType = (UI_FarmCtrProxy.FarmCtrType)(int)args[1];
            if (land == null || land.id == 0 || land.id != _data.farm.id)
                return true;

            if (ctrType == UI_FarmCtrProxy.FarmCtrType.SpeedUp) {
                // Setting the ripe time one second before server time makes the refresh below find
                // deltaTime ≤ 0 and switch the plot to OK.
                land.time = GameProxy.ServerTimestamp-1;
                facade.DispatchEvent(new GameEvent(Event_Enum.Farm_TryShowSpeedUpToNext.ToString(), _data.farm.id));
				if(_data.farm.farmVO.id.Equals("201") && GameGuiderMgr.IsUIGameGuider("1006013"))
					UI_GameGuider.CheckUIGameGuider("10041");
            }
            else if (ctrType == UI_FarmCtrProxy.FarmCtrType.Get) {
                List<Res> resList = (List<Res>)args[2];
                     
                if (resList!=null && resList.Count > 0) {
                    // The award popup is placed at the plot's screen position from the main
                    // camera.
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIFarmCtr_ShowAward.ToString(), resList, Camera.main.WorldToScreenPoint(this.transform.position)));
                }
            }
            else if (ctrType == UI_FarmCtrProxy.FarmCtrType.Plant) {
                if (land.item_id != 0) {//农场种植物进展展示
                    // A popup showing the planted item is created on the canvas at this plot's
                    // world position.
                    FarmGrowItem growItem = UIHelper.CloneT<FarmGrowItem>(GameConfig.CANVAS.transform);
                    growItem.InitData(new FarmGrowItem.FarmGrowItemInitData() { pos = this.transform.position, item_id = land.item_id });
                }
            }

            // The new land is stored before RefreshState, so the state and prefab come from the
            // updated data.
            _data.farm.SetLand(land);
            RefreshState();
            return true;
        }

        private bool EventClickObj(object[] args) 
        {
            // Clicks are first gated by the proxy on this farm's id; the collider check below then
            // drops clicks on other plots.
            if (!TFarmProxy.FarmGridCanClick(_data.farm.farmVO.id))
                return true;
            if (args == null || args.Length != 1)
                return true;

            FarmClick.Click3DInfo clickInfo = (FarmClick.Click3DInfo)args[0];
            if (clickInfo.col != coll)
                return true;
            
            UI_GameGuider.CheckUIGameGuider("10033");
            OnItemClick();
            return true;
        }
    }

    public class FarmGrowItem : ViewBasic
    {
        public class FarmGrowItemInitData : IData
        {
            public Vector3 pos;
            public uint item_id;
        }

        private bool _awaked = false;
        private bool _inited = false;

        private FarmGrowItemInitData _data;

        #region API               

        public FarmGrowItem() { }

        #endregion

        #region unity and monobehaviour
        protected override void GameAwake()
        {
            // UGUI draws children in hierarchy order, so as the first sibling the popup is drawn
            // under the canvas's other children.
            this.transform.SetAsFirstSibling();
            _awaked = true;
            TryWork();
        }

        public override void InitData(IData data)
        {
            _data = data as FarmGrowItemInitData;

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
        }
        #endregion

        /// <summary>
        /// The popup starts 80 canvas units above the plot's projected point and, over 0.6 s, moves
        /// down to it while fading to zero alpha. Meanwhile the cloned icon shrinks to zero scale;
        /// the popup is destroyed when the fade ends.
        /// </summary>
        void TryWork() {
            if (!_awaked || !_inited)
                return;

            Vector3 toPos = Camera.main.WorldToScreenPoint(_data.pos);

            toPos = UIHelper.PosScreen2Canvas(GameConfig.CANVAS, toPos, this.transform);

            Vector3 startPos = toPos;
            startPos.y += 80;
            this.transform.localPosition = startPos;

            FarmItemVO theData = DataBase.GetData<FarmItemVO>(_data.item_id + "");//需要读取农场数据表
            if (theData != null) {
                GameConfig.PlayAudioEffect_UI(FarmProxy.Str2SoundUI(theData.plantAudio), null);
                UGUItools.LoadAssetByAssetBundle<GameObject>(theData.iconBundle, theData.iconPrefab, (GameObject obj) => {

                    FarmGrowItem go = UIHelper.CloneT<FarmGrowItem>(this.transform, obj, 1, true);

                    float _time = 0.6f;

                    UIAlphaHelper.Get(this.gameObject).Reset(1f);
                    UIAlphaHelper.Get(this.gameObject).DoTween(0, _time, iTween.EaseType.easeInQuad, iTween.LoopType.none, false, 0, () => {
                        // Unity's overloaded == reports a destroyed object as null, so the popup
                        // is not destroyed twice if it is already gone.
                        if (this != null && this.gameObject != null)
                            GameObject.Destroy(this.gameObject);
                    });

                    // UI动画
                    iTween.MoveTo(this.gameObject, iTween.Hash(
                        "islocal", true, "position", toPos, "time", _time,
                        "easeType", iTween.EaseType.easeInQuad, "loopType", iTween.LoopType.none));

                    iTween.ScaleTo(go.gameObject, iTween.Hash(
                        "islocal", true, "scale", Vector3.zero, "time", _time,
                        "easeType", iTween.EaseType.easeInQuad, "loopType", iTween.LoopType.none));
                });
            }
        }
    }
}
