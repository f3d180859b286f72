/*
 * Shows a friend's room screen: the friend's nickname, the room rating, a rating button that opens
 * the chest screen through RoomProxy, and a home button. UI_RoomFriendCommand creates
 * UI_RoomFriendProxy when the command is created, loads the prefab on first execution and on later
 * ones only refills the view. While the view exists, its home button is published in the static
 * UI_RoomFriendProxy.HomeTarget, and three facade events keep the view shown, hidden or refreshed.
 * Disposing the mediator destroys the view's game object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 好友房间的主界面: 好友名字, 房间评价, 评价 (打开宝箱和评分), 回家
    /// </summary>
    public class UI_RoomFriend : UI_AniView
    {
        private Transform _backBtn;         // 回家
        private Transform _evaluateBtn;     // 评价
        private Text _nameTex;              // 好友名字
        private Text _evaluateTex;          // 评价

        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            _backBtn = _ui.FindChild("Back");
            _evaluateBtn = _ui.FindChild("Evaluate");
            _evaluateTex = _evaluateBtn.FindChild("Text").GetComponent<Text>();
            _nameTex = _ui.FindChild("Name").GetComponent<Text>();
            // Published statically so code outside this view can reach the home button, the target
            // that rewards fly to.
            UI_RoomFriendProxy.HomeTarget = _backBtn;

            UGUIEventListener.Get(_backBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate (GameObject go)
            {
                HomeMediator.DoRegister();
            };
            UGUIEventListener.Get(_evaluateBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate (GameObject go)
            {
                // With no friend in registerData the button does nothing, so the chest screen is
                // not opened from here without a friend.
                if (RoomProxy.registerData.friend == null)
                {
                    return;
                }
                TRoomProxy.ShowChestUI();
            };

            facade.AddEvent(Event_Enum.UIRoom_ShowOrHideUIRoom.ToString(), EventShowOrHideUIRoom);
            facade.AddEvent(Event_Enum.UIRoom_RefreshEvaluate.ToString(), EventRefreshEvaluate);
            // A friend-info query response reuses the rating handler, since both only need Refresh
            // to reread registerData; their arguments are ignored.
            facade.AddEvent(Event_Enum.UIFriendInfo_QueryInfoRsp.ToString(), EventRefreshEvaluate);
            UIHelper.TranslateStaticLable(this.transform, "136", string.Empty, "UI/Back/Text");          //回家
            TryShow();
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.UIRoom_ShowOrHideUIRoom.ToString(), EventShowOrHideUIRoom);
            facade.RemoveEvent(Event_Enum.UIRoom_RefreshEvaluate.ToString(), EventRefreshEvaluate);
            facade.RemoveEvent(Event_Enum.UIFriendInfo_QueryInfoRsp.ToString(), EventRefreshEvaluate);
            // Clears the static only if it still points at this button, so a newer view that
            // already set its own target is not wiped.
            if (UI_RoomFriendProxy.HomeTarget == _backBtn)
            {
                UI_RoomFriendProxy.HomeTarget = null;
            }
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            Refresh();
            TryShow();
        }

        private RoomProxy TRoomProxy
        {
            // Looked up from the facade on each access; the cast requires the proxy registered
            // under RoomCommand.NAME to be a RoomProxy.
            get { return (RoomProxy)facade.GetProxy(RoomCommand.NAME); }
        }

        private void Refresh()
        {
            RoomProxy.RegisterData d = RoomProxy.registerData;
            // Empty name when no friend is set; the rating still comes from registerData, e.g.
            // grade 3.0 with 5 ratings shows 3.0 (5).
            _nameTex.text = d.friend != null ? d.friend.nickname : string.Empty;
            _evaluateTex.text = string.Format("{0:F1} ({1})", d.evaluate_grade, d.evaluate_count);
        }

        private bool EventRefreshEvaluate(object[] args)
        {
            Refresh();
            return true;
        }

        private bool EventShowOrHideUIRoom(object[] args)
        {
            // Expects exactly one bool argument; other shapes are ignored. Text is refreshed
            // through the two refresh events, not here.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            if ((bool)args[0])
            {
                TryShow(false, false, false, 1);
            }
            else
            {
                TryHide(false, false, 1);
            }
            return true;
        }
    }

    public class UI_RoomFriendCommand : CommandBasic
    {
        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_RoomFriend.ToString();
            }
        }

        private UI_RoomFriend _view;

        public override void OnCreate()
        {
            // Registers this command's proxy under the command name when the command is created.
            proxy = new UI_RoomFriendProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // _view is assigned only in the load callback, so until the prefab arrives a repeat
            // execution takes this branch again.
            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_RoomFriend", (obj) =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject);
                    _view = UGUItools.addCompTo<UI_RoomFriend>(go);
                    go.SetActive(false);
                    // The mediator takes over the view; its OnDispose destroys the game object.
                    mediator = new UI_RoomFriendMediator(_view, NAME);
                    _view.InitData(null);
                });
            }
            else
            {
                _view.InitData(null);
            }
        }
    }

    public class UI_RoomFriendProxy : ProxyBasic
    {
        /// <summary>
        /// 好友房间里奖励飞向的目标 (回家按钮)
        /// </summary>
        public static Transform HomeTarget = null;

        public UI_RoomFriendProxy(string NAME) : base(NAME)
        {
        }
    }

    /// <summary>
    /// 好友房间主界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_RoomFriendMediator : MediatorBasic
    {
        private UI_RoomFriend _view;

        public UI_RoomFriendMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_RoomFriend;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开好友房间的主界面
        /// </summary>
        public static void DoRegister()
        {
            Facade.instance.RegisterCmd(typeof(UI_RoomFriendCommand), UI_RoomFriendCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_RoomFriendCommand.NAME));
        }
    }
}
