/*
 * Runs the friend challenge screen. The command loads the view once and hands the same proxy to
 * the mediator on every execute. The mediator shows the view and asks the proxy to query the full
 * friend list. When the response arrives, the proxy filters and sorts the friends and raises a
 * refresh event, and the mediator redraws the rows. Each row's challenge button calls the proxy's
 * Challenge with that row's friend.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 好友切磋: 从好友列表选一个好友发起挑战 (私聊里的挑战消息, 对方接受后开始)
    /// </summary>
    public class UI_FriendWarCommand : CommandBasic
    {
        private UI_FriendWar _view;

        public static string NAME { get { return CMD_Enum.UI_FriendWar.ToString(); } }

        public override void OnCreate()
        {
            // The proxy is made once, together with the command; every execute passes this same
            // proxy to the mediator.
            proxy = new UI_FriendWarProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                // On the first execute the prefab loads asynchronously, so the mediator is created
                // and executed inside the callback.
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_FriendWar", obj =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject);
                    _view = UGUItools.addCompTo<UI_FriendWar>(go);
                    mediator = new UI_FriendWarMediator(_view, NAME);
                    mediator.execute(proxy);
                });
            }
            else
            {
                mediator.execute(proxy);
            }
        }
    }

    public class UI_FriendWarProxy : ProxyBasic
    {
        public List<proto.Friend> friends = new List<proto.Friend>();

        public UI_FriendWarProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {
            facade.AddEvent(Event_Enum.UIFriend_FriendListRsp.ToString(), EventFriendListRsp);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.UIFriend_FriendListRsp.ToString(), EventFriendListRsp);
        }

        public void QueryFriends()
        {
            // online_only is false, so offline friends are requested as well.
            new C2S_SNS_FRIENDS_QUERY_LIST_REQ().execute(new C2S_SNS_FRIENDS_QUERY_LIST_REQ.SnsFriendsQueryListReqData { online_only = false });
        }

        /// <summary>
        /// 向好友发挑战; 自己的私聊里显示为等待对方接受
        /// </summary>
        public void Challenge(proto.Friend friend)
        {
            // The text carries the player's own nickname. It is sent twice: to the friend as a
            // challenge, and into the player's own chat as a waiting entry. A short notice
            // follows.
            string text = ConvertDataMgr.GetTextByID("15010", GameProxy.m_PlayerInfo.playervo.nickname);
            PrivateChatDataMgr.SendMsgToFriend(friend, text, PrivateChatDataMgr.SendMsgType.OnlyFriend, PChat_OneChat.ChatType.Challenge);
            PrivateChatDataMgr.SendMsgToFriend(friend, text, PrivateChatDataMgr.SendMsgType.OnlyMyself, PChat_OneChat.ChatType.ChallengeWait);
            MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("15011"));
        }

        private bool EventFriendListRsp(object[] args)
        {
            // A response without exactly one argument is ignored, and the old list stays.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            // Friends in the LBS state are left out and the rest are sorted with the friend list's
            // comparer. The refresh event then tells the mediator to redraw.
            friends = ((List<proto.Friend>)args[0]).FindAll(x => x.state != proto.FRIEND_STATE.LBS);
            friends.Sort(UI_Friend.FriendSortCmp);
            facade.DispatchEvent(new GameEvent(Event_Enum.UIFriend_RefreshFriendList.ToString()));
            return true;
        }
    }

    /// <summary>
    /// 好友切磋的中介: 打开时查好友列表, 回来后列出; 点好友后面的挑战发起挑战
    /// </summary>
    public class UI_FriendWarMediator : MediatorBasic
    {
        private UI_FriendWar _view;
        private UI_FriendWarProxy _proxy;

        public UI_FriendWarMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
        }

        protected override void OnCreate()
        {
            //基类构造时调用, 此时本类的构造还没执行
            _view = view as UI_FriendWar;
            // Closing removes the whole command rather than only hiding the view.
            UGUIEventListener.Get(_view.closeBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = go => facade.RemoveCmd(UI_FriendWarCommand.NAME);
            facade.AddEvent(Event_Enum.UIFriend_RefreshFriendList.ToString(), EventRefreshFriendList);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.UIFriend_RefreshFriendList.ToString(), EventRefreshFriendList);
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        public override void execute(IProxy proxy)
        {
            _proxy = (UI_FriendWarProxy)proxy;
            // Each open reactivates the view and asks the server again. The list is drawn when the
            // refresh event arrives.
            _view.gameObject.SetActive(true);
            _proxy.QueryFriends();
        }

        private bool EventRefreshFriendList(object[] args)
        {
            // The proxy's Challenge is passed as the callback, so each row's button sends the
            // challenge directly.
            _view.Fill(_proxy.friends, _proxy.Challenge);
            return true;
        }
    }

    /// <summary>
    /// 好友切磋界面: 好友一行一个 (名字, 等级, 挑战按钮)
    /// </summary>
    public class UI_FriendWar : ViewBasic
    {
        public GameObject closeBtn;
        private Transform _itemPrefab;
        private Transform _content;

        protected override void GameAwake()
        {
            Transform ui = transform.FindChild("UI");
            closeBtn = ui.FindChild("CloseBtn").gameObject;
            _itemPrefab = ui.FindChild("ItemPrefab");
            // The row template stays hidden; Fill clones it into the content.
            _itemPrefab.gameObject.SetActive(false);
            _content = ui.FindChild("ScrollView/Viewport/Content");
            UIHelper.TranslateStaticLable(transform, "15009", string.Empty, "UI/Title");
        }

        public void Fill(List<proto.Friend> friends, CallFn<proto.Friend> onChallenge)
        {
            UGUItools.CleanChildren(_content);
            foreach (proto.Friend friend in friends)
            {
                // A fresh local on each iteration makes every button's lambda capture its own
                // friend rather than one shared loop variable.
                proto.Friend one = friend;
                GameObject item = UGUItools.CreateCompByPrefab(_itemPrefab.gameObject, _content.gameObject, true, true);
                item.transform.FindChild("Name").GetComponent<Text>().text = one.nickname;
                item.transform.FindChild("Lv").GetComponent<Text>().text = one.lev.ToString();
                UIHelper.TranslateStaticLable(item.transform, "2090", string.Empty, "ChallengeBtn/Text");
                UGUIEventListener.Get(item.transform.FindChild("ChallengeBtn").gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick = go => onChallenge(one);
            }
        }
    }
}
