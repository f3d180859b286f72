/*
 * Shows one currency amount (stamina, voucher, gold, diamond or score) picked by the item's own
 * type, and turns clicks on it into events or screens. UI_CurrencyData carries all five amounts at
 * once. GameStart finds the child Text, an optional "Image1" background and the first "UI_Item_"
 * child, wires both clicks, calls showText and subscribes flyUpEnd to Fly_End. InitData stores the
 * data and also calls showText, which does nothing until both the text and the data exist.
 * Whichever of GameStart or InitData runs second therefore draws the value, and both skip
 * everything while the object is inactive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using proto;
using melbeVo.UI;

namespace melbeVo.UI_Module
{
    /// <summary>
    /// Holds every currency amount in one object. The sender does not set m_type: each
    /// UI_CurrencyItem writes its own type into it just before dispatching, so readers of
    /// ClickCurrency use m_type to learn which item was clicked.
    /// </summary>
    public class UI_CurrencyData : IData
    {
        public Enum_CurrencyItemType m_type;

        public int m_sp;
        public int m_voucher;
        public int m_gold;
        public int m_diamond;
        public int m_score;
    }
    public class UI_CurrencyItem : ViewBasic
    {
        /// <summary>
        /// 体力,点券,金币,钻石，积分显示的数值
        /// </summary>
        public int count;
        /// <summary>
        /// showText and both click handlers switch on this value, so it must be set before
        /// GameStart or InitData runs.
        /// </summary>
        public Enum_CurrencyItemType type;
        [SerializeField]
        /// <summary>
        /// 里面放一个背景图、ui_item{"+"图标}
        /// </summary>
        Transform _btnBg;
        [SerializeField]
        /// <summary>
        /// 里面放的是四种类型ui_item{"+"图标}
        /// </summary>
        public Transform btn;
        [SerializeField]
        Text _text;

        /// <summary>
        /// Level table row for the player's level. Only the SP branch of showText loads it, and
        /// flyUpEnd reads its powerUp for the SP suffix.
        /// </summary>
        LevelVO tablevo;
        UI_CurrencyData _data;

        /// <summary>
        /// Created lazily by whichever of initCount or flyUpEnd runs first, then reused, so both
        /// drive the same Text.
        /// </summary>
        NumericLogic numeric = null;
        protected override void GameAwake()
        {
           
        }

        void onClickIt(GameObject go)  
        {
            _data.m_type = this.type;
            DebugTool.LogYellow(" 点击 Currency :" + this.type.ToString());
            facade.DispatchEvent(new GameEvent(Event_Enum.ClickCurrency.ToString(), new object[] { _data }));
        }
        /// <summary>
        /// Opens a different screen for each type. The default case returns before m_type is
        /// stamped, so types with no action leave the data untouched.
        /// </summary>
        void onClickItBg(GameObject go) 
        {
            DebugTool.LogRed("type: " + this.type.ToString());
            switch (this.type)
            {
                case Enum_CurrencyItemType.SP:
                    // 这边做成二层购买界面 测试
                    CommonDataMgr.RegisterCommonBuy(0);
                    break;
                case Enum_CurrencyItemType.GOLD:
                    UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Gold);
                    break;
                case Enum_CurrencyItemType.DIAMOND:
                    UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Diamond);
                    break;
                case Enum_CurrencyItemType.VOUCHER:
                    UI_ItemTipMediator.ShowTip(new UI_ItemTip.ItemTipInitData(){item_id = "3"});
                    break;
                case Enum_CurrencyItemType.SCORE:
                    facade.DispatchEvent(new GameEvent(Event_Enum.ClickTrainerPower.ToString()));
                    break;
                default:
                    return;
            }
            _data.m_type = this.type;
            DebugTool.LogYellow(" 点击 CurrencySPbg :" + this.type.ToString());
        }

        protected override void GameOnDestroy()
        {
            
        }

        protected override void GameStart()
        {
            // An inactive item wires no listeners and never subscribes to Fly_End, even if it is
            // activated later.
            if(!gameObject.activeSelf)
                return;
           
            // Overrides any serialized _text with the child named "Text".
            _text = transform.FindChild("Text").GetComponent<Text>();
            // _btnBg is replaced only when an "Image1" child exists; otherwise the serialized
            // value stays.
            if (transform.FindChild("Image1") != null)
                _btnBg = transform.FindChild("Image1");
            for(int i = 0; i < transform.childCount; i++)
            {
                btn = transform.GetChild(i);
                if(btn != null && (btn.name.Contains("UI_Item_")))
                {
                    UGUIEventListener.Get(btn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.ENTER).onClick = onClickIt;
                    break;
                }
            }

            if (_btnBg != null)
            {
                UGUIBtnListener.Get(_btnBg.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClicked += onClickItBg;
            }

            // Covers the case where InitData already ran before Start.
            showText();
            facade.AddEvent(FlyObj.Enum_Fly.Fly_End.ToString(), flyUpEnd);
        }

        private void showText()
        {
            // Both are needed: _text is set in GameStart and _data in InitData.
            if (_text == null || _data == null)
                return;
            switch (type)
            {
                case Enum_CurrencyItemType.SP:
					// Stamina is shown against the maximum from the level table, e.g. m_sp 30 with
					// powerUp 120 gives "30/120".
					proto.Player player = GameProxy.m_PlayerInfo.playervo;
					tablevo= DataBase.GetData<LevelVO>(player.lev.ToString());
                    _text.text = _data.m_sp.ToString() + "/" + tablevo.powerUp;
                    count = _data.m_sp;
                    // Passing its own type makes initCount's filter pass, so NumericLogic is
                    // seeded with the count just stored.
                    initCount(new object[]{type.ToString()});

                    if (_btnBg != null)
                    {
                        // Makes the background receive clicks, so onClickItBg can fire.
                        _btnBg.GetComponent<Image>().raycastTarget = true;
                    }
                    if(btn != null)
                    {
                        // Renames the button child to the type name, after which it no longer
                        // contains "UI_Item_".
                        btn.name = Enum_CurrencyItemType.SP.ToString();
                    }
                    break;
                case Enum_CurrencyItemType.VOUCHER:
                    _text.text = _data.m_voucher.ToString();
                    count = _data.m_voucher;
                    initCount(new object[]{type.ToString()});

                    if (_btnBg != null)
                    {
                        _btnBg.GetComponent<Image>().raycastTarget = true;
                    }
                    if (btn != null)
                    {
                        btn.name = Enum_CurrencyItemType.VOUCHER.ToString();
                    }
                    break;
                case Enum_CurrencyItemType.GOLD:
                    _text.text = _data.m_gold.ToString();
                    count = _data.m_gold;
                    initCount(new object[]{type.ToString()});

                    if (_btnBg != null)
                    {
                        _btnBg.GetComponent<Image>().raycastTarget = true;
                    }
                    if(btn != null)
                    {
                        btn.name = Enum_CurrencyItemType.GOLD.ToString();
                    }
					break;
				case Enum_CurrencyItemType.DIAMOND:
					_text.text = _data.m_diamond.ToString();
                    count = _data.m_diamond;
                    initCount(new object[] { type.ToString() });

                    if (_btnBg != null)
                    {
                        _btnBg.GetComponent<Image>().raycastTarget = true;
                    }
                    if (btn != null)
                    {
                        btn.name = Enum_CurrencyItemType.DIAMOND.ToString();
                    }

                    break;
                case Enum_CurrencyItemType.SCORE:
                    if (_data == null)
                        return;

                    _text.text = _data.m_score.ToString();
                    count = _data.m_score;
                    initCount(new object[]{type.ToString()});

                    if (_btnBg != null)
                    {
                        _btnBg.GetComponent<Image>().raycastTarget = true;
                    }
                    if (btn != null)
                    {
                        btn.name = Enum_CurrencyItemType.SCORE.ToString();
                    }

                    break;
            }
        }

        protected override void GameUpdate()
        {
            
        }

        public override void InitData(IData data)
        {
            if (!gameObject.activeSelf)
                return;
            _data = data as UI_CurrencyData;
            
            showText();
        }
        /// <summary>
        /// Returns true on every path. It ignores calls for another type, and otherwise points
        /// NumericLogic at _text and sets it to count.
        /// </summary>
        bool initCount(object[] args)
        {
            string temptype = (string)args[0];
            if (temptype != type.ToString())
                return true;
            int tempCount = count;
            DebugTool.LogYellow("initCount:: " + temptype + " count: " + tempCount);
            
            if(numeric == null)
                numeric = new NumericLogic();
            numeric.tt = _text;
            numeric.initValue(tempCount);
            
            return true;
        }
        bool flyUpEnd(object[] args)
        {
            DebugTool.LogPurple("只显示金币,点券,钻石,体力 收益/花费飞完后，出现一个爆破特效，在此");
            string temptype = (string)args[0];
            // Unity's == reports a destroyed component as null, so a broadcast reaching a
            // destroyed item stops here. Flies of other types and of the Item type are also
            // ignored.
            if (this == null || temptype != type.ToString() || temptype == Enum_CurrencyItemType.Item.ToString())
                return true;
            // An optional second argument is the world position where the burst effect appears.
            if(args.Length > 1)
            {
                Vector3 targetWorldPos = (Vector3)args[1];
                GameObject go_bomb_effect_src = melbeVo.UI_Module.UI_Currency.m_ui_fly_bomb_effect;
                GameObject ui_bombEffect = go_bomb_effect_src.CreateCompByPrefab(base.gameObject, true, false);
                ui_bombEffect.transform.position = targetWorldPos;
                // The random suffix gives each burst its own timer name; the effect is destroyed
                // after one second.
                TimerMgr.Register("GetBonusParticalSysDead" + UnityEngine.Random.Range(0f,1f),1f,delegate{
                    GameObject.Destroy(ui_bombEffect);
                });
            }
          
            // Animates to count as last set by showText, not to anything carried in the event.
            int tempCount = count;
            DebugTool.LogYellow("flyUpEnd:: " + temptype + " count: " + tempCount);
            if (numeric == null)
                numeric = new NumericLogic();
            numeric.tt = _text;
            string end = string.Empty;
            // Keeps the stamina format during the animation, e.g. ending at "30/120" instead of
            // "30".
            if (temptype == Enum_CurrencyItemType.SP.ToString()) {
                end = "/" + tablevo.powerUp;
            }
            numeric.valueTo(tempCount,false,GameConfig.ROOT_CANVAS.GetComponent<MonoBehaviour>(),end);

            return true;
        }
    }
}
