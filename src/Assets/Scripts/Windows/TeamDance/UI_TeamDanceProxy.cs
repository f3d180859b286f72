/*
 * Holds state and server requests for the team dance mode. The constructor loads every ShowVO
 * record into showDic; OnCreate creates the team dance DancePetDataCtr that the start, stop,
 * result and score calls delegate to, and OnDispose disposes it and clears teamID, so those calls
 * belong between the two. Room setup fills showRoomData from a show record and its map record,
 * which CheckIsCanStart, IsResetToNull and RecruitPerson later read. Team actions (create, join,
 * kick or leave, start, set score, state query) each build one request object and execute it,
 * while recruiting and restarting only dispatch local events.
 */
namespace melbeVo
{
    /// <summary>
    /// UI_TeamDanceProxy
    /// </summary>
    public class UI_TeamDanceProxy : ProxyBasic
    {
        private DancePetDataCtr petCtr;
        /// <summary>
        /// Current room, built by InitRoomData; null until then.
        /// </summary>
        public ShowRoomData showRoomData;
        public int restCount = 3;
        public int totalCount = 3;
        public bool curIsWin;

        private System.Collections.Generic.Dictionary<string, ShowVO> showDic = new System.Collections.Generic.Dictionary<string, ShowVO>();
        public bool IsSelfLeave;
        public bool IsKickOut;
        public bool IsInTeam;
        public bool isStartDance;
        public uint teamID;
        public int challengeCount;
        public bool isHadStart;
        public Enum_challengeType challengeType;

        public UI_TeamDanceProxy(string NAME)
            : base(NAME)
        {
            // Replaces the field's initial empty dictionary with all ShowVO records from the
            // database.
            showDic = DataBase.GetDataDictionary<ShowVO>();
        }

        public override void OnCreate()
        {
            petCtr = new DancePetDataCtr(Enum_PetOutType.TeamDance);
        }

        public override void OnDispose()
        {
            petCtr.Dispose();
            teamID = 0;
        }

        public DancePetDataCtr GetPetCtr()
        {
            return petCtr;
        }


        public void InitData(ShowRoomData _room, proto.Pet _mine)
        {
            // The room always comes from the fixed show id here; the passed-in _room is
            // overwritten and _mine is not read.
            var show_vo = getShowByID("102001");
            _room = InitRoomData(show_vo);
            showRoomData = _room;
            // Pushes the show's finishScore as the target to petCtr together with its current
            // trained pet data.
            petCtr.UpdateTarget(show_vo.finishScore, null, null, petCtr.trainPetDatas, false, false, true);
        }

        public ShowRoomData InitRoomData(ShowVO _vo)
        {
            ShowRoomData data = new ShowRoomData();
            data.showVo = _vo;
            data.showMapVo = DataBase.GetData<ShowMapVO>(_vo.MapId.ToString());
            // Also pushes the dance target score and stores the room on the proxy, so callers get
            // it both as the return value and in showRoomData.
            petCtr.UpdateDanceTarget(_vo.finishScore, null, null);
            showRoomData = data;
            return data;
        }

        public bool CheckIsCanStart()
        {
            bool isCanStart = true;
            // Decided by the social proxy from this show's actionforce value; showRoomData must
            // already be set.
            isCanStart = socialProxy().CheckIsCanStart(showRoomData.showVo.actionforce);
            return isCanStart;
        }


        private UI_CommonSocialProxy socialProxy()
        {
            return (UI_CommonSocialProxy)facade.GetProxy(UI_CommonSocialCommand.NAME);
        }

        /// <summary>
        /// Returns the first record for the map whose lvlId is 1, in dictionary enumeration order,
        /// or null when none matches.
        /// </summary>
        public ShowVO GetShowByMapID(int map_id)
        {
            foreach (var item in showDic)
            {
                if (item.Value.MapId == map_id && item.Value.lvlId == 1)
                {
                    return item.Value;
                }
            }
            return null;
        }


        /// <summary>
        /// Linear search by record id; null when absent.
        /// </summary>
        private ShowVO getShowByID(string _id)
        {
            foreach (var item in showDic)
            {
                if (item.Value.id.Equals(_id))
                {
                    return item.Value;
                }
            }
            return null;
        }

        public void StartAll(bool is_first = true, int round_num = 1)
        {
            petCtr.StartAll(is_first, round_num);
        }

        public void StopAll()
        {
            petCtr.StopAll();
        }

        public bool PlayOverOneRound(bool is_win)
        {
            // Stops all pets, then plays the result with is_fail = !is_win, so a win calls
            // PlayResult(false); the win flag is returned unchanged.
            StopAll();
            PlayResult(!is_win);
            return is_win;
        }

        public void PlayResult(bool is_fail = true)
        {
            petCtr.PlayResult(is_fail);
        }

