/*
 * Holds the client-side state for walking pets. OnCreate must run first: it copies the scene and
 * dialog tables from DataBase into lists and sets the scene index to -1. RandomScene and
 * RandomEventVO later pick entries from those lists. Pets are built in steps: GetWalkMate makes a
 * mate (the player's own or a generated one), GetPetCreateInfo gives it a free command, layer and
 * position slot, and AddPet registers it so later slot lookups see it as taken. A facade event
 * sends friend-follow requests.
 */
using UnityEngine;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    public class WalkPetProxy : ProxyBasic
    {
        public const string SceneName = "WalkPet";
        public const float LoadSceneCellJudgeLen = 10f; // 在半徑10米內判斷加載場景
        public const float FirstSceneOffset = 30f; // 第一個場景偏離原點距離
        public const float EventInternalTime = 30f; // 兩次事件最小的時間間隔
        public static float MeetPetPosZ = 1.8f; // 寵物相遇時平台的位置
        public const float EventInterTime = 15f;
        public const float WalkSpeed = 0.5f; // 寵物走路時的平台移動速度

        /// <summary>
        /// Static, so every instance shares it. It is set by StartOrStopWalkPet and read through
        /// WalkPetRuning.
        /// </summary>
        private static bool _walkPetRuning = false;

        private List<DialogAuto> _dialogAutoList = new List<DialogAuto>();
        private List<WalkPetDialogAskVO> _dialogAskList = new List<WalkPetDialogAskVO>();
        private List<WalkPetDialogMeetVO> _dialogMeetList = new List<WalkPetDialogMeetVO>();
        private List<WalkPetSceneVO> _sceneList = new List<WalkPetSceneVO>();
        private List<PetCreateInfo> _petList = new List<PetCreateInfo>();
        /// <summary>
        /// Next id for generated mates that are given no id. OnCreate does not reset it, so ids
        /// keep growing: the first generated mate gets 1000, the next 1001.
        /// </summary>
        private uint petIDFactor = 1000;

        public PetTalkState _petTalkState = PetTalkState.Free;

        public bool _isMyPetRuning = false;
        public bool _chatRoomEntered = false;

        public DialogAuto _curDialogAuto = null;
        public WalkPetDialogAskVO _curDialogAsk = null;
        public WalkPetDialogMeetVO _curDialogMeet = null;

        /// <summary>
        /// -1 means no scene has been chosen yet. RandomScene relies on this so that its first draw
        /// never matches the current index.
        /// </summary>
        public int _curSceneIdx;
        public WalkPetSceneVO _curSceneVO;

        public WalkPetProxy(string NAME)
                : base(NAME)
        {

        }

        public static bool WalkPetRuning
        {
            get { return _walkPetRuning; }
        }

        /// <summary>
        /// Clears the pets, loads the tables, resets the scene index and then adds two listeners.
        /// OnDispose removes the same two handlers, so any listener added here needs a matching
        /// removal there.
        /// </summary>
        public override void OnCreate()
        {
            _petList.Clear();
            LoadClientData();

            _curSceneIdx = -1; // 初始化没有场景

            ((IEventDispatcher)facade).AddEvent(Event_Enum.WalkPet_LBSFollowFriend.ToString(), EventLBSFollowFriend);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.UIFriendInfo_FollowBack.ToString(), EventFollowBack);
        }

        public override void OnDispose()
        {
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.WalkPet_LBSFollowFriend.ToString(), EventLBSFollowFriend);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.UIFriendInfo_FollowBack.ToString(), EventFollowBack);
        }

        public List<PetCreateInfo> PetList
        { get { return _petList; } }

        public void StartOrStopWalkPet(bool isStart)
        {
            _walkPetRuning = isStart;
        }

        /// <summary>
        /// Stores a random entry of the list that matches the type in its _cur field and returns
        /// true. On an empty list or an unmatched type it returns false and leaves the _cur fields
        /// as they were. WALK_MEET fills _curDialogAuto and WALK_PLATE fills _curDialogMeet.
        /// </summary>
        public bool RandomEventVO(WALK_EVENT_TYPE type)
        {
            switch (type)
            {
                case WALK_EVENT_TYPE.WALK_MEET:
                    if (_dialogAutoList != null && _dialogAutoList.Count > 0)
                    {
                        // The int overload of Random.Range excludes its upper bound, so the index
                        // stays within 0..Count-1.
                        _curDialogAuto = _dialogAutoList[Random.Range(0, _dialogAutoList.Count)];

                        return true;
                    }
                    break;
                case WALK_EVENT_TYPE.WALK_ASK:
                    if (_dialogAskList != null && _dialogAskList.Count > 0)
                    {
                        _curDialogAsk = _dialogAskList[Random.Range(0, _dialogAskList.Count)];
                        return true;
                    }
                    break;
                case WALK_EVENT_TYPE.WALK_PLATE:
                    if (_dialogMeetList != null && _dialogMeetList.Count > 0)
                    {
                        _curDialogMeet = _dialogMeetList[Random.Range(0, _dialogMeetList.Count)];
                        return true;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Chooses a scene that differs from the current one whenever there is more than one to
        /// choose from.
        /// </summary>
        public void RandomScene()
        {
            if (_sceneList == null)
            {
                _curSceneIdx = -1;
                return;
            }
            if (_sceneList.Count == 0)
            {
                _curSceneIdx = 0;
                return;
            }
            int idx = _curSceneIdx;
            // Draws again until the index changes. For example, with three scenes and a current
            // index of 2, a draw of 2 is retried until it gives 0 or 1. With one scene the loop is
            // skipped, so it cannot spin forever.
            while (idx == _curSceneIdx && _sceneList.Count > 1)
            {
                idx = Random.Range(0, _sceneList.Count); // 这个场景的ID/name获取
            }
            // With a single scene the loop never runs and idx would still hold the old value, such
            // as -1 at start, so it is forced to 0.
            if (_sceneList.Count == 1) idx = 0;
            _curSceneIdx = idx;
            _curSceneVO = _sceneList[_curSceneIdx];
        }

        /// <summary>
        /// Updates only the first pet whose mate id matches. An unknown id is ignored.
        /// </summary>
        public void SetPos(uint id, WalkPetPet.PetPos pos)
        {
            PetCreateInfo p = _petList.Find(x => { return x.mate.id == id; });
            if (p != null) p.pos = pos;
        }

        public void AddPet(PetCreateInfo info)
        {
            _petList.Add(info);
        }
        /// <summary>
        /// Removes only the first pet whose mate id matches. A missing id does nothing.
        /// </summary>
        public void DeletePet(uint id)
        {
            PetCreateInfo p = _petList.Find(x => { return x.mate.id == id; });
            if (p != null) _petList.Remove(p);
        }
        /// <summary>
        /// For the main mate, copies the player's id, level, name and current pet. Otherwise it
        /// fills the mate with generated values and uses the given ids when they are non-zero.
        /// </summary>
        public WalkMate GetWalkMate(bool isMain = false, uint id = 0, uint petId = 0)
        {
            WalkMate mate = new WalkMate();

            if (isMain)
            {
                mate.id = GameProxy.m_PlayerInfo.playervo.id;
                mate.lev = (int)GameProxy.m_PlayerInfo.playervo.lev;
                mate.name = GameProxy.m_PlayerInfo.playervo.nickname;
                mate.pet = GameProxy.m_PlayerInfo.GetCurPet();

                return mate;
            }

            if (id == 0)
            {
                // A zero id takes the counter's value and then increments it.
                mate.id = petIDFactor++;
            }
            else mate.id = id;

            Pet pet = new Pet();
            if (petId == 0)
            {
                // The upper bound is excluded, so the pet id falls in 300001..300007.
                pet.id = (uint)Random.Range(300001, 300008);
            }
            else
                pet.id = petId;
            // Empties the equip slots so the generated pet starts with no equipment.
            pet.equip_slot_list.Clear();

            // Level falls in 10..29 because the upper bound is excluded.
            mate.lev = Random.Range(10, 30);
            mate.name = "a" + ('a' + Random.Range(0, 6)).ToString() + Random.Range(1, 20).ToString();
            mate.pet = pet;

            return mate;
        }

        /// <summary>
        /// The main pet always gets the Pet1 command, layer and the Main position. For other pets,
        /// idx 0 tries the Pet2 slot first and then Pet3, both at Meet0; a non-zero idx tries Pet3
        /// first and then Pet2, both at Meet1. It returns null when both slots are taken. Only pets
        /// already added through AddPet count as taken, so two calls with no AddPet between them
        /// get the same slot. For example, with Pet2 in the list and idx 0, the result is Pet3 at
        /// Meet0.
        /// </summary>
        public PetCreateInfo GetPetCreateInfo(WalkMate mate, bool isMain = false, int idx = 0)
        {
            PetCreateInfo info = new PetCreateInfo();
            info.mate = mate;

            if (isMain)
            {
                info.cmd = CMD_Enum.WalkPet_Pet1;
                info.layer = Enum_Layer.pet1;
                info.pos = WalkPetPet.PetPos.Main;
                return info;
            }

            if (idx == 0)
            {
                PetCreateInfo inf1 = _petList.Find(x => { return x.cmd == CMD_Enum.WalkPet_Pet2; });
                if (inf1 == null)
                {
                    info.cmd = CMD_Enum.WalkPet_Pet2;
                    info.layer = Enum_Layer.pet2;
                    info.pos = WalkPetPet.PetPos.Meet0;
                    return info;
                }
                PetCreateInfo inf2 = _petList.Find(x => { return x.cmd == CMD_Enum.WalkPet_Pet3; });
                if (inf2 == null)
                {
                    info.cmd = CMD_Enum.WalkPet_Pet3;
                    info.layer = Enum_Layer.pet3;
                    info.pos = WalkPetPet.PetPos.Meet0;
                    return info;
                }
            }
            else
            {
                PetCreateInfo inf2 = _petList.Find(x => { return x.cmd == CMD_Enum.WalkPet_Pet3; });
                if (inf2 == null)
                {
                    info.cmd = CMD_Enum.WalkPet_Pet3;
                    info.layer = Enum_Layer.pet3;
                    info.pos = WalkPetPet.PetPos.Meet1;
                    return info;
                }
                PetCreateInfo inf1 = _petList.Find(x => { return x.cmd == CMD_Enum.WalkPet_Pet2; });
                if (inf1 == null)
                {
                    info.cmd = CMD_Enum.WalkPet_Pet2;
                    info.layer = Enum_Layer.pet2;
                    info.pos = WalkPetPet.PetPos.Meet1;
                    return info;
                }
            }

            return null;
        }

        /// <summary>
        /// Each list is cleared before it is filled, so calling this again does not duplicate
        /// entries. Entries follow the enumeration order of the DataBase dictionary. Each
        /// auto-dialog row is wrapped in a DialogAuto.
        /// </summary>
        private void LoadClientData()
        {
            _sceneList.Clear();
            var dic1 = DataBase.GetDataDictionary<WalkPetSceneVO>();
            foreach (var pair in dic1)
            {
                _sceneList.Add(pair.Value);
            }

            _dialogAskList.Clear();
            var dic2 = DataBase.GetDataDictionary<WalkPetDialogAskVO>();
            foreach (var pair in dic2)
            {
                _dialogAskList.Add(pair.Value);
            }

            _dialogMeetList.Clear();
            var dic3 = DataBase.GetDataDictionary<WalkPetDialogMeetVO>();
            foreach (var pair in dic3)
            {
                _dialogMeetList.Add(pair.Value);
            }

            _dialogAutoList.Clear();
            var dic4 = DataBase.GetDataDictionary<WalkPetDialogAutoVO>();
            foreach (var pair in dic4)
            {
                _dialogAutoList.Add(new DialogAuto(pair.Value));
            }
        }

        /// <summary>
        /// Needs exactly one argument, a string; any other count is ignored. Only the first
        /// comma-separated value is parsed as a uint and sent as the id to follow, so "123,456"
        /// sends 123. It returns true in every case.
        /// </summary>
        private bool EventLBSFollowFriend(params object[] args)
        {
            if (args == null || args.Length != 1)
                return true;

            string str = (string) args[0];
            new C2S_SNS_FRIENDS_FOLLOW_REQ().execute(new C2S_SNS_FRIENDS_FOLLOW_REQ.SnsFriendsFollowReqData()
            {
                id = str.StringToTArray<uint>(',')[0]
            });
            return true;
        }

        private bool EventFollowBack(params object[] args)
        {
            if (args == null || args.Length < 1)
                return true;
            bool b = (bool) args[0];
            return true;
        }

        /// <summary>
        /// Builds the dialog lines of one auto row in the order text1, text2, text3. It skips any
        /// slot whose text key is null or empty and resolves each key through ConvertDataMgr,
        /// defaulting to an empty string.
        /// </summary>
        public class DialogAuto
        {
            public List<PetDialog> list = new List<PetDialog>();

            public DialogAuto(WalkPetDialogAutoVO vo)
            {
                if (!string.IsNullOrEmpty(vo.text1)) list.Add(new PetDialog(ConvertDataMgr.GetTextByID(vo.text1,string.Empty), vo.actID1, vo.time1));
                if (!string.IsNullOrEmpty(vo.text2)) list.Add(new PetDialog(ConvertDataMgr.GetTextByID(vo.text2,string.Empty), vo.actID2, vo.time2));
                if (!string.IsNullOrEmpty(vo.text3)) list.Add(new PetDialog(ConvertDataMgr.GetTextByID(vo.text3,string.Empty), vo.actID3, vo.time3));
            }
        }

        public class PetDialog
        {
            public int actID;
            public string text;
            public float len;

            /// <summary>
            /// The defaults are action 0, length -1 and empty text, the same values as the optional
            /// parameters of the other constructor.
            /// </summary>
            public PetDialog()
            {
                actID = 0;
                len = -1;
                text = string.Empty;
            }

            public PetDialog(string tText, int tActID = 0, float tLen = -1)
            {
                text = tText;
                actID = tActID;
                len = tLen;
            }
        }

        /// <summary>
        /// Defaults to the Pet1 command and layer, the main-pet slot. GetPetCreateInfo overwrites
        /// these values for other pets.
        /// </summary>
        public class PetCreateInfo
        {
            public WalkPetPet.PetPos pos;
            public WalkMate mate;
            public CMD_Enum cmd = CMD_Enum.WalkPet_Pet1;
            public Enum_Layer layer = Enum_Layer.pet1;
        }

        public enum PetTalkState
        {
            Free = 0,
            BusyWithEvent,
            WaitPlayerInterMeet,
            WaitPlayerInterAsk
        }
    }
}
