/*
 * Defines a layout group and its item for a list of friends. Each item caches its Head, Name and
 * Lv children in GameAwake and fills them from FriendOtherItemData handed over through
 * TryRefreshUI. Fill runs from both places, so data arriving before or after awake is shown either
 * way. A click opens the friend's room, or announces the scene change and then visits the friend's
 * home.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_FriendOtherLayout : JLayoutGroup<UI_FriendOtherItem, UI_FriendOtherItem.FriendOtherItemData>
    {
    }

    /// <summary>
    /// 好友家园里的好友列表的一项: 头像, 名字, 等级; 点中时去这个好友家 (或他的房间)
    /// </summary>
    public class UI_FriendOtherItem : JLayoutItem
    {
        public class FriendOtherItemData : IJLayoutItemData
        {
            public proto.Friend friend;
            /// <summary>
            /// Chooses what a click opens: true for the friend's room, false for the friend's home
            /// scene.
            /// </summary>
            public bool isRoom;
        }

        private Transform _head;
        private Text _name;
        private Text _lev;
        private FriendOtherItemData _data;

        protected override void GameAwake()
        {
            _head = transform.FindChild("Head");
            _name = transform.FindChild("Name").GetComponent<Text>();
            _lev = transform.FindChild("Lv").GetComponent<Text>();
            UGUIEventListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick = OnClickItem;
            Fill();
        }

        public override void TryRefreshUI(IJLayoutItemData data)
        {
            _data = data as FriendOtherItemData;
            Fill();
        }

        private void Fill()
        {
            // Returns until both data and cached children exist; a set _name shows GameAwake has
            // run.
            if (_data == null || _name == null)
            {
                return;
            }
            proto.Friend friend = _data.friend;
            _name.text = friend.nickname;
            _lev.text = friend.lev.ToString();
            // The head is a nested prefab, so it is filled once its child is available; the head
            // url first goes through CheckHeadUrl.
            PrefabInPrefab.GetChild(_head, x => UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData
            {
                sex = friend.sex,
                arenaDegree = friend.arena_grade,
                headurl = ConvertDataMgr.CheckHeadUrl(friend.headurl),
            }));
        }

        private void OnClickItem(GameObject go)
        {
            if (_data == null)
            {
                return;
            }
            if (_data.isRoom)
            {
                RoomMediator.DoRegister(new RoomProxy.RegisterData { is_mine = false, friend = _data.friend, friend_id = _data.friend.id });
            }
            else
            {
                // The event is sent before VisitFriend so listeners can react before the scene
                // switch starts.
                facade.DispatchEvent(new GameEvent(Event_Enum.Friend_BeforeChangeSceneToVisitFriend.ToString()));
                VisitFriendMediator.VisitFriend(_data.friend.id);
            }
        }
    }
}