        public void IsResetToNull(bool is_reset_to_null = true)
        {
            // Does nothing until a room with a show record exists. When resetting (the default)
            // the fifth UpdateTarget argument is false, and the flag goes with 0 and the
            // finishScore into the scroll-to-UI event.
            if (showRoomData != null && showRoomData.showVo != null)
            {
                petCtr.UpdateTarget(showRoomData.showVo.finishScore, null, null, petCtr.trainPetDatas, !is_reset_to_null, false, true);

                facade.DispatchEvent(new GameEvent(Event_Enum.Dance_UpdateTargetScrollToUI.ToString(), 0, showRoomData.showVo.finishScore, is_reset_to_null));
            }
        }

        /// <summary>
        /// 创建队伍
        /// </summary>
        public void CreateTeam(uint player_id, uint map_id)
        {
            // player_id is not sent; the request carries the map id and the invite type held
            // statically on UI_SelectMapProxy.
            C2S_SNS_SHOW_CREATE_TEAM_REQ req = new C2S_SNS_SHOW_CREATE_TEAM_REQ();
            TeamMapData _sendData = new TeamMapData();
            _sendData.mapID = map_id;
            _sendData.type = UI_SelectMapProxy.inviteType;
            req.execute(_sendData);
        }

        /// <summary>
        /// 1号位加入队伍
        /// </summary>
        public void OneAddInTeam(uint map_id = 0, uint team_id = 0)
        {
            C2S_SNS_SHOW_JOIN_TEAM_REQ req = new C2S_SNS_SHOW_JOIN_TEAM_REQ();
            TeamMapData _sendData = new TeamMapData();
            // Both ids default to 0 when the caller has none.
            _sendData.mapID = map_id;
            _sendData.teamID = team_id;
            req.execute(_sendData);
        }

        /// <summary>
        /// 1号位踢人（把他人请离队伍）
        /// </summary>
        public void OneLeave(uint player_id, bool is_been_kick_out = false)
        {
            // true kicks player_id out of the team; false sends a plain leave for the local player
            // and ignores player_id.
            if (is_been_kick_out)
            {
                //踢出他人
                C2S_SNS_SHOW_KICKOUT_TEAM_REQ req = new C2S_SNS_SHOW_KICKOUT_TEAM_REQ();
                C2S_SNS_SHOW_KICKOUT_TEAM_REQ.KickOutData kick_out_data = new C2S_SNS_SHOW_KICKOUT_TEAM_REQ.KickOutData();
                kick_out_data.playerID = player_id;
                req.execute(kick_out_data);
            }
            else
            {
                //自己离开
                C2S_SNS_SHOW_LEAVE_TEAM_REQ req = new C2S_SNS_SHOW_LEAVE_TEAM_REQ();
                req.execute();
            }
        }

        //1号位，开始排舞
        public void StartDanceRQST()
        {
            C2S_SNS_SHOW_START_REQ req = new C2S_SNS_SHOW_START_REQ();
            req.execute();
        }

        /// <summary>
        /// 设置排舞分数，获取当前设置的各类型分数
        /// </summary>
        public void SetSelfScore()
        {
            C2S_SNS_SHOW_SET_SCORE_REQ req = new C2S_SNS_SHOW_SET_SCORE_REQ();
            // The score sent is whatever petCtr currently reports for this player.
            proto.FightScore fightScore = petCtr.GetSelfScoreData();
            req.execute(new C2S_SNS_SHOW_SET_SCORE_REQ.FightScoreData() { score = fightScore });
        }

        public void RecruitPerson(uint team_id, string map_id, Enum_ShowRecruitType show_recruit_type = Enum_ShowRecruitType.All)
        {
            // The message joins the nickname and the localized map name with a comma and formats
            // them into text 190, so showMapVo must be set. Event arguments are ordered message,
            // team id, text 1203, map id, recruit type.
            string _info = GameProxy.m_PlayerInfo.playervo.nickname + "," + ConvertDataMgr.GetTextByID(showRoomData.showMapVo.name.ToString());
            string con = ConvertDataMgr.GetTextByID("190", _info);
            string onlyName = ConvertDataMgr.GetTextByID("1203");

            facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_RecruitPerson.ToString(), con, team_id, onlyName, map_id, show_recruit_type));
        }

        public void ReStartTeam()
        {
            // No request is sent here; only a local Team_CleanTeamProgressRSP event with null data
            // is dispatched.
            facade.DispatchEvent(new GameEvent(Event_Enum.Team_CleanTeamProgressRSP.ToString(), null));
        }


        public void ShowQueryStartReq()
        {
            C2S_SNS_SHOW_QUERY_STATE_REQ req = new C2S_SNS_SHOW_QUERY_STATE_REQ();
            req.execute();
        }
    }
}
