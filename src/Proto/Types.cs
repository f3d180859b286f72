// Data types of the game protocol, shared by its messages.
using System.Collections.Generic;
using ProtoBuf;

namespace proto
{
    /// <summary>
    /// Carries a player's profile and currencies on the wire. protobuf-net matches members by the
    /// numbers in ProtoMember, not by their names. Renaming a member does not change the encoding,
    /// but changing or reusing a number breaks decoding against peers that still use the old one.
    /// </summary>
    [ProtoContract]
    public class Player
    {
        /// <summary>
        /// Each scalar here pairs a public property with a nullable backing field. The getter turns
        /// null into 0, "" or false, while the setter stores any value, even zero, so after `lev =
        /// 0` the backing field is non-null. The matching ...Specified property is the presence
        /// flag protobuf-net checks before writing the member: a member never assigned is omitted,
        /// and an explicit zero is sent.
        /// </summary>
        [ProtoMember(1)] public int lev { get { return _lev ?? 0; } set { _lev = value; } } int? _lev;
        /// <summary>
        /// Has no setter. It becomes true when lev is assigned, which includes protobuf-net
        /// assigning it while decoding a message that contains tag 1, so after decoding it tells
        /// whether the sender included the field.
        /// </summary>
        public bool levSpecified { get { return _lev != null; } }
        [ProtoMember(2)] public int voucher { get { return _voucher ?? 0; } set { _voucher = value; } } int? _voucher;
        public bool voucherSpecified { get { return _voucher != null; } }
        [ProtoMember(3)] public int diamond { get { return _diamond ?? 0; } set { _diamond = value; } } int? _diamond;
        public bool diamondSpecified { get { return _diamond != null; } }
        /// <summary>
        /// For strings, null plays the role of "unset". The getter returns "", but
        /// nicknameSpecified stays false until something, even "", is assigned.
        /// </summary>
        [ProtoMember(4)] public string nickname { get { return _nickname ?? ""; } set { _nickname = value; } } string _nickname;
        public bool nicknameSpecified { get { return _nickname != null; } }
        [ProtoMember(5)] public int arena_grade { get { return _arena_grade ?? 0; } set { _arena_grade = value; } } int? _arena_grade;
        public bool arena_gradeSpecified { get { return _arena_grade != null; } }
        /// <summary>
        /// default(SEX) is the enum's zero value, so an unset sex reads as that value. Only
        /// sexSpecified separates it from a sex explicitly set to zero.
        /// </summary>
        [ProtoMember(6)] public SEX sex { get { return _sex ?? default(SEX); } set { _sex = value; } } SEX? _sex;
        public bool sexSpecified { get { return _sex != null; } }
        [ProtoMember(7)] public int cookie { get { return _cookie ?? 0; } set { _cookie = value; } } int? _cookie;
        public bool cookieSpecified { get { return _cookie != null; } }
        [ProtoMember(8)] public int gold { get { return _gold ?? 0; } set { _gold = value; } } int? _gold;
        public bool goldSpecified { get { return _gold != null; } }
        [ProtoMember(9)] public uint id { get { return _id ?? 0; } set { _id = value; } } uint? _id;
        public bool idSpecified { get { return _id != null; } }
        /// <summary>
        /// pet has no presence wrapper. It stays null until it is assigned or a decoded message
        /// contains tag 10, so readers must null-check it.
        /// </summary>
        [ProtoMember(10)] public Pet pet;
        /// <summary>
        /// The initializer creates the list, and protobuf-net adds decoded repeated entries to the
        /// existing list. It is therefore empty rather than null when no cards arrive, unless
        /// someone assigns null to it.
        /// </summary>
        [ProtoMember(11)] public List<VipCard> vip_card_list = new List<VipCard>();
        [ProtoMember(12)] public string headurl { get { return _headurl ?? ""; } set { _headurl = value; } } string _headurl;
        public bool headurlSpecified { get { return _headurl != null; } }
        [ProtoMember(13)] public int exp { get { return _exp ?? 0; } set { _exp = value; } } int? _exp;
        public bool expSpecified { get { return _exp != null; } }
        /// <summary>
        /// birthday here is a nested Date message, whereas Pet.birthday is a long. The two encode
        /// differently and cannot be copied into each other directly.
        /// </summary>
        [ProtoMember(14)] public Date birthday;
        [ProtoMember(15)] public string signature { get { return _signature ?? ""; } set { _signature = value; } } string _signature;
        public bool signatureSpecified { get { return _signature != null; } }
        [ProtoMember(16)] public uint theme { get { return _theme ?? 0; } set { _theme = value; } } uint? _theme;
        public bool themeSpecified { get { return _theme != null; } }
        /// <summary>
        /// Bool members follow the same pattern: they read false when unset, and
        /// main_mission_doneSpecified separates "sent as false" from "not sent".
        /// </summary>
        [ProtoMember(17)] public bool main_mission_done { get { return _main_mission_done ?? false; } set { _main_mission_done = value; } } bool? _main_mission_done;
        public bool main_mission_doneSpecified { get { return _main_mission_done != null; } }
        [ProtoMember(18)] public int order_mission_flag { get { return _order_mission_flag ?? 0; } set { _order_mission_flag = value; } } int? _order_mission_flag;
        public bool order_mission_flagSpecified { get { return _order_mission_flag != null; } }
        [ProtoMember(19)] public int vip_exp { get { return _vip_exp ?? 0; } set { _vip_exp = value; } } int? _vip_exp;
        public bool vip_expSpecified { get { return _vip_exp != null; } }
        [ProtoMember(20)] public int vip_lev { get { return _vip_lev ?? 0; } set { _vip_lev = value; } } int? _vip_lev;
        public bool vip_levSpecified { get { return _vip_lev != null; } }
        [ProtoMember(21)] public int sp { get { return _sp ?? 0; } set { _sp = value; } } int? _sp;
        public bool spSpecified { get { return _sp != null; } }
        [ProtoMember(22)] public bool major_mission_done { get { return _major_mission_done ?? false; } set { _major_mission_done = value; } } bool? _major_mission_done;
        public bool major_mission_doneSpecified { get { return _major_mission_done != null; } }
        [ProtoMember(23)] public bool daily_mission_done { get { return _daily_mission_done ?? false; } set { _daily_mission_done = value; } } bool? _daily_mission_done;
        public bool daily_mission_doneSpecified { get { return _daily_mission_done != null; } }
        [ProtoMember(24)] public bool hard_stage_got_talent_flag { get { return _hard_stage_got_talent_flag ?? false; } set { _hard_stage_got_talent_flag = value; } } bool? _hard_stage_got_talent_flag;
        public bool hard_stage_got_talent_flagSpecified { get { return _hard_stage_got_talent_flag != null; } }
        [ProtoMember(25)] public uint trainer_stage { get { return _trainer_stage ?? 0; } set { _trainer_stage = value; } } uint? _trainer_stage;
        public bool trainer_stageSpecified { get { return _trainer_stage != null; } }
        [ProtoMember(26)] public int trainer_power { get { return _trainer_power ?? 0; } set { _trainer_power = value; } } int? _trainer_power;
        public bool trainer_powerSpecified { get { return _trainer_power != null; } }
    }

