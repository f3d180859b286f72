/*
 * Pet action menu in a friend's home. The command builds the view and mediator once, then hands
 * its single proxy to the mediator on every execute. The mediator wires the buttons and three
 * facade events. A touch needs the friend's pet to have arrived, tracked in a static flag, and
 * then goes out as a request through the proxy. The DoMoMo and MoMoEnd events hide the menu while
 * the pet plays MOMO, then refresh love and show it again. Hit hides the menu and opens the hit
 * command. The mask makes pet layer 1 current and removes the command.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 好友家里点了宠物后的操作菜单: 摸摸, 捣蛋, 留言
    /// </summary>
    public class UI_FriendSubCommand : CommandBasic
    {
        private UI_FriendSub _view;

        public static string NAME { get { return CMD_Enum.UI_FriendSub.ToString(); } }

        public override void OnCreate()
        {
            // Created once here, so every execute passes the same proxy to the mediator.
            proxy = new UI_FriendSubProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                // The mediator only exists after the prefab arrives, so on the first execute it is
                // created and executed inside this callback.
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_FriendSub", obj =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject);
                    _view = UGUItools.addCompTo<UI_FriendSub>(go);
                    mediator = new UI_FriendSubMediator(_view, NAME);
                    mediator.execute(proxy);
                });
            }
            else
            {
                mediator.execute(proxy);
            }
        }
    }

    public class UI_FriendSubProxy : ProxyBasic
    {
        /// <summary> 好友的宠物已走到我的宠物身边 (宠物状态机设), 这时才能摸摸 </summary>
        public static bool FriendHeFindMeReached;

        public UI_FriendSubProxy(string NAME) : base(NAME)
        {
        }

        public void DoMo()
        {
            // Sends the touch request for the visited friend's id from VisitFriendProxy._friendId;
            // nothing here waits for the reply.
            new C2S_SNS_HOME_MO_REQ().execute(new C2S_SNS_HOME_MO_REQ.SnsHomeMoReqData { player_id = VisitFriendProxy._friendId });
        }
    }

    /// <summary>
    /// 操作菜单的中介: 摸摸时好友的宠物还没走过来就叫它过来 (成为当前宠物), 走到后发请求, 回来后好友的宠物做摸摸动作, 做完刷新爱心;
    /// 捣蛋打开捣蛋界面 (关掉后菜单回来); 留言打开好友的留言板; 关掉菜单时我的宠物成为当前宠物
    /// </summary>
    public class UI_FriendSubMediator : MediatorBasic
    {
        private UI_FriendSub _view;
        private UI_FriendSubProxy _proxy;

        /// <summary>
        /// _proxy is set only by execute, which the command calls right after constructing the
        /// mediator.
        /// </summary>
        public UI_FriendSubMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
        }

        protected override void OnCreate()
        {
            //基类构造时调用, 此时本类的构造还没执行
            _view = view as UI_FriendSub;
            // Every button goes through UGUIEventListener with the same UI click sound.
            UGUIEventListener.Get(_view.moBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = OnClickMo;
            UGUIEventListener.Get(_view.hitBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = OnClickHit;
            UGUIEventListener.Get(_view.messageBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick =
                go => UI_EmailMediator.ShowEmail(UI_EmailProxy.MailType.OnlyMessage, UI_EmailProxy.HomeType.Friend);
            // Closing via the mask makes layer pet1 current first, then removes the command.
            UGUIEventListener.Get(_view.mask, Enum_SoundEffect_UI.anniu.ToString()).onClick = go =>
            {
                TVisitFriendProxy.SwitchPetLayer(Enum_Layer.pet1);
                facade.RemoveCmd(UI_FriendSubCommand.NAME);
            };
            // Each subscription added here is removed again in OnDispose.
            facade.AddEvent(Event_Enum.UIFriendSub_ShowOrHideFriendSub.ToString(), EventShowOrHide);
            facade.AddEvent(Event_Enum.UIFriendSub_DoMoMo.ToString(), EventDoMoMo);
            facade.AddEvent(Event_Enum.UIFriendSub_MoMoEnd.ToString(), EventMoMoEnd);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.UIFriendSub_ShowOrHideFriendSub.ToString(), EventShowOrHide);
            facade.RemoveEvent(Event_Enum.UIFriendSub_DoMoMo.ToString(), EventDoMoMo);
            facade.RemoveEvent(Event_Enum.UIFriendSub_MoMoEnd.ToString(), EventMoMoEnd);
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// Looked up on every use rather than cached, so it follows whichever VisitFriendProxy is
        /// registered at that moment.
        /// </summary>
        private VisitFriendProxy TVisitFriendProxy
        {
            get { return (VisitFriendProxy)facade.GetProxy(VisitFriendCommand.NAME); }
        }

        /// <summary>
        /// Runs on every command execute: it stores the proxy and shows the menu again.
        /// </summary>
        public override void execute(IProxy proxy)
        {
            _proxy = (UI_FriendSubProxy)proxy;
            _view.gameObject.SetActive(true);
        }

        private void OnClickMo(GameObject go)
        {
            // Until the friend's pet has arrived, a click only calls it over and shows text 15001;
            // the player has to click again to touch.
            if (!UI_FriendSubProxy.FriendHeFindMeReached)
            {
                //好友的宠物成为当前宠物, 跑过来找我
                TVisitFriendProxy.SwitchPetLayer(Enum_Layer.pet2);
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("15001"));
                return;
            }
            _proxy.DoMo();
        }

        private void OnClickHit(GameObject go)
        {
            // Hidden rather than removed, so this mediator and its event subscriptions stay alive
            // while the hit screen is open.
            _view.gameObject.SetActive(false);
            facade.RegisterCmd(typeof(UI_FriendHitCommand), UI_FriendHitCommand.NAME);
            facade.ExecuteCmd(new GameEvent(UI_FriendHitCommand.NAME));
        }

        private bool EventShowOrHide(object[] args)
        {
            // Missing or empty arguments leave visibility unchanged; a first argument that is not
            // a bool makes the cast throw.
            if (args != null && args.Length > 0)
            {
                _view.gameObject.SetActive((bool)args[0]);
            }
            return true;
        }

        private bool EventDoMoMo(object[] args)
        {
            // Without the friend pet's state machine there is no animation to wait for, so the end
            // step runs at once.
            PlayMakerFSM fsm = FSMHelper.GetPetFsm(CMD_Enum.FriendPetHe);
            if (fsm != null)
            {
                //摸摸动作做完 (MoMoEnd) 再刷新爱心
                _view.gameObject.SetActive(false);
                fsm.SendEvent("MOMO");
            }
            else
            {
                // Passing null is fine because EventMoMoEnd ignores its arguments.
                EventMoMoEnd(null);
            }
            return true;
        }

        private bool EventMoMoEnd(object[] args)
        {
            // Love is refreshed and the menu shown again each time a touch animation ends.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_RefreshLoveUI.ToString()));
            _view.gameObject.SetActive(true);
            return true;
        }

        /// <summary>
        /// 打开操作菜单
        /// </summary>
        public static void ShowFriendSub()
        {
            // Executes without data; OnExecute does not read the event value.
            Facade.instance.RegisterCmd(typeof(UI_FriendSubCommand), UI_FriendSubCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_FriendSubCommand.NAME));
        }
    }

    /// <summary>
    /// 操作菜单界面
    /// </summary>
    public class UI_FriendSub : ViewBasic
    {
        public GameObject moBtn;
        public GameObject hitBtn;
        public GameObject messageBtn;
        public GameObject mask;

        protected override void GameAwake()
        {
            // Child paths are fixed, UI/Mo, UI/Hit, UI/Message and Mask; a missing child throws
            // here.
            Transform ui = transform.FindChild("UI");
            moBtn = ui.FindChild("Mo").gameObject;
            hitBtn = ui.FindChild("Hit").gameObject;
            messageBtn = ui.FindChild("Message").gameObject;
            mask = transform.FindChild("Mask").gameObject;
            // Button labels come from text ids 15002, 524 and 522.
            UIHelper.TranslateStaticLable(transform, "15002", string.Empty, "UI/Mo/Text");
            UIHelper.TranslateStaticLable(transform, "524", string.Empty, "UI/Hit/Text");
            UIHelper.TranslateStaticLable(transform, "522", string.Empty, "UI/Message/Text");
        }
    }
}
