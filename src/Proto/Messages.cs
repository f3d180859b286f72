// Requests, responses and notices between the client and the game server.
using System.Collections.Generic;
using ProtoBuf;

namespace proto
{
    /// <summary>
    /// Login request; the string members are initialized so a new instance never holds null text,
    /// while location stays null until a LatLng is assigned and is then left out of the encoded
    /// message.
    /// </summary>
    [ProtoContract]
    public class LOGIN_REQ
    {
        [ProtoMember(1)] public string token = "";
        /// <summary>
        /// The same LatLng type is sent by SNS_WALK_START_REQ, SNS_WALK_QUERY_MAP_REQ and
        /// SNS_FRIENDS_FILTER_REQ.
        /// </summary>
        [ProtoMember(2)] public LatLng location;
        [ProtoMember(3)] public string dn = "";
    }

    /// <summary>
    /// A message with no members encodes to zero bytes, so NetFrame.Pack sends a bare 8-byte frame
    /// whose length field reads 4.
    /// </summary>
    [ProtoContract] public class HEARTBEAT_REQ { }

    /// <summary>
    /// Answered by GM_COMMAND_RSP, which carries nothing but a diff_player.
    /// </summary>
    [ProtoContract]
    public class GM_COMMAND_REQ
    {
        [ProtoMember(1)] public string s = "";
    }

    /// <summary>
    /// The reply to this request is handled by S2C_SET_GUIDE_STATE_RSP_rspn, which only checks the
    /// error code and never decodes a body.
    /// </summary>
    [ProtoContract]
    public class SET_GUIDE_STATE_REQ
    {
        [ProtoMember(1)] public string state = "";
    }