    /// <summary>
    /// Splits a date into three ints, each with its own presence flag. An unset Date reads as year
    /// 0, month 0, day 0, which `new DateTime(...)` rejects with an exception. Check the flags, or
    /// whether the Date reference is null, before converting.
    /// </summary>
    [ProtoContract]
    public class Date
    {
        [ProtoMember(1)] public int year { get { return _year ?? 0; } set { _year = value; } } int? _year;
        public bool yearSpecified { get { return _year != null; } }
        [ProtoMember(2)] public int month { get { return _month ?? 0; } set { _month = value; } } int? _month;
        public bool monthSpecified { get { return _month != null; } }
        [ProtoMember(3)] public int day { get { return _day ?? 0; } set { _day = value; } } int? _day;
        public bool daySpecified { get { return _day != null; } }
    }

    /// <summary>
    /// Plain public fields with no presence flag, so a reader cannot tell an expire_time of 0 from
    /// one never set. type likewise falls back to the enum's zero value.
    /// </summary>
    [ProtoContract]
    public class VipCard
    {
        [ProtoMember(1)] public VIP_CARD_TYPE type;
        [ProtoMember(2)] public long expire_time;
    }

    /// <summary>
    /// Describes a pet in full. Player, Friend, RankingEntry (through Player), ShowMate and
    /// WalkMate all embed it, so any change to its numbers affects every one of them. Scalars use
    /// the same nullable/Specified pattern as Player. train_attr, feed_attr and fight_attr stay
    /// null when absent, while the three lists start empty.
    /// </summary>
    [ProtoContract]
    public class Pet
    {
        [ProtoMember(1)] public uint id { get { return _id ?? 0; } set { _id = value; } } uint? _id;
        public bool idSpecified { get { return _id != null; } }
        [ProtoMember(2)] public List<EquipSlot> equip_slot_list = new List<EquipSlot>();
        [ProtoMember(3)] public int lev { get { return _lev ?? 0; } set { _lev = value; } } int? _lev;
        public bool levSpecified { get { return _lev != null; } }
        [ProtoMember(4)] public int exp { get { return _exp ?? 0; } set { _exp = value; } } int? _exp;
        public bool expSpecified { get { return _exp != null; } }
        [ProtoMember(5)] public int sp { get { return _sp ?? 0; } set { _sp = value; } } int? _sp;
        public bool spSpecified { get { return _sp != null; } }
        [ProtoMember(6)] public SEX sex { get { return _sex ?? default(SEX); } set { _sex = value; } } SEX? _sex;
        public bool sexSpecified { get { return _sex != null; } }
        [ProtoMember(7)] public TrainAttr train_attr;
        [ProtoMember(8)] public long birthday { get { return _birthday ?? 0; } set { _birthday = value; } } long? _birthday;
        public bool birthdaySpecified { get { return _birthday != null; } }
        [ProtoMember(9)] public uint title { get { return _title ?? 0; } set { _title = value; } } uint? _title;
        public bool titleSpecified { get { return _title != null; } }
        [ProtoMember(10)] public int power { get { return _power ?? 0; } set { _power = value; } } int? _power;
        public bool powerSpecified { get { return _power != null; } }
        [ProtoMember(11)] public string name { get { return _name ?? ""; } set { _name = value; } } string _name;
        public bool nameSpecified { get { return _name != null; } }
        [ProtoMember(12)] public int rank { get { return _rank ?? 0; } set { _rank = value; } } int? _rank;
        public bool rankSpecified { get { return _rank != null; } }
        /// <summary>
        /// Each TalentSlot wraps a single Talent reference, which stays null unless tag 1 is
        /// decoded or assigned. Code walking this list needs to check talent before dereferencing
        /// it.
        /// </summary>
        [ProtoMember(13)] public List<TalentSlot> talent_slot_list = new List<TalentSlot>();
        [ProtoMember(14)] public FeedAttr feed_attr;
        [ProtoMember(15)] public FightAttr fight_attr;
        /// <summary>
        /// Holds bare uint values rather than Motion messages, unlike ShowMate.motion_list, which
        /// carries full Motion entries with lev and amount.
        /// </summary>
        [ProtoMember(16)] public List<uint> motion_list = new List<uint>();
        /// <summary>
        /// Outside Pet this type is written Pet.EquipSlot. lev and pos belong to the slot itself,
        /// and equip stays null unless tag 2 is present.
        /// </summary>
        [ProtoContract]
        public class EquipSlot
        {
            [ProtoMember(1)] public int lev;
            [ProtoMember(2)] public Equip equip;
            [ProtoMember(3)] public EQUIP_POS pos;
        }
        [ProtoContract]
        public class TalentSlot
        {
            [ProtoMember(1)] public Talent talent;
        }
    }

