/*
 * One icon cell in the farm control bar, showing either a seed (itemVO) or a harvest action
 * (farmVO). Once both GameAwake and InitData have run, it loads the icon, greyed when the player's
 * level is below the seed's levelOpen. Pressing shows the seed tip and, if allowed, hides the icon
 * and spawns a UI_FarmPlantItemDrag copy under selectParent; releasing hides the tip. When a
 * cancel-drag event names this cell's id, the icon is shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public class UI_FarmPlantItem : ViewBasic
    {
        /// <summary>
        /// UI_FarmCtr fills itemVO for seeds and farmVO for harvest, leaving the other null, and
        /// passes a tip only for seeds.
        /// </summary>
        public class UI_FarmPlantItemInitData : IData
        {
            public FarmItemVO itemVO;
            public FarmVO farmVO;
            public Transform selectParent;
            public Transform tip;
        }

        private bool _awaked = false;
        private bool _inited = false;

        private UI_FarmPlantItemInitData _data;

        /// <summary>
        /// Loaded icon clone; it is null until the asset load callback runs, and presses before
        /// then do nothing.
        /// </summary>
        private GameObject _item;
        private GameObject _selectItem;

        private float _lastClickTime = 0f;

        private FarmProxy _farmProxy;
        private UI_FarmProxy _uiFarmProxy;

        protected override void GameAwake()
        {
            UGUIEventListener.Get(this.gameObject, Enum_SoundEffect_UI.anniu.ToString(), false).onDown += OnClickDown;
            UGUIEventListener.Get(this.gameObject, Enum_SoundEffect_UI.anniu.ToString(), false).onUp += OnClickUp;

            facade.AddEvent(Event_Enum.UIFarmCtr_CancelDrag2ReShowIcon.ToString(), EventCancelDrag2ReShowIcon);
            _awaked = true;
            TryWork();
        }

        public override void InitData(IData data)
        {
            _data = data as UI_FarmPlantItemInitData;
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
            facade.RemoveEvent(Event_Enum.UIFarmCtr_CancelDrag2ReShowIcon.ToString(), EventCancelDrag2ReShowIcon);
        }

        private void TryWork()
        {
            if(!_awaked || !_inited)
            {
                return;
            }

            // itemVO takes priority if both are set.
            if(_data.itemVO != null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(_data.itemVO.iconBundle, _data.itemVO.iconPrefab, (obj) =>
                {
                    _item = UIHelper.CloneGo(this.transform, obj, 0.9f, true);
                    // Locked seeds still appear but use the gray material; pressing them only
                    // opens the tip.
                    if (GameProxy.m_PlayerInfo.playervo.lev < _data.itemVO.levelOpen)
                    {
                        _item.GetComponent<Image>().material = TFarmProxy.GrayMat;
                    }
                });
            }
            else if(_data.farmVO != null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(_data.farmVO.getBundle, _data.farmVO.getPrefab, (obj) =>
                {
                    _item = UIHelper.CloneGo(this.transform, obj, 0.9f, true);
                });
            }
        }

        private void OnClickDown(GameObject go)
        {
            // The sound plays before the 0.5 s debounce check, so ignored presses still click.
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);

            if (Time.realtimeSinceStartup - _lastClickTime < 0.5f)
            {
                return;
            }

            _lastClickTime = Time.realtimeSinceStartup;
            CreateDragItem();
        }

        private void OnClickUp(GameObject go)
        {
            if(_data.tip != null)
            {
                _data.tip.gameObject.SetActive(false);
            }
        }

        private void CreateDragItem()
        {
            if(_item == null)
            {
                return;
            }

            if(_data.itemVO != null)
            {
                UI_FarmCtrProxy.lastPlantId = _data.itemVO.id;//点击之后立刻显示tip
                FillTip();
                // Locked seeds stop after filling the tip, so no drag copy is made.
                if (GameProxy.m_PlayerInfo.playervo.lev < _data.itemVO.levelOpen)
                {
                    return;
                }
            }

            // The original icon stays hidden while dragging until EventCancelDrag2ReShowIcon shows
            // it again.
            _item.gameObject.SetActive(false);

            // The copy is scaled 1.04, placed at the press point, and given the icon's screen
            // position and the seed or farm id.
            var dragItem = UIHelper.CloneT<UI_FarmPlantItemDrag>(_data.selectParent, _item, 1.04f, true);
            dragItem.transform.localPosition = UIHelper.PosScreen2Canvas(GameConfig.CANVAS, UIHelper.GetClickPos(), this.transform);
            dragItem.InitData(new UI_FarmPlantItemDrag.FarmPlantItemDragInitData()
            {
                originScreenPos = UIHelper.PosCanvas2Screen(GameConfig.CANVAS, _item.transform, "Canvas"),
                itemOrFarmId = _data.itemVO != null ? _data.itemVO.id : _data.farmVO.id,
                tip = _data.tip
            });

        }

        //未种植的tip，有的话说明是种子，显示种子和收获时间
        private void FillTip()
        {
            if (_data.tip == null)
            {
                return;
            }

            _data.tip.gameObject.SetActive(true);
            // Locked seeds anchor the tip to this cell; unlocked ones anchor it to the press
            // point.
            if (GameProxy.m_PlayerInfo.playervo.lev < _data.itemVO.levelOpen)
            {
                _data.tip.localPosition = UIHelper.PosScreen2Canvas(GameConfig.CANVAS, UIHelper.PosCanvas2Screen(GameConfig.CANVAS, this.transform), _data.tip);
            }
            else
            {
                _data.tip.localPosition = UIHelper.PosScreen2Canvas(GameConfig.CANVAS, UIHelper.GetClickPos(), _data.tip);
            }


            var name = _data.tip.FindChild("name").GetComponent<Text>();
            var time = _data.tip.FindChild("time").GetComponent<Text>();
            var already = _data.tip.FindChild("have").GetComponent<Text>();
            var costNum = _data.tip.FindChild("costNum").GetComponent<Text>();

            time.text = string.Format("{0}分", _data.itemVO.time);
            if(GameProxy.m_PlayerInfo.playervo.lev < _data.itemVO.levelOpen)
            {
                already.text = string.Format("需要达到{0}级", _data.itemVO.levelOpen);
            }
            else
            {
                // Warehouse stock is looked up by the first comma-separated part of the seed id,
                // parsed as uint.
                already.text = string.Format("在仓库中：{0}", TUIFarmProxy.GetItemAmt(UIHelper.StringToTArray<uint>(_data.itemVO.id, ',')[0]));
            }
            
            costNum.text = _data.itemVO.buyGold.ToString();

            // The tip name comes from the first output resource; with no output, the name text
            // keeps its previous value.
            var res = UIHelper.String2ResList(_data.itemVO.outPut);
            if(res != null && res.Count > 0)
            {
                var resVO = DataBase.GetData<ResVO>(res[0].id.ToString());
                if(resVO != null)
                {
                    name.text = ConvertDataMgr.GetTextByID(resVO.name.ToString());
                }
            }
        }

        private bool EventCancelDrag2ReShowIcon(params object[] args)
        {
            // args[0] is the id whose drag was cancelled; cells with a different seed or farm id
            // ignore it.
            if(args == null || args.Length != 1)
            {
                return true;
            }

            var itemOrFarmId = (string)args[0];
            if(_data.itemVO != null)
            {
                if(itemOrFarmId != _data.itemVO.id)
                {
                    return true;
                }
            }
            if(_data.farmVO != null)
            {
                if (itemOrFarmId != _data.farmVO.id)
                {
                    return true;
                }
            }

            if(_item != null)
            {
                _item.gameObject.SetActive(true);
            }

            return true;
        }

        #region prop
        
        /// <summary>
        /// Both proxies are fetched from the facade on first use and cached.
        /// </summary>
        private FarmProxy TFarmProxy
        {
            get
            {
                if (_farmProxy == null)
                {
                    _farmProxy = (FarmProxy)facade.GetProxy(FarmCommand.NAME);
                }

                return _farmProxy;
            }
        }

        private UI_FarmProxy TUIFarmProxy
        {
            get
            {
                if(_uiFarmProxy == null)
                {
                    _uiFarmProxy = (UI_FarmProxy)facade.GetProxy(UI_FarmCommand.NAME);
                }

                return _uiFarmProxy;
            }
        }
        #endregion

    }
}