    /// <summary>
    /// INIT_PET_RSP answers with a diff_player alone.
    /// </summary>
    [ProtoContract]
    public class INIT_PET_REQ
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public string name = "";
    }

    /// <summary>
    /// FETCH_SCENE_OUTPUT_RSP carries a sub_id too, under tag 3 there and tag 2 here; tags are
    /// numbered per message, so the two never collide.
    /// </summary>
    [ProtoContract]
    public class FETCH_SCENE_OUTPUT_REQ
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public uint sub_id;
        /// <summary>
        /// parts is signed, unlike id and sub_id.
        /// </summary>
        [ProtoMember(3)] public int parts;
    }

    [ProtoContract]
    public class MARK_SCENE_OUTPUT_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// The reply, SCENE_THEME_SET_RSP, holds only diff_player; S2C_SCENE_THEME_SET_RSP dispatches
    /// it and then HomeTheme_UseThemeRsp with no data.
    /// </summary>
    [ProtoContract]
    public class SCENE_THEME_SET_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// Its reply, SET_PLAYER_INFO_RSP, carries only diff_player, which S2C_SET_PLAYER_INFO_RSP_rspn
    /// dispatches before PlayerInfo_ModifyOK.
    /// </summary>
    [ProtoContract]
    public class SET_PLAYER_INFO_REQ
    {
        [ProtoMember(1)] public Date birthday;
        [ProtoMember(2)] public string headurl = "";
        /// <summary>
        /// Enum fields go on the wire as their numeric value, so renumbering SEX members changes
        /// what the server receives; FIGHTER and SNS_SHOW_FINISH_NOTICE.ENTRY use SEX as well.
        /// </summary>
        [ProtoMember(3)] public SEX sex;
        [ProtoMember(4)] public string signature = "";
    }

    /// <summary>
    /// The nickname has its own request, apart from SET_PLAYER_INFO_REQ; SET_PLAYER_NICKNAME_RSP
    /// likewise returns only diff_player.
    /// </summary>
    [ProtoContract]
    public class SET_PLAYER_NICKNAME_REQ
    {
        [ProtoMember(1)] public string nickname = "";
    }

    /// <summary>
    /// BUY_GOLD_RSP returns an id, a gold amount, bought_list and diff_player; BUY_GOLD_QUERY_REQ
    /// fetches bought_list on its own.
    /// </summary>
    [ProtoContract]
    public class BUY_GOLD_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// QUERY_MAIL_RSP answers with a list of Mail entries.
    /// </summary>
    [ProtoContract] public class QUERY_MAIL_REQ { }

    [ProtoContract]
    public class SET_MAIL_READ_REQ
    {
        /// <summary>
        /// Mail ids are 64-bit here, wider than the uint ids most other requests use, so callers
        /// must keep them as long.
        /// </summary>
        [ProtoMember(1)] public long id;
    }

    /// <summary>
    /// Answered by GET_SP_OUTPUT_RSP with reward_list and diff_player.
    /// </summary>
    [ProtoContract] public class GET_SP_OUTPUT_REQ { }

    /// <summary>
    /// S2C_SIGN_IN_RSP applies SIGN_IN_RSP.diff_player and then raises SignIn_SignInRSP without
    /// data.
    /// </summary>
    [ProtoContract] public class SIGN_IN_REQ { }

    [ProtoContract] public class BUY_GOLD_QUERY_REQ { }

    /// <summary>
    /// S2C_QUERY_AUTO_FEED_OPTS_RSP forwards the reply whole, so listeners read item_list, pet_list
    /// and opts themselves.
    /// </summary>
    [ProtoContract] public class QUERY_AUTO_FEED_OPTS_REQ { }

    [ProtoContract]
    public class SET_AUTO_FEED_OPTS_REQ
    {
        /// <summary>
        /// This is the same AutoFeedOpts type as QUERY_AUTO_FEED_OPTS_RSP.opts, so a queried value
        /// can be sent back unchanged.
        /// </summary>
        [ProtoMember(1)] public AutoFeedOpts opts;
    }

    /// <summary>
    /// S2C_SPOT_QUERY_AND_MARK_RSP forwards only the single marked flag of the reply.
    /// </summary>
    [ProtoContract]
    public class SPOT_QUERY_AND_MARK_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    [ProtoContract]
    public class CLIENT_LOG_REQ
    {
        [ProtoMember(1)] public uint id;
        /// <summary>
        /// Starts as an empty list so callers can Add without a null check; an empty list adds
        /// nothing to the encoded message.
        /// </summary>
        [ProtoMember(2)] public List<long> args = new List<long>();
    }

    /// <summary>
    /// BUY_CROP_FEED_CAPACITY_RSP answers with capacity and diff_player;
    /// ORDER_MISSION_QUERY_ITEM_RSP also reports a capacity.
    /// </summary>
    [ProtoContract] public class BUY_CROP_FEED_CAPACITY_REQ { }

    [ProtoContract]
    public class DROP_CROP_FEED_REQ
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public int amt;
    }

    /// <summary>
    /// Answered by TrainQueryRsp, whose attr_list S2C_TRAIN_QUERY_RSP_rspn passes to
    /// UI_TrainPetProxy.SetActions only while that proxy is registered.
    /// </summary>
    [ProtoContract] public class TrainQueryReq { }

    [ProtoContract]
    public class TrainDoneReq
    {
        /// <summary>
        /// TrainDoneRsp answers; its diff_player goes to UI_TrainPetProxy.SetAward when that proxy
        /// exists, and otherwise straight to Game_ProcessDiffPlayer.
        /// </summary>
        [ProtoMember(1)] public int star;
    }

    /// <summary>
    /// S2C_QUERY_TRAIN_FEED_RSP forwards only QUERY_TRAIN_FEED_RSP.item_list, as Potion_QueryRsp.
    /// </summary>
    [ProtoContract] public class QUERY_TRAIN_FEED_REQ { }

    /// <summary>
    /// USE_TRAIN_FEED_RSP returns item, pet and diff_player, which S2C_USE_TRAIN_FEED_RSP
    /// dispatches as three events.
    /// </summary>
    [ProtoContract]
    public class USE_TRAIN_FEED_REQ
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public uint pet_id;
        [ProtoMember(3)] public int count;
    }

    /// <summary>
    /// FEED_QUERY_RSP answers with an int attr_val and an item_list; FEED_ATTR travels as its
    /// numeric value.
    /// </summary>
    [ProtoContract]
    public class FEED_QUERY_REQ
    {
        [ProtoMember(1)] public FEED_ATTR type;
    }

    /// <summary>
    /// FEED_USE_RSP returns an item, a reward_list and diff_player.
    /// </summary>
    [ProtoContract]
    public class FEED_USE_REQ
    {
        [ProtoMember(1)] public uint item_id;
    }

    /// <summary>
    /// pet_exp is a signed int; TOUCH_PET_RSP answers with diff_player alone.
    /// </summary>
    [ProtoContract]
    public class TOUCH_PET_REQ
    {
        [ProtoMember(1)] public int pet_exp;
    }

    /// <summary>
    /// S2C_QUERY_PETS_RSP forwards QUERY_PETS_RSP whole as PetInfo_QueryPetsRsp.
    /// </summary>
    [ProtoContract] public class QUERY_PETS_REQ { }

    /// <summary>
    /// ACTIVE_PET_RSP and QUERY_ACTIVE_PET_RSP both carry only diff_player.
    /// </summary>
    [ProtoContract]
    public class ACTIVE_PET_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    [ProtoContract] public class QUERY_ACTIVE_PET_REQ { }

    /// <summary>
    /// name has tag 1 and id tag 2 here, while RENAME_PET_RSP numbers id 1 and name 2; fields are
    /// matched on the wire by tag, not by declaration order.
    /// </summary>
    [ProtoContract]
    public class RENAME_PET_REQ
    {
        [ProtoMember(1)] public string name = "";
        [ProtoMember(2)] public uint id;
    }

    /// <summary>
    /// EQUIP_PET_RSP returns equip_list, pet and diff_player.
    /// </summary>
    [ProtoContract]
    public class EQUIP_PET_REQ
    {
        [ProtoMember(1)] public uint pet_id;
        [ProtoMember(2)] public uint equip_id;
        [ProtoMember(3)] public bool take_off;
    }

    /// <summary>
    /// S2C_QUERY_TALENT_RSP sends the talent_list and talent_piece of QUERY_TALENT_RSP as two
    /// arguments of Talent_QueryPackRsp.
    /// </summary>
    [ProtoContract] public class QUERY_TALENT_REQ { }

    /// <summary>
    /// Answered by PLACE_TALENT_RSP; slot_idx is a signed int, unlike the two unsigned ids.
    /// </summary>
    [ProtoContract]
    public class PLACE_TALENT_REQ
    {
        [ProtoMember(1)] public uint pet_id;
        [ProtoMember(2)] public int slot_idx;
        [ProtoMember(3)] public uint talent_id;
    }

    /// <summary>
    /// BREAK_TALENT_RSP uses the same two fields and tags as QUERY_TALENT_RSP, talent_list and then
    /// talent_piece.
    /// </summary>
    [ProtoContract]
    public class BREAK_TALENT_REQ
    {
        [ProtoMember(1)] public uint talent_id;
    }

    /// <summary>
    /// TALENT_LOTTERY_RSP returns a single talent, talent_piece, res_list and diff_player.
    /// </summary>
    [ProtoContract] public class TALENT_LOTTERY_REQ { }

    /// <summary>
    /// UPGRADE_EQUIP_SLOT_RSP returns pet, equip_piece and diff_player; EQUIP_POS is sent as its
    /// numeric value.
    /// </summary>
    [ProtoContract]
    public class UPGRADE_EQUIP_SLOT_REQ
    {
        [ProtoMember(1)] public uint pet_id;
        [ProtoMember(2)] public EQUIP_POS pos;
    }

    /// <summary>
    /// EQUIP_LOTTERY_RSP answers with res_list and diff_player.
    /// </summary>
    [ProtoContract] public class EQUIP_LOTTERY_REQ { }

    /// <summary>
    /// Answered by QUERY_EQUIP_PIECE_RSP, whose single equip_piece S2C_QUERY_EQUIP_PIECE_RSP
    /// forwards.
    /// </summary>
    [ProtoContract] public class QUERY_EQUIP_PIECE_REQ { }

    [ProtoContract]
    public class MARK_EQUIP_VIEWED_REQ
    {
        /// <summary>
        /// A repeated field, so any number of ids go out in one request; the list starts empty
        /// rather than null.
        /// </summary>
        [ProtoMember(1)] public List<uint> id_list = new List<uint>();
    }

    /// <summary>
    /// QueryMotionListRsp answers with motion_list.
    /// </summary>
    [ProtoContract] public class QueryMotionListReq { }

    /// <summary>
    /// UpgradeMotionRsp returns motion, pet and diff_player.
    /// </summary>
    [ProtoContract]
    public class UpgradeMotionReq
    {
        [ProtoMember(1)] public uint id;
    }

    [ProtoContract]
    public class MOTION_MARK_VIEWED_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// QUERY_STAGE_RSP answers with a stage_list of ENTRY records plus ticket,
    /// new_normal_stage_passed and fetched_reward_list.
    /// </summary>
    [ProtoContract] public class QUERY_STAGE_REQ { }

    [ProtoContract]
    public class PASS_STAGE_REQ
    {
        [ProtoMember(1)] public uint id;
        /// <summary>
        /// rank is a STAGE_RANK here but a plain int in QUERY_STAGE_RSP.ENTRY, so comparing the two
        /// needs a cast.
        /// </summary>
        [ProtoMember(2)] public STAGE_RANK rank;
        [ProtoMember(3)] public int score;
    }

    /// <summary>
    /// S2C_START_STAGE_FIGHT_rspn dispatches START_STAGE_FIGHT_RSP.diff_player and then the whole
    /// reply as Stage_Fight_Rsp.
    /// </summary>
    [ProtoContract]
    public class START_STAGE_FIGHT_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// EASY_PASS_STAGE_RSP has diff_player and reward_list but, unlike PASS_STAGE_RSP, no
    /// first_reward_list.
    /// </summary>
    [ProtoContract]
    public class EASY_PASS_STAGE_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// CLEAR_HARD_STAGE_GOT_TALENT_FLAG_RSP carries only diff_player.
    /// </summary>
    [ProtoContract] public class CLEAR_HARD_STAGE_GOT_TALENT_FLAG_REQ { }

    [ProtoContract]
    public class FETCH_STAGE_REWARD_REQ
    {
        /// <summary>
        /// STAGE_TYPE goes on the wire as its number; FETCH_STAGE_REWARD_RSP answers with res_list
        /// and diff_player.
        /// </summary>
        [ProtoMember(1)] public STAGE_TYPE type;
    }

    [ProtoContract] public class MARK_NEW_NORMAL_STAGE_PASSED_REQ { }

    /// <summary>
    /// FETCH_CHAPTER_AWARD_RSP returns awarded_chapters, with the same field name and type that
    /// QUERY_STAGE_ATLAS_RSP carries.
    /// </summary>
    [ProtoContract]
    public class FETCH_CHAPTER_AWARD_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// S2C_QUERY_STAGE_ATLAS_RSP forwards QUERY_STAGE_ATLAS_RSP whole.
    /// </summary>
    [ProtoContract] public class QUERY_STAGE_ATLAS_REQ { }

    /// <summary>
    /// MISSION_QUERY_RSP answers with mission_list, activeness and activeness_fetched.
    /// </summary>
    [ProtoContract]
    public class MISSION_QUERY_REQ
    {
        [ProtoMember(1)] public uint major_series;
        [ProtoMember(2)] public MISSION_TYPE type;
    }

    /// <summary>
    /// MISSION_FETCH_REWARDS_RSP returns mission_list and activeness besides diff_player and
    /// res_list.
    /// </summary>
    [ProtoContract]
    public class MISSION_FETCH_REWARDS_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// MISSION_FETCH_ACTIVENESS_RSP returns an activeness_fetched list, as MISSION_QUERY_RSP does.
    /// </summary>
    [ProtoContract]
    public class MISSION_FETCH_ACTIVENESS_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// SHOP_QUERY_RSP returns pets, equipment, equip_piece and theme_list together with
    /// arena_grade.
    /// </summary>
    [ProtoContract] public class SHOP_QUERY_REQ { }

    /// <summary>
    /// Its reply is applied by S2C_SHOP_BUY_rspn; price_idx and amount are signed ints.
    /// </summary>
    [ProtoContract]
    public class SHOP_BUY_REQ
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public int price_idx;
        [ProtoMember(3)] public int amount;
    }

    /// <summary>
    /// S2C_SHOP_QUERY_SP_BUY_COUNT_rspn reads no reply body; it only logs when the error code is
    /// set.
    /// </summary>
    [ProtoContract] public class SHOP_QUERY_SP_BUY_COUNT_REQ { }

    /// <summary>
    /// ORDER_MISSION_QUERY_RSP answers with a list of OrderMission entries.
    /// </summary>
    [ProtoContract] public class ORDER_MISSION_QUERY_REQ { }

    /// <summary>
    /// The commit, give-up, clear-cd and mark-viewed requests all name an order mission by the
    /// signed int idx.
    /// </summary>
    [ProtoContract]
    public class ORDER_MISSION_COMMIT_REQ
    {
        [ProtoMember(1)] public int idx;
    }

    [ProtoContract]
    public class ORDER_MISSION_GIVE_UP_REQ
    {
        [ProtoMember(1)] public int idx;
    }

    [ProtoContract]
    public class ORDER_MISSION_CLEAR_CD_REQ
    {
        [ProtoMember(1)] public int idx;
    }

    [ProtoContract]
    public class ORDER_MISSION_MARK_VIEWED_REQ
    {
        [ProtoMember(1)] public int idx;
        /// <summary>
        /// Mark-viewed is the only order mission request with extra strings; both are initialized,
        /// so they are never null on a new instance.
        /// </summary>
        [ProtoMember(2)] public string player_headurl = "";
        [ProtoMember(3)] public string player_name = "";
    }

    /// <summary>
    /// ORDER_MISSION_QUERY_ITEM_RSP returns item_list and capacity.
    /// </summary>
    [ProtoContract] public class ORDER_MISSION_QUERY_ITEM_REQ { }

    /// <summary>
    /// S2C_TITLE_QUERY_rspn forwards TITLE_QUERY_RSP.id and res_list as two arguments of
    /// Title_QueryRsp.
    /// </summary>
    [ProtoContract]
    public class TITLE_QUERY_REQ
    {
        [ProtoMember(1)] public uint pet_id;
    }

    /// <summary>
    /// S2C_TITLE_UNLOCK_rspn raises three events from TITLE_UNLOCK_RSP, reusing Title_QueryRsp with
    /// pet.title in place of an id.
    /// </summary>
    [ProtoContract]
    public class TITLE_UNLOCK_REQ
    {
        [ProtoMember(1)] public uint pet_id;
    }

    /// <summary>
    /// S2C_TRAINER_QUERY_RANKING_RSP forwards TRAINER_QUERY_RANKING_RSP whole.
    /// </summary>
    [ProtoContract] public class TRAINER_QUERY_RANKING_REQ { }

    /// <summary>
    /// Its reply is dispatched whole by S2C_TRAINER_FETCH_AWARD_RSP, without a separate
    /// Game_ProcessDiffPlayer event.
    /// </summary>
    [ProtoContract] public class TRAINER_FETCH_AWARD_REQ { }

    /// <summary>
    /// TRAINER_CHECK_RSP answers with a long cd_time and a list of type and value pairs.
    /// </summary>
    [ProtoContract]
    public class TRAINER_CHECK_REQ
    {
        [ProtoMember(1)] public uint stage;
    }

    /// <summary>
    /// TRAINER_START_RSP returns a list of ENTRY records, each pairing a pet with a motion_list.
    /// </summary>
    [ProtoContract] public class TRAINER_START_REQ { }

    /// <summary>
    /// stage is unsigned and score signed; TRAINER_FINISH_RSP returns only diff_player.
    /// </summary>
    [ProtoContract]
    public class TRAINER_FINISH_REQ
    {
        [ProtoMember(1)] public uint stage;
        [ProtoMember(2)] public int score;
    }

    /// <summary>
    /// Answered by TRAINER_QUERY_POWER_DETAIL_RSP, which is forwarded whole as
    /// ClickTrainerPowerRsp.
    /// </summary>
    [ProtoContract] public class TRAINER_QUERY_POWER_DETAIL_REQ { }

    /// <summary>
    /// ATLAS_QUERY_MENU_RSP returns menu entries; ATLAS_UPGRADE_RSP returns a menu list of the same
    /// type.
    /// </summary>
    [ProtoContract] public class ATLAS_QUERY_MENU_REQ { }

    /// <summary>
    /// ATLAS_QUERY_RSP answers with pet_list, list and amt_list.
    /// </summary>
    [ProtoContract]
    public class ATLAS_QUERY_REQ
    {
        [ProtoMember(1)] public ATLAS_TYPE type;
        [ProtoMember(2)] public uint tab;
    }

    /// <summary>
    /// ATLAS_UPGRADE_RSP returns diff_player, atlas and menu.
    /// </summary>
    [ProtoContract]
    public class ATLAS_UPGRADE_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// ATLAS_MARK_VIEWED_RSP has no members, so its body decodes from an empty payload.
    /// </summary>
    [ProtoContract]
    public class ATLAS_MARK_VIEWED_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// Each later farm request names a land_id, and each of their replies carries one FarmLand.
    /// </summary>
    [ProtoContract] public class FARM_QUERY_REQ { }

    [ProtoContract]
    public class FARM_OPEN_REQ
    {
        [ProtoMember(1)] public uint land_id;
    }

    [ProtoContract]
    public class FARM_GROW_REQ
    {
        /// <summary>
        /// Grow is the only farm request with a second value besides land_id.
        /// </summary>
        [ProtoMember(1)] public uint land_id;
        [ProtoMember(2)] public uint item_id;
    }

    [ProtoContract]
    public class FARM_HARVEST_REQ
    {
        [ProtoMember(1)] public uint land_id;
    }

    [ProtoContract]
    public class FARM_SPEED_UP_REQ
    {
        [ProtoMember(1)] public uint land_id;
    }

    [ProtoContract] public class FURNITURE_QUERY_REQ { }

    /// <summary>
    /// Places several entries in one request; ENTRY is its own message type, so its tags restart at
    /// 1 and never clash with the outer list.
    /// </summary>
    [ProtoContract]
    public class FURNITURE_PUT_ON_REQ
    {
        [ProtoMember(1)] public List<ENTRY> list = new List<ENTRY>();
        [ProtoContract]
        public class ENTRY
        {
            [ProtoMember(1)] public uint id;
            [ProtoMember(2)] public Place place;
            /// <summary>
            /// FURNITURE_PUT_ON_RSP.ENTRY also has replaced, but as tag 2 rather than tag 3.
            /// </summary>
            [ProtoMember(3)] public ulong replaced;
        }
    }

    [ProtoContract]
    public class FURNITURE_TAKE_OFF_REQ
    {
        /// <summary>
        /// FURNITURE_TAKE_OFF_RSP returns a uniq_id of the same ulong type.
        /// </summary>
        [ProtoMember(1)] public ulong uniq_id;
    }

    /// <summary>
    /// COMBINE_RSP returns id, crop_list and diff_player.
    /// </summary>
    [ProtoContract]
    public class COMBINE_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// COMBINE_QUERY_RSP returns crop, atlas and feed lists plus furniture_amt_list; COMBINE_TYPE
    /// goes out as its number.
    /// </summary>
    [ProtoContract]
    public class COMBINE_QUERY_REQ
    {
        [ProtoMember(1)] public COMBINE_TYPE type;
    }

    /// <summary>
    /// Its nested ENTRY shares a name with FURNITURE_PUT_ON_REQ.ENTRY but is a different type, so
    /// code outside must write COMBINE_BUY_REQ.ENTRY.
    /// </summary>
    [ProtoContract]
    public class COMBINE_BUY_REQ
    {
        [ProtoMember(1)] public List<ENTRY> list = new List<ENTRY>();
        [ProtoContract]
        public class ENTRY
        {
            [ProtoMember(1)] public uint id;
            [ProtoMember(2)] public int amt;
        }
    }

    /// <summary>
    /// LOTTERY_QUERY_RSP and LOTTERY_REFRESH_RSP both answer with res_list alone.
    /// </summary>
    [ProtoContract] public class LOTTERY_QUERY_REQ { }

    /// <summary>
    /// LOTTERY_RUN_RSP returns index_list, res_list and diff_player.
    /// </summary>
    [ProtoContract]
    public class LOTTERY_RUN_REQ
    {
        [ProtoMember(1)] public bool rich_man;
    }

    [ProtoContract] public class LOTTERY_REFRESH_REQ { }

    /// <summary>
    /// QUERY_FIGHT_SCHEME_RSP answers with pet_list.
    /// </summary>
    [ProtoContract] public class QUERY_FIGHT_SCHEME_REQ { }

    /// <summary>
    /// ARENA_QUERY_INFO_RSP answers with fifteen scalar fields.
    /// </summary>
    [ProtoContract] public class ARENA_QUERY_INFO_REQ { }

    [ProtoContract] public class ARENA_FETCH_CUP_CHEST_REQ { }

    /// <summary>
    /// The enter, leave, set-score and set-motion replies have no members, so the error code in the
    /// frame header is all they carry.
    /// </summary>
    [ProtoContract] public class ARENA_ENTER_MATCHING_REQ { }

    [ProtoContract] public class ARENA_LEAVE_MATCHING_REQ { }

    [ProtoContract]
    public class ARENA_BATTLE_SET_SCORE_REQ
    {
        /// <summary>
        /// FightScore is shared with SNS_SHOW_SET_SCORE_REQ and with the PREPARE and FINISH parts
        /// of ARENA_BATTLE_SYNC_NOTICE.
        /// </summary>
        [ProtoMember(1)] public FightScore score;
    }

    [ProtoContract]
    public class ARENA_BATTLE_SET_MOTION_REQ
    {
        /// <summary>
        /// This is the same ArenaMotion type as the self and oppo lists in
        /// ARENA_BATTLE_SYNC_NOTICE.PERFORM.
        /// </summary>
        [ProtoMember(1)] public List<ArenaMotion> motion_list = new List<ArenaMotion>();
    }

    /// <summary>
    /// ARENA_ROBOT_STAGE_START_RSP answers with a motion_list.
    /// </summary>
    [ProtoContract] public class ARENA_ROBOT_STAGE_START_REQ { }

    /// <summary>
    /// ARENA_ROBOT_STAGE_PASS_RSP returns diff_player, res_list, grade and score.
    /// </summary>
    [ProtoContract]
    public class ARENA_ROBOT_STAGE_PASS_REQ
    {
        [ProtoMember(1)] public bool pass;
        [ProtoMember(2)] public int cups;
        [ProtoMember(3)] public int oppo_score;
    }

    /// <summary>
    /// CHALLENGE_QUERY_RSP answers with ticket, counts, ranking and layer_to_fetch.
    /// </summary>
    [ProtoContract] public class CHALLENGE_QUERY_REQ { }

    [ProtoContract] public class CHALLENGE_START_REQ { }

    /// <summary>
    /// CHALLENGE_FINISH_RSP returns diff_player and res_list.
    /// </summary>
    [ProtoContract]
    public class CHALLENGE_FINISH_REQ
    {
        [ProtoMember(1)] public int score;
        [ProtoMember(2)] public bool win_flag;
    }

    [ProtoContract]
    public class CHALLENGE_FETCH_REWARD_REQ
    {
        /// <summary>
        /// layer is a signed int, the same type as the entries in
        /// CHALLENGE_QUERY_RSP.layer_to_fetch.
        /// </summary>
        [ProtoMember(1)] public int layer;
    }

    /// <summary>
    /// SNS_ENTER_ROOM_RSP returns room_list, an id and ranking; SNS_ROOM_TYPE goes out as its
    /// number.
    /// </summary>
    [ProtoContract]
    public class SNS_ENTER_ROOM_REQ
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public SNS_ROOM_TYPE type;
    }

    [ProtoContract] public class SNS_LEAVE_ROOM_REQ { }

    /// <summary>
    /// ChatData is the same type that SNS_CHAT_NOTICE delivers in a list and that
    /// S2C_SNS_DANCE_QUIZ_START_NOTICE builds locally.
    /// </summary>
    [ProtoContract]
    public class SNS_CHAT_REQ
    {
        [ProtoMember(1)] public ChatData data;
        [ProtoMember(2)] public uint to;
    }

    /// <summary>
    /// S2C_SNS_WALK_START_RSP reads no body from the reply; it tells a registered WalkPetProxy to
    /// start.
    /// </summary>
    [ProtoContract]
    public class SNS_WALK_START_REQ
    {
        [ProtoMember(1)] public uint mine_id;
        [ProtoMember(2)] public LatLng location;
    }

    /// <summary>
    /// After a successful quit reply, S2C_SNS_WALK_QUIT_RSP stops the proxy and raises a stop
    /// notice that it builds itself.
    /// </summary>
    [ProtoContract] public class SNS_WALK_QUIT_REQ { }

    [ProtoContract] public class SNS_WALK_EVENT_ANSWER_REQ { }

    /// <summary>
    /// Answered by SNS_WALK_QUERY_MAP_RSP, which S2C_SNS_WALK_QUERY_MAP_RSP keeps in
    /// UI_WalkPetProxy.mapRsp.
    /// </summary>
    [ProtoContract]
    public class SNS_WALK_QUERY_MAP_REQ
    {
        [ProtoMember(1)] public LatLng location;
    }

    /// <summary>
    /// SNS_DANCE_START_RSP and SNS_DANCE_CHECK_START_RSP both return stage_id, motion_list and
    /// diff_player; the first also has player_list.
    /// </summary>
    [ProtoContract] public class SNS_DANCE_START_REQ { }

    [ProtoContract] public class SNS_DANCE_FINISH_REQ { }

    [ProtoContract] public class SNS_DANCE_CHECK_START_REQ { }

    [ProtoContract] public class SNS_DANCE_CHECK_FINISH_REQ { }

    [ProtoContract] public class SNS_DANCE_QUIZ_ANSWER_REQ { }

    [ProtoContract]
    public class SNS_SHOW_CREATE_TEAM_REQ
    {
        [ProtoMember(1)] public uint map_id;
        /// <summary>
        /// The @ prefix lets the C# keyword private serve as a field name; the wire only sees tag
        /// 2.
        /// </summary>
        [ProtoMember(2)] public bool @private;
    }

    /// <summary>
    /// SNS_SHOW_JOIN_TEAM_RSP returns team_id, map_id and mate_list.
    /// </summary>
    [ProtoContract]
    public class SNS_SHOW_JOIN_TEAM_REQ
    {
        [ProtoMember(1)] public uint map_id;
        [ProtoMember(2)] public uint team_id;
    }

    [ProtoContract] public class SNS_SHOW_LEAVE_TEAM_REQ { }

    /// <summary>
    /// SNS_SHOW_KICKOUT_TEAM_RSP returns a mate_list.
    /// </summary>
    [ProtoContract]
    public class SNS_SHOW_KICKOUT_TEAM_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    [ProtoContract] public class SNS_SHOW_START_REQ { }

    [ProtoContract]
    public class SNS_SHOW_SET_SCORE_REQ
    {
        /// <summary>
        /// This is the same FightScore type as ARENA_BATTLE_SET_SCORE_REQ.score.
        /// </summary>
        [ProtoMember(1)] public FightScore score;
    }

    /// <summary>
    /// SNS_SHOW_QUERY_STATE_RSP returns started, show_id and mate_list.
    /// </summary>
    [ProtoContract] public class SNS_SHOW_QUERY_STATE_REQ { }

    [ProtoContract] public class SNS_SHOW_QUERY_COUNT_REQ { }

    /// <summary>
    /// Two independent flags; both are false when the caller leaves them unset.
    /// </summary>
    [ProtoContract]
    public class SNS_FRIENDS_QUERY_LIST_REQ
    {
        [ProtoMember(1)] public bool with_recommended;
        [ProtoMember(2)] public bool online_only;
    }

    [ProtoContract]
    public class SNS_FRIENDS_QUERY_REQ
    {
        [ProtoMember(1)] public uint player_id;
    }

    /// <summary>
    /// Three filter values; name starts initialized and location stays null unless assigned.
    /// </summary>
    [ProtoContract]
    public class SNS_FRIENDS_FILTER_REQ
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public string name = "";
        [ProtoMember(3)] public LatLng location;
    }

    /// <summary>
    /// Follow and unfollow both answer with a list of Friend entries.
    /// </summary>
    [ProtoContract]
    public class SNS_FRIENDS_FOLLOW_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    [ProtoContract]
    public class SNS_FRIENDS_UNFOLLOW_REQ
    {
        [ProtoMember(1)] public uint id;
    }

    /// <summary>
    /// Every SNS_HOME request except set-read and the two SICK requests names a player_id.
    /// </summary>
    [ProtoContract]
    public class SNS_HOME_QUERY_REQ
    {
        [ProtoMember(1)] public uint player_id;
    }

    [ProtoContract]
    public class SNS_HOME_HEI_REQ
    {
        [ProtoMember(1)] public uint player_id;
    }

    [ProtoContract]
    public class SNS_HOME_MO_REQ
    {
        [ProtoMember(1)] public uint player_id;
    }

    [ProtoContract]
    public class SNS_HOME_MESSAGE_QUERY_REQ
    {
        [ProtoMember(1)] public uint player_id;
    }

    /// <summary>
    /// text is initialized, so it is never null on a new instance; SNS_HOME_MESSAGE_LEAVE_RSP
    /// returns a HomeMessage list.
    /// </summary>
    [ProtoContract]
    public class SNS_HOME_MESSAGE_LEAVE_REQ
    {
        [ProtoMember(1)] public uint player_id;
        [ProtoMember(2)] public string text = "";
    }

    [ProtoContract] public class SNS_HOME_MESSAGE_SET_READ_REQ { }

    /// <summary>
    /// SNS_HOME_HEI_QUERY_SICK_RSP returns a long cd_time; the clear request's reply holds only
    /// diff_player.
    /// </summary>
    [ProtoContract] public class SNS_HOME_HEI_QUERY_SICK_REQ { }

    [ProtoContract] public class SNS_HOME_HEI_CLEAR_SICK_REQ { }

    [ProtoContract]
    public class SNS_HOME_LOG_REQ
    {
        [ProtoMember(1)] public uint player_id;
    }

    /// <summary>
    /// SNS_TREASURY_QUERY_RSP answers with one Treasury.
    /// </summary>
    [ProtoContract]
    public class SNS_TREASURY_QUERY_REQ
    {
        [ProtoMember(1)] public uint player_id;
    }

    [ProtoContract]
    public class SNS_TREASURY_HELP_REQ
    {
        [ProtoMember(1)] public uint player_id;
    }

    /// <summary>
    /// SNS_TREASURY_ROB_RSP returns treasury, amount, love and diff_player.
    /// </summary>
    [ProtoContract]
    public class SNS_TREASURY_ROB_REQ
    {
        [ProtoMember(1)] public uint player_id;
    }

    /// <summary>
    /// SNS_TREASURY_FETCH_RSP returns amount, treasury and diff_player.
    /// </summary>
    [ProtoContract] public class SNS_TREASURY_FETCH_REQ { }

    /// <summary>
    /// SNS_NEST_QUERY_RSP answers with layout, pet_list, a chest state and two evaluation values.
    /// </summary>
    [ProtoContract]
    public class SNS_NEST_QUERY_REQ
    {
        [ProtoMember(1)] public uint player_id;
    }

    [ProtoContract]
    public class SNS_NEST_CHEST_FETCH_REQ
    {
        [ProtoMember(1)] public uint player_id;
        /// <summary>
        /// evaluate is a signed int and msg_text starts initialized; SNS_NEST_CHEST_FETCH_RSP
        /// returns output and the two evaluate values.
        /// </summary>
        [ProtoMember(2)] public int evaluate;
        [ProtoMember(3)] public string msg_text = "";
    }

    [ProtoContract]
    public class FETCH_SCENE_OUTPUT_RSP
    {
        [ProtoMember(1)] public SceneOutput scene_output;
        [ProtoMember(2)] public List<Res> reward_list = new List<Res>();
        [ProtoMember(3)] public uint sub_id;
        /// <summary>
        /// Most handlers dispatch a diff_player as Game_ProcessDiffPlayer; S2C_STAGE_PASS_rspn,
        /// S2C_TRAIN_DONE_RSP_rspn and S2C_TRAINER_FETCH_AWARD_RSP route theirs differently.
        /// </summary>
        [ProtoMember(4)] public Player diff_player;
    }

    [ProtoContract]
    public class FEED_USE_RSP
    {
        [ProtoMember(1)] public Item item;
        [ProtoMember(2)] public List<Res> reward_list = new List<Res>();
        [ProtoMember(3)] public Player diff_player;
    }

    /// <summary>
    /// Dispatched whole by S2C_QUERY_PETS_RSP as PetInfo_QueryPetsRsp.
    /// </summary>
    [ProtoContract]
    public class QUERY_PETS_RSP
    {
        [ProtoMember(1)] public int pet_ticket;
        [ProtoMember(2)] public List<Pet> list = new List<Pet>();
        [ProtoMember(3)] public List<Equip> equip_list = new List<Equip>();
    }

    [ProtoContract]
    public class QUERY_STAGE_RSP
    {
        /// <summary>
        /// A repeated list of the nested ENTRY type declared below.
        /// </summary>
        [ProtoMember(1)] public List<ENTRY> stage_list = new List<ENTRY>();
        [ProtoMember(2)] public int ticket;
        [ProtoMember(3)] public bool new_normal_stage_passed;
        [ProtoMember(4)] public List<uint> fetched_reward_list = new List<uint>();
        /// <summary>
        /// A nested message whose five tags are independent of the outer class's tags.
        /// </summary>
        [ProtoContract]
        public class ENTRY
        {
            [ProtoMember(1)] public uint id;
            [ProtoMember(2)] public int challenge_num;
            [ProtoMember(3)] public int buy_num;
            /// <summary>
            /// rank is an int here, not a STAGE_RANK as in PASS_STAGE_REQ.
            /// </summary>
            [ProtoMember(4)] public int rank;
            [ProtoMember(5)] public int score;
        }
    }

    /// <summary>
    /// Dispatched whole by S2C_QUERY_STAGE_ATLAS_RSP.
    /// </summary>
    [ProtoContract]
    public class QUERY_STAGE_ATLAS_RSP
    {
        [ProtoMember(1)] public uint stage_id;
        [ProtoMember(2)] public List<uint> awarded_chapters = new List<uint>();
    }

    [ProtoContract]
    public class MISSION_FETCH_ACTIVENESS_RSP
    {
        [ProtoMember(1)] public Player diff_player;
        [ProtoMember(2)] public List<Res> res_list = new List<Res>();
        [ProtoMember(3)] public List<uint> activeness_fetched = new List<uint>();
    }

    /// <summary>
    /// theme_list has the same List&lt;uint&gt; shape here, in SHOP_BUY_RSP and in LOGIN_RSP; the
    /// handlers pass only SHOP_BUY_RSP's to RefreshThemeList.
    /// </summary>
    [ProtoContract]
    public class SHOP_QUERY_RSP
    {
        [ProtoMember(1)] public int arena_grade;
        [ProtoMember(2)] public List<Pet> pet_list = new List<Pet>();
        [ProtoMember(3)] public List<Equip> equip_list = new List<Equip>();
        [ProtoMember(4)] public int equip_piece;
        [ProtoMember(5)] public List<uint> theme_list = new List<uint>();
    }

    /// <summary>
    /// S2C_SHOP_BUY_rspn reads theme_list, diff_player, pet_ticket and pet_list from this reply and
    /// also dispatches it whole.
    /// </summary>
    [ProtoContract]
    public class SHOP_BUY_RSP
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
        [ProtoMember(2)] public List<Equip> equip_list = new List<Equip>();
        [ProtoMember(3)] public List<uint> theme_list = new List<uint>();
        [ProtoMember(4)] public Player diff_player;
        [ProtoMember(5)] public int pet_ticket;
        /// <summary>
        /// Because pet_list starts as an empty list, the handler's Count check reads 0 rather than
        /// failing when the reply holds no pets.
        /// </summary>
        [ProtoMember(6)] public List<Pet> pet_list = new List<Pet>();
    }

    [ProtoContract]
    public class ORDER_MISSION_QUERY_ITEM_RSP
    {
        [ProtoMember(1)] public List<Item> item_list = new List<Item>();
        [ProtoMember(2)] public int capacity;
    }

    /// <summary>
    /// Dispatched whole by S2C_QUERY_AUTO_FEED_OPTS_RSP.
    /// </summary>
    [ProtoContract]
    public class QUERY_AUTO_FEED_OPTS_RSP
    {
        [ProtoMember(1)] public List<Item> item_list = new List<Item>();
        [ProtoMember(2)] public List<uint> pet_list = new List<uint>();
        [ProtoMember(3)] public AutoFeedOpts opts;
    }

    [ProtoContract]
    public class TRAINER_QUERY_RANKING_RSP
    {
        [ProtoMember(1)] public uint stage;
        [ProtoMember(2)] public List<RankingEntry> ranking = new List<RankingEntry>();
        [ProtoMember(3)] public int score;
        /// <summary>
        /// cd_time is a float here but a long in TRAINER_CHECK_RSP; protobuf writes a float as a
        /// fixed 4-byte value.
        /// </summary>
        [ProtoMember(4)] public float cd_time;
        [ProtoMember(5)] public bool awarded;
        /// <summary>
        /// my_rank also appears, as an int, in ARENA_QUERY_INFO_RSP and CHALLENGE_QUERY_RSP.
        /// </summary>
        [ProtoMember(6)] public int my_rank;
    }

    /// <summary>
    /// S2C_TRAINER_FETCH_AWARD_RSP dispatches this reply whole; its diff_player is not raised
    /// separately.
    /// </summary>
    [ProtoContract]
    public class TRAINER_FETCH_AWARD_RSP
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
        [ProtoMember(2)] public Player diff_player;
    }

    [ProtoContract]
    public class TRAINER_CHECK_RSP
    {
        [ProtoMember(1)] public long cd_time;
        [ProtoMember(2)] public List<ENTRY> having = new List<ENTRY>();
        /// <summary>
        /// ENTRY pairs an unsigned type with a signed val.
        /// </summary>
        [ProtoContract]
        public class ENTRY
        {
            [ProtoMember(1)] public uint type;
            [ProtoMember(2)] public int val;
        }
    }

    [ProtoContract]
    public class TRAINER_START_RSP
    {
        [ProtoMember(1)] public List<ENTRY> list = new List<ENTRY>();
        /// <summary>
        /// Each ENTRY pairs a pet with its motion_list.
        /// </summary>
        [ProtoContract]
        public class ENTRY
        {
            [ProtoMember(1)] public Pet pet;
            [ProtoMember(2)] public List<Motion> motion_list = new List<Motion>();
        }
    }

    /// <summary>
    /// Dispatched whole as ClickTrainerPowerRsp by S2C_TRAINER_QUERY_POWER_DETAIL_RSP.
    /// </summary>
    [ProtoContract]
    public class TRAINER_QUERY_POWER_DETAIL_RSP
    {
        [ProtoMember(1)] public int pet;
        [ProtoMember(2)] public int furniture;
        [ProtoMember(3)] public int equip;
    }

    [ProtoContract]
    public class ATLAS_QUERY_MENU_RSP
    {
        [ProtoMember(1)] public List<AtlasMenuEntry> menu = new List<AtlasMenuEntry>();
    }

    [ProtoContract]
    public class ATLAS_QUERY_RSP
    {
        [ProtoMember(1)] public List<uint> pet_list = new List<uint>();
        [ProtoMember(2)] public List<Atlas> list = new List<Atlas>();
        [ProtoMember(3)] public List<int> amt_list = new List<int>();
    }

    [ProtoContract]
    public class ATLAS_UPGRADE_RSP
    {
        [ProtoMember(1)] public Player diff_player;
        [ProtoMember(2)] public Atlas atlas;
        [ProtoMember(3)] public List<AtlasMenuEntry> menu = new List<AtlasMenuEntry>();
    }

    [ProtoContract] public class ATLAS_MARK_VIEWED_RSP { }

    /// <summary>
    /// evaluate_count and evaluate_grade also appear in SNS_NEST_QUERY_RSP and
    /// SNS_NEST_CHEST_FETCH_RSP, with the same types.
    /// </summary>
    [ProtoContract]
    public class FURNITURE_QUERY_RSP
    {
        [ProtoMember(1)] public List<FurnitureLayout> layout_list = new List<FurnitureLayout>();
        [ProtoMember(2)] public List<Furniture> list = new List<Furniture>();
        [ProtoMember(3)] public List<Atlas> atlas_list = new List<Atlas>();
        [ProtoMember(4)] public List<Pet> pet_list = new List<Pet>();
        [ProtoMember(5)] public int evaluate_count;
        /// <summary>
        /// A float, written on the wire as a fixed 4-byte value.
        /// </summary>
        [ProtoMember(6)] public float evaluate_grade;
    }

    [ProtoContract]
    public class FURNITURE_PUT_ON_RSP
    {
        [ProtoMember(1)] public List<ENTRY> list = new List<ENTRY>();
        /// <summary>
        /// Here layout is tag 1, replaced tag 2 and id tag 3, while the request's ENTRY numbers id
        /// 1 and replaced 3.
        /// </summary>
        [ProtoContract]
        public class ENTRY
        {
            [ProtoMember(1)] public FurnitureLayout layout;
            [ProtoMember(2)] public ulong replaced;
            [ProtoMember(3)] public uint id;
        }
    }

    /// <summary>
    /// Returns a uniq_id of the same type as FURNITURE_TAKE_OFF_REQ.uniq_id.
    /// </summary>
    [ProtoContract]
    public class FURNITURE_TAKE_OFF_RSP
    {
        [ProtoMember(1)] public ulong uniq_id;
    }

    /// <summary>
    /// Five lists; furniture_amt_list holds ints, while the others hold Item or Atlas entries.
    /// </summary>
    [ProtoContract]
    public class COMBINE_QUERY_RSP
    {
        [ProtoMember(1)] public List<Item> crop_list = new List<Item>();
        [ProtoMember(2)] public List<Atlas> furniture_atlas_list = new List<Atlas>();
        [ProtoMember(3)] public List<Atlas> equip_atlas_list = new List<Atlas>();
        [ProtoMember(4)] public List<Item> feed_item_list = new List<Item>();
        [ProtoMember(5)] public List<int> furniture_amt_list = new List<int>();
    }

    [ProtoContract]
    public class LOTTERY_QUERY_RSP
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
    }

    /// <summary>
    /// index_list holds signed ints, kept separate from res_list.
    /// </summary>
    [ProtoContract]
    public class LOTTERY_RUN_RSP
    {
        [ProtoMember(1)] public List<int> index_list = new List<int>();
        [ProtoMember(2)] public List<Res> res_list = new List<Res>();
        [ProtoMember(3)] public Player diff_player;
    }

    [ProtoContract]
    public class LOTTERY_REFRESH_RSP
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
    }

    /// <summary>
    /// Fifteen fields with tags 1 to 15; protobuf encodes each of these field numbers in a one-byte
    /// key.
    /// </summary>
    [ProtoContract]
    public class ARENA_QUERY_INFO_RSP
    {
        [ProtoMember(1)] public int count;
        /// <summary>
        /// One of the two long values in this reply, alongside chest_recover_time.
        /// </summary>
        [ProtoMember(2)] public long count_recover_time;
        [ProtoMember(3)] public int cup;
        [ProtoMember(4)] public int max_cup;
        [ProtoMember(5)] public int grade;
        [ProtoMember(6)] public int score;
        [ProtoMember(7)] public long chest_recover_time;
        [ProtoMember(8)] public int max_count;
        [ProtoMember(9)] public int my_rank;
        [ProtoMember(10)] public int win_count;
        [ProtoMember(11)] public int lose_count;
        [ProtoMember(12)] public int win_rate;
        [ProtoMember(13)] public int total_win_count;
        [ProtoMember(14)] public int total_win_rate;
        /// <summary>
        /// first_time is the only bool here and reads false when absent.
        /// </summary>
        [ProtoMember(15)] public bool first_time;
    }

    [ProtoContract]
    public class ARENA_FETCH_CUP_CHEST_RSP
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
        [ProtoMember(2)] public Player diff_player;
    }

    /// <summary>
    /// Empty replies; their frames carry only the error code that the handlers check.
    /// </summary>
    [ProtoContract] public class ARENA_ENTER_MATCHING_RSP { }

    [ProtoContract] public class ARENA_LEAVE_MATCHING_RSP { }

    [ProtoContract] public class ARENA_BATTLE_SET_SCORE_RSP { }

    [ProtoContract] public class ARENA_BATTLE_SET_MOTION_RSP { }

    /// <summary>
    /// Returns a motion_list of the same Motion type used by FIGHTER and TRAINER_START_RSP.ENTRY.
    /// </summary>
    [ProtoContract]
    public class ARENA_ROBOT_STAGE_START_RSP
    {
        [ProtoMember(1)] public List<Motion> motion_list = new List<Motion>();
    }

    [ProtoContract]
    public class ARENA_ROBOT_STAGE_PASS_RSP
    {
        [ProtoMember(1)] public Player diff_player;
        [ProtoMember(2)] public List<Res> res_list = new List<Res>();
        [ProtoMember(3)] public int grade;
        [ProtoMember(4)] public int score;
    }

    /// <summary>
    /// with_robot is the notice's only field.
    /// </summary>
    [ProtoContract]
    public class ARENA_MATCHING_FAIL_NOTICE
    {
        [ProtoMember(1)] public bool with_robot;
    }

    /// <summary>
    /// One notice type serves every phase; the nested START, PREPARE, PERFORM and FINISH members
    /// stay null unless the server sends them.
    /// </summary>
    [ProtoContract]
    public class ARENA_BATTLE_SYNC_NOTICE
    {
        [ProtoMember(1)] public PHASE phase;
        [ProtoMember(2)] public START start;
        [ProtoMember(3)] public PREPARE prepare;
        [ProtoMember(4)] public PERFORM perform;
        [ProtoMember(5)] public FINISH finish;
        /// <summary>
        /// Values start at 1, so a phase that was never set reads as 0, which names no member.
        /// </summary>
        public enum PHASE { START = 1, PREPARE = 2, PERFORM = 3, FINISH = 4, SETTLE = 5 }
        /// <summary>
        /// FIGHTER describes one side; START holds one for oppo and one for self.
        /// </summary>
        [ProtoContract]
        public class FIGHTER
        {
            [ProtoMember(1)] public int lev;
            [ProtoMember(2)] public int grade;
            [ProtoMember(3)] public int score;
            [ProtoMember(4)] public string nickname = "";
            [ProtoMember(5)] public SEX sex;
            [ProtoMember(6)] public string headurl = "";
            [ProtoMember(7)] public Pet pet;
            [ProtoMember(8)] public List<Motion> motion_list = new List<Motion>();
        }
        /// <summary>
        /// START puts oppo at tag 1 and self at tag 2, while PREPARE and FINISH place self before
        /// oppo.
        /// </summary>
        [ProtoContract]
        public class START
        {
            [ProtoMember(1)] public FIGHTER oppo;
            [ProtoMember(2)] public FIGHTER self;
        }
        [ProtoContract]
        public class PREPARE
        {
            [ProtoMember(1)] public FightScore self;
            [ProtoMember(2)] public FightScore oppo;
            /// <summary>
            /// A single bool, false when absent.
            /// </summary>
            [ProtoMember(3)] public bool is_winner;
        }
        [ProtoContract]
        public class PERFORM
        {
            /// <summary>
            /// Two ArenaMotion lists, initialized empty so that a side the server leaves out reads
            /// as an empty list.
            /// </summary>
            [ProtoMember(1)] public List<ArenaMotion> self = new List<ArenaMotion>();
            [ProtoMember(2)] public List<ArenaMotion> oppo = new List<ArenaMotion>();
        }
        [ProtoContract]
        public class FINISH
        {
            [ProtoMember(1)] public int grade;
            [ProtoMember(2)] public FightScore self;
            [ProtoMember(3)] public FightScore oppo;
            [ProtoMember(4)] public List<bool> result_list = new List<bool>();
            [ProtoMember(5)] public int score;
            /// <summary>
            /// Uses the same Res type as the other reward lists in this file.
            /// </summary>
            [ProtoMember(6)] public List<Res> reward_list = new List<Res>();
        }
    }

    /// <summary>
    /// Seven fields; layer_to_fetch is the list that CHALLENGE_FETCH_REWARD_RSP also returns.
    /// </summary>
    [ProtoContract]
    public class CHALLENGE_QUERY_RSP
    {
        [ProtoMember(1)] public int ticket;
        [ProtoMember(2)] public int left_count;
        [ProtoMember(3)] public int layer;
        [ProtoMember(4)] public List<RankingEntry> ranking = new List<RankingEntry>();
        [ProtoMember(5)] public int my_rank;
        [ProtoMember(6)] public int score;
        [ProtoMember(7)] public List<int> layer_to_fetch = new List<int>();
    }

    [ProtoContract] public class CHALLENGE_START_RSP { }

    [ProtoContract]
    public class CHALLENGE_FINISH_RSP
    {
        [ProtoMember(1)] public Player diff_player;
        [ProtoMember(2)] public List<Res> res_list = new List<Res>();
    }

    [ProtoContract]
    public class CHALLENGE_FETCH_REWARD_RSP
    {
        [ProtoMember(1)] public Player diff_player;
        [ProtoMember(2)] public List<Res> res_list = new List<Res>();
        [ProtoMember(3)] public List<int> layer_to_fetch = new List<int>();
    }

    /// <summary>
    /// A list, so one notice can carry several chat lines.
    /// </summary>
    [ProtoContract]
    public class SNS_CHAT_NOTICE
    {
        [ProtoMember(1)] public List<ChatData> list = new List<ChatData>();
    }

    /// <summary>
    /// Answers SNS_ENTER_ROOM_REQ.
    /// </summary>
    [ProtoContract]
    public class SNS_ENTER_ROOM_RSP
    {
        [ProtoMember(1)] public List<RoomData> room_list = new List<RoomData>();
        [ProtoMember(2)] public uint id;
        [ProtoMember(3)] public List<RankingEntry> ranking = new List<RankingEntry>();
    }

    /// <summary>
    /// S2C_SNS_WALK_QUERY_MAP_RSP stores this reply in UI_WalkPetProxy.mapRsp and passes it to
    /// LBS_Map; both lists start empty.
    /// </summary>
    [ProtoContract]
    public class SNS_WALK_QUERY_MAP_RSP
    {
        [ProtoMember(1)] public List<WalkMine> mines = new List<WalkMine>();
        [ProtoMember(2)] public List<WalkPlayer> players = new List<WalkPlayer>();
    }

    /// <summary>
    /// S2C_SNS_WALK_REWARD_NOTICE adds each res with id 1 to the player's gold before dispatching
    /// the notice.
    /// </summary>
    [ProtoContract]
    public class SNS_WALK_REWARD_NOTICE
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
    }

    /// <summary>
    /// S2C_SNS_WALK_QUIT_RSP raises a new instance of this notice, so its reason is then the enum's
    /// zero value.
    /// </summary>
    [ProtoContract]
    public class SNS_WALK_STOP_NOTICE
    {
        [ProtoMember(1)] public WALK_QUIT_REASON reason;
    }

    /// <summary>
    /// popularity and popularity_max are ints; res_list starts empty.
    /// </summary>
    [ProtoContract]
    public class SNS_DANCE_POPULARITY_NOTICE
    {
        [ProtoMember(1)] public int popularity;
        [ProtoMember(2)] public int popularity_max;
        [ProtoMember(3)] public List<Res> res_list = new List<Res>();
    }

    [ProtoContract]
    public class SNS_SHOW_CREATE_TEAM_RSP
    {
        [ProtoMember(1)] public uint team_id;
        [ProtoMember(2)] public uint map_id;
    }

    [ProtoContract]
    public class SNS_SHOW_JOIN_TEAM_RSP
    {
        [ProtoMember(1)] public uint team_id;
        [ProtoMember(2)] public uint map_id;
        [ProtoMember(3)] public List<ShowMate> mate_list = new List<ShowMate>();
    }

    [ProtoContract] public class SNS_SHOW_LEAVE_TEAM_RSP { }

    [ProtoContract]
    public class SNS_SHOW_KICKOUT_TEAM_RSP
    {
        [ProtoMember(1)] public List<ShowMate> mate_list = new List<ShowMate>();
    }

    /// <summary>
    /// Two separate bools, kicked and ejected, come alongside mate_list.
    /// </summary>
    [ProtoContract]
    public class SNS_SHOW_TEAM_UPDATE_NOTICE
    {
        [ProtoMember(1)] public bool kicked;
        [ProtoMember(2)] public List<ShowMate> mate_list = new List<ShowMate>();
        [ProtoMember(3)] public bool ejected;
    }

    [ProtoContract] public class SNS_SHOW_START_RSP { }

    /// <summary>
    /// SNS_SHOW_START_NOTICE, SNS_SHOW_FINISH_NOTICE and SNS_SHOW_QUERY_STATE_RSP all carry
    /// show_id.
    /// </summary>
    [ProtoContract]
    public class SNS_SHOW_START_NOTICE
    {
        [ProtoMember(1)] public uint show_id;
        [ProtoMember(2)] public List<ShowMate> mate_list = new List<ShowMate>();
    }

    /// <summary>
    /// Two bools, end and fail, accompany the list of entries.
    /// </summary>
    [ProtoContract]
    public class SNS_SHOW_FINISH_NOTICE
    {
        [ProtoMember(1)] public List<ENTRY> entry_list = new List<ENTRY>();
        [ProtoMember(2)] public bool end;
        [ProtoMember(3)] public bool fail;
        [ProtoMember(4)] public uint show_id;
        /// <summary>
        /// Each ENTRY has its own output_list of Res.
        /// </summary>
        [ProtoContract]
        public class ENTRY
        {
            [ProtoMember(1)] public uint id;
            [ProtoMember(2)] public FightScore score;
            [ProtoMember(3)] public string headurl = "";
            [ProtoMember(4)] public string nickname = "";
            [ProtoMember(5)] public int lev;
            [ProtoMember(6)] public SEX sex;
            [ProtoMember(7)] public List<Res> output_list = new List<Res>();
        }
    }

    [ProtoContract] public class SNS_SHOW_SET_SCORE_RSP { }

    [ProtoContract]
    public class SNS_SHOW_QUERY_STATE_RSP
    {
        [ProtoMember(1)] public bool started;
        [ProtoMember(2)] public uint show_id;
        [ProtoMember(3)] public List<ShowMate> mate_list = new List<ShowMate>();
    }

    /// <summary>
    /// count and max_count come as a pair of ints.
    /// </summary>
    [ProtoContract]
    public class SNS_SHOW_QUERY_COUNT_RSP
    {
        [ProtoMember(1)] public int count;
        [ProtoMember(2)] public int max_count;
    }

    /// <summary>
    /// Friend lists come back from query-list, filter, follow and unfollow alike; the single query
    /// returns one Friend.
    /// </summary>
    [ProtoContract]
    public class SNS_FRIENDS_QUERY_LIST_RSP
    {
        [ProtoMember(1)] public List<Friend> list = new List<Friend>();
    }

    [ProtoContract]
    public class SNS_FRIENDS_QUERY_RSP
    {
        [ProtoMember(1)] public Friend friend;
    }

    [ProtoContract]
    public class SNS_FRIENDS_FILTER_RSP
    {
        [ProtoMember(1)] public List<Friend> list = new List<Friend>();
    }

    [ProtoContract]
    public class SNS_FRIENDS_FOLLOW_RSP
    {
        [ProtoMember(1)] public List<Friend> list = new List<Friend>();
    }

    [ProtoContract]
    public class SNS_FRIENDS_UNFOLLOW_RSP
    {
        [ProtoMember(1)] public List<Friend> list = new List<Friend>();
    }

    /// <summary>
    /// SNS_HOME_QUERY_RSP, SNS_HOME_HEI_RSP and SNS_HOME_MO_RSP all return love and home.
    /// </summary>
    [ProtoContract]
    public class SNS_HOME_QUERY_RSP
    {
        [ProtoMember(1)] public int hei_counter;
        [ProtoMember(2)] public int rob_counter;
        [ProtoMember(3)] public int love;
        [ProtoMember(4)] public Home home;
    }

    [ProtoContract]
    public class SNS_HOME_HEI_RSP
    {
        [ProtoMember(1)] public int love;
        [ProtoMember(2)] public Home home;
        [ProtoMember(3)] public List<Res> res_list = new List<Res>();
        [ProtoMember(4)] public Player diff_player;
    }

    [ProtoContract]
    public class SNS_HOME_MO_RSP
    {
        [ProtoMember(1)] public int love;
        [ProtoMember(2)] public Home home;
        [ProtoMember(3)] public Friend friend;
    }

    [ProtoContract]
    public class SNS_HOME_MESSAGE_QUERY_RSP
    {
        [ProtoMember(1)] public List<HomeMessage> list = new List<HomeMessage>();
    }

    [ProtoContract]
    public class SNS_HOME_MESSAGE_LEAVE_RSP
    {
        [ProtoMember(1)] public List<HomeMessage> list = new List<HomeMessage>();
    }

    /// <summary>
    /// cd_time is a long.
    /// </summary>
    [ProtoContract]
    public class SNS_HOME_HEI_QUERY_SICK_RSP
    {
        [ProtoMember(1)] public long cd_time;
    }

    [ProtoContract]
    public class SNS_HOME_HEI_CLEAR_SICK_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    [ProtoContract]
    public class SNS_HOME_LOG_RSP
    {
        [ProtoMember(1)] public List<HomeLog> list = new List<HomeLog>();
    }

    /// <summary>
    /// Treasury appears in the query, help, rob and fetch replies.
    /// </summary>
    [ProtoContract]
    public class SNS_TREASURY_QUERY_RSP
    {
        [ProtoMember(1)] public Treasury treasury;
    }

    [ProtoContract]
    public class SNS_TREASURY_HELP_RSP
    {
        [ProtoMember(1)] public int love;
        [ProtoMember(2)] public Treasury treasury;
        [ProtoMember(3)] public Friend friend;
    }

    [ProtoContract]
    public class SNS_TREASURY_ROB_RSP
    {
        [ProtoMember(1)] public Treasury treasury;
        [ProtoMember(2)] public int amount;
        [ProtoMember(3)] public int love;
        [ProtoMember(4)] public Player diff_player;
    }

    [ProtoContract]
    public class SNS_TREASURY_FETCH_RSP
    {
        [ProtoMember(1)] public int amount;
        [ProtoMember(2)] public Treasury treasury;
        [ProtoMember(3)] public Player diff_player;
    }

    /// <summary>
    /// NEST_CHEST_STATE goes on the wire as its numeric value.
    /// </summary>
    [ProtoContract]
    public class SNS_NEST_QUERY_RSP
    {
        [ProtoMember(1)] public List<FurnitureLayout> layout = new List<FurnitureLayout>();
        [ProtoMember(2)] public List<Pet> pet_list = new List<Pet>();
        [ProtoMember(3)] public NEST_CHEST_STATE chest;
        [ProtoMember(4)] public int evaluate_count;
        [ProtoMember(5)] public float evaluate_grade;
    }

    [ProtoContract]
    public class SNS_NEST_CHEST_FETCH_RSP
    {
        [ProtoMember(1)] public List<Res> output = new List<Res>();
        [ProtoMember(2)] public int evaluate_count;
        [ProtoMember(3)] public float evaluate_grade;
    }

    /// <summary>
    /// capacity is an int, returned with diff_player.
    /// </summary>
    [ProtoContract]
    public class BUY_CROP_FEED_CAPACITY_RSP
    {
        [ProtoMember(1)] public int capacity;
        [ProtoMember(2)] public Player diff_player;
    }

    /// <summary>
    /// S2C_SNS_WALK_EVENT_BEGIN_NOTICE dispatches this whole; the end notice's handler decodes
    /// nothing.
    /// </summary>
    [ProtoContract]
    public class SNS_WALK_EVENT_BEGIN_NOTICE
    {
        [ProtoMember(1)] public WALK_EVENT_TYPE type;
        [ProtoMember(2)] public List<WalkMate> mate_list = new List<WalkMate>();
    }

    /// <summary>
    /// player_list and diff_player share the Player type.
    /// </summary>
    [ProtoContract]
    public class SNS_DANCE_START_RSP
    {
        [ProtoMember(1)] public uint stage_id;
        [ProtoMember(2)] public List<Motion> motion_list = new List<Motion>();
        [ProtoMember(3)] public List<Player> player_list = new List<Player>();
        [ProtoMember(4)] public Player diff_player;
    }

    [ProtoContract]
    public class SNS_DANCE_CHECK_START_RSP
    {
        [ProtoMember(1)] public uint stage_id;
        [ProtoMember(2)] public List<Motion> motion_list = new List<Motion>();
        [ProtoMember(3)] public Player diff_player;
    }

    /// <summary>
    /// S2C_SNS_DANCE_FINISH_RSP dispatches diff_player and then res_list.
    /// </summary>
    [ProtoContract]
    public class SNS_DANCE_FINISH_RSP
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
        [ProtoMember(2)] public Player diff_player;
    }

    /// <summary>
    /// Same two fields and tags as SNS_DANCE_FINISH_RSP.
    /// </summary>
    [ProtoContract]
    public class SNS_DANCE_CHECK_FINISH_RSP
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
        [ProtoMember(2)] public Player diff_player;
    }

    /// <summary>
    /// Its text becomes the text of a CT_SYSTEM ChatData in S2C_SNS_DANCE_QUIZ_START_NOTICE.
    /// </summary>
    [ProtoContract]
    public class SNS_DANCE_QUIZ_START_NOTICE
    {
        [ProtoMember(1)] public string text = "";
    }

    /// <summary>
    /// res_list and diff_player, like the finish replies.
    /// </summary>
    [ProtoContract]
    public class SNS_DANCE_QUIZ_ANSWER_RSP
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
        [ProtoMember(2)] public Player diff_player;
    }

    /// <summary>
    /// ranking uses QuizRankingEntry, not the RankingEntry of the other ranking lists.
    /// </summary>
    [ProtoContract]
    public class SNS_DANCE_QUIZ_FINISH_NOTICE
    {
        [ProtoMember(1)] public string text = "";
        [ProtoMember(2)] public List<QuizRankingEntry> ranking = new List<QuizRankingEntry>();
    }

    /// <summary>
    /// S2C_TITLE_QUERY_rspn forwards id and res_list as two arguments.
    /// </summary>
    [ProtoContract]
    public class TITLE_QUERY_RSP
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public List<Res> res_list = new List<Res>();
    }

    /// <summary>
    /// S2C_TITLE_UNLOCK_rspn reads pet.title twice and pet once, plus res_list and diff_player.
    /// </summary>
    [ProtoContract]
    public class TITLE_UNLOCK_RSP
    {
        [ProtoMember(1)] public Pet pet;
        [ProtoMember(2)] public List<Res> res_list = new List<Res>();
        [ProtoMember(3)] public Player diff_player;
    }

    /// <summary>
    /// Only item_list is forwarded, by S2C_QUERY_TRAIN_FEED_RSP.
    /// </summary>
    [ProtoContract]
    public class QUERY_TRAIN_FEED_RSP
    {
        [ProtoMember(1)] public List<Item> item_list = new List<Item>();
    }

    /// <summary>
    /// S2C_USE_TRAIN_FEED_RSP raises diff_player, pet and item, in that order, as three events.
    /// </summary>
    [ProtoContract]
    public class USE_TRAIN_FEED_RSP
    {
        [ProtoMember(1)] public Item item;
        [ProtoMember(2)] public Pet pet;
        [ProtoMember(3)] public Player diff_player;
    }

    [ProtoContract]
    public class EQUIP_LOTTERY_RSP
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
        [ProtoMember(2)] public Player diff_player;
    }

    [ProtoContract]
    public class QUERY_MAIL_RSP
    {
        [ProtoMember(1)] public List<Mail> list = new List<Mail>();
    }

    /// <summary>
    /// S2C_TRAINER_FINISH_RSP dispatches diff_player and then Trainer_FinishRsp with null.
    /// </summary>
    [ProtoContract]
    public class TRAINER_FINISH_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    [ProtoContract]
    public class COMBINE_RSP
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public List<Item> crop_list = new List<Item>();
        [ProtoMember(3)] public Player diff_player;
    }

    [ProtoContract]
    public class COMBINE_BUY_RSP
    {
        [ProtoMember(1)] public List<Item> crop_list = new List<Item>();
        [ProtoMember(2)] public Player diff_player;
    }

    /// <summary>
    /// Login reply; theme_list has the same shape as SHOP_BUY_RSP.theme_list.
    /// </summary>
    [ProtoContract]
    public class LOGIN_RSP
    {
        [ProtoMember(1)] public Player player;
        [ProtoMember(2)] public RedDot red_dot;
        [ProtoMember(3)] public uint sign_in_id;
        [ProtoMember(4)] public bool new_sp;
        [ProtoMember(5)] public List<uint> theme_list = new List<uint>();
    }

    /// <summary>
    /// time is a long; red_dot is the same RedDot type that LOGIN_RSP carries.
    /// </summary>
    [ProtoContract]
    public class HEARTBEAT_RSP
    {
        [ProtoMember(1)] public long time;
        [ProtoMember(2)] public RedDot red_dot;
        /// <summary>
        /// scene_output_list holds the SceneOutput type that FETCH_SCENE_OUTPUT_RSP returns singly.
        /// </summary>
        [ProtoMember(3)] public List<SceneOutput> scene_output_list = new List<SceneOutput>();
    }

    /// <summary>
    /// Handled by S2C_SET_PLAYER_INFO_RSP_rspn.
    /// </summary>
    [ProtoContract]
    public class SET_PLAYER_INFO_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    [ProtoContract]
    public class SET_PLAYER_NICKNAME_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    /// <summary>
    /// Handled by S2C_SIGN_IN_RSP.
    /// </summary>
    [ProtoContract]
    public class SIGN_IN_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    /// <summary>
    /// S2C_SPOT_QUERY_AND_MARK_RSP forwards marked alone.
    /// </summary>
    [ProtoContract]
    public class SPOT_QUERY_AND_MARK_RSP
    {
        [ProtoMember(1)] public bool marked;
    }

    /// <summary>
    /// Handled by S2C_SCENE_THEME_SET_RSP.
    /// </summary>
    [ProtoContract]
    public class SCENE_THEME_SET_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    [ProtoContract]
    public class GM_COMMAND_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    /// <summary>
    /// bought_list also appears in BUY_GOLD_QUERY_RSP.
    /// </summary>
    [ProtoContract]
    public class BUY_GOLD_RSP
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public int gold;
        [ProtoMember(3)] public List<uint> bought_list = new List<uint>();
        [ProtoMember(4)] public Player diff_player;
    }

    [ProtoContract]
    public class BUY_GOLD_QUERY_RSP
    {
        [ProtoMember(1)] public List<uint> bought_list = new List<uint>();
    }

    [ProtoContract]
    public class GET_SP_OUTPUT_RSP
    {
        [ProtoMember(1)] public List<Res> reward_list = new List<Res>();
        [ProtoMember(2)] public Player diff_player;
    }

    /// <summary>
    /// Holds one item and no diff_player.
    /// </summary>
    [ProtoContract]
    public class DROP_CROP_FEED_RSP
    {
        [ProtoMember(1)] public Item item;
    }

    [ProtoContract]
    public class QUERY_ACTIVE_PET_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    /// <summary>
    /// S2C_TRAIN_QUERY_RSP_rspn passes attr_list to UI_TrainPetProxy.SetActions.
    /// </summary>
    [ProtoContract]
    public class TrainQueryRsp
    {
        [ProtoMember(1)] public List<TRAIN_ATTR> attr_list = new List<TRAIN_ATTR>();
    }

    /// <summary>
    /// S2C_TRAIN_DONE_RSP_rspn passes both fields to UI_TrainPetProxy.SetAward when that proxy
    /// exists.
    /// </summary>
    [ProtoContract]
    public class TrainDoneRsp
    {
        [ProtoMember(1)] public List<Res> reward_list = new List<Res>();
        [ProtoMember(2)] public Player diff_player;
    }

    [ProtoContract]
    public class FEED_QUERY_RSP
    {
        [ProtoMember(1)] public int attr_val;
        [ProtoMember(2)] public List<Item> item_list = new List<Item>();
    }

    [ProtoContract]
    public class TOUCH_PET_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    [ProtoContract]
    public class EQUIP_PET_RSP
    {
        [ProtoMember(1)] public List<Equip> equip_list = new List<Equip>();
        [ProtoMember(2)] public Pet pet;
        [ProtoMember(3)] public Player diff_player;
    }

    /// <summary>
    /// S2C_RENAME_PET_RSP forwards id and name after dispatching diff_player.
    /// </summary>
    [ProtoContract]
    public class RENAME_PET_RSP
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public string name = "";
        [ProtoMember(3)] public Player diff_player;
    }

    [ProtoContract]
    public class ACTIVE_PET_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    [ProtoContract]
    public class INIT_PET_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    /// <summary>
    /// Same fields and tags as BREAK_TALENT_RSP.
    /// </summary>
    [ProtoContract]
    public class QUERY_TALENT_RSP
    {
        [ProtoMember(1)] public List<Talent> talent_list = new List<Talent>();
        [ProtoMember(2)] public int talent_piece;
    }

    /// <summary>
    /// S2C_PLACE_TALENT_RSP forwards talent_list and pet as two arguments after diff_player.
    /// </summary>
    [ProtoContract]
    public class PLACE_TALENT_RSP
    {
        [ProtoMember(1)] public List<Talent> talent_list = new List<Talent>();
        [ProtoMember(2)] public Pet pet;
        [ProtoMember(3)] public Player diff_player;
    }

    [ProtoContract]
    public class BREAK_TALENT_RSP
    {
        [ProtoMember(1)] public List<Talent> talent_list = new List<Talent>();
        [ProtoMember(2)] public int talent_piece;
    }

    /// <summary>
    /// One Talent plus talent_piece, res_list and diff_player.
    /// </summary>
    [ProtoContract]
    public class TALENT_LOTTERY_RSP
    {
        [ProtoMember(1)] public Talent talent;
        [ProtoMember(2)] public int talent_piece;
        [ProtoMember(3)] public List<Res> res_list = new List<Res>();
        [ProtoMember(4)] public Player diff_player;
    }

    /// <summary>
    /// S2C_UPGRADE_EQUIP_SLOT_RSP forwards pet and equip_piece after diff_player.
    /// </summary>
    [ProtoContract]
    public class UPGRADE_EQUIP_SLOT_RSP
    {
        [ProtoMember(1)] public Pet pet;
        [ProtoMember(2)] public int equip_piece;
        [ProtoMember(3)] public Player diff_player;
    }

    /// <summary>
    /// S2C_QUERY_EQUIP_PIECE_RSP forwards this int alone.
    /// </summary>
    [ProtoContract]
    public class QUERY_EQUIP_PIECE_RSP
    {
        [ProtoMember(1)] public int equip_piece;
    }

    [ProtoContract]
    public class QueryMotionListRsp
    {
        [ProtoMember(1)] public List<Motion> motion_list = new List<Motion>();
    }

    /// <summary>
    /// Returns motion, pet and diff_player.
    /// </summary>
    [ProtoContract]
    public class UpgradeMotionRsp
    {
        [ProtoMember(1)] public Motion motion;
        [ProtoMember(2)] public Pet pet;
        [ProtoMember(3)] public Player diff_player;
    }

    /// <summary>
    /// S2C_STAGE_PASS_rspn passes all three fields in one Stage_Pass_Rsp event and raises no
    /// separate Game_ProcessDiffPlayer.
    /// </summary>
    [ProtoContract]
    public class PASS_STAGE_RSP
    {
        [ProtoMember(1)] public Player diff_player;
        [ProtoMember(2)] public List<Res> reward_list = new List<Res>();
        /// <summary>
        /// first_reward_list starts empty, so the event always carries a list even when the reply
        /// has none.
        /// </summary>
        [ProtoMember(3)] public List<Res> first_reward_list = new List<Res>();
    }

    [ProtoContract]
    public class EASY_PASS_STAGE_RSP
    {
        [ProtoMember(1)] public Player diff_player;
        [ProtoMember(2)] public List<Res> reward_list = new List<Res>();
    }

    /// <summary>
    /// S2C_START_STAGE_FIGHT_rspn dispatches diff_player and then the whole reply.
    /// </summary>
    [ProtoContract]
    public class START_STAGE_FIGHT_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    [ProtoContract]
    public class CLEAR_HARD_STAGE_GOT_TALENT_FLAG_RSP
    {
        [ProtoMember(1)] public Player diff_player;
    }

    [ProtoContract]
    public class FETCH_STAGE_REWARD_RSP
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
        [ProtoMember(2)] public Player diff_player;
    }

    /// <summary>
    /// awarded_chapters matches QUERY_STAGE_ATLAS_RSP.awarded_chapters in name and type.
    /// </summary>
    [ProtoContract]
    public class FETCH_CHAPTER_AWARD_RSP
    {
        [ProtoMember(1)] public List<Res> res_list = new List<Res>();
        [ProtoMember(2)] public List<uint> awarded_chapters = new List<uint>();
        [ProtoMember(3)] public Player diff_player;
    }

    [ProtoContract]
    public class QUERY_FIGHT_SCHEME_RSP
    {
        [ProtoMember(1)] public List<Pet> pet_list = new List<Pet>();
    }

    /// <summary>
    /// activeness is an int; activeness_fetched is a list of uint.
    /// </summary>
    [ProtoContract]
    public class MISSION_QUERY_RSP
    {
        [ProtoMember(1)] public List<Mission> mission_list = new List<Mission>();
        [ProtoMember(2)] public int activeness;
        [ProtoMember(3)] public List<uint> activeness_fetched = new List<uint>();
    }

    [ProtoContract]
    public class MISSION_FETCH_REWARDS_RSP
    {
        [ProtoMember(1)] public Player diff_player;
        [ProtoMember(2)] public List<Res> res_list = new List<Res>();
        [ProtoMember(3)] public List<Mission> mission_list = new List<Mission>();
        [ProtoMember(4)] public int activeness;
    }

    /// <summary>
    /// OrderMission appears as a list in the query and commit replies and singly in the give-up and
    /// clear-cd replies.
    /// </summary>
    [ProtoContract]
    public class ORDER_MISSION_QUERY_RSP
    {
        [ProtoMember(1)] public List<OrderMission> list = new List<OrderMission>();
    }

    [ProtoContract]
    public class ORDER_MISSION_COMMIT_RSP
    {
        [ProtoMember(1)] public List<OrderMission> list = new List<OrderMission>();
        [ProtoMember(2)] public List<Res> reward_list = new List<Res>();
        [ProtoMember(3)] public Player diff_player;
    }

    [ProtoContract]
    public class ORDER_MISSION_GIVE_UP_RSP
    {
        [ProtoMember(1)] public OrderMission mission;
    }

    [ProtoContract]
    public class ORDER_MISSION_CLEAR_CD_RSP
    {
        [ProtoMember(1)] public OrderMission mission;
        [ProtoMember(2)] public Player diff_player;
    }

    /// <summary>
    /// A list of FarmLand, one for each entry the server returns.
    /// </summary>
    [ProtoContract]
    public class FARM_QUERY_RSP
    {
        [ProtoMember(1)] public List<FarmLand> list = new List<FarmLand>();
    }

    [ProtoContract]
    public class FARM_OPEN_RSP
    {
        [ProtoMember(1)] public FarmLand land;
        [ProtoMember(2)] public Player diff_player;
    }

    [ProtoContract]
    public class FARM_GROW_RSP
    {
        [ProtoMember(1)] public FarmLand land;
        [ProtoMember(2)] public Player diff_player;
    }

    /// <summary>
    /// Harvest is the only farm reply that also carries res_list.
    /// </summary>
    [ProtoContract]
    public class FARM_HARVEST_RSP
    {
        [ProtoMember(1)] public FarmLand land;
        [ProtoMember(2)] public List<Res> res_list = new List<Res>();
        [ProtoMember(3)] public Player diff_player;
    }

    [ProtoContract]
    public class FARM_SPEED_UP_RSP
    {
        /// <summary>
        /// land and diff_player, like the open and grow replies.
        /// </summary>
        [ProtoMember(1)] public FarmLand land;
        [ProtoMember(2)] public Player diff_player;
    }
}