    /// <summary>
    /// Wraps a list of type/value pairs. Nothing here keeps one entry per FEED_ATTR type, so a
    /// decoded list may repeat a type, and a lookup has to choose which entry wins.
    /// </summary>
    [ProtoContract]
    public class FeedAttr
    {
        [ProtoMember(1)] public List<Attr> attrs = new List<Attr>();
        [ProtoContract]
        public class Attr
        {
            [ProtoMember(1)] public FEED_ATTR type;
            [ProtoMember(2)] public int val;
        }
    }

    /// <summary>
    /// Same shape as FeedAttr, but each attribute also carries its own lev and exp. TrainAttr.Attr,
    /// FeedAttr.Attr and FightAttr.Attr are three distinct nested types sharing one name, so
    /// outside their classes they must be qualified.
    /// </summary>
    [ProtoContract]
    public class TrainAttr
    {
        [ProtoMember(1)] public List<Attr> attrs = new List<Attr>();
        [ProtoContract]
        public class Attr
        {
            [ProtoMember(1)] public TRAIN_ATTR type;
            [ProtoMember(2)] public int lev;
            [ProtoMember(3)] public int exp;
        }
    }

    /// <summary>
    /// Its list is named list rather than attrs as in the other attribute messages. Each entry
    /// keeps train, extra and total as separate ints, and this type does not compute total from the
    /// other two, so total is whatever value was set.
    /// </summary>
    [ProtoContract]
    public class FightAttr
    {
        [ProtoMember(1)] public List<Attr> list = new List<Attr>();
        [ProtoContract]
        public class Attr
        {
            [ProtoMember(1)] public int train;
            [ProtoMember(2)] public FIGHT_ATTR type;
            [ProtoMember(3)] public int extra;
            [ProtoMember(4)] public int total;
        }
    }

