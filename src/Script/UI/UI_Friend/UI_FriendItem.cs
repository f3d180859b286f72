/*
 * Draws one friend row in one of three layouts chosen by FriendItemType: a friend-list entry, a
 * search result showing the id, or a nearby player showing a distance. The first draw happens in
 * TryWork only after both GameAwake and InitData have run, whichever comes last, with every
 * ChangeData flag set so every part is filled. Later calls to ReBuildData merge a new friend
 * snapshot into the row's own friend object through ChangeData and redraw only the parts whose
 * fields changed. Clicking the row opens the friend info view. A find-item update event with the
 * same friend id redraws the row from its current data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_FriendItem : ViewBasic
    {
        private Transform _head;
        private Text _des;
        private Text _name;
        private Text _id;
        private Transform _tip;
        private Transform _add;
        private Transform _addSystem;
        private Transform _addFollow;
        private Transform _addGowith;

        private Transform _tipBg;

        /// <summary>
        /// Public because UI_Friend matches its cached rows through _data.friend.id.
        /// </summary>
        public FriendItemData _data;
        /// <summary>
        /// _awaked and _inited together gate the first draw, since InitData can be called before or
        /// after GameAwake.
        /// </summary>
        private bool _awaked = false;
        private bool _inited = false;
        public enum FriendItemType
        {
            FriendList,
            Find,
            LBS,
        }
        public class FriendItemData : IData
        {
            public proto.Friend friend;
            public FriendItemType type;
        }
        /// <summary>
        /// Flags telling RefreshData which parts to redraw. They all start true, so a fresh
        /// instance used without Init redraws everything.
        /// </summary>
        public class ChangeData
        {
            public bool state = true;
            public bool interactive = true;
            public bool signature = true;
            public bool nickname = true;
            public bool sex = true;
            public bool arena_grade = true;
            public bool lev = true;
            public bool online = true;

            /// <summary>
            /// Copies each changed field from newF into oldF and flags it. State is copied and
            /// flagged every time, while followers and following are copied without a flag because
            /// RefreshData draws neither. Example: if only lev goes from 10 to 11, lev and state
            /// are true and the rest are false, so the head and the state badges are redrawn but
            /// the name and signature are not.
            /// </summary>
            public void Init(proto.Friend oldF, proto.Friend newF)
            {
                state = true;
                oldF.state = newF.state;

                online = false;
                if (oldF.online != newF.online)
                {
                    oldF.online = newF.online;
                    online = true;
                }

                interactive = false;
                if (oldF.interactive != newF.interactive)
                {
                    oldF.interactive = newF.interactive;
                    interactive = true;
                }

                signature = false;
                if (!oldF.signature.Equals(newF.signature))
                {
                    oldF.signature = newF.signature;
                    signature = true;
                }
                
                nickname = false;
                if (!oldF.nickname.Equals(newF.nickname))
                {
                    oldF.nickname = newF.nickname;
                    nickname = true;
                }
                
                sex = false;
                if (oldF.sex != newF.sex)
                {
                    oldF.sex = newF.sex;
                    sex = true;
                }
                
                arena_grade = false;
                if (oldF.arena_grade != newF.arena_grade)
                {
                    oldF.arena_grade = newF.arena_grade;
                    arena_grade = true;
                }
                
                lev = false;
                if (oldF.lev != newF.lev)
                {
                    oldF.lev = newF.lev;
                    lev = true;
                }

                oldF.followers = newF.followers;
                oldF.following = newF.following;
            }
        }

        protected override void GameAwake()
        {
            _head = transform.FindChild("itemParent");
            _des = transform.FindChild("des").GetComponent<Text>();
            _name = transform.FindChild("Name").GetComponent<Text>();
            _id = transform.FindChild("ID").GetComponent<Text>();
            _tipBg = transform.FindChild("BG/bg1");
            _tip = transform.FindChild("tip");
            _add = transform.FindChild("add");
            _addSystem = transform.FindChild("add/system");
            _addFollow = transform.FindChild("add/Follow");
            _addGowith = transform.FindChild("add/gowith");

            // The handler reads _data when the click happens, so it opens whichever friend the row
            // holds at that moment.
            UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClicked += 
                go => UI_FriendInfoMediator.OpenFriendInfo(new UI_FriendInfoProxy.FriendInfoData { friend = _data.friend });


            // Paired with RemoveEvent in GameOnDestroy; every row receives every update and
            // filters by friend id.
            facade.AddEvent(Event_Enum.UIFindFriend_UpdateFindItemInfo.ToString(), EventUpdateFindItemInfo);

            _awaked = true;
            TryWork();
        }

        public override void InitData(IData data)
        {
            _data = data as FriendItemData;
            _inited = true;
            TryWork();
        }

        public void ReBuildData(proto.Friend friend)
        {
            RefreshData(true, friend);
        }

        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.UIFindFriend_UpdateFindItemInfo.ToString(), EventUpdateFindItemInfo);
        }

        private void TryWork()
        {
            // The first of GameAwake and InitData to run returns here, and the second one draws.
            if (!_awaked || !_inited) return;

            RefreshData(false, null);
        }

        private void RefreshData(bool reBuild = false, proto.Friend friend = null)
        {
            // A rebuild without a snapshot draws nothing.
            if (reBuild && friend == null)
            {
                return;
            }

            // Without a rebuild, every flag stays true, which gives a full draw.
            ChangeData changeData = new ChangeData();
            if (reBuild)
            {
                changeData.Init(_data.friend, friend);
            }

            switch (_data.type)
            {
            case FriendItemType.FriendList:
                // Widget visibility is set only on the first draw; rebuilds leave it as it is.
                if (!reBuild)
                {
                    _id.gameObject.SetActive(false);
                    _name.gameObject.SetActive(true);
                    _add.gameObject.SetActive(true);
                    _addGowith.gameObject.SetActive(false);
                    _des.gameObject.SetActive(true);
                    _tipBg.gameObject.SetActive(true);
                }

                if (changeData.state)
                {
                    // FOLLOWER shows the Follow badge, LBS shows the system badge, and any other
                    // state shows neither.
                    switch (_data.friend.state)
                    {
                    case proto.FRIEND_STATE.FOLLOWER:
                        _addFollow.gameObject.SetActive(true);
                        _addSystem.gameObject.SetActive(false);
                        break;
                    case proto.FRIEND_STATE.LBS:
                        _addFollow.gameObject.SetActive(false);
                        _addSystem.gameObject.SetActive(true);
                        break;
                    default:
                        _addFollow.gameObject.SetActive(false);
                        _addSystem.gameObject.SetActive(false);
                        break;
                    }
                }

                if (changeData.interactive)
                {
                    _tip.gameObject.SetActive(_data.friend.interactive);
                }

                // Offline friends get their signature wrapped in a grey colour tag, so a change in
                // either the signature or the online state rewrites it.
                if (changeData.signature || changeData.online)
                {
                    if (_data.friend.online)
                    {
                        _des.text = ConvertDataMgr.CheckSignature(_data.friend.signature);
                    }
                    else
                    {
                        _des.text = string.Format("<color=#989999FF>{0}</color>", ConvertDataMgr.CheckSignature(_data.friend.signature));
                    }
                }
                break;
            case FriendItemType.Find:
                // Find rows show "ID:" followed by the friend id and hide the friend-list parts.
                if (!reBuild)
                {
                    _id.gameObject.SetActive(true);
                    _id.text = string.Format("ID:{0}", _data.friend.id);
                    _name.gameObject.SetActive(true);
                    _add.gameObject.SetActive(false);
                    _tipBg.gameObject.SetActive(false);
                    _tip.gameObject.SetActive(false);
                    _des.gameObject.SetActive(false);
                }
                break;
            case FriendItemType.LBS:
                if (!reBuild)
                {
                    _id.gameObject.SetActive(true);
                    // The distance is written into the id label once the player's own location is
                    // returned.
                    GetDistance(_data.friend.location, _id);
                    _name.gameObject.SetActive(true);
                    _add.gameObject.SetActive(false);
                    _tipBg.gameObject.SetActive(false);
                    _tip.gameObject.SetActive(false);
                    _des.gameObject.SetActive(false);
                }
                break;
            }

            // The name colour depends on sex and online state, so a change in any of these three
            // fields rewrites the label.
            if (changeData.nickname || changeData.sex || changeData.online)
            {
                _name.text =
                    string.Format("<color={0}>{1}</color>", ConvertDataMgr.GetSexColor(_data.friend.sex, _data.friend.online), _data.friend.nickname);
            }

            if (changeData.sex || changeData.lev || changeData.arena_grade)
            {
                // The head is refilled only when sex, level or arena grade changed; a changed
                // headurl alone does not trigger it.
                PrefabInPrefab.GetChild(_head, x =>
                {
                    UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData
                    {
                        sex = _data.friend.sex,
                        lev = _data.friend.lev,
                        useRichBkg = true,
                        arenaDegree = _data.friend.arena_grade,
                        headurl = ConvertDataMgr.CheckHeadUrl(_data.friend.headurl),
                    });
                });
            }
        }

        private void GetDistance(proto.LatLng friend_pos, Text tex)
        {
            GameProxy.GetMyLocation((pos =>
            {
                // Unity's overloaded null check is also true for a destroyed Text, so a row
                // removed before the location arrives is not written to.
                if (tex == null)
                {
                    return;
                }
                double distance = SDK_PluginMgr.GetDistance(pos.lat, pos.lng, friend_pos.lat, friend_pos.lng);
                // F0 rounds to a whole number, so a distance of 1234.6 is shown as 1235.
                tex.text = string.Format("距离{0}米", distance.ToString("F0"));
            }));
        }

        private bool EventUpdateFindItemInfo(object[] args)
        {
            // Malformed events and events for other friends are ignored; every path returns true.
            if (args == null || args.Length != 1)
                return true;
            // Only friend_id and the flags are read from the event; the values drawn come from
            // _data.friend.
            UI_FriendInfo.ChangeData changeData = (UI_FriendInfo.ChangeData)args[0];
            if (changeData.friend_id != _data.friend.id)
                return true;
            switch (_data.type)
            {
            case FriendItemType.FriendList:
                if (changeData.state)
                {
                    switch (_data.friend.state)
                    {
                    case proto.FRIEND_STATE.FOLLOWER:
                        _addFollow.gameObject.SetActive(true);
                        _addSystem.gameObject.SetActive(false);
                        break;
                    case proto.FRIEND_STATE.LBS:
                        _addFollow.gameObject.SetActive(false);
                        _addSystem.gameObject.SetActive(true);
                        break;
                    default:
                        _addFollow.gameObject.SetActive(false);
                        _addSystem.gameObject.SetActive(false);
                        break;
                    }
                }

                if (changeData.interactive)
                {
                    _tip.gameObject.SetActive(_data.friend.interactive);
                }

                // Unlike RefreshData, this path writes the signature without the offline grey tag.
                if (changeData.signature)
                {
                    _des.text = ConvertDataMgr.CheckSignature(_data.friend.signature);
                }
                break;
            }

            if (changeData.nickname || changeData.sex)
            {
                // The name colour is computed as online here, whatever _data.friend.online holds.
                _name.text =
                    string.Format("<color={0}>{1}</color>", ConvertDataMgr.GetSexColor(_data.friend.sex, true), _data.friend.nickname);
            }

            if (changeData.sex || changeData.lev || changeData.arena_grade)
            {
                PrefabInPrefab.GetChild(_head, x =>
                {
                    UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData
                    {
                        sex = _data.friend.sex,
                        lev = _data.friend.lev,
                        useRichBkg = true,
                        arenaDegree = _data.friend.arena_grade,
                        headurl = ConvertDataMgr.CheckHeadUrl(_data.friend.headurl),
                    });
                });
            }
            return true;
        }
    }
}
