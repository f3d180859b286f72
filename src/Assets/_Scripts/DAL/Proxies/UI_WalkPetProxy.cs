/*
 * Holds the walk-pet state: the dialogue keyword-reply table, which is loaded from the client
 * database on creation, and the rewards queued for display, plus a static map response and a
 * static simple-mode flag. AddRewards forwards each reward batch as a social award event and can
 * also merge the batch into the pending list by item id. Setting ReadyShowRewards to true
 * dispatches an event before the flag is stored. CheckInter scans the dialogue table for a keyword
 * contained in a message and returns one of three random replies.
 */
using UnityEngine;
using System.Collections.Generic;
using proto;


namespace melbeVo
{
    public class UI_WalkPetProxy : ProxyBasic
    {
        public static SNS_WALK_QUERY_MAP_RSP mapRsp;

        private bool _readyShowRewards = false;
        /// <summary>
        /// Pending rewards, merged by id in AddRewards; the list is public and is never cleared
        /// here.
        /// </summary>
        public List<Res>  _rewardsReadyToShow = new List<Res>();

        private UI_CommonSocialProxy _uiCommonSocialProxy;

        private List<WalkPetDialogInterVO> _dialogInterList = new List<WalkPetDialogInterVO>();

        public enum NameType
        {
            All, AllExceptMy, Meet, JustMy
        }

        public class TalkData
        {
            public WalkPetPet.PetPos pos;
            public bool isShow;
            public string content;
            public int id;
            public float len;
        }

        public UI_WalkPetProxy(string NAME)
			: base(NAME)
        {

        }

		/// <summary>
		/// Static, so it is shared by every instance; OnCreate resets it to false.
		/// </summary>
		public static bool IS_SIMPLE_WALK_PET = false;

		public override void OnCreate()
		{
            LoadClientData();

		    IS_SIMPLE_WALK_PET = false;
		}

		public override void OnDispose()
		{

		}

        public bool ReadyShowRewards
        {
            get
            {
                return _readyShowRewards;
            }
            set
            {
                // The event is dispatched before the field is assigned; setting false only stores
                // the flag.
                if (value == true)
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIWalkPet_ShowReadyRewards.ToString(), null));

                _readyShowRewards = value;
            }
        }

        public void AddRewards(List<Res> resList, bool toReady = false)
        {
            // Null or empty lists are ignored entirely, so no award event fires for them.
            if (resList == null || resList.Count <= 0)
                return;
	            facade.DispatchEvent(new GameEvent(Event_Enum.Social_AddAward.ToString(), ConvertDataMgr.Res2DropData(resList, false)));
            // The award event above fires whether or not the batch is queued. Queued entries merge
            // by id: batches of id 7 with amounts 3 and 4 give one entry of 7, and quality is kept
            // from the first entry added.
            if (toReady)
            {
                Res _res = null;
	
                foreach (var res in resList)
                {
                    _res = _rewardsReadyToShow.Find(x => x.id == res.id);
                    if (_res != null)
                        _res.amount += res.amount;
                    else
                        _rewardsReadyToShow.Add(new Res()
                        {
                            id = res.id, amount = res.amount, quality = res.quality
                        });
                }
            }
            
        }

        public string CheckInter(string content)
        {
            foreach (WalkPetDialogInterVO vo in _dialogInterList)
            {
                // Each key is resolved through the text table first, so the match is an ordinal,
                // case-sensitive search for the localized text, and the first match in list order
                // wins.
                if (content.Contains(ConvertDataMgr.GetTextByID(vo.key, string.Empty)))
                {
                    // The integer Range excludes 3, so each of the three answers has an equal
                    // chance.
                    int _randomVal = UnityEngine.Random.Range(0, 3);
                    switch (_randomVal)
                    {
                        case 0:
                            return ConvertDataMgr.GetTextByID(vo.ans1, string.Empty);
                        case 1:
                            return ConvertDataMgr.GetTextByID(vo.ans2, string.Empty);
                        case 2:
                            return ConvertDataMgr.GetTextByID(vo.ans3, string.Empty);
                    }
                }
            }

            // An empty string means that no keyword matched.
            return string.Empty;
        }

        private void LoadClientData()
        {
            // Clearing first keeps repeated loads from duplicating entries.
            _dialogInterList.Clear();

            Dictionary<string, WalkPetDialogInterVO> dic = DataBase.GetDataDictionary<WalkPetDialogInterVO>();
            foreach (KeyValuePair<string, WalkPetDialogInterVO> kvp in dic)
            {
                _dialogInterList.Add(kvp.Value);
            }
        }

        /// <summary>
        /// Fetched from the facade on first access and then cached.
        /// </summary>
        private UI_CommonSocialProxy TUICommonSocialProxy
        {
            get
            {
                if(_uiCommonSocialProxy == null)
                {
                    _uiCommonSocialProxy = (UI_CommonSocialProxy)facade.GetProxy(UI_CommonSocialCommand.NAME);
                }

                return _uiCommonSocialProxy;
            }
        }
    }
}
