/*
 * Drives a currency and player-info bar in the Unity UI. It shows SP, gold, diamond and score
 * counters, the player's head, name, level and experience, and a trainer title. GameAwake finds
 * the child objects, attaches UI_CurrencyItem components, starts asynchronous asset-bundle loads
 * for the fly prefabs, and subscribes twelve facade events; GameOnDestroy unsubscribes the same
 * twelve. The static ShowGet_* methods dispatch a currency event carrying a proto.Player, a start
 * transform, an isMinus flag and a no-gravity flag. The matching handler stores the new total in
 * the counter and launches FlyObj.setFlyEffect toward that counter, then a timer dispatches
 * GetReward_Fly_Started. Most state is static, so the currency items, prefabs and the single
 * _ui_currency instance are shared by whichever instance ran GameAwake last.
 */
using System;
using System.Collections.Generic;
using FlyObj = melbeVo.UI.FlyObj;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo.UI_Module
{
    /// <summary>
    /// Extends ViewBasic, whose GameAwake, GameStart, GameUpdate and GameOnDestroy hooks carry the
    /// lifecycle here; ShowCurrency and HideCurrency reach the one live instance through the static
    /// _ui_currency.
    /// </summary>
    public class UI_Currency : ViewBasic
    {
        /// <summary>
        /// 玩家信息窗口打开按钮
        /// </summary>
        private GameObject m_PlayerInfoBtn;
        /// <summary>
        /// 玩家头像
        /// </summary>
        private Transform m_PlayerHead;
        /// <summary>
        /// 玩家昵称
        /// </summary>
        private Text m_PlayerName;
        /// <summary>
        /// 玩家等级
        /// </summary>
        private Text m_PlayerLev;
        /// <summary>
        /// 玩家经验
        /// </summary>
        private Image m_exp;

        /// <summary>
        /// Set by ShowCurrency before setData runs; InitData reads it when choosing which counters
        /// to activate.
        /// </summary>
        public  Enum_CurrencyType type;

        /// <summary>
        /// The four counters are static so the static ShowGet_* and SetScrollerNumberic methods can
        /// reach them; GameAwake assigns them, and GameStart sets their type.
        /// </summary>
        private static UI_CurrencyItem _sp;

        /// <summary>
        /// Score counter; scoreUpdate feeds it proto.Player.trainer_power rather than a separate
        /// score field.
        /// </summary>
        private static UI_CurrencyItem _score;

        /// <summary>
        /// Gold counter, also written directly by SetScrollerNumberic when its type argument is
        /// GOLD (the default).
        /// </summary>
        private static UI_CurrencyItem _gold;

        /// <summary>
        /// Diamond counter; the object is found under the child named "zuanshi".
        /// </summary>
        private static UI_CurrencyItem _diamond;

        //獎勵飛行目標對象
        private static Transform _PlayerIcon;

        //獎勵飛行的粒子特效
        private static GameObject _particalPref;

        //獎勵飛行的鑽石特效
        [SerializeField]
        private GameObject _diamondPref;

        //獎勵飛行的金幣特效
        [SerializeField]
        private GameObject _goldPref;

        //獎勵飛行的禮券的特效
        [SerializeField]
        private GameObject _voucherPref;

        /// <summary>
        /// Score fly prefab; unlike the others, GameAwake loads it from item_bundle rather than
        /// ui_bundle, so it can arrive at a different time.
        /// </summary>
        [SerializeField]
        private GameObject _scorePref;
        
        //獎勵飛行的SP特效
        [SerializeField]
        private GameObject _spPref;


        //上一次点击充值按钮的时间
        private float _lastClickRechargeTime;

        /// <summary>
        /// Burst effect spawned by flyUpEnd. It is loaded only while still null, so one copy is
        /// shared by every instance after the first load completes.
        /// </summary>
        public static GameObject m_ui_fly_bomb_effect;

        //上一次点击跳转到玩家信息窗口的时间
        private float _lastClickPlayerInfoTime;

        //物品特效层
        private static Canvas _highestCanvas;
        
        /// <summary>
        /// The single live bar. It is assigned only inside ShowCurrency's load callback and cleared
        /// in GameOnDestroy, so HideOrShowCurrencyUI and setData depend on that callback having
        /// run.
        /// </summary>
        private static UI_Currency _ui_currency;

        //训练师
        private Text _trainerTex;

        //训练师名称外框
        private Outline _trainerTexOutLine;

        /// <summary>
        /// Rank line under the trainer title, filled from CommonDataMgr.UpdateTrainerRankTex for
        /// the current stage.
        /// </summary>
        private Text _trainerRankTex;

        /// <summary>
        /// Icon object passed to CommonDataMgr.GetTrainer, which receives it alongside the stage.
        /// </summary>
        private GameObject _trainerIcon;

        /// <summary>
        /// Label under the score counter; trainerInit sets it once from the text table.
        /// </summary>
        private Text _scoreTex;

        /// <summary>
        /// Root of the trainer title; UpdateTrainer hides it completely while trainer_stage is
        /// below 1.
        /// </summary>
        private Transform _trainerTrans;

        /// <summary>
        /// Row for the current trainer stage; changeColor reads its type field to pick the title
        /// colours.
        /// </summary>
        private ComboVO _comboVO;

        /// <summary>
        /// Last power-detail response from the server. While it is null, ClickTrainerPower sends a
        /// request instead of showing the tip.
        /// </summary>
        private proto.TRAINER_QUERY_POWER_DETAIL_RSP trainerPowerDetial;

        /// <summary>
        /// Set by scoreUpdate whenever the score changes and cleared by ClickTrainerPowerRsp, so
        /// the next tap after a score change fetches fresh detail.
        /// </summary>
        private bool isChange;

        /// <summary>
        /// ParamVO row "440", loaded on the first response and reused after that; it supplies the
        /// tip's name and description text ids.
        /// </summary>
        private ParamVO _powerVO;

        /// <summary>
        /// Toggles each direct child rather than the root, so the bar object itself stays active
        /// and its Update keeps running. It needs _ui_currency to exist.
        /// </summary>
        public static void HideOrShowCurrencyUI(bool boo){
            for(int i=0;i<_ui_currency.transform.childCount;i++){
                _ui_currency.transform.GetChild(i).gameObject.SetActive(boo);
            }
        }

        protected override void GameAwake()
        {
            // Cached first because every fly call, including the static ones, renders its effect
            // on this canvas.
            _highestCanvas = GameConfig.HIGHT_CANVAS;

            Transform sp = transform.FindChild("power");
            Transform score = transform.FindChild("Score");
            Transform gold = transform.FindChild("gold");
            Transform zuanshi = transform.FindChild("zuanshi");
            Transform playerIcon = transform.FindChild("PlayerIcon/Image");
            _PlayerIcon = playerIcon;

            // addCompTo attaches a UI_CurrencyItem to each found child; a missing child name would
            // leave its Transform null before this step.
            _sp = UGUItools.addCompTo<UI_CurrencyItem>(sp.gameObject);
            _gold = UGUItools.addCompTo<UI_CurrencyItem>(gold.gameObject);
            _score = UGUItools.addCompTo<UI_CurrencyItem>(score.gameObject);
            _diamond = UGUItools.addCompTo<UI_CurrencyItem>(zuanshi.gameObject);

            // These five loads are asynchronous. Until each callback runs, its prefab field keeps
            // the serialized or previous value, and only scoreUpdate checks for a null prefab
            // before use.
            UGUItools.LoadAssetByAssetBundle(Enum_Bundle.ui_bundle.ToString(),"E_UI_Item_Get",(GameObject back) =>{
				_particalPref = back;
            });

            UGUItools.LoadAssetByAssetBundle(Enum_Bundle.ui_bundle.ToString(),"UI_Item_Diamond_prf",(GameObject back) =>{
				_diamondPref = back;  
            });

            UGUItools.LoadAssetByAssetBundle(Enum_Bundle.ui_bundle.ToString(),"UI_Item_Gold_prf",(GameObject back) =>{
				_goldPref = back;  
            });

            UGUItools.LoadAssetByAssetBundle(Enum_Bundle.item_bundle.ToString(),"UI_Item_Score_prf",(GameObject back) =>{
				_scorePref = back;  
            });

            UGUItools.LoadAssetByAssetBundle(Enum_Bundle.ui_bundle.ToString(),"UI_Item_SP_prf",(GameObject back) =>{
				_spPref = back;  
            });

            if(m_ui_fly_bomb_effect==null){
                UGUItools.LoadAssetByAssetBundle(Enum_Bundle.ui_bundle.ToString(),"E_UI_FlyBomb",(GameObject pref) =>{
                    m_ui_fly_bomb_effect = pref;
                });
            }
            // Each subscription here has a matching RemoveEvent in GameOnDestroy; add or remove
            // them in pairs, or handlers will outlive this view.
            facade.AddEvent(Event_Enum.GetReward_Fly_Started.ToString(),showAudioEffectOfFly);
            facade.AddEvent(Enum_CurrencyItemType.SP.ToString(), spUpdate); 
            facade.AddEvent(Enum_CurrencyItemType.GOLD.ToString(), goldUpdate);
            facade.AddEvent(Enum_CurrencyItemType.DIAMOND.ToString(), diamondUpdate);
            facade.AddEvent(Enum_CurrencyItemType.VOUCHER.ToString(), voucherUpdate);
            facade.AddEvent(Enum_CurrencyItemType.SCORE.ToString(), scoreUpdate);
            facade.AddEvent(Enum_CurrencyItemType.Item.ToString(), itemUpdate);
            facade.AddEvent(FlyObj.Enum_Fly.Fly_End.ToString(), flyUpEnd);
            facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), onPlayerInfoRefresh);
            facade.AddEvent(Event_Enum.Trainer_Change.ToString(),Trainer_Change);
            facade.AddEvent(Event_Enum.ClickTrainerPowerRsp.ToString(),ClickTrainerPowerRsp);
            facade.AddEvent(Event_Enum.ClickTrainerPower.ToString(), ClickTrainerPower);

            // trainerInit runs before the player-info lookups and needs the children
            // TrainerTitle/titleTex, titleRank, icon and Score/tip to exist.
            trainerInit();

            #region 玩家信息部分

            //角色信息
            m_PlayerInfoBtn = transform.FindChild("PlayerIcon").gameObject;
            m_PlayerHead = m_PlayerInfoBtn.transform.FindChild("Headbg/spot");
            m_PlayerName = m_PlayerInfoBtn.transform.FindChild("Name").GetComponent<Text>();
            m_PlayerLev = m_PlayerInfoBtn.transform.FindChild("Num").GetComponent<Text>();
            m_exp = m_PlayerInfoBtn.transform.FindChild("exp").GetComponent<Image>();
            // The inner image stops catching raycasts so taps fall through to Headbg, which is
            // made raycastable next and gets the click listener.
            m_PlayerInfoBtn.transform.FindChild("Image").GetComponent<Image>().raycastTarget = false;
            Image iconImg = m_PlayerInfoBtn.transform.FindChild("Headbg").GetComponent<Image>();
            iconImg.raycastTarget = true;
            //添加音效
            UGUIEventListener.Get(iconImg.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.mouseBGMEffect).onClick = openPlayerInfoWindow;

            #endregion

            Button pluseButton = transform.FindChild("Button").GetComponent<Button>();
            // A tap within one second of the last accepted tap is ignored, and an ignored tap does
            // not move the timestamp. For example, taps at 10.0 s, 10.6 s and 11.2 s open the
            // recharge panel at 10.0 and 11.2 only.
            UGUIBtnListener.Get2(pluseButton.gameObject, true, (GameObject go) =>
            {
                if (Time.realtimeSinceStartup - _lastClickRechargeTime < 1f)
                {
                    return;
                }

                _lastClickRechargeTime = Time.realtimeSinceStartup;
                UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Diamond);
            });
        }

        #region 音效播放部分

        /// <summary>
        /// 当游戏刚进入时，虽然体力，经验，摩币也是新飞出来，但是不播飞行音效
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool showAudioEffectOfFly(object[] args)
        {
            // args[0] must be a bool. The ShowGet_* methods send isMinus in that slot, so a
            // spending fly plays no sound and a gain plays the flying sound. A null or empty args
            // also stays silent.
            if(args!=null && args.Length>0)
            {
                bool isFromInit = (bool)args[0];
                if(!isFromInit)
                {
                    //播放音效
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.feixing);
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// 玩家信息刷新
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool onPlayerInfoRefresh(object[] args)
        {
            // The event must carry exactly one argument, a list of change kinds; any other shape
            // is ignored and still returns true.
            if (args == null || args.Length != 1)
            {
                return true;
            }

            List<Enum_PlayerInfoChange> changeTypes = (List<Enum_PlayerInfoChange>)args[0];
            if (changeTypes == null || changeTypes.Count <= 0)
            {
                return true;
            }

            // Each entry refreshes one part, so a repeated entry refreshes that part again; kinds
            // not listed in the switch are skipped.
            foreach (var type in changeTypes)
            {
                switch (type)
                {
                    case Enum_PlayerInfoChange.PlayerLev:
                        RefreshPlayerLev();
                        break;
                    case Enum_PlayerInfoChange.PlayerNickName:
                        RefreshPlayerNickName();
                        break;
                    case Enum_PlayerInfoChange.PlayerHead:
                        RefreshPlayerHead();
                        break;
                    case Enum_PlayerInfoChange.PlayerExp:
                        RefreshPlayerExp();
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// 打开玩家信息窗口
        /// </summary>
        /// <param name="go"></param>
        private void openPlayerInfoWindow(GameObject go)
        {
            // Uses the same one-second throttle as the recharge button, on a separate timestamp,
            // so the two buttons do not block each other.
            if (Time.realtimeSinceStartup - _lastClickPlayerInfoTime < 1f)
            {
                return;
            }

            _lastClickPlayerInfoTime = Time.realtimeSinceStartup;

            // The command is registered right before it runs, so the player-info command is in
            // place on every accepted tap.
            facade.RegisterCmd(typeof(UI_PlayerInfoCommand), UI_PlayerInfoCommand.NAME);
            facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_PlayerInfo.ToString(), null));
        }

        /// <summary>
        /// Argument layout shared by the currency handlers: [0] proto.Player holding the new total,
        /// [1] start Transform, [2] isMinus (default false), [3] noGravity (default true). Missing
        /// trailing slots fall back to these defaults.
        /// </summary>
        private bool spUpdate(object[] args)
        {
            if (args == null)
                return true;

            proto.Player info = null;
            Transform item = null;

            if (args.Length > 0)
                info = (proto.Player)args[0];

            if (args.Length > 1)
                item = (Transform)args[1];
            bool isMinus = false;
            if(args.Length>2)
            {
                isMinus = (bool)args[2];
            }
            bool noGravity = true;
            if(args.Length>3)
            {
                noGravity = (bool)args[3];
            }
            // Passes the SP prefab as the flying item and the player's sp as the new counter
            // value; updateCurrency stores it before any animation.
            updateCurrency(item, _sp, _spPref.transform, info.sp,isMinus,noGravity);

            return true;
        }

        private bool goldUpdate(object[] args)
        {
            if (args == null)
                return true;

            proto.Player info = null;
            Transform item = null;

            if (args.Length > 0)
                info = (proto.Player)args[0];

            if (args.Length > 1)
                item = (Transform)args[1];
            
            bool isMinus = false;
            if(args.Length>2)
            {
                isMinus = (bool)args[2];
            }
            bool noGravity = true;
            if(args.Length>3)
            {
                noGravity = (bool)args[3];
            }

            // Same flow as spUpdate, using the gold prefab and info.gold.
            updateCurrency(item, _gold, _goldPref.transform, info.gold,isMinus,noGravity);

            return true;
        }

        private bool diamondUpdate(object[] args)
        {
            if (args == null)
                return true;

            proto.Player info = null;
            Transform item = null;

            if (args.Length > 0)
                info = (proto.Player)args[0];

            if (args.Length > 1)
                item = (Transform)args[1];

            bool isMinus = false;
            if(args.Length>2)
            {
                isMinus = (bool)args[2];
            }
            bool noGravity = true;
            if(args.Length>3)
            {
                noGravity = (bool)args[3];
            }

            // Same flow as spUpdate, using the diamond prefab and info.diamond.
            updateCurrency(item, _diamond, _diamondPref.transform, info.diamond,isMinus,noGravity);
            return true;
        }

        private bool scoreUpdate(object[] args)
        {
            if (args == null)
                return true;

            // The score prefab comes from a separate bundle load, so a score event that arrives
            // first is dropped without changing the counter.
            if (_scorePref == null)
            {
                return true;
            }

            proto.Player info = null;
            Transform item = null;

            if (args.Length > 0)
                info = (proto.Player)args[0];

            if (args.Length > 1)
                item = (Transform)args[1];

            bool isMinus = false;
            if (args.Length > 2)
            {
                isMinus = (bool)args[2];
            }
            bool noGravity = true;
            if (args.Length > 3)
            {
                noGravity = (bool)args[3];
            }

            // Marks the cached power detail as outdated before the counter changes, so
            // ClickTrainerPower will query the server again.
            isChange = true;
            // The score counter takes trainer_power from the Player message.
            updateCurrency(item, _score, _scorePref.transform, info.trainer_power, isMinus, noGravity);

            return true;
        }

        /// <summary>
        /// Reads the same argument layout as the other currency handlers but updates no counter and
        /// starts no fly.
        /// </summary>
        private bool voucherUpdate(object[] args)
        {
            if (args == null)
                return true;

            proto.Player info = null;
            Transform item = null;

            if (args.Length > 0)
                info = (proto.Player)args[0];

            if (args.Length > 1)
                item = (Transform)args[1];

            bool isMinus = false;
            if(args.Length>2)
            {
                isMinus = (bool)args[2];
            }
            bool noGravity = true;
            if(args.Length>3)
            {
                noGravity = (bool)args[3];
            }

            return true;
        }

        /// <summary>
        /// 飞行物回收
        /// </summary>
        /// <param name="notification"></param>
        private static bool flyUpEnd(object[] args)
        {
            // Runs after every fly ends; the burst is spawned only for the Item event name or
            // "checkAwardBtn", and other names just reach the log.
            DebugTool.LogPurple("普通物品(非sp,diamond,vourcher,gold类)奖品收益/花费飞完后，出现一个爆破特效，在此");
            // args[0] must be the event name string, and args[1], when present, a world position.
            string eventName = (string)args[0];
            if(eventName==Enum_CurrencyItemType.Item.ToString() ||eventName=="checkAwardBtn")
            {
                if (args.Length > 1)
                {
                    Vector3 pos = (Vector3)args[1];
                    // The burst is parented to the root canvas, not the high canvas, then moved to
                    // the landing position.
                    GameObject ui_bombEffect =  UGUItools.CreateCompByPrefab(m_ui_fly_bomb_effect,GameConfig.ROOT_CANVAS.gameObject,true);
                    ui_bombEffect.transform.position = pos;
                    // The random suffix makes the timer name vary between calls. The burst is
                    // destroyed one second after it spawns.
                    TimerMgr.Register("GetBonusParticalSysDead"+UnityEngine.Random.Range(0f,1f),1f,()=>{
                        UnityEngine.Object.Destroy(ui_bombEffect);
                    });
                }
            }
                return true;
        }


        /// <summary>
        /// args[0] is passed as the asset name inside ui_bundle, [1] is an optional target, [2] the
        /// start Transform and [3] a gravity flag that is inverted before it reaches setFlyEffect.
        /// </summary>
        private bool itemUpdate(object[] args)
        {
            string bundle = (string)args[0];
            //prefabName
            Transform target = null;
            Transform fromTran = null;
            bool gravity = true;
            if (args.Length > 1 && args[1]!=null)
            {
                target = (Transform)args[1];
            }
            if (args.Length > 2)
            {
                fromTran = (Transform)args[2];
            }

            if (args.Length > 3)
            {
                gravity = (bool)args[3];
            }

            Transform[] targets = null;
            UGUItools.LoadAssetByAssetBundle(Enum_Bundle.ui_bundle.ToString(), bundle, (GameObject item) =>
            {
                // With no target, the item flies to the player icon, which is renamed to the Item
                // type name first.
                if (target == null)
                {
                    _PlayerIcon.name = Enum_CurrencyItemType.Item.ToString();
                    targets = new Transform[] { _PlayerIcon };
                }
                else
                {
                    targets = new Transform[] { target };
                }
                GameObject back = item;
            Transform[] items = new Transform[] { back.transform };
            Camera ui_cam = GameConfig.cameraUI;
            // A failure in the fly is caught and shown as a message box naming the loaded object,
            // so it does not break the load callback.
            try
            {
                melbeVo.UI.FlyObj.setFlyEffect(items.Length, _highestCanvas.GetComponent<MonoBehaviour>(), _particalPref.transform, items, targets, _highestCanvas, ui_cam, fromTran, !gravity);
            }
            catch (Exception ex)
            {
                MessageBox.SendSimpleMsg("error:飞" + back + ex.Message);
            }
            });
            
            return true;
        }

        /// <summary>
        /// Refreshes through the static instance, so it works from any instance and does nothing
        /// before ShowCurrency has created one.
        /// </summary>
        private bool RefreshCurrency(object[] args)
        {
            if (_ui_currency != null)
            {
                _ui_currency.setData();
            }
            return true;
        }

        protected override void GameOnDestroy()
        {
            // Clears the fly effects and the static instance, so the next ShowCurrency loads a new
            // bar instead of reactivating a destroyed one.
            FlyObj.cleanFlyEffect();
            _ui_currency = null;
            facade.RemoveEvent(Event_Enum.GetReward_Fly_Started.ToString(),showAudioEffectOfFly);
            facade.RemoveEvent(Enum_CurrencyItemType.SP.ToString(), spUpdate);
            facade.RemoveEvent(Enum_CurrencyItemType.GOLD.ToString(), goldUpdate);
            facade.RemoveEvent(Enum_CurrencyItemType.DIAMOND.ToString(), diamondUpdate);
            facade.RemoveEvent(Enum_CurrencyItemType.VOUCHER.ToString(), voucherUpdate);
            facade.RemoveEvent(Enum_CurrencyItemType.SCORE.ToString(), scoreUpdate);
            facade.RemoveEvent(Enum_CurrencyItemType.Item.ToString(), itemUpdate);
            facade.RemoveEvent(FlyObj.Enum_Fly.Fly_End.ToString(),flyUpEnd);
            facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), onPlayerInfoRefresh);
            facade.RemoveEvent(Event_Enum.Trainer_Change.ToString(),Trainer_Change);
            facade.RemoveEvent(Event_Enum.ClickTrainerPowerRsp.ToString(),ClickTrainerPowerRsp);
            facade.RemoveEvent(Event_Enum.ClickTrainerPower.ToString(), ClickTrainerPower);
        }
        
        /// <summary>
        /// Types are assigned here, after GameAwake created the items; updateCurrency's Fly_End
        /// dispatch sends target.type and relies on them.
        /// </summary>
        protected override void GameStart()
        {
            _sp.type = Enum_CurrencyItemType.SP;
            _gold.type = Enum_CurrencyItemType.GOLD;
            _diamond.type = Enum_CurrencyItemType.DIAMOND;
            _score.type = Enum_CurrencyItemType.SCORE;
            _sp.gameObject.SetActive(true);
            _gold.gameObject.SetActive(true);
            // KeepFit runs once, after the SP and gold counters are activated.
            UGUI_Layout.KeepFit(gameObject);
        }

        protected override void GameUpdate()
        {
            // Function keys F5–F9 fire the score, SP, item, gold and diamond effects with their
            // defaults, flying from MID_FLY_POINT with the live player values.
            if (Input.GetKeyDown(KeyCode.F7) )
            {
                ShowGet_Item_Effect(Enum_Bundle.ui_bundle.ToString(), "Item_Clean_4_prf");
            }
            if (Input.GetKeyDown(KeyCode.F8) )
            {
                ShowGet_GOLD_Effect();
            }
            if (Input.GetKeyDown(KeyCode.F6) )
            {
                ShowGet_SP_Effect();
            }
            if(Input.GetKeyDown(KeyCode.F5)){
                ShowGet_SCORE_Effect();
            }
            if(Input.GetKeyDown(KeyCode.F9)){
                ShowGet_DIAMOND_Effect();
            }

            // Checked every frame, so a high canvas that loses its camera gets the UI camera back
            // on the next Update.
            if (GameConfig.HIGHT_CANVAS.worldCamera == null)
            {
                GameConfig.HIGHT_CANVAS.worldCamera = GameConfig.cameraUI;
            }
        }


        /// <summary>
        /// The same data object goes to all four counters; each is expected to pick its own field
        /// by its type.
        /// </summary>
        public override void InitData(IData data)
        {
            _sp.InitData(data);
            _gold.InitData(data);
            _diamond.InitData(data);
            _score.InitData(data);
            // Whichever type is set, SP and gold are activated when this view is active; diamond
            // and score visibility is left unchanged.
            if (gameObject.activeSelf == true)
            {
                if (type == Enum_CurrencyType.B)
                {
                    _sp.gameObject.SetActive(true);
                    _gold.gameObject.SetActive(true);
                }
                else
                {
                    _sp.gameObject.SetActive(true);
                    _gold.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// When the bar already exists it is reactivated, retyped and refreshed. Otherwise it is
        /// loaded from ui_bundle, created under parent with its scale reset to one, and refreshed
        /// in the callback.
        /// </summary>
        public static void ShowCurrency(Enum_CurrencyType type, GameObject parent)
        {
            if (_ui_currency != null)
            {
                _ui_currency.gameObject.SetActive(true);
                _ui_currency.type = type;
                _ui_currency.setData();
            }
            else
            {
                UGUItools.LoadAssetByAssetBundle(Enum_Bundle.ui_bundle.ToString(), "UI_Currency", (GameObject back) =>
                {
                    _ui_currency = UGUItools.createCompByPrefab<UI_Currency>(back, parent);
                _ui_currency.transform.localScale = Vector3.one;
                _ui_currency.type = type;
                _ui_currency.setData();
            });
            }
        }

        /// <summary>
        /// 刷新货币 - 摩币，sp，vourcher等数据
        /// </summary>
        public void setData()
        {
            // Returns early when no bar exists. Otherwise it refreshes this instance's player
            // panel and then pushes the live player values into the static instance's counters.
            if (_ui_currency == null)
                return;
            //点击主页按钮/所有UI窗口退出时触发
            updateAllPlayerInfo();
            // The score slot takes trainer_power, matching scoreUpdate and ShowGet_SCORE_Effect.
            _ui_currency.InitData(new UI_CurrencyData()
            {
                m_sp = GameProxy.m_PlayerInfo.playervo.sp,
                m_voucher = GameProxy.m_PlayerInfo.playervo.voucher,
                m_gold = GameProxy.m_PlayerInfo.playervo.gold,
                m_diamond = GameProxy.m_PlayerInfo.playervo.diamond,
                m_score = GameProxy.m_PlayerInfo.playervo.trainer_power,
            });
        }

        /// <summary>
        /// 从哪里飞到哪里
        /// </summary>
        /// <param name="fromTran"></param>
        /// <param name="target"></param>
        /// <param name="item"></param>
        private void updateCurrency(Transform fromTran, UI_CurrencyItem target, Transform item, int count,bool isMinus,bool noGravity)
        {
            // Guards against a Unity object that has already been destroyed but is still reached
            // through a live event subscription.
            if(this == null)
            {
                DebugTool.LogError("updateCurrency::this is null");
                return ;
            }
            DebugTool.LogYellow("updateCurrency");
            bool current = !isMinus;
            // The counter gets the new total at once, in both directions; only the animation
            // depends on isMinus.
            target.count = count;
            // A gain flies one copy of the item prefab from fromTran to the counter's btn. A spend
            // skips the flight and dispatches Fly_End with the counter's type name straight away.
            if (current)
            {
                Transform[] targets = new Transform[] { target.btn };
                Transform[] items = new Transform[] { item };
                Camera ui_cam = GameConfig.cameraUI;
                // These checks only post a message box and do not return, so execution continues
                // to the fly call.
                if (_particalPref == null)
                {
                    MessageBox.SendSimpleMsg("UI_Currencty:: 粒子特效不存在");
                }
                if (items == null)
                {
                    MessageBox.SendSimpleMsg("UI_Currencty:: items == null");
                }
                if (items != null && items.Length < 1)
                {
                    MessageBox.SendSimpleMsg("UI_Currencty:: items.length is 0");
                }
                if (targets == null)
                {
                    MessageBox.SendSimpleMsg("UI_Currencty:: targets == null");
                }
                if (_highestCanvas == null)
                {
                    MessageBox.SendSimpleMsg("UI_Currencty:: _canvas == null");
                }
                if (ui_cam == null)
                {
                    MessageBox.SendSimpleMsg("UI_Currencty:: ui_cam == null");
                }
                if (fromTran == null)
                {
                    MessageBox.SendSimpleMsg("UI_Currencty::  fromTran == null");
                }
                // The particle prefab is moved to the world origin before each fly.
                _particalPref.transform.position = Vector3.zero;
                FlyObj.setFlyEffect(items.Length, _highestCanvas.GetComponent<MonoBehaviour>(), _particalPref.transform, items, targets, _highestCanvas, ui_cam, fromTran,noGravity);
            }
            else
            {
                facade.DispatchEvent(new GameEvent(FlyObj.Enum_Fly.Fly_End.ToString(),target.type.ToString()));
            }
        }

        /// <summary>
        /// Sets the gold counter or, for SP, the SP counter. For any other type only Fly_End is
        /// dispatched, carrying the type name.
        /// </summary>
        public static void SetScrollerNumberic(int count,Enum_CurrencyItemType type = Enum_CurrencyItemType.GOLD)
        {
            if (type == Enum_CurrencyItemType.GOLD)
            {
                _gold.count = count;
            }
            else if (type == Enum_CurrencyItemType.SP)
            {
                _sp.count = count;
            }

            Facade.instance.DispatchEvent(new GameEvent(FlyObj.Enum_Fly.Fly_End.ToString(),type.ToString()));
        }

        public static void HideCurrency()
        {
            if (_ui_currency != null)
            {
                _ui_currency.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 刷新玩家信息
        /// </summary>
        private void updateAllPlayerInfo()
        {
            // Refreshes all four parts from the live player info, with no arguments, so each
            // helper reads its own default.
            RefreshPlayerHead();
            RefreshPlayerNickName();
            RefreshPlayerLev();
            RefreshPlayerExp();
        }

        /// <summary>
        /// 刷新头像
        /// </summary>
        private void RefreshPlayerHead()
        {
            if (m_PlayerHead == null)
                return;
            // The head icon name comes from HeadUrl through ConstantUtils. The loaded prefab is
            // cloned into the spot transform when the bundle callback runs, not immediately.
            UGUItools.LoadAssetByAssetBundle(Enum_Bundle.ui_bundle.ToString(), ConstantUtils.GetIconNameByID(GameProxy.m_PlayerInfo.HeadUrl), (GameObject obj) =>{
                UIHelper.CloneGo(m_PlayerHead, obj);
            });
        }

        /// <summary>
        /// 刷新昵称
        /// </summary>
        /// <param name="nickName"></param>
        private void RefreshPlayerNickName(string nickName = "")
        {
            // An empty or whitespace-only argument, including the default "", falls back to the
            // live nickname.
            if (string.IsNullOrEmpty(nickName.Trim()))
            {
                nickName = GameProxy.m_PlayerInfo.playervo.nickname;
            }

            if (m_PlayerName != null)
            {
                m_PlayerName.text = nickName;
            }
        }

        /// <summary>
        /// 刷新等级
        /// </summary>
        /// <param name="lev"></param>
        private void RefreshPlayerLev(int lev = -1)
        {
            // -1 is the marker for "read from player info", so a real level of -1 cannot be passed
            // in.
            if (lev == -1)
            {
                lev = GameProxy.m_PlayerInfo.playervo.lev;
            }

            if (m_PlayerLev != null)
            {
                m_PlayerLev.text = lev.ToString();
            }
        }

        /// <summary>
        /// 刷新经验
        /// </summary>
        /// <param name="exp"></param>
        private void RefreshPlayerExp(int exp = -1)
        {
            if (exp == -1)
            {
                exp = GameProxy.m_PlayerInfo.playervo.exp;
            }

            if (m_exp != null)
            {
                // The bar's maximum always comes from the live player level, even when a different
                // exp is passed in.
                LevelVO curLevelVo = DataBase.GetData<LevelVO>(GameProxy.m_PlayerInfo.playervo.lev.ToString());
                // The cast avoids integer division. For exp 150 and levelExp 200 the fill is 0.75;
                // exp 250 gives 1.25, which Clamp01 cuts to a full bar.
                float pro = (float)exp / curLevelVo.levelExp;
                m_exp.fillAmount = Mathf.Clamp01(pro);
            }
        }


        //单次获得物品的飞行特效
        public static void ShowGet_Item_Effect(string bundleName, string prefabName, Transform fromTran = null, Transform target = null, bool isMinus = false, int flag = 0, bool gravity = true)
        {
            // Start defaults to MID_FLY_POINT. Unlike the currency methods, this one loads the
            // item prefab itself and calls setFlyEffect directly instead of dispatching a currency
            // event.
            if (fromTran == null)
            {
                fromTran = GameConfig.MID_FLY_POINT;
            }
            string prefabNameOfItem = prefabName;
            Transform[] targets = null;
            DebugTool.LogCyan("ui_bundle | " + prefabName);
            try
            {
                // Exceptions thrown inside the callback are caught by the inner try; the outer try
                // only covers starting the load.
                UGUItools.LoadAssetByAssetBundle(bundleName, prefabNameOfItem, (GameObject back) =>
                {
                    DebugTool.LogCyan("ui_bundle | " + prefabName);

                    if (target == null)
                    {
                        _PlayerIcon.name = Enum_CurrencyItemType.Item.ToString();
                        targets = new Transform[] { _PlayerIcon };
                    }
                    else
                    {
                        targets = new Transform[] { target };
                    }
                    GameObject value = back;
                    Transform[] items = new Transform[] { value.transform };
                    Camera ui_cam = GameConfig.cameraUI;
                    try
                    {
                        FlyObj.setFlyEffect(items.Length, _highestCanvas.GetComponent<MonoBehaviour>(), _particalPref.transform, items, targets, _highestCanvas, ui_cam, fromTran, !gravity);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.SendSimpleMsg("error:飞" + prefabNameOfItem + ex.Message);
                    }


                    // GetReward_Fly_Started is sent 0.2 s after the prefab arrives, with isMinus
                    // and flag; isMinus true keeps showAudioEffectOfFly silent.
                    TimerMgr.Register("delayToLeave" + UnityEngine.Random.Range(0f, 1f), 0.2f, () =>
                    {
                        melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GetReward_Fly_Started.ToString(), isMinus, flag));
                    }, null, null, -1f);


                });

            }
            catch (Exception ex)
            {
                DebugTool.LogError(ex.Message);
            }
        }

        //单次获得SP的飞行特效
        public static void ShowGet_SP_Effect(Transform fromTran = null, int sp = -1,bool isMinus = false, int flag = 0,bool gravity = true)
        {
            if (fromTran == null)
            {
                fromTran = GameConfig.MID_FLY_POINT;
            }
            // With sp at -1 the live player message is sent; any other value sends a new Player
            // with only sp set. For example, sp 120 makes spUpdate set the SP counter to 120.
            proto.Player info = GameProxy.m_PlayerInfo.playervo;
            if (sp != -1)
            {
                info = new proto.Player();
                info.sp = sp;
            }

            // Reached only when MID_FLY_POINT is also null; the message is posted and the event is
            // still dispatched.
            if (fromTran == null)
            {
                MessageBox.SendSimpleMsg("UI_Currencty:: fromTran is null");
            }

            // The gravity flag is inverted here, so the handler receives it as noGravity in slot
            // [3].
            Facade.instance.DispatchEvent(new GameEvent(Enum_CurrencyItemType.SP.ToString(), info, fromTran,isMinus,!gravity));



            // The fly-started event goes out 0.1 s after dispatch, leaving time for the handler to
            // start the flight first.
            TimerMgr.Register("delayToLeave" + UnityEngine.Random.Range(0f, 1f), 0.1f, () =>
            {
                melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GetReward_Fly_Started.ToString(), isMinus, flag));
            }, null, null, -1f);

        }

        //单次获得GOLD的飞行特效
        public static void ShowGet_GOLD_Effect(Transform fromTran = null, int gold = -1, bool isMinus = false, int flag = 0, bool gravity = true)
        {
            if (fromTran == null)
            {
                fromTran = GameConfig.MID_FLY_POINT;
            }
            // Same sentinel rule as SP: gold -1 uses the live player; any other value is sent
            // alone in a new Player.
            proto.Player info = GameProxy.m_PlayerInfo.playervo;
            if (gold != -1)
            {
                info = new proto.Player();
                info.gold = gold;
            }

            Facade.instance.DispatchEvent(new GameEvent(Enum_CurrencyItemType.GOLD.ToString(), info, fromTran, isMinus,!gravity));


            TimerMgr.Register("delayToLeave" + UnityEngine.Random.Range(0f, 1f), 0.1f, () =>{
                melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GetReward_Fly_Started.ToString(), isMinus, flag));
            }, null, null, -1f);
        }

        //单次获得SCORE的飞行特效
        public static void ShowGet_SCORE_Effect(Transform fromTran = null, int score = -1, bool isMinus = false, int flag = 0, bool gravity = true)
        {
            if (fromTran == null)
            {
                fromTran = GameConfig.MID_FLY_POINT;
            }
            // A supplied score goes into trainer_power, the field scoreUpdate reads.
            proto.Player info = GameProxy.m_PlayerInfo.playervo;
            if (score != -1)
            {
                info = new proto.Player();
                info.trainer_power = score;
            }

            Facade.instance.DispatchEvent(new GameEvent(Enum_CurrencyItemType.SCORE.ToString(), info, fromTran, isMinus, !gravity));


            TimerMgr.Register("delayToLeave" + UnityEngine.Random.Range(0f, 1f), 0.1f, () =>{
                melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GetReward_Fly_Started.ToString(), isMinus, flag));
                }, null, null, -1f);
        }

        //单次获得VOUCHER的飞行特效
        public static void ShowGet_VOUCHER_Effect(Transform fromTran = null, int voucher = -1, bool isMinus = false, int flag = 0, bool gravity = true)
        {
            if (fromTran == null)
            {
                fromTran = GameConfig.MID_FLY_POINT;
            }
            // Dispatches the same event shape, but voucherUpdate only parses it, so only the
            // delayed fly-started event has an effect.
            proto.Player info = GameProxy.m_PlayerInfo.playervo;
            if (voucher != -1)
            {
                info = new proto.Player();
                info.voucher = voucher;
            }

            Facade.instance.DispatchEvent(new GameEvent(Enum_CurrencyItemType.VOUCHER.ToString(), info, fromTran, isMinus, !gravity));

            TimerMgr.Register("delayToLeave" + UnityEngine.Random.Range(0f, 1f), 0.1f, () =>{
                melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GetReward_Fly_Started.ToString(), isMinus, flag));
            }, null, null, -1f);
        }

        //单次获得DIAMOND的飞行特效
        public static void ShowGet_DIAMOND_Effect(Transform fromTran = null, int diamond = -1, bool isMinus = false, int flag = 0, bool gravity = true)
        {
            if (fromTran == null)
            {
                fromTran = GameConfig.MID_FLY_POINT;
            }
            // Same sentinel rule for diamond; its start falls back to MID_FLY_POINT like the
            // others.
            proto.Player info = GameProxy.m_PlayerInfo.playervo;
            if (diamond != -1)
            {
                info = new proto.Player();
                info.diamond = diamond;
            }

            Facade.instance.DispatchEvent(new GameEvent(Enum_CurrencyItemType.DIAMOND.ToString(), info, fromTran, isMinus, !gravity));
            TimerMgr.Register("delayToLeave" + UnityEngine.Random.Range(0f, 1f), 0.1f, () =>{
                melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GetReward_Fly_Started.ToString(), isMinus, flag));
            }, null, null, -1f);
        }


        #region 训练师信息

        private void trainerInit()
        {
            _trainerTex = transform.FindChild("TrainerTitle/titleTex").GetComponent<Text>();
            _trainerRankTex = transform.FindChild("TrainerTitle/titleRank").GetComponent<Text>();
            _trainerIcon = transform.FindChild("TrainerTitle/icon").gameObject;
            _trainerTrans = transform.FindChild("TrainerTitle");

            _trainerTexOutLine = _trainerTex.transform.GetComponent<Outline>();
            _scoreTex = transform.FindChild("Score/tip").GetComponent<Text>();

            // The label text comes from the text table by id.
            _scoreTex.text = ConvertDataMgr.GetTextByID("2137");

            UpdateTrainer();
        }

        public void UpdateTrainer()
        {
			// Stages below 1 hide the whole title. Any other stage looks up its ComboVO row and
			// fills the title text, colour and rank.
			int stage = (int)GameProxy.m_PlayerInfo.playervo.trainer_stage;
            if (stage < 1)
            {
                UIHelper.SetActive(false, _trainerTrans.gameObject);
            }
            else
            {
                _comboVO = DataBase.GetData<ComboVO>(stage.ToString());

                UIHelper.SetActive(true, _trainerTrans.gameObject);

                // CommonDataMgr returns the title text and also receives the icon object for this
                // stage.
                _trainerTex.text = CommonDataMgr.GetTrainer(stage, _trainerIcon);

                changeColor();

                _trainerRankTex.text = CommonDataMgr.UpdateTrainerRankTex(stage, true);
            }
        }

        private void changeColor()
        {
            // Combo types 1–6 each set a fixed text colour and outline colour; any other type
            // leaves the previous colours in place.
            switch (_comboVO.type)
            {
                case 1:
                    _trainerTex.color = new Color32(170, 237, 95, 255);
                    _trainerTexOutLine.effectColor = new Color32(48, 86, 7, 255);
                    break;
                case 2:
                    _trainerTex.color = new Color32(106, 203, 254, 255);
                    _trainerTexOutLine.effectColor = new Color32(11, 76, 126, 255);
                    break;
                case 3:
                    _trainerTex.color = new Color32(255, 236, 12, 255);
                    _trainerTexOutLine.effectColor = new Color32(114, 67, 39, 255);
                    break;
                case 4:
                    _trainerTex.color = new Color32(227, 141, 255, 255);
                    _trainerTexOutLine.effectColor = new Color32(128, 19, 164, 255);
                    break;
                case 5:
                    _trainerTex.color = new Color32(240, 133, 7, 255);
                    _trainerTexOutLine.effectColor = new Color32(120, 50, 8, 255);
                    break;
                case 6:
                    _trainerTex.color = new Color32(236, 80, 81, 255);
                    _trainerTexOutLine.effectColor = new Color32(114, 9, 9, 255);
                    break;
                default:
                    break;
            }
        }

        private bool Trainer_Change(object[] args)
        {
            UpdateTrainer();
            return true;
        }

        /// <summary>
        /// Handles the server reply: it caches the detail, loads ParamVO "440" on first use, clears
        /// isChange and shows the tip at once.
        /// </summary>
        private bool ClickTrainerPowerRsp(object[] args)
        {
            trainerPowerDetial = (proto.TRAINER_QUERY_POWER_DETAIL_RSP)args[0];
            _powerVO = _powerVO == null ? DataBase.GetData<ParamVO>("440"):_powerVO;
            isChange = false;
            UI_ItemTip.ItemTipInitData itemdata = new UI_ItemTip.ItemTipInitData();
            itemdata.item_id = "440";
            itemdata.IsInResVO = false;//所有显示的文字即为tab的值，tab有多种语言字多个文件使用不映射规则。
            itemdata.name = ConvertDataMgr.GetTextByID(_powerVO.name9, GameProxy.m_PlayerInfo.playervo.trainer_power.ToString());
            // The description arguments are the pet, furniture and equip parts joined by commas;
            // for example 300, 50 and 20 give "300,50,20".
            itemdata.desc = ConvertDataMgr.GetTextByID(_powerVO.functionValue, string.Format("{0},{1},{2}", trainerPowerDetial.pet, trainerPowerDetial.furniture, trainerPowerDetial.equip));

            UI_ItemTipMediator.ShowTip(itemdata);
            return true;
        }
        /// <summary>
        /// Sends a request when nothing is cached or the score has changed since the last reply;
        /// the reply then reaches ClickTrainerPowerRsp, which shows the tip.
        /// </summary>
        private bool ClickTrainerPower(object[] args)
        {
            if (trainerPowerDetial == null)
                new C2S_TRAINER_QUERY_POWER_DETAIL_REQ().execute();
            else if (isChange)
            {
                new C2S_TRAINER_QUERY_POWER_DETAIL_REQ().execute();
            }
            else
            {
                // The cached path runs only after a reply has been stored, so _powerVO has already
                // been loaded by ClickTrainerPowerRsp.
                UI_ItemTip.ItemTipInitData itemdata = new UI_ItemTip.ItemTipInitData();
                itemdata.item_id = "440";

                itemdata.IsInResVO = false;
                itemdata.name = ConvertDataMgr.GetTextByID(_powerVO.name9, GameProxy.m_PlayerInfo.playervo.trainer_power.ToString());
                itemdata.desc = ConvertDataMgr.GetTextByID(_powerVO.functionValue, string.Format("{0},{1},{2}", trainerPowerDetial.pet, trainerPowerDetial.furniture, trainerPowerDetial.equip));

                UI_ItemTipMediator.ShowTip(itemdata);
            }
            return true;
        }

        #endregion


    }
}
