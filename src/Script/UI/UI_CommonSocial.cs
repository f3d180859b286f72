/*
 * Runs the shared overlay for the pet-walk and dance social modes. The command stores the
 * CommonSocialDataUI from the event arguments in its proxy. On first use it loads the
 * UI_CommonSocial prefab and builds the view and mediator inside the load callback; later
 * executions reuse them. The mediator wires the buttons and subscribes to facade events in
 * OnCreate, then undoes both in OnDispose, where it also clears the static reward target and
 * destroys the view. The statics isCanBack and targetTrans live on the proxy class, while
 * addUpRewards belongs to the proxy instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 社交玩法 (遛宠物, 舞蹈) 的公共界面的数据: 哪种玩法
    /// </summary>
    public class CommonSocialDataUI : IData
    {
        public Enum_PetOutType type;
    }

    /// <summary>
    /// 社交玩法的公共界面: 标题, 体力, 返回, 玩法说明, 奖励飞向的位置
    /// </summary>
    public class UI_CommonSocialCommand : CommandBasic
    {
        /// <summary>
        /// Null until the prefab callback runs; OnExecute uses it to choose between loading the
        /// prefab and reusing the existing mediator.
        /// </summary>
        private UI_CommonSocial _view;

        public static string NAME { get { return CMD_Enum.UI_CommonSocial.ToString(); } }

        public override void OnCreate()
        {
            proxy = new UI_CommonSocialProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // The event value is cast to object[], so any other value type throws here; a missing
            // or empty array just returns.
            object[] args = (object[])evt.GetValue();
            if (args == null || args.Length < 1)
            {
                return;
            }
            // Set before either branch so both the first load and a reuse show the newly requested
            // mode.
            proxy.data = (CommonSocialDataUI)args[0];
            if (_view == null)
            {
                // The mediator is created inside this callback, so mediator.execute runs only once
                // the prefab object is available.
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_CommonSocial", obj =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject);
                    _view = UGUItools.addCompTo<UI_CommonSocial>(go);
                    mediator = new UI_CommonSocialMediator(_view, NAME);
                    mediator.execute(proxy);
                });
            }
            else
            {
                // Reuse path: Work re-applies title, description text, button visibility and
                // stamina for the new type.
                mediator.execute(proxy);
            }
        }
    }

    /// <summary>
    /// OnClickBack ignores the back button while the static isCanBack is false. The static
    /// targetTrans is set by each mediator.execute and reset to null on dispose. addUpRewards grows
    /// with each Social_AddAward list for the life of this proxy.
    /// </summary>
    public class UI_CommonSocialProxy : ProxyBasic
    {
        /// <summary> 能否返回 (宠物建好前不能) </summary>
        public static bool isCanBack = true;
        /// <summary> 奖励飞向的位置 </summary>
        public static Transform targetTrans;
        /// <summary> 本次玩法攒下的奖励 </summary>
        public List<dropData> addUpRewards = new List<dropData>();

        public UI_CommonSocialProxy(string NAME) : base(NAME)
        {
        }

        /// <summary>
        /// The as-cast yields null when data holds another type, and execute would then fail on
        /// .type.
        /// </summary>
        public CommonSocialDataUI socialData { get { return data as CommonSocialDataUI; } }

        /// <summary>
        /// 体力够不够开始一次玩法; 不够时打开购买体力
        /// </summary>
        public bool CheckIsCanStart(int actionforce)
        {
            // Strict comparison: stamina equal to the cost is enough. With cost 5, sp 5 passes; sp
            // 4 shows the message, opens the buy dialog and returns false.
            if (actionforce > GameProxy.m_PlayerInfo.playervo.sp)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2204"));
                CommonDataMgr.RegisterCommonBuy();
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// 公共界面的中介: 攒奖励 (Social_AddAward), 说明和中间区域的显隐, 体力变化时刷新; 返回时在舞蹈玩法里退回选图, 否则回家
    /// </summary>
    public class UI_CommonSocialMediator : MediatorBasic
    {
        private UI_CommonSocial _view;
        private UI_CommonSocialProxy _proxy;

        public UI_CommonSocialMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
        }

        protected override void OnCreate()
        {
            //基类构造时调用, 此时本类的构造还没执行
            _view = view as UI_CommonSocial;
            // Listeners are bound once per mediator; later execute calls only refresh the view.
            UGUIEventListener.Get(_view.backBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = OnClickBack;
            //舞蹈广场里跳转训练舞蹈/组队舞蹈
            UGUIEventListener.Get(_view.trainDanceBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = go => facade.DispatchEvent(new GameEvent(Event_Enum.Social_ToDanceModelByType.ToString(), Enum_PetOutType.TrainDance));
            UGUIEventListener.Get(_view.teamDanceBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = go => facade.DispatchEvent(new GameEvent(Event_Enum.Social_ToDanceModelByType.ToString(), Enum_PetOutType.TeamDance));
            // Every AddEvent here has a matching RemoveEvent in OnDispose; a new subscription
            // needs both, or its handler outlives the destroyed view.
            facade.AddEvent(Event_Enum.Social_AddAward.ToString(), EventAddAward);
            facade.AddEvent(Event_Enum.Social_ShowOrHideTips.ToString(), EventShowOrHideTips);
            facade.AddEvent(Event_Enum.Social_ShowDescTip.ToString(), EventShowDescTip);
            facade.AddEvent(Event_Enum.Social_ShowOrHideCenter.ToString(), EventShowOrHideCenter);
            facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshPlayerInfo);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Social_AddAward.ToString(), EventAddAward);
            facade.RemoveEvent(Event_Enum.Social_ShowOrHideTips.ToString(), EventShowOrHideTips);
            facade.RemoveEvent(Event_Enum.Social_ShowDescTip.ToString(), EventShowDescTip);
            facade.RemoveEvent(Event_Enum.Social_ShowOrHideCenter.ToString(), EventShowOrHideCenter);
            facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshPlayerInfo);
            // Cleared so that no reader is left holding the transform of the view destroyed just
            // below.
            UI_CommonSocialProxy.targetTrans = null;
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        public override void execute(IProxy proxy)
        {
            // The cast throws if a proxy of another type is passed.
            _proxy = (UI_CommonSocialProxy)proxy;
            // Refreshed on each execute so the static always points at this view's Target.
            UI_CommonSocialProxy.targetTrans = _view.target;
            _view.Work(_proxy.socialData.type);
        }

        private void OnClickBack(GameObject go)
        {
            if (!UI_CommonSocialProxy.isCanBack)
            {
                return;
            }
            // Inside training or team dance this only dispatches the leave event; no command is
            // removed here.
            if (facade.HasCmd(TrainDanceSceneCommond.NAME) || facade.HasCmd(TeamDanceCommond.NAME))
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Social_LeavaThisModel.ToString()));
            }
            else
            {
                //离开舞蹈广场或遛宠: 场景命令随之移除 (连同它们的界面)
                facade.RemoveCmd(CommonDanceSceneCommond.NAME);
                CommonDataMgr.BackHome();
            }
        }

        private bool EventAddAward(object[] args)
        {
            // Missing arguments or a value that is not a List<dropData> are ignored rather than
            // failing.
            List<dropData> drops = args != null && args.Length > 0 ? args[0] as List<dropData> : null;
            if (drops != null)
            {
                _proxy.addUpRewards.AddRange(drops);
            }
            return true;
        }

        private bool EventShowOrHideTips(object[] args)
        {
            // Missing arguments hide the description; a non-bool first argument throws when
            // unboxed.
            _view.desc.SetActive(args != null && args.Length > 0 && (bool)args[0]);
            return true;
        }

        private bool EventShowDescTip(object[] args)
        {
            // Flips visibility, so two calls return the description to its earlier state.
            _view.desc.SetActive(!_view.desc.activeSelf);
            return true;
        }

        private bool EventShowOrHideCenter(object[] args)
        {
            // Unlike EventShowOrHideTips, missing arguments leave the center area unchanged.
            if (args != null && args.Length > 0)
            {
                _view.center.SetActive((bool)args[0]);
            }
            return true;
        }

        private bool EventRefreshPlayerInfo(object[] args)
        {
            _view.RefreshStamina();
            return true;
        }
    }

    /// <summary>
    /// 公共界面: 背景 (Bgimg), 标题, 体力, 返回, 说明 (Desc), 中间区域 (Center: 舞蹈时的训练/组队按钮), 奖励目标 (Target)
    /// </summary>
    public class UI_CommonSocial : ViewBasic
    {
        /// <summary>
        /// These references are filled in GameAwake from fixed child paths. If a child path is
        /// missing, FindChild returns null and the chained call throws.
        /// </summary>
        public GameObject backBtn;
        public GameObject trainDanceBtn;
        public GameObject teamDanceBtn;
        public GameObject desc;
        public GameObject center;
        public Transform target;
        private Text _title;
        private Text _stamina;
        private Text _descText;

        protected override void GameAwake()
        {
            _title = transform.FindChild("Top/Title").GetComponent<Text>();
            _stamina = transform.FindChild("Top/Stamina/Val").GetComponent<Text>();
            backBtn = transform.FindChild("Top/Back").gameObject;
            desc = transform.FindChild("Desc").gameObject;
            _descText = desc.transform.FindChild("Text").GetComponent<Text>();
            center = transform.FindChild("Center").gameObject;
            trainDanceBtn = center.transform.FindChild("TrainDance").gameObject;
            teamDanceBtn = center.transform.FindChild("TeamDance").gameObject;
            // The center buttons' labels are set once at wake, not on each Work call.
            UIHelper.TranslateStaticLable(center.transform, "536", "TrainDance/Text");
            UIHelper.TranslateStaticLable(center.transform, "2098", "TeamDance/Text");
            target = transform.FindChild("Target");
            UIHelper.TranslateStaticLable(transform, "3009", string.Empty, "Top/Stamina/Text");
        }

        public void Work(Enum_PetOutType type)
        {
            // Every type other than WalkPet is treated as dance: dance title and text, with both
            // center buttons shown.
            bool walk = type == Enum_PetOutType.WalkPet;
            _title.text = ConvertDataMgr.GetTextByID(walk ? "534" : "536");
            _descText.text = ConvertDataMgr.GetTextByID(walk ? "15007" : "15008");
            // Hidden on each Work, so EventShowDescTip toggles always start from the hidden state.
            desc.SetActive(false);
            trainDanceBtn.SetActive(!walk);
            teamDanceBtn.SetActive(!walk);
            RefreshStamina();
            // Activated last, after all texts and buttons are set.
            gameObject.SetActive(true);
        }

        public void RefreshStamina()
        {
            _stamina.text = GameProxy.m_PlayerInfo.playervo.sp.ToString();
        }
    }
}
