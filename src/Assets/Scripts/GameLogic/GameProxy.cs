/*
 * GameProxy is the game-wide proxy. OnCreate loads local language data, creates the network
 * connection, installs a table from server message ids to response types into MsgPool, and
 * subscribes four facade events: heartbeat, server time sync, chat notices and location replies.
 * OnDispose removes the same four. The class keeps the player and battle state in instance fields,
 * plus many static flags that other code reads without an instance. It estimates the server clock
 * from the last sync plus Unity real time. It also holds a static player coordinate and a queue of
 * callbacks that wait for a location reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using proto;

namespace melbeVo
{
    public class GameProxy : ProxyBasic
    {
        /// <summary>
        /// Created lazily by InitMyData, so it stays null until SetData runs; m_PlayerInfo returns
        /// this field.
        /// </summary>
        public PlayerAttr me;
        public SceneLoadMgr sceneManager;
        /// <summary>
        /// Only assigned in OnCreate; until then toUpdate does nothing.
        /// </summary>
        private Net.ConnectionProxy net;
        public Enum_BattleType curBattleType;
        public int curBattleLayer;

        /// <summary>
        /// Has exactly one slot, filled by SetData with the scene record keyed "1".
        /// </summary>
        public SceneVO[] myScene = new SceneVO[1];
		public List<ActionItemData> selectActions = new List<ActionItemData>();
        /// <summary>
        /// The static fields below are shared process-wide and outlive any single GameProxy
        /// instance, so values set before a scene change are still there afterwards.
        /// </summary>
        public static int curRandomEnemyID;
		
		public static string curRandomEnemyClothID;
		/// <summary>
		/// ResetPlayerBattleData resets this object in place, so references held elsewhere see the
		/// reset values.
		/// </summary>
		public PetBasicAttribateData selectPetBattleData = new PetBasicAttribateData();
		/// <summary>
		/// Unlike selectPetBattleData, this is replaced by a new instance on reset, so code holding
		/// the old reference keeps the old values.
		/// </summary>
		public PetBasicAttribateData enemyPetBattleData = new PetBasicAttribateData();
		public List<proto.Motion> pvpSelfMotionList = new List<proto.Motion>();
		
		public static bool isBackFromBattle = false;
		
		public static Enum_taskType curTaskType = Enum_taskType.Normal;
		public static bool IsStoryGuide = false;

		public static Enum_PvpType PvpType = Enum_PvpType.None;
		public static bool IsNeedGuidePVP = false;
		public static bool IsSkipStory = false;
        
        public static proto.ChatData.ShowData enterTeamData;
		public StageItemData curSelectStageItemData;

        public StageItemData nextStageItemData;

		/// <summary>
		/// Cached by m_PlayerInfo on first access, so static callers can reach the registered proxy
		/// without looking it up each time.
		/// </summary>
		private static GameProxy _proxy;
        
        #region 服务器时间

        // 服务器的时间（保存的是联系服条普通初始化的时间，本地的UTC时间）
        static private long m_ServerTime = (long)-1;
        // 上一次同步时间-本地时间（判断经历了几帧，可能是0.001，0.002）
        static private float m_LastTime = (float)0;

        #endregion
        
        // 当前打分数据
        static private ScoreTipDataUI curScoreTipData = new ScoreTipDataUI();

		#region 离线私聊数据
		// 离线私聊 数据存储
		static public PrivateChatDataMgr pChatMgr = new PrivateChatDataMgr();
		#endregion

		public GameProxy(string NAME)
            : base(NAME)
        {

        }

        /// <summary>
        /// Forwards the per-frame tick to the connection; the null check covers calls made before
        /// OnCreate.
        /// </summary>
        public void toUpdate()
        {
            if (net != null) net.toUpdate();
        }
        /// <summary>
        /// The language data is loaded before anything else here, then the connection and handler
        /// table are built, and only after that are the event listeners attached.
        /// </summary>
        public override void OnCreate()
        {
            DataBase.LoadLocalData<LocalLanguageVO>("LocalLanguage/LocalLanguage");
            
            // Each OnCreate builds a new connection object; the previous one, if any, is not
            // touched here.
            net = new Net.ConnectionProxy("ConnectionProxy");
            sceneManager = SceneLoadMgr.instance;

            //初始化消息映射
            var MSG_handlerPool = new System.Collections.Generic.Dictionary<ushort, Type>();
// Each entry maps a 16-bit message id to the type that handles it; Dictionary.Add throws
// ArgumentException on a repeated key, so any id added later must not already be in this list.
MSG_handlerPool.Add( 4097, typeof( melbeVo.Net.S2C_LOGIN_RSP_rspn ) );
MSG_handlerPool.Add( 4099, typeof( melbeVo.Net.S2C_HEART_BEAT_RSP_rspn ) );
MSG_handlerPool.Add( 4113, typeof( melbeVo.Net.S2C_FETCH_SCENE_OUTPUT_RSP_rspn ) );
MSG_handlerPool.Add( 4129, typeof( melbeVo.Net.S2C_SET_PLAYER_INFO_RSP_rspn ) );
MSG_handlerPool.Add( 4131, typeof( melbeVo.Net.S2C_SET_PLAYER_NICKNAME_RSP_rspn ) );
MSG_handlerPool.Add( 4103, typeof( melbeVo.Net.S2C_SET_GUIDE_STATE_RSP_rspn ) );
MSG_handlerPool.Add( 4117, typeof( melbeVo.Net.S2C_MARK_SCENE_OUTPUT_RSP ) );
MSG_handlerPool.Add( 4141, typeof( melbeVo.Net.S2C_SIGN_IN_RSP ) );
MSG_handlerPool.Add( 4149, typeof( melbeVo.Net.S2C_SPOT_QUERY_AND_MARK_RSP ) );
MSG_handlerPool.Add( 4124, typeof( melbeVo.Net.S2C_SCENE_THEME_SET_RSP ) );
MSG_handlerPool.Add( 4101, typeof( melbeVo.Net.S2C_GM_COMMAND_RSP ) );
MSG_handlerPool.Add( 4133, typeof( melbeVo.Net.S2C_BUY_GOLD_RSP ) );
MSG_handlerPool.Add( 4143, typeof( melbeVo.Net.S2C_BUY_GOLD_QUERY_RSP ) );
MSG_handlerPool.Add( 4139, typeof( melbeVo.Net.S2C_GET_SP_OUTPUT_RSP ) );
MSG_handlerPool.Add( 4151, typeof( melbeVo.Net.S2C_CLIENT_LOG_RSP ) );
MSG_handlerPool.Add( 4157, typeof( melbeVo.Net.S2C_DROP_CROP_FEED_RSP ) );

MSG_handlerPool.Add( 8229, typeof( melbeVo.Net.S2C_QUERY_ACTIVE_PET_RSP ) );
MSG_handlerPool.Add( 8193, typeof( melbeVo.Net.S2C_TRAIN_QUERY_RSP_rspn ) );
MSG_handlerPool.Add( 8195, typeof( melbeVo.Net.S2C_TRAIN_DONE_RSP_rspn ) );
MSG_handlerPool.Add( 8209, typeof( melbeVo.Net.S2C_FEED_QUERY_RSP_rspn ) );
MSG_handlerPool.Add( 8213, typeof( melbeVo.Net.S2C_FEED_USE_RSP ) );
MSG_handlerPool.Add( 8215, typeof( melbeVo.Net.S2C_TOUCH_PET_RSP ) );

MSG_handlerPool.Add( 8225, typeof( melbeVo.Net.S2C_QUERY_PETS_RSP ) );
MSG_handlerPool.Add( 8241, typeof( melbeVo.Net.S2C_EQUIP_PET_RSP ) );
MSG_handlerPool.Add( 8231, typeof( melbeVo.Net.S2C_RENAME_PET_RSP ) );
MSG_handlerPool.Add( 8227, typeof( melbeVo.Net.S2C_ACTIVE_PET_RSP ) );
MSG_handlerPool.Add( 4105, typeof( melbeVo.Net.S2C_INIT_PET_RSP ) );

MSG_handlerPool.Add( 8243, typeof( melbeVo.Net.S2C_QUERY_TALENT_RSP ) );
MSG_handlerPool.Add( 8245, typeof( melbeVo.Net.S2C_PLACE_TALENT_RSP ) );
MSG_handlerPool.Add( 8247, typeof( melbeVo.Net.S2C_BREAK_TALENT_RSP ) );
MSG_handlerPool.Add( 8249, typeof( melbeVo.Net.S2C_TALENT_LOTTERY_RSP ) );
MSG_handlerPool.Add( 8251, typeof( melbeVo.Net.S2C_UPGRADE_EQUIP_SLOT_RSP ) );
MSG_handlerPool.Add( 8255, typeof( melbeVo.Net.S2C_QUERY_EQUIP_PIECE_RSP ) );
MSG_handlerPool.Add( 8289, typeof( melbeVo.Net.S2C_MARK_EQUIP_VIEWED_RSP ) );

MSG_handlerPool.Add( 8257, typeof( melbeVo.Net.S2C_MOTION_QUERY_rspn ) );
MSG_handlerPool.Add( 8259, typeof( melbeVo.Net.S2C_MOTION_UPGRADE_rspn ) );
MSG_handlerPool.Add( 8261, typeof( melbeVo.Net.S2C_MOTION_MARK_VIEWED_rspn ) );

MSG_handlerPool.Add( 8273, typeof( melbeVo.Net.S2C_STAGE_rspn ) );
MSG_handlerPool.Add( 8275, typeof( melbeVo.Net.S2C_STAGE_PASS_rspn ) );
MSG_handlerPool.Add( 8279, typeof( melbeVo.Net.S2C_EASY_PASS_STAGE_RSP ) );
MSG_handlerPool.Add( 8277, typeof( melbeVo.Net.S2C_START_STAGE_FIGHT_rspn ) );
MSG_handlerPool.Add( 8281, typeof( melbeVo.Net.S2C_CLEAR_HARD_STAGE_GOT_TALENT_FLAG_RSP ) );
MSG_handlerPool.Add( 8283, typeof( melbeVo.Net.S2C_FETCH_STAGE_REWARD_RSP ) );
MSG_handlerPool.Add( 8287, typeof( melbeVo.Net.S2C_FETCH_CHAPTER_AWARD_RSP ) );
MSG_handlerPool.Add( 8285, typeof( melbeVo.Net.S2C_MARK_NEW_NORMAL_STAGE_PASSED_RSP ) );

MSG_handlerPool.Add( 12291, typeof( melbeVo.Net.S2C_FIGHT_READY_QUERY_rspn ) );

MSG_handlerPool.Add( 12315, typeof( melbeVo.Net.S2C_ARENA_INFO_rspn ) );
MSG_handlerPool.Add( 12317, typeof( melbeVo.Net.S2C_ARENA_FETCH_CUP_CHEST_rspn ) );
MSG_handlerPool.Add( 12305, typeof( melbeVo.Net.S2C_ARENA_MATCH_rspn ) );
MSG_handlerPool.Add( 12307, typeof( melbeVo.Net.S2C_ARENA_LEAVE_MATCH_rspn ) );
MSG_handlerPool.Add( 12309, typeof( melbeVo.Net.S2C_ARENA_BATTLE_SYNC_NOTICE_rspn ) );
MSG_handlerPool.Add( 12311, typeof( melbeVo.Net.S2C_ARENA_SET_SCORE_rspn ) );
MSG_handlerPool.Add( 12313, typeof( melbeVo.Net.S2C_ARENA_SET_MOTION_rspn ) );
MSG_handlerPool.Add( 12321, typeof( melbeVo.Net.S2C_ARENA_ROBOT_STAGE_START_RSP ) );
MSG_handlerPool.Add( 12323, typeof( melbeVo.Net.S2C_ARENA_ROBOT_STAGE_PASS_RSP ) );
MSG_handlerPool.Add( 12324, typeof( melbeVo.Net.S2C_ARENA_MATCHING_FAIL_NOTICE ) );

MSG_handlerPool.Add( 12337, typeof( melbeVo.Net.S2C_CHALLENGE_QUERY_RSP ) );
MSG_handlerPool.Add( 12339, typeof( melbeVo.Net.S2C_CHALLENGE_START_RSP ) );
MSG_handlerPool.Add( 12341, typeof( melbeVo.Net.S2C_CHALLENGE_FINISH_RSP ) );
MSG_handlerPool.Add( 12343, typeof( melbeVo.Net.S2C_CHALLENGE_FETCH_REWARD_RSP ) );

MSG_handlerPool.Add( 8305, typeof( melbeVo.Net.S2C_MISSION_QUERY_RSP ) );
MSG_handlerPool.Add( 8307, typeof( melbeVo.Net.S2C_MISSION_FETCH_REWARDS_rspn ) );
MSG_handlerPool.Add( 8309, typeof( melbeVo.Net.S2C_MISSION_FETCH_ACTIVENESS_RSP ) );
MSG_handlerPool.Add( 8337, typeof( melbeVo.Net.S2C_ORDER_MISSION_QUERY_RSP ) );
MSG_handlerPool.Add( 8339, typeof( melbeVo.Net.S2C_ORDER_MISSION_COMMIT_RSP ) );
MSG_handlerPool.Add( 8341, typeof( melbeVo.Net.S2C_ORDER_MISSION_GIVE_UP_RSP ) );
MSG_handlerPool.Add( 8343, typeof( melbeVo.Net.S2C_ORDER_MISSION_CLEAR_CD_RSP ) );
MSG_handlerPool.Add( 8347, typeof( melbeVo.Net.S2C_ORDER_MISSION_MARK_VIEWED_RSP ) );
MSG_handlerPool.Add( 8349, typeof( melbeVo.Net.S2C_ORDER_MISSION_QUERY_ITEM_RSP ) );

MSG_handlerPool.Add( 4155, typeof( melbeVo.Net.S2C_BUY_CROP_FEED_CAPACITY_RSP ) );

MSG_handlerPool.Add( 8321, typeof( melbeVo.Net.S2C_SHOP_QUERY_rspn ) );
MSG_handlerPool.Add( 8323, typeof( melbeVo.Net.S2C_SHOP_BUY_rspn ) );
MSG_handlerPool.Add( 8325, typeof( melbeVo.Net.S2C_SHOP_QUERY_SP_BUY_COUNT_rspn ) );

MSG_handlerPool.Add( 16401, typeof( melbeVo.Net.S2C_SNS_WALK_START_RSP ) );
MSG_handlerPool.Add( 16403, typeof( melbeVo.Net.S2C_SNS_WALK_QUIT_RSP ) );
MSG_handlerPool.Add( 16405, typeof( melbeVo.Net.S2C_SNS_WALK_EVENT_ANSWER_RSP ) );
MSG_handlerPool.Add( 16407, typeof( melbeVo.Net.S2C_SNS_WALK_EVENT_BEGIN_NOTICE ) );
MSG_handlerPool.Add( 16409, typeof( melbeVo.Net.S2C_SNS_WALK_EVENT_END_NOTICE ) );
MSG_handlerPool.Add( 16411, typeof( melbeVo.Net.S2C_SNS_WALK_REWARD_NOTICE ) );
MSG_handlerPool.Add( 16413, typeof( melbeVo.Net.S2C_SNS_WALK_STOP_NOTICE ) );
MSG_handlerPool.Add( 16415, typeof( melbeVo.Net.S2C_SNS_WALK_QUERY_MAP_RSP ) );
MSG_handlerPool.Add( 16497, typeof( melbeVo.Net.S2C_SNS_FRIENDS_QUERY_LIST_RSP ) );
MSG_handlerPool.Add( 16499, typeof( melbeVo.Net.S2C_SNS_FRIENDS_QUERY_RSP ) );
MSG_handlerPool.Add( 16501, typeof( melbeVo.Net.S2C_SNS_FRIENDS_FILTER_RSP ) );
MSG_handlerPool.Add( 16503, typeof( melbeVo.Net.S2C_SNS_FRIENDS_FOLLOW_RSP ) );
MSG_handlerPool.Add( 16505, typeof( melbeVo.Net.S2C_SNS_FRIENDS_UNFOLLOW_RSP ) );
MSG_handlerPool.Add( 16513, typeof( melbeVo.Net.S2C_SNS_HOME_QUERY_RSP ) );
MSG_handlerPool.Add( 16515, typeof( melbeVo.Net.S2C_SNS_HOME_HEI_RSP ) );
MSG_handlerPool.Add( 16539, typeof( melbeVo.Net.S2C_SNS_HOME_MO_RSP ) );
MSG_handlerPool.Add( 16519, typeof( melbeVo.Net.S2C_SNS_HOME_MESSAGE_QUERY_RSP ) );
MSG_handlerPool.Add( 16521, typeof( melbeVo.Net.S2C_SNS_HOME_MESSAGE_LEAVE_RSP ) );
MSG_handlerPool.Add( 16527, typeof( melbeVo.Net.S2C_SNS_HOME_MESSAGE_SET_READ_RSP ) );
MSG_handlerPool.Add( 16529, typeof( melbeVo.Net.S2C_SNS_TREASURY_QUERY_RSP ) );
MSG_handlerPool.Add( 16531, typeof( melbeVo.Net.S2C_SNS_TREASURY_HELP_RSP ) );
MSG_handlerPool.Add( 16533, typeof( melbeVo.Net.S2C_SNS_TREASURY_ROB_RSP ) );
MSG_handlerPool.Add( 16535, typeof( melbeVo.Net.S2C_SNS_TREASURY_FETCH_RSP ) );
MSG_handlerPool.Add( 16537, typeof( melbeVo.Net.S2C_SNS_HOME_LOG_RSP ) );
MSG_handlerPool.Add( 16523, typeof( melbeVo.Net.S2C_SNS_HOME_HEI_QUERY_SICK_RSP ) );
MSG_handlerPool.Add( 16525, typeof( melbeVo.Net.S2C_SNS_HOME_HEI_CLEAR_SICK_RSP ) );
MSG_handlerPool.Add( 16545, typeof( melbeVo.Net.S2C_SNS_NEST_QUERY_RSP ) );
MSG_handlerPool.Add( 16547, typeof( melbeVo.Net.S2C_SNS_NEST_CHEST_FETCH_RSP ) );
MSG_handlerPool.Add( 16433, typeof( melbeVo.Net.S2C_SNS_DANCE_START_RSP ) );
MSG_handlerPool.Add( 16435, typeof( melbeVo.Net.S2C_SNS_DANCE_FINISH_RSP ) );
MSG_handlerPool.Add( 16437, typeof( melbeVo.Net.S2C_SNS_DANCE_CHECK_START_RSP ) );
MSG_handlerPool.Add( 16439, typeof( melbeVo.Net.S2C_SNS_DANCE_CHECK_FINISH_RSP ) );
MSG_handlerPool.Add( 16441, typeof( melbeVo.Net.S2C_SNS_DANCE_QUIZ_START_NOTICE ) );
MSG_handlerPool.Add( 16447, typeof( melbeVo.Net.S2C_SNS_DANCE_QUIZ_FINISH_NOTICE ) );
MSG_handlerPool.Add( 16443, typeof( melbeVo.Net.S2C_SNS_DANCE_QUIZ_ANSWER_RSP ) );
MSG_handlerPool.Add( 16445, typeof( melbeVo.Net.S2C_SNS_DANCE_POPULARITY_NOTICE ) );
MSG_handlerPool.Add( 16465, typeof( melbeVo.Net.S2C_SNS_SHOW_CREATE_TEAM_RSP ) );
MSG_handlerPool.Add( 16467, typeof( melbeVo.Net.S2C_SNS_SHOW_JOIN_TEAM_RSP ) );
MSG_handlerPool.Add( 16469, typeof( melbeVo.Net.S2C_SNS_SHOW_LEAVE_TEAM_RSP ) );
MSG_handlerPool.Add( 16471, typeof( melbeVo.Net.S2C_SNS_SHOW_KICKOUT_TEAM_RSP ) );
MSG_handlerPool.Add( 16473, typeof( melbeVo.Net.S2C_SNS_SHOW_TEAM_UPDATE_NOTICE ) );
MSG_handlerPool.Add( 16475, typeof( melbeVo.Net.S2C_SNS_SHOW_START_RSP ) );
MSG_handlerPool.Add( 16477, typeof( melbeVo.Net.S2C_SNS_SHOW_START_NOTICE ) );
MSG_handlerPool.Add( 16479, typeof( melbeVo.Net.S2C_SNS_SHOW_FINISH_NOTICE ) );
MSG_handlerPool.Add( 16481, typeof( melbeVo.Net.S2C_SNS_SHOW_SET_SCORE_RSP ) );
MSG_handlerPool.Add( 16483, typeof( melbeVo.Net.S2C_SNS_SHOW_QUERY_STATE_RSP ) );
MSG_handlerPool.Add( 16485, typeof( melbeVo.Net.S2C_SNS_SHOW_QUERY_COUNT_RSP ) );

MSG_handlerPool.Add( 16393, typeof( melbeVo.Net.S2C_CHAT_NOTICE_rspn ) );
MSG_handlerPool.Add( 16391, typeof( melbeVo.Net.S2C_CHAT_rspn ) );
MSG_handlerPool.Add( 16389, typeof( melbeVo.Net.S2C_CHAT_LEAVE_rspn ) );
MSG_handlerPool.Add( 16387, typeof( melbeVo.Net.S2C_CHAT_ENTER_rspn ) );
MSG_handlerPool.Add( 8369, typeof( melbeVo.Net.S2C_TITLE_QUERY_rspn ) );
MSG_handlerPool.Add( 8371, typeof( melbeVo.Net.S2C_TITLE_UNLOCK_rspn ) );

MSG_handlerPool.Add( 8199, typeof( melbeVo.Net.S2C_USE_TRAIN_FEED_RSP ) );
MSG_handlerPool.Add( 8197, typeof( melbeVo.Net.S2C_QUERY_TRAIN_FEED_RSP ) );
MSG_handlerPool.Add( 8253, typeof( melbeVo.Net.S2C_EQUIP_LOTTERY_RSP ) );

MSG_handlerPool.Add( 4135, typeof( melbeVo.Net.S2C_QUERY_MAIL_RSP ) );
MSG_handlerPool.Add( 4137, typeof( melbeVo.Net.S2C_SET_MAIL_READ_RSP ) );

MSG_handlerPool.Add( 4145, typeof( melbeVo.Net.S2C_QUERY_AUTO_FEED_OPTS_RSP ) );
MSG_handlerPool.Add( 4147, typeof( melbeVo.Net.S2C_SET_AUTO_FEED_OPTS_RSP ) );

// These handler types live in the global namespace rather than melbeVo.Net, so the global::
// qualifier is needed to name them.
MSG_handlerPool.Add( 8385, typeof( global::S2C_TRAINER_QUERY_RANKING_RSP ) );
MSG_handlerPool.Add( 8387, typeof( global::S2C_TRAINER_FETCH_AWARD_RSP ) );
MSG_handlerPool.Add( 8389, typeof( global::S2C_TRAINER_CHECK_RSP ) );
MSG_handlerPool.Add( 8391, typeof( global::S2C_TRAINER_START_RSP ) );
MSG_handlerPool.Add( 8393, typeof( global::S2C_TRAINER_FINISH_RSP ) );
MSG_handlerPool.Add( 8395, typeof( global::S2C_TRAINER_QUERY_POWER_DETAIL_RSP ) );

MSG_handlerPool.Add( 8705, typeof( global::S2C_ATLAS_QUERY_MENU_RSP ) );
MSG_handlerPool.Add( 8707, typeof( global::S2C_ATLAS_QUERY_RSP ) );
MSG_handlerPool.Add( 8709, typeof( global::S2C_ATLAS_UPDATE_RSP ) );
MSG_handlerPool.Add( 8291, typeof( melbeVo.Net.S2C_QUERY_STAGE_ATLAS_RSP ) );
MSG_handlerPool.Add( 8711, typeof( global::S2C_ATLAS_MARK_NEW_FLAG_RSP ) );

MSG_handlerPool.Add( 8417, typeof( melbeVo.Net.S2C_FARM_QUERY_RSP ) );
MSG_handlerPool.Add( 8419, typeof( melbeVo.Net.S2C_FARM_OPEN_RSP ) );
MSG_handlerPool.Add( 8421, typeof( melbeVo.Net.S2C_FARM_GROW_RSP ) );
MSG_handlerPool.Add( 8423, typeof( melbeVo.Net.S2C_FARM_HARVEST_RSP ) );
MSG_handlerPool.Add( 8425, typeof( melbeVo.Net.S2C_FARM_SPEED_UP_RSP ) );

MSG_handlerPool.Add( 8961, typeof( melbeVo.Net.S2C_FURNITURE_QUERY_RSP ) );
MSG_handlerPool.Add( 8963, typeof( melbeVo.Net.S2C_FURNITURE_PUT_ON_RSP ) );
MSG_handlerPool.Add( 8965, typeof( melbeVo.Net.S2C_FURNITURE_TAKE_OFF_RSP ) );
MSG_handlerPool.Add( 8979, typeof( melbeVo.Net.S2C_COMBINE_QUERY_RSP ) );
MSG_handlerPool.Add( 8977, typeof( melbeVo.Net.S2C_COMBINE_RSP ) );
MSG_handlerPool.Add( 8981, typeof( melbeVo.Net.S2C_COMBINE_BUY_RSP ) );

MSG_handlerPool.Add( 8449, typeof( global::S2C_LOTTERY_QUERTY_rspn ) );
MSG_handlerPool.Add( 8451, typeof( global::S2C_LOTTERY_RUN_rspn ) );
MSG_handlerPool.Add( 8453, typeof( global::S2C_LOTTERY_RESET_rspn ) );

            // The finished table replaces whatever MsgPool held before as a whole; it is not
            // merged into it.
            MsgPool.MSG_handlerPool = MSG_handlerPool;

			//开启心跳
			Func<object[], bool> xx = EventStartHeartBeat;
			// The heartbeat is not sent on a timer from here; a request goes out once each time
			// Game_StartHeartBeat is dispatched.
			facade.AddEvent(Event_Enum.Game_StartHeartBeat.ToString(), xx);

            //获取服务器时间
            Func<object[], bool> EventGetServTime = EventReceiveServerTime;
            facade.AddEvent(Event_Enum.Game_ReceiveServerTime.ToString(), EventGetServTime);
			
			// 监听聊天通知回复
			Func<object[], bool> funcChatBack = EventChatNoticeBack;
			facade.AddEvent(Event_Enum.UI_Chat_Notice_back.ToString(), funcChatBack);

	        // The method group is passed straight in here, while the other three are first stored
	        // in Func variables; both forms produce equal delegates.
	        facade.AddEvent(Event_Enum.WalkPet_LBSGetLocationRsp.ToString(), EventLBSGetLocationRsp);
        }

		/// <summary>
		/// New delegates built from the same method and target compare equal in C# to the ones
		/// added in OnCreate, so each RemoveEvent names the matching subscription.
		/// </summary>
		public override void OnDispose()
		{
			Func<object[], bool> xx = EventStartHeartBeat;
			facade.RemoveEvent(Event_Enum.Game_StartHeartBeat.ToString(), xx);

			Func<object[], bool> EventGetServTime = EventReceiveServerTime;
            facade.RemoveEvent(Event_Enum.Game_ReceiveServerTime.ToString(), EventGetServTime);
			
			// 监听聊天通知回复
			Func<object[], bool> funcChatBack = EventChatNoticeBack;
			facade.RemoveEvent(Event_Enum.UI_Chat_Notice_back.ToString(), funcChatBack);

	        facade.RemoveEvent(Event_Enum.WalkPet_LBSGetLocationRsp.ToString(), EventLBSGetLocationRsp);
		}

        /// <summary>
        /// 计算打分数据
        /// </summary>
        /// <param name="from">分数开始</param>
        /// <param name="to">分数结束</param>
        /// <param name="is_pet_score">战斗1,比赛0</param>
        public void FillScoreTipData(int from, int to, bool is_pet_score = true)
        {
            // True picks text id "1204" and false picks "2137"; an empty string is passed as the
            // second argument to GetTextByID.
            curScoreTipData.name = is_pet_score ?
            ConvertDataMgr.GetTextByID("1204", string.Empty) : ConvertDataMgr.GetTextByID("2137", string.Empty);
            curScoreTipData.from = from;
            curScoreTipData.to = to;
            // The data lives in the shared static curScoreTipData that m_scoreTipData exposes;
            // setting isNeedShow marks it to be shown.
            curScoreTipData.isNeedShow = true;
        }

		private void InitMyData()
        {
            // Runs only when me is null, so calling SetData again keeps the existing player object
            // and its data.
            if (me == null) me = new PlayerAttr();
		}

		public void ResetPlayerBattleData()
		{
			selectPetBattleData.Reset();
			enemyPetBattleData = new PetBasicAttribateData();
		}

        /// <summary>
        /// Needs DataBase to already hold SceneVO and LoadingTipsVO records; it also passes the
        /// whole loading-tip dictionary to the loading animation UI.
        /// </summary>
        public void SetData()
        {
            InitMyData();
            myScene[0] = DataBase.GetData<SceneVO>("1");

			UI_loading_scene_anim.SetData(DataBase.GetDataDictionary<LoadingTipsVO>());
        }

        /// <summary>
        /// Returning true is the handler result for every call; the request itself is
        /// fire-and-forget.
        /// </summary>
        private bool EventStartHeartBeat(object[] args)
        {
            new C2S_HEART_BEAT_REQ_rqst().execute();
            return true;
        }

        #region 服务器时间
        
        /// <summary>
        /// 返回服务器（正确UTC）时间戳
        /// </summary>
        static public long ServerTimestamp
        {
            // Result equals the last synced timestamp plus the whole seconds of real time since
            // that sync. For example, m_ServerTime 1000 synced at realtimeSinceStartup 5.0, read
            // at 7.9, gives 1000 + (long)2.9 = 1002.
            get
            {             
                // A negative value means no sync has happened yet, so the clock is seeded once
                // from local time and the elapsed part starts at zero.
                if (m_ServerTime < 0)
                {
                    m_ServerTime = UIHelper.DateTime2Timestamp(DateTime.Now.ToLocalTime());
                    // 初始化时，时间差为0
                    m_LastTime   = Time.realtimeSinceStartup;
                }
                // Time.realtimeSinceStartup keeps counting while the game is paused or
                // time-scaled, so the estimate keeps moving at real speed.
                return m_ServerTime + (long)(Time.realtimeSinceStartup - m_LastTime);
            }
        }

        /// <summary>
        /// 获取服务器当前时间
        /// </summary>
        static public DateTime ServerTime
        {
            get
            {
                // Converts the same estimate through UIHelper, so ServerTime and ServerTimestamp
                // always agree.
                return UIHelper.Timestamp2DateTime(ServerTimestamp);
            }
        }

        /// <summary>
        /// Expects exactly one argument, and it must be a boxed long: unboxing another numeric type
        /// such as int throws InvalidCastException.
        /// </summary>
        private bool EventReceiveServerTime(object[] args)
        {
            // Any other argument count is ignored, and the clock keeps its previous base.
            if (args == null || args.Length != 1) return true;
            // The base and the reference point are replaced together, so elapsed time is counted
            // from this moment.
            m_ServerTime       = (long)args[0];            
            // 时间没有接受到就是当前时间，然后根据回执写0.001之类误差非常小.先记录当前时间，然后可以忽略当前计算结果
            m_LastTime         = Time.realtimeSinceStartup;
            // 接受到服务器时间之后开启声音播放(小时心跳)
            facade.DispatchEvent(new GameEvent(Event_Enum.Home_TryPlayAudioZhong.ToString()));
            // The Home_TryPlayAudioZhong event is dispatched only after a valid time arrives; the
            // early return above skips it.
            return true;
        }

        /// <summary>
        /// Gives static access to the shared score data that FillScoreTipData fills; assigning it
        /// replaces the object for all readers.
        /// </summary>
        static public ScoreTipDataUI m_scoreTipData
        {
            get
            {
                return curScoreTipData;
            }
            set
            {
                curScoreTipData = value;
            }
        }
        #endregion

        static public PlayerAttr m_PlayerInfo
        {
            get
            {
                // The `as` cast gives null if the proxy registered under GameCommand.NAME is
                // missing or of another type, and the next line then throws
                // NullReferenceException. The proxy must be registered before the first access.
                if (_proxy == null)
                    _proxy = Facade.instance.GetProxy(GameCommand.NAME) as GameProxy;
                return _proxy.me;
            }
        }

		/// <summary>
		/// Expects one SNS_CHAT_NOTICE argument, which the cast checks at runtime; a wrong type
		/// throws InvalidCastException.
		/// </summary>
		private bool EventChatNoticeBack(object[] args)
		{
			if (args == null || args.Length != 1) return true;

			// pChatMgr is public static and can be reassigned, which is why it is checked for null
			// before use.
			SNS_CHAT_NOTICE notic = (SNS_CHAT_NOTICE)args[0];
			if (pChatMgr != null)
				pChatMgr.DataNotice(notic, false);
			
			return true;
		}

        #region 玩家坐标
        /// <summary>
        /// Default coordinate returned by GetMyLocation; EventLBSGetLocationRsp changes this object
        /// in place.
        /// </summary>
        private static proto.LatLng _myLocation = new LatLng()
        {
            lat = 31.131183624267578,
            lng = 121.40294647216797
        };

        /// <summary>
        /// Reply handling runs only while this is true; it is reset to false after each handled
        /// reply.
        /// </summary>
        private static bool _isWaitLocationRsp = false;
        /// <summary>
        /// Callbacks waiting for a location reply; all of them are called and then cleared when a
        /// reply is handled.
        /// </summary>
        static List<System.Action<LatLng>> _getLocationCallbackList = new List<System.Action<LatLng>>();

        /// <summary>
        /// Int overload of Random.Range, so the result is 50 to 99 inclusive; neither a nor b is
        /// read.
        /// </summary>
        public static long CalLatLngDis(LatLng a, LatLng b)
        {
            return UnityEngine.Random.Range(50, 100);
        }

        /// <summary>
        /// Calls the callback at once, on the caller's thread, with the current static coordinate;
        /// it neither queues the callback nor sets the wait flag.
        /// </summary>
        public static void GetMyLocation(System.Action<LatLng> callback)
        {
            DebugTool.LogOrange("获取位置");
            DebugTool.LogOrange("获取位置回调");
            callback(_myLocation);
        }

        /// <summary>
        /// Replies that arrive while no request is pending are dropped before parsing, and the
        /// queued callbacks are then not called.
        /// </summary>
        private bool EventLBSGetLocationRsp(object[] args)
        {
            DebugTool.LogOrange("获取位置回调");
            if (_isWaitLocationRsp == false)
            {
                return true;
            }
            // The reply is a "lat|lng" string. For example, "10.5|20.25" gives list [10.5, 20.25],
            // so lat becomes 10.5 and lng becomes 20.25.
            if (args != null && args.Length == 1)
            {
                //回调结果
                string location = (string)args[0];

                double[] list = UIHelper.StringToTArray<double>(location, '|');
                // If parsing gives null or a count other than two, the stored coordinate is left
                // as it was, but the waiters below are still called with it.
                if (list != null && list.Length == 2)
                {
                    _myLocation.lng = list[1];
                    _myLocation.lat = list[0];
                }
            }
            // The flag is cleared before the callbacks run, so a callback that triggers a new
            // request starts from the idle state.
            _isWaitLocationRsp = false;
            //回调响应
            foreach (var item in _getLocationCallbackList)
            {
                // Every callback gets the same shared LatLng object, so a callback that changes it
                // alters the stored coordinate.
                item(_myLocation);
            }
			//回调结束，清空
            _getLocationCallbackList.Clear();
            // Clearing after the loop means all callbacks queued before this reply are served
            // exactly once.
            return true;
        }
        #endregion
    }
}