    /// <summary>
    /// aging_time and viewed are plain fields without presence flags, so zero and false mean the
    /// same as "not sent".
    /// </summary>
    [ProtoContract]
    public class Equip
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public long aging_time;
        [ProtoMember(3)] public bool viewed;
    }

    /// <summary>
    /// base_id and id are two separate uint values, and nothing in this type links them or requires
    /// them to match.
    /// </summary>
    [ProtoContract]
    public class Talent
    {
        [ProtoMember(1)] public uint base_id;
        [ProtoMember(2)] public int val;
        [ProtoMember(3)] public uint id;
    }

    /// <summary>
    /// Full motion entry as carried in ShowMate.motion_list. Pet.motion_list holds only uint values
    /// instead of these.
    /// </summary>
    [ProtoContract]
    public class Motion
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public int lev;
        [ProtoMember(3)] public int amount;
        [ProtoMember(4)] public bool viewed;
    }

    [ProtoContract]
    public class ArenaMotion
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public int basic_score;
    }

    /// <summary>
    /// Self-referential, because drops is a list of further Res, so one reward can nest others to
    /// any depth. A recursive walk bottoms out at entries whose drops list is empty. An object
    /// graph in which a Res reaches itself through drops has no finite message-tree encoding.
    /// </summary>
    [ProtoContract]
    public class Res
    {
        [ProtoMember(1)] public int amount;
        [ProtoMember(2)] public uint id;
        [ProtoMember(3)] public List<Res> drops = new List<Res>();
        [ProtoMember(4)] public int quality;
    }

    /// <summary>
    /// Top-level item. Inside OrderMission the name Item resolves to OrderMission.Item instead,
    /// which adds needed_amount.
    /// </summary>
    [ProtoContract]
    public class Item
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public int amount;
    }

    [ProtoContract]
    public class Furniture
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public int amt;
    }

    /// <summary>
    /// Pairs a Place with a ulong uniq_id, a wider key than the uint id in Furniture. place stays
    /// null until it is assigned or decoded.
    /// </summary>
    [ProtoContract]
    public class FurnitureLayout
    {
        [ProtoMember(1)] public Place place;
        [ProtoMember(2)] public ulong uniq_id;
    }

    /// <summary>
    /// pos is a Vec3 of ints, so a fractional position cannot be stored without converting it
    /// first. pos itself is null when absent.
    /// </summary>
    [ProtoContract]
    public class Place
    {
        [ProtoMember(1)] public int type;
        [ProtoMember(2)] public int floor;
        [ProtoMember(3)] public Vec3 pos;
    }

    [ProtoContract]
    public class Vec3
    {
        [ProtoMember(1)] public int x;
        [ProtoMember(2)] public int y;
        [ProtoMember(3)] public int z;
    }

    /// <summary>
    /// got and viewed are independent booleans, and this type does nothing to keep them consistent
    /// with amt or lev.
    /// </summary>
    [ProtoContract]
    public class Atlas
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public int amt;
        [ProtoMember(3)] public int lev;
        [ProtoMember(4)] public bool got;
        [ProtoMember(5)] public bool viewed;
    }

    [ProtoContract]
    public class AtlasMenuEntry
    {
        [ProtoMember(1)] public ATLAS_TYPE type;
        [ProtoMember(2)] public int amt;
        [ProtoMember(3)] public ATLAS_STATE state;
        [ProtoMember(4)] public int power;
    }

    /// <summary>
    /// pet_list holds uint values and starts empty rather than null. Duplicates are not rejected
    /// here.
    /// </summary>
    [ProtoContract]
    public class AutoFeedOpts
    {
        [ProtoMember(1)] public List<uint> pet_list = new List<uint>();
    }

    /// <summary>
    /// Unlike Player, most members are plain fields, and the strings start as "" instead of null.
    /// Only intimacy_lev, intimacy and daily_popularity carry Specified flags, so only those three
    /// can report "not sent" apart from zero.
    /// </summary>
    [ProtoContract]
    public class Friend
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public SEX sex;
        [ProtoMember(3)] public string nickname = "";
        [ProtoMember(4)] public int arena_grade;
        [ProtoMember(5)] public string headurl = "";
        [ProtoMember(6)] public int intimacy_lev { get { return _intimacy_lev ?? 0; } set { _intimacy_lev = value; } } int? _intimacy_lev;
        public bool intimacy_levSpecified { get { return _intimacy_lev != null; } }
        [ProtoMember(7)] public FRIEND_STATE state;
        [ProtoMember(8)] public int lev;
        [ProtoMember(9)] public string userid = "";
        [ProtoMember(10)] public int platform;
        [ProtoMember(11)] public bool online;
        [ProtoMember(12)] public bool interactive;
        [ProtoMember(13)] public string signature = "";
        [ProtoMember(14)] public int followers;
        [ProtoMember(15)] public int following;
        /// <summary>
        /// location and birthday are nested messages that stay null when their tags are absent.
        /// </summary>
        [ProtoMember(16)] public LatLng location;
        [ProtoMember(17)] public Date birthday;
        [ProtoMember(18)] public uint theme;
        [ProtoMember(19)] public int intimacy { get { return _intimacy ?? 0; } set { _intimacy = value; } } int? _intimacy;
        public bool intimacySpecified { get { return _intimacy != null; } }
        [ProtoMember(20)] public Pet pet;
        [ProtoMember(21)] public int daily_popularity { get { return _daily_popularity ?? 0; } set { _daily_popularity = value; } } int? _daily_popularity;
        public bool daily_popularitySpecified { get { return _daily_popularity != null; } }
    }

    [ProtoContract]
    public class PlayerInviteInfo
    {
        [ProtoMember(1)] public string nickname = "";
        [ProtoMember(2)] public string userid = "";
        [ProtoMember(3)] public int platform;
    }

    /// <summary>
    /// Two doubles with no presence flags. A LatLng left at defaults reads as (0, 0), a real
    /// coordinate, so absence can only be detected by the containing reference being null.
    /// </summary>
    [ProtoContract]
    public class LatLng
    {
        [ProtoMember(1)] public double lat;
        [ProtoMember(2)] public double lng;
    }

    [ProtoContract]
    public class Home
    {
        [ProtoMember(1)] public bool treasury_opered;
        [ProtoMember(2)] public bool heied;
    }

    /// <summary>
    /// Copies the acting player's sex, nickname, lev, arena_grade and headurl into each entry as
    /// plain data instead of embedding a Player. An entry therefore holds those values as they were
    /// when it was built.
    /// </summary>
    [ProtoContract]
    public class HomeLog
    {
        [ProtoMember(1)] public long time;
        [ProtoMember(2)] public uint player_id;
        [ProtoMember(3)] public HOME_OPER oper;
        [ProtoMember(4)] public SEX sex;
        [ProtoMember(5)] public string nickname = "";
        [ProtoMember(6)] public int rob_amount;
        [ProtoMember(7)] public uint item_id;
        [ProtoMember(8)] public int lev;
        [ProtoMember(9)] public int arena_grade;
        [ProtoMember(10)] public string headurl = "";
    }

    /// <summary>
    /// Flattens the author's profile into its own fields the same way HomeLog does, alongside the
    /// text and time.
    /// </summary>
    [ProtoContract]
    public class HomeMessage
    {
        [ProtoMember(1)] public SEX sex;
        [ProtoMember(2)] public long time;
        [ProtoMember(3)] public string nickname = "";
        [ProtoMember(4)] public int lev;
        [ProtoMember(5)] public int arena_grade;
        [ProtoMember(6)] public string headurl = "";
        [ProtoMember(7)] public uint id;
        [ProtoMember(8)] public string text = "";
    }

    /// <summary>
    /// Inside this class the names Friend and Pet resolve to the nested Treasury.Friend and
    /// Treasury.Pet, not to proto.Friend and proto.Pet, because C# looks up nested types first.
    /// helper_list and pet_list therefore hold the slim versions, and filling them from the full
    /// types means copying fields by hand.
    /// </summary>
    [ProtoContract]
    public class Treasury
    {
        /// <summary>
        /// amount, begin_time, rate_base and rate_extra are stored as separate raw values, and this
        /// type never combines them into a derived figure.
        /// </summary>
        [ProtoMember(1)] public int amount;
        [ProtoMember(2)] public long begin_time;
        [ProtoMember(3)] public int rate_base;
        [ProtoMember(4)] public int rate_extra;
        [ProtoMember(5)] public List<Friend> helper_list = new List<Friend>();
        [ProtoMember(6)] public List<Pet> pet_list = new List<Pet>();
        /// <summary>
        /// Its numbers diverge from proto.Friend after tag 3. Here tag 4 is lev, arena_grade is 5,
        /// headurl is 6 and intimacy_lev is 7, whereas proto.Friend uses 4 for arena_grade, 5 for
        /// headurl and 6 for intimacy_lev. Bytes of one type therefore decode into the wrong fields
        /// of the other.
        /// </summary>
        [ProtoContract]
        public class Friend
        {
            [ProtoMember(1)] public uint id;
            [ProtoMember(2)] public SEX sex;
            [ProtoMember(3)] public string nickname = "";
            [ProtoMember(4)] public int lev;
            [ProtoMember(5)] public int arena_grade;
            [ProtoMember(6)] public string headurl = "";
            [ProtoMember(7)] public int intimacy_lev;
        }
        /// <summary>
        /// Its numbers also differ from proto.Pet. Here tag 2 is lev and tag 3 is name, while
        /// proto.Pet uses 2 for equip_slot_list and 11 for name.
        /// </summary>
        [ProtoContract]
        public class Pet
        {
            [ProtoMember(1)] public uint id;
            [ProtoMember(2)] public int lev;
            [ProtoMember(3)] public string name = "";
        }
    }

    /// <summary>
    /// id is a long, unlike the uint ids used by most other types here, so any map keyed by mail id
    /// needs a 64-bit key.
    /// </summary>
    [ProtoContract]
    public class Mail
    {
        [ProtoMember(1)] public bool read;
        [ProtoMember(2)] public long time;
        [ProtoMember(3)] public uint icon;
        [ProtoMember(4)] public string from = "";
        [ProtoMember(5)] public string title = "";
        [ProtoMember(6)] public long id;
    }

    [ProtoContract]
    public class Mission
    {
        [ProtoMember(1)] public MISSION_STATE state;
        [ProtoMember(2)] public uint id;
        [ProtoMember(3)] public int progress;
    }

    /// <summary>
    /// The List&lt;Item&gt; here holds OrderMission.Item, because the nested type hides proto.Item
    /// inside this class, and code outside must write OrderMission.Item to reach it. reward_list
    /// uses Res, so each reward may carry its own drops.
    /// </summary>
    [ProtoContract]
    public class OrderMission
    {
        [ProtoMember(1)] public int idx;
        [ProtoMember(2)] public ORDER_MISSION_STATE state;
        [ProtoMember(3)] public string player_headurl = "";
        [ProtoMember(4)] public string player_name = "";
        [ProtoMember(5)] public long cd_timestamp;
        [ProtoMember(6)] public uint desc_id;
        [ProtoMember(7)] public List<Res> reward_list = new List<Res>();
        [ProtoMember(8)] public List<Item> item_list = new List<Item>();
        /// <summary>
        /// Nothing here relates amount to needed_amount. For example, amount 5 with needed_amount 3
        /// decodes unchanged.
        /// </summary>
        [ProtoContract]
        public class Item
        {
            [ProtoMember(1)] public uint id;
            [ProtoMember(2)] public int amount;
            [ProtoMember(3)] public int needed_amount;
        }
    }

    /// <summary>
    /// Every member uses the nullable/Specified pattern, so a message can carry only some
    /// indicators. A receiver can use each ...Specified flag to tell an omitted indicator, whose
    /// getter still reads false or 0, from one sent as false or 0.
    /// </summary>
    [ProtoContract]
    public class RedDot
    {
        [ProtoMember(1)] public bool talent_lottery_avaliable { get { return _talent_lottery_avaliable ?? false; } set { _talent_lottery_avaliable = value; } } bool? _talent_lottery_avaliable;
        public bool talent_lottery_avaliableSpecified { get { return _talent_lottery_avaliable != null; } }
        [ProtoMember(2)] public bool trainer_check_qualified { get { return _trainer_check_qualified ?? false; } set { _trainer_check_qualified = value; } } bool? _trainer_check_qualified;
        public bool trainer_check_qualifiedSpecified { get { return _trainer_check_qualified != null; } }
        [ProtoMember(3)] public bool has_train_feed { get { return _has_train_feed ?? false; } set { _has_train_feed = value; } } bool? _has_train_feed;
        public bool has_train_feedSpecified { get { return _has_train_feed != null; } }
        [ProtoMember(4)] public int arena_count { get { return _arena_count ?? 0; } set { _arena_count = value; } } int? _arena_count;
        public bool arena_countSpecified { get { return _arena_count != null; } }
        [ProtoMember(5)] public bool equip_lottery_avaliable { get { return _equip_lottery_avaliable ?? false; } set { _equip_lottery_avaliable = value; } } bool? _equip_lottery_avaliable;
        public bool equip_lottery_avaliableSpecified { get { return _equip_lottery_avaliable != null; } }
        [ProtoMember(6)] public bool motion_upgradable { get { return _motion_upgradable ?? false; } set { _motion_upgradable = value; } } bool? _motion_upgradable;
        public bool motion_upgradableSpecified { get { return _motion_upgradable != null; } }
        [ProtoMember(7)] public bool new_mail { get { return _new_mail ?? false; } set { _new_mail = value; } } bool? _new_mail;
        public bool new_mailSpecified { get { return _new_mail != null; } }
        [ProtoMember(8)] public bool new_message { get { return _new_message ?? false; } set { _new_message = value; } } bool? _new_message;
        public bool new_messageSpecified { get { return _new_message != null; } }
        [ProtoMember(9)] public bool has_new_equip { get { return _has_new_equip ?? false; } set { _has_new_equip = value; } } bool? _has_new_equip;
        public bool has_new_equipSpecified { get { return _has_new_equip != null; } }
        [ProtoMember(10)] public bool treasury_done { get { return _treasury_done ?? false; } set { _treasury_done = value; } } bool? _treasury_done;
        public bool treasury_doneSpecified { get { return _treasury_done != null; } }
        /// <summary>
        /// Reads default(ATLAS_STATE), the enum's zero value, when unset.
        /// </summary>
        [ProtoMember(11)] public ATLAS_STATE atlas_state { get { return _atlas_state ?? default(ATLAS_STATE); } set { _atlas_state = value; } } ATLAS_STATE? _atlas_state;
        public bool atlas_stateSpecified { get { return _atlas_state != null; } }
        /// <summary>
        /// A long rather than a bool like most members here, so it is read as a number and not as a
        /// yes/no flag.
        /// </summary>
        [ProtoMember(12)] public long farm_state { get { return _farm_state ?? 0; } set { _farm_state = value; } } long? _farm_state;
        public bool farm_stateSpecified { get { return _farm_state != null; } }
    }

    [ProtoContract]
    public class SceneOutput
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public bool marked;
        [ProtoMember(3)] public long next_time;
    }

    /// <summary>
    /// Carries a full Pet plus a list of full Motion entries. name and headurl start as "", pet
    /// stays null when absent, and motion_list starts empty.
    /// </summary>
    [ProtoContract]
    public class ShowMate
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public int lev;
        [ProtoMember(3)] public string name = "";
        [ProtoMember(4)] public Pet pet;
        [ProtoMember(5)] public List<Motion> motion_list = new List<Motion>();
        [ProtoMember(6)] public uint trainer_stage;
        [ProtoMember(7)] public string headurl = "";
    }

    /// <summary>
    /// Tags 1 to 4 match ShowMate's id, lev, name and pet exactly. Bytes of a ShowMate decode as a
    /// WalkMate with those four fields filled, because protobuf skips fields whose tags the type
    /// does not declare.
    /// </summary>
    [ProtoContract]
    public class WalkMate
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public int lev;
        [ProtoMember(3)] public string name = "";
        [ProtoMember(4)] public Pet pet;
    }

    /// <summary>
    /// location stays null unless tag 2 is present, so a mine may arrive without a position.
    /// </summary>
    [ProtoContract]
    public class WalkMine
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public LatLng location;
    }

    /// <summary>
    /// is_friend is a plain bool, so false also covers "not sent". location is null when absent.
    /// </summary>
    [ProtoContract]
    public class WalkPlayer
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public SEX sex;
        [ProtoMember(3)] public int lev;
        [ProtoMember(4)] public string nickname = "";
        [ProtoMember(5)] public bool is_friend;
        [ProtoMember(6)] public LatLng location;
    }

    /// <summary>
    /// Flattens the sender's profile into player_id, player_name, player_sex, arena_grade and
    /// player_headurl. show_data stays null unless tag 1 is present.
    /// </summary>
    [ProtoContract]
    public class ChatData
    {
        [ProtoMember(1)] public ShowData show_data;
        [ProtoMember(2)] public CHAT_TYPE type;
        [ProtoMember(3)] public long time;
        [ProtoMember(4)] public string text = "";
        [ProtoMember(5)] public uint player_id;
        [ProtoMember(6)] public string player_name = "";
        [ProtoMember(7)] public SEX player_sex;
        [ProtoMember(8)] public int arena_grade;
        [ProtoMember(9)] public string player_headurl = "";
        [ProtoContract]
        public class ShowData
        {
            /// <summary>
            /// Within ShowData, only team_id has a Specified flag, so an explicit team id of 0
            /// differs from none. map_id has no such flag.
            /// </summary>
            [ProtoMember(1)] public uint team_id { get { return _team_id ?? 0; } set { _team_id = value; } } uint? _team_id;
            public bool team_idSpecified { get { return _team_id != null; } }
            [ProtoMember(2)] public uint map_id;
        }
    }

    [ProtoContract]
    public class RoomData
    {
        [ProtoMember(1)] public int size;
        [ProtoMember(2)] public uint id;
    }

    /// <summary>
    /// Stores total as sent; this type does not sum basic, equip and attr_list. With basic 100,
    /// equip 40 and attribute values 10 and 5, total still reads whatever was written, not
    /// necessarily 155.
    /// </summary>
    [ProtoContract]
    public class FightScore
    {
        [ProtoMember(1)] public int total;
        [ProtoMember(2)] public int basic;
        [ProtoMember(3)] public int equip;
        [ProtoMember(4)] public List<AttrScore> attr_list = new List<AttrScore>();
        [ProtoContract]
        public class AttrScore
        {
            [ProtoMember(1)] public FIGHT_ATTR attr;
            [ProtoMember(2)] public int val;
        }
    }

    [ProtoContract]
    public class QuizRankingEntry
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public string headurl = "";
        [ProtoMember(3)] public string nickname = "";
        [ProtoMember(4)] public int score;
        [ProtoMember(5)] public SEX sex;
    }

    /// <summary>
    /// Holds a full Player under basic plus optional challenge and trainer records. Each of basic,
    /// challenge and trainer stays null when its tag is absent, so readers must check whichever one
    /// they use.
    /// </summary>
    [ProtoContract]
    public class RankingEntry
    {
        [ProtoMember(1)] public Player basic;
        [ProtoMember(2)] public Challenge challenge;
        [ProtoMember(3)] public uint id;
        [ProtoMember(4)] public Trainer trainer;
        /// <summary>
        /// stage is a uint, matching the type of Player.trainer_stage.
        /// </summary>
        [ProtoContract]
        public class Trainer
        {
            [ProtoMember(1)] public uint stage;
            [ProtoMember(2)] public int score;
        }
        [ProtoContract]
        public class Challenge
        {
            [ProtoMember(1)] public int layer;
            [ProtoMember(2)] public int score;
        }
    }
}
