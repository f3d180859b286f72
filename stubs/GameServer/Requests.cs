// Stand-in for the game's server (not part of this project): the requests that set something keep it
// in the player's data, paying the prices and giving the rewards of the client's tables, and the notices
// the client waits for after a request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using proto;

namespace GameServer
{
    partial class Game
    {
        // A notice sent after the response, after delay milliseconds.
        struct Notice
        {
            public string name;
            public JsonObject set;
            public int delay;
        }

        void Apply(JsonObject s, CMD_PLAYER cmd, byte[] payload, JsonObject rsp, List<Notice> notices)
        {
            JsonObject player = (JsonObject)s["@player"];
            switch (cmd)
            {
                case CMD_PLAYER.SET_GUIDE_STATE_REQ:
                    s["@guide"] = Decode<SET_GUIDE_STATE_REQ>(payload).state;
                    break;
                case CMD_PLAYER.INIT_PET_REQ:
                {
                    INIT_PET_REQ r = Decode<INIT_PET_REQ>(payload);
                    JsonObject pet = AddPet(s, r.id);
                    pet["name"] = r.name;
                    player["pet"] = "@pets#" + r.id;
                    break;
                }
                case CMD_PLAYER.FETCH_SCENE_OUTPUT_REQ:
                {
                    // the row's outPut (SceneOutput.json) for each part the client sends; its next time is the row's IntervalTime later
                    FETCH_SCENE_OUTPUT_REQ r = Decode<FETCH_SCENE_OUTPUT_REQ>(payload);
                    JsonNode row = Find(Table("SceneOutput"), r.id);
                    rsp["reward_list"] = Reward(s, string.Join("|", ((string)row?["outPut"] ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).Select(o => o.Split('^')[0] + "^" + long.Parse(o.Split('^')[1]) * r.parts)));
                    Entry(s, "@scene_outputs", r.id)["next_time"] = Now() + Num(row?["IntervalTime"]);
                    rsp["scene_output"] = "@scene_outputs#" + r.id;
                    rsp["sub_id"] = r.sub_id;
                    break;
                }
                case CMD_PLAYER.MARK_SCENE_OUTPUT_REQ:
                    Entry(s, "@scene_outputs", Decode<MARK_SCENE_OUTPUT_REQ>(payload).id)["marked"] = true;
                    break;
                case CMD_PLAYER.SCENE_THEME_SET_REQ:
                    player["theme"] = Decode<SCENE_THEME_SET_REQ>(payload).id;
                    break;
                case CMD_PLAYER.SET_PLAYER_INFO_REQ:
                {
                    SET_PLAYER_INFO_REQ r = Decode<SET_PLAYER_INFO_REQ>(payload);
                    if (r.birthday != null) player["birthday"] = JsonSerializer.SerializeToNode(r.birthday, options);
                    if (!string.IsNullOrEmpty(r.headurl)) player["headurl"] = r.headurl;
                    if (r.sex != SEX.SEX_INIT) player["sex"] = (int)r.sex;
                    if (!string.IsNullOrEmpty(r.signature)) player["signature"] = r.signature;
                    break;
                }
                case CMD_PLAYER.SET_PLAYER_NICKNAME_REQ:
                    player["nickname"] = Decode<SET_PLAYER_NICKNAME_REQ>(payload).nickname;
                    break;
                case CMD_PLAYER.SET_MAIL_READ_REQ:
                    Entry(s, "@mails", Decode<SET_MAIL_READ_REQ>(payload).id)["read"] = true;
                    break;
                case CMD_PLAYER.LOGIN_REQ:
                case CMD_PLAYER.HEARTBEAT_REQ:
                    s["@red_dot"]["new_mail"] = List(s, "@mails").Any(m => !(bool)m["read"]);
                    rsp["time"] = Now();
                    // the private messages friends sent while the player was away
                    if (cmd == CMD_PLAYER.LOGIN_REQ) notices.Add(new Notice { name = "SNS_CHAT_NOTICE", set = new JsonObject { ["list"] = "@p2p" }, delay = 2000 });
                    break;
                case CMD_PLAYER.SIGN_IN_REQ:
                    if (Num(s["@sign_in_id"]) != 0)
                    {
                        GiveAll(s, s["@sign_in_reward"]);
                        // the daily task of signing in (DailyMission.json's row marked sign) is done: its goal reached, finished if not yet claimed
                        JsonNode row = Table("DailyMission").First(d => Num(d["sign"]) == 1);
                        JsonObject task = Entry(s, "@daily", Num(row["id"]));
                        if (Value<MISSION_STATE>(task["state"]) != (int)MISSION_STATE.M_STATE_FETCHED) task["state"] = (int)MISSION_STATE.M_STATE_FINISHED;
                        task["progress"] = long.Parse(((string)row["taskGoal"]).Split('^').Last());
                    }
                    s["@sign_in_id"] = 0;
                    break;
                case CMD_PLAYER.BUY_GOLD_REQ:
                {
                    uint id = Decode<BUY_GOLD_REQ>(payload).id;
                    JsonObject offer = Find(Table("BuyGold"), id);
                    Pay(s, (string)offer["cost"]);
                    // the pack's gold and its bonus, as the gold tab shows them (BuyGold.json)
                    long gold = Num(offer["output1"]) + Num(offer["output2"]);
                    Give(s, 1, (int)gold);
                    List(s, "@gold_bought").Add(id);
                    rsp["id"] = id;
                    rsp["gold"] = gold;
                    break;
                }
                case CMD_PLAYER.GET_SP_OUTPUT_REQ:
                    // the mailbox's stamina, once until it has some again
                    rsp["reward_list"] = (bool)s["@new_sp"] ? GiveAll(s, s["GET_SP_OUTPUT_RSP"]["reward_list"]) : new JsonArray();
                    s["@new_sp"] = false;
                    break;
                case CMD_PLAYER.SPOT_QUERY_AND_MARK_REQ:
                {
                    uint id = Decode<SPOT_QUERY_AND_MARK_REQ>(payload).id;
                    rsp["marked"] = List(s, "@spots").Any(n => Num(n) == id);
                    if (!(bool)rsp["marked"]) List(s, "@spots").Add(id);
                    break;
                }
                case CMD_PLAYER.SET_AUTO_FEED_OPTS_REQ:
                    s["@auto_feed"] = JsonSerializer.SerializeToNode(Decode<SET_AUTO_FEED_OPTS_REQ>(payload).opts ?? new AutoFeedOpts(), options);
                    break;
                case CMD_PLAYER.BUY_CROP_FEED_CAPACITY_REQ:
                    Pay(s, "2^30"); // the price on the storehouse's buy button
                    s["ORDER_MISSION_QUERY_ITEM_RSP"]["capacity"] = Num(s["ORDER_MISSION_QUERY_ITEM_RSP"]["capacity"]) + 20;
                    rsp["capacity"] = s["ORDER_MISSION_QUERY_ITEM_RSP"]["capacity"].DeepClone();
                    break;
                case CMD_PLAYER.DROP_CROP_FEED_REQ:
                {
                    DROP_CROP_FEED_REQ r = Decode<DROP_CROP_FEED_REQ>(payload);
                    Give(s, r.id, -r.amt);
                    rsp["item"] = Item(s, r.id);
                    break;
                }
                case CMD_PLAYER.USE_TRAIN_FEED_REQ:
                {
                    // a potion adds its output (TrainFeed.json) to the exp of each of the pet's trained attributes,
                    // a level higher each time the exp reaches the level's trainLevelExp (PetLevel.json)
                    USE_TRAIN_FEED_REQ r = Decode<USE_TRAIN_FEED_REQ>(payload);
                    int count = Math.Max(r.count, 1);
                    Pay(s, r.id + "^" + count);
                    long output = Num(Find(Table("TrainFeed"), r.id, "resId1")?["output"]) * count;
                    foreach (JsonNode attr in (JsonArray)Entry(s, "@pets", r.pet_id)["train_attr"]["attrs"])
                    {
                        attr["exp"] = Num(attr["exp"]) + output;
                        JsonNode level;
                        while ((level = Find(Table("PetLevel"), Num(attr["lev"]))) != null && Num(attr["exp"]) >= Num(level["trainLevelExp"]))
                        {
                            attr["exp"] = Num(attr["exp"]) - Num(level["trainLevelExp"]);
                            attr["lev"] = Num(attr["lev"]) + 1;
                        }
                    }
                    rsp["item"] = Item(s, r.id);
                    rsp["pet"] = "@pets#" + r.pet_id;
                    break;
                }
                case CMD_PLAYER.FEED_QUERY_REQ:
                {
                    FEED_ATTR type = Decode<FEED_QUERY_REQ>(payload).type;
                    JsonNode attrs = ActivePet(s)?["feed_attr"]?["attrs"];
                    JsonNode attr = (attrs as JsonArray)?.FirstOrDefault(a => Value<FEED_ATTR>(a["type"]) == (int)type);
                    rsp["attr_val"] = Num(attr?["val"]);
                    break;
                }
                case CMD_PLAYER._CMD_TRAIN_QUERY_REQ:
                case CMD_PLAYER._CMD_TRAIN_DONE_REQ:
                {
                    // a training takes the biscuits the train screen asks for before it starts (Param.json 311), with its
                    // done, whose answer tells the client the player's changes (the query's carries none)
                    long biscuits = Num(Find(Table("Param"), 311)["functionValue"]);
                    if (Num(player["cookie"]) < biscuits) throw new Refusal { code = RET_PLAYER.ERR_MATERIAL_INVALID };
                    if (cmd == CMD_PLAYER._CMD_TRAIN_QUERY_REQ) break;
                    player["cookie"] = Num(player["cookie"]) - biscuits;
                    GiveAll(s, s["TrainDoneRsp"]["reward_list"]);
                    break;
                }
                case CMD_PLAYER.FEED_USE_REQ:
                {
                    // the food's row of Feed.json: its attribute (relationId) rises by value1 (to 100 at most), the pet's
                    // exp by the points gained times petExp, and its award is given
                    uint id = Decode<FEED_USE_REQ>(payload).item_id;
                    Pay(s, id + "^1");
                    JsonNode food = Find(Table("Feed"), id);
                    rsp["reward_list"] = Reward(s, (string)food?["award"]);
                    JsonNode fed = (ActivePet(s)?["feed_attr"]?["attrs"] as JsonArray)?.FirstOrDefault(a => food != null && Value<FEED_ATTR>(a["type"]) == Num(food["relationId"]));
                    if (fed != null)
                    {
                        long added = Math.Min(100, Num(fed["val"]) + Num(food["value1"])) - Num(fed["val"]);
                        fed["val"] = Num(fed["val"]) + added;
                        AddPetExp(ActivePet(s), added * Num(food["petExp"]));
                    }
                    rsp["item"] = Item(s, id);
                    break;
                }
                case CMD_PLAYER.TOUCH_PET_REQ:
                {
                    JsonObject pet = ActivePet(s);
                    if (pet != null) AddPetExp(pet, Decode<TOUCH_PET_REQ>(payload).pet_exp);
                    break;
                }
                case CMD_PLAYER.ACTIVE_PET_REQ:
                    player["pet"] = "@pets#" + Decode<ACTIVE_PET_REQ>(payload).id;
                    break;
                case CMD_PLAYER.QUERY_ACTIVE_PET_REQ:
                    rsp["diff_player"] = new JsonObject { ["pet"] = player["pet"]?.DeepClone() };
                    break;
                case CMD_PLAYER.RENAME_PET_REQ:
                {
                    RENAME_PET_REQ r = Decode<RENAME_PET_REQ>(payload);
                    Entry(s, "@pets", r.id)["name"] = r.name;
                    rsp["id"] = r.id;
                    rsp["name"] = r.name;
                    break;
                }
                case CMD_PLAYER.EQUIP_PET_REQ:
                {
                    EQUIP_PET_REQ r = Decode<EQUIP_PET_REQ>(payload);
                    foreach (JsonObject slot in (JsonArray)Entry(s, "@pets", r.pet_id)["equip_slot_list"])
                    {
                        bool worn = slot["equip"] != null && Num(slot["equip"]["id"]) == r.equip_id;
                        if (r.take_off && worn) slot.Remove("equip");
                        else if (!r.take_off && Value<EQUIP_POS>(slot["pos"]) == Num(Find(Table("Cloth"), r.equip_id)?["type"])) slot["equip"] = new JsonObject { ["id"] = r.equip_id, ["aging_time"] = Num(Entry(s, "@equips", r.equip_id)?["aging_time"]), ["viewed"] = true };
                    }
                    rsp["pet"] = "@pets#" + r.pet_id;
                    break;
                }
                case CMD_PLAYER.PLACE_TALENT_REQ:
                {
                    PLACE_TALENT_REQ r = Decode<PLACE_TALENT_REQ>(payload);
                    JsonArray slots = (JsonArray)Entry(s, "@pets", r.pet_id)["talent_slot_list"];
                    while (slots.Count <= r.slot_idx) slots.Add(new JsonObject());
                    // the talent leaves the bag for the slot; the one it replaces goes back
                    JsonObject talent = Entry(s, "@talents", r.talent_id);
                    // replacing a talent costs the 5 diamonds the talent's detail shows
                    if (slots[r.slot_idx]["talent"] != null) Pay(s, "2^5");
                    if (slots[r.slot_idx]["talent"] != null) List(s, "@talents").Add(slots[r.slot_idx]["talent"].DeepClone());
                    List(s, "@talents").Remove(talent);
                    slots[r.slot_idx] = talent == null ? new JsonObject() : new JsonObject { ["talent"] = talent };
                    rsp["pet"] = "@pets#" + r.pet_id;
                    break;
                }
                case CMD_PLAYER.BREAK_TALENT_REQ:
                    List(s, "@talents").Remove(Entry(s, "@talents", Decode<BREAK_TALENT_REQ>(payload).talent_id));
                    break;
                case CMD_PLAYER.TALENT_LOTTERY_REQ:
                {
                    // the talent egg's price (shop 90002: pieces, else vouchers, diamonds making up for missing vouchers, as UI_Talent asks);
                    // it holds the next talent of Talent.json
                    string[] price = ((string)Find(Table("Shop"), 90002)["saleCost"]).Split('|');
                    long vouchers = long.Parse(price[1].Split('^')[1]), held = Have(s, 3);
                    Pay(s, Have(s, 14) >= long.Parse(price[0].Split('^')[1]) ? price[0] : held >= vouchers ? price[1] : "3^" + held + "|2^" + (vouchers - held));
                    JsonObject talent = (JsonObject)s["TALENT_LOTTERY_RSP"]["talent"].DeepClone();
                    JsonArray pool = Table("Talent");
                    talent["base_id"] = Num(pool[(int)(Num(s["@talent_drawn"]) % pool.Count)]["id"]);
                    s["@talent_drawn"] = Num(s["@talent_drawn"]) + 1;
                    talent["id"] = List(s, "@talents").Concat(List(s, "@pets").SelectMany(p => (JsonArray)p["talent_slot_list"]).Select(t => t["talent"]))
                        .Select(t => Num(t?["id"])).DefaultIfEmpty(0).Max() + 1;
                    List(s, "@talents").Add(talent);
                    rsp["talent"] = talent.DeepClone();
                    rsp["res_list"] = new JsonArray(new JsonObject { ["id"] = talent["base_id"].DeepClone(), ["amount"] = 1 });
                    break;
                }
                case CMD_PLAYER.UPGRADE_EQUIP_SLOT_REQ:
                {
                    // the level's suit pieces and gold (Reform.json)
                    UPGRADE_EQUIP_SLOT_REQ r = Decode<UPGRADE_EQUIP_SLOT_REQ>(payload);
                    foreach (JsonObject slot in (JsonArray)Entry(s, "@pets", r.pet_id)["equip_slot_list"])
                        if (Value<EQUIP_POS>(slot["pos"]) == (int)r.pos)
                        {
                            JsonNode reform = Find(Table("Reform"), Num(slot["lev"]));
                            Pay(s, "13^" + reform["upPuy1"] + "|1^" + reform["upPuy2"]);
                            slot["lev"] = Num(slot["lev"]) + 1;
                        }
                    rsp["pet"] = "@pets#" + r.pet_id;
                    break;
                }
                case CMD_PLAYER.EQUIP_LOTTERY_REQ:
                {
                    // the cloth egg's price in the shop (90001); it holds a cloth of Cloth.json, one not held yet first
                    Pay(s, (string)Find(Table("Shop"), 90001)["saleCost"]);
                    List<JsonNode> pool = Table("Cloth").ToList();
                    JsonNode cloth = pool.FirstOrDefault(c => Entry(s, "@equips", Num(c["id"])) == null) ?? pool[(int)(Num(s["@equip_drawn"]) % pool.Count)];
                    s["@equip_drawn"] = Num(s["@equip_drawn"]) + 1;
                    rsp["res_list"] = GiveAll(s, new JsonArray(new JsonObject { ["id"] = Num(cloth["id"]), ["amount"] = 1 }));
                    break;
                }
                case CMD_PLAYER.MARK_EQUIP_VIEWED_REQ:
                    foreach (uint id in Decode<MARK_EQUIP_VIEWED_REQ>(payload).id_list) Viewed(Entry(s, "@equips", id));
                    break;
                case CMD_PLAYER.SEND_MOTION_UPGRADE:
                {
                    // the card's pieces and gold for its level and star (PetMotionLevel.json, the star from Param.json)
                    JsonObject motion = Entry(s, "@motions", Decode<UpgradeMotionReq>(payload).id);
                    if (motion != null)
                    {
                        int star = (int)Num(Find(Table("Param"), Num(Find(Table("PetMotion"), Num(motion["id"]))["actionStar"]))["functionValue1"]);
                        JsonNode level = Find(Table("PetMotionLevel"), Num(motion["lev"]));
                        Pay(s, motion["id"] + "^" + ((string)level["pointUp"]).Split('|')[star - 1] + "|1^" + ((string)level["upPuyGold"]).Split('|')[star - 1]);
                        motion["lev"] = Num(motion["lev"]) + 1;
                    }
                    rsp["motion"] = motion?.DeepClone();
                    rsp["pet"] = s["@player"]["pet"]?.DeepClone();
                    break;
                }
                case CMD_PLAYER.MOTION_MARK_VIEWED_REQ:
                    Viewed(Entry(s, "@motions", Decode<MOTION_MARK_VIEWED_REQ>(payload).id));
                    break;
                case CMD_PLAYER.PASS_STAGE_REQ:
                {
                    PASS_STAGE_REQ r = Decode<PASS_STAGE_REQ>(payload);
                    JsonObject stage = Entry(s, "@stages", r.id);
                    rsp["reward_list"] = GiveAll(s, s["PASS_STAGE_RSP"]["reward_list"]);
                    if (stage == null)
                    {
                        List(s, "@stages").Add(stage = new JsonObject { ["id"] = r.id, ["challenge_num"] = 1, ["score"] = 0 });
                        rsp["first_reward_list"] = GiveAll(s, s["PASS_STAGE_RSP"]["first_reward_list"]);
                        s["@new_stage_passed"] = true;
                    }
                    stage["rank"] = Math.Max((int)r.rank, Num(stage["rank"]));
                    stage["score"] = Math.Max(r.score, Num(stage["score"]));
                    break;
                }
                case CMD_PLAYER.START_STAGE_FIGHT_REQ:
                {
                    uint id = Decode<START_STAGE_FIGHT_REQ>(payload).id;
                    // a start takes the stage's stamina (actionforce, Stage.json)
                    Pay(s, "4^" + Find(Table("Stage"), id)["actionforce"]);
                    JsonObject stage = Entry(s, "@stages", id);
                    if (stage != null) stage["challenge_num"] = Num(stage["challenge_num"]) + 1;
                    break;
                }
                case CMD_PLAYER.EASY_PASS_STAGE_REQ:
                    GiveAll(s, s["EASY_PASS_STAGE_RSP"]["reward_list"]);
                    break;
                case CMD_PLAYER.MARK_NEW_NORMAL_STAGE_PASSED_REQ:
                    s["@new_stage_passed"] = false;
                    break;
                case CMD_PLAYER.FETCH_STAGE_REWARD_REQ:
                {
                    // the first box of the stage type not fetched yet (PassStageReward.json), with its Award
                    int type = (int)Decode<FETCH_STAGE_REWARD_REQ>(payload).type;
                    JsonNode box = Table("PassStageReward").OrderBy(b => Num(b["id"]))
                        .FirstOrDefault(b => Num(b["type"]) == type && !List(s, "@stage_rewards_fetched").Any(f => Num(f) == Num(b["id"])));
                    if (box == null) break;
                    List(s, "@stage_rewards_fetched").Add(Num(box["id"]));
                    rsp["res_list"] = Reward(s, (string)box["Award"]);
                    break;
                }
                case CMD_PLAYER.CLEAR_HARD_STAGE_GOT_TALENT_FLAG_REQ:
                    player["hard_stage_got_talent_flag"] = false;
                    break;
                case CMD_PLAYER.FETCH_CHAPTER_AWARD_REQ:
                    ((JsonArray)s["QUERY_STAGE_ATLAS_RSP"]["awarded_chapters"]).Add(Decode<FETCH_CHAPTER_AWARD_REQ>(payload).id);
                    GiveAll(s, s["FETCH_CHAPTER_AWARD_RSP"]["res_list"]);
                    rsp["awarded_chapters"] = s["QUERY_STAGE_ATLAS_RSP"]["awarded_chapters"].DeepClone();
                    break;
                case CMD_PLAYER.MISSION_QUERY_REQ:
                    rsp["mission_list"] = Decode<MISSION_QUERY_REQ>(payload).type == MISSION_TYPE.DAILY ? "@daily" : "@missions";
                    break;
                case CMD_PLAYER.MISSION_FETCH_REWARDS_REQ:
                {
                    uint id = Decode<MISSION_FETCH_REWARDS_REQ>(payload).id;
                    bool daily = Entry(s, "@daily", id) != null;
                    JsonObject mission = Entry(s, daily ? "@daily" : "@missions", id);
                    if (mission != null) mission["state"] = (int)MISSION_STATE.M_STATE_FETCHED;
                    // the row's taskReward (DailyMission.json or Mission.json); a daily one adds its activeCount to the activeness
                    JsonNode row = Find(Table(daily ? "DailyMission" : "Mission"), id);
                    rsp["res_list"] = Reward(s, (string)row?["taskReward"]);
                    if (daily) s["@activeness"] = Num(s["@activeness"]) + Num(row?["activeCount"]);
                    rsp["mission_list"] = daily ? "@daily" : "@missions";
                    break;
                }
                case CMD_PLAYER.MISSION_FETCH_ACTIVENESS_REQ:
                {
                    // the box's resID (Activeness.json)
                    uint id = Decode<MISSION_FETCH_ACTIVENESS_REQ>(payload).id;
                    List(s, "@activeness_fetched").Add(id);
                    rsp["res_list"] = Reward(s, (string)Find(Table("Activeness"), id)?["resID"]);
                    break;
                }
                case CMD_PLAYER.SHOP_BUY_REQ:
                {
                    SHOP_BUY_REQ r = Decode<SHOP_BUY_REQ>(payload);
                    int amount = Math.Max(r.amount, 1);
                    JsonObject goods = Find(Table("Shop"), r.id);
                    if (goods == null) break;
                    string[] prices = ((string)goods["saleCost"]).Split('|');
                    Pay(s, prices[r.price_idx >= 0 && r.price_idx < prices.Length ? r.price_idx : 0], amount);
                    uint resId = uint.Parse((string)goods["resId"]);
                    rsp["res_list"] = new JsonArray(Open(s, new JsonObject { ["id"] = resId, ["amount"] = amount }));
                    if (resId / 100000 == 4) rsp["equip_list"] = new JsonArray(new JsonObject { ["id"] = resId, ["viewed"] = false });
                    if (resId / 100000 == 8) rsp["theme_list"] = new JsonArray(resId);
                    if (resId / 100000 == 3)
                    {
                        JsonObject pets = (JsonObject)s["QUERY_PETS_RSP"];
                        long bought = Num(pets["pet_ticket"]) + 1;
                        pets["pet_ticket"] = bought;
                        rsp["pet_ticket"] = bought;
                        rsp["pet_list"] = "@pets";
                    }
                    break;
                }
                case CMD_PLAYER.ORDER_MISSION_COMMIT_REQ:
                {
                    JsonObject order = Entry(s, "@orders", Decode<ORDER_MISSION_COMMIT_REQ>(payload).idx, "idx");
                    Pay(s, string.Join("|", ((JsonArray)order["item_list"]).Select(item => Num(item["id"]) + "^" + Num(item["needed_amount"]))));
                    rsp["reward_list"] = GiveAll(s, order["reward_list"]);
                    order["state"] = (int)ORDER_MISSION_STATE.COOLDOWN;
                    order["cd_timestamp"] = Now() + 600;
                    break;
                }
                case CMD_PLAYER.ORDER_MISSION_GIVE_UP_REQ:
                {
                    JsonObject order = Entry(s, "@orders", Decode<ORDER_MISSION_GIVE_UP_REQ>(payload).idx, "idx");
                    order["state"] = (int)ORDER_MISSION_STATE.COOLDOWN;
                    order["cd_timestamp"] = Now() + 600;
                    rsp["mission"] = order.DeepClone();
                    break;
                }
                case CMD_PLAYER.ORDER_MISSION_CLEAR_CD_REQ:
                {
                    JsonObject order = Entry(s, "@orders", Decode<ORDER_MISSION_CLEAR_CD_REQ>(payload).idx, "idx");
                    Pay(s, "2^10"); // the diamonds the order screen asks for
                    order["state"] = (int)ORDER_MISSION_STATE.NEW;
                    order["cd_timestamp"] = 0;
                    rsp["mission"] = order.DeepClone();
                    break;
                }
                case CMD_PLAYER.ORDER_MISSION_MARK_VIEWED_REQ:
                {
                    ORDER_MISSION_MARK_VIEWED_REQ r = Decode<ORDER_MISSION_MARK_VIEWED_REQ>(payload);
                    JsonObject order = Entry(s, "@orders", r.idx, "idx");
                    order["state"] = (int)ORDER_MISSION_STATE.PROGRESS;
                    order["player_headurl"] = r.player_headurl;
                    order["player_name"] = r.player_name;
                    break;
                }
                case CMD_PLAYER.TITLE_QUERY_REQ:
                    rsp["id"] = Entry(s, "@pets", Decode<TITLE_QUERY_REQ>(payload).pet_id)?["title"]?.DeepClone();
                    break;
                case CMD_PLAYER.TITLE_UNLOCK_REQ:
                {
                    uint id = Decode<TITLE_UNLOCK_REQ>(payload).pet_id;
                    // the next title's exchangeCost (Title.json): the cups and medals the title list shows as its conditions, and
                    // its price, the last entry
                    JsonObject pet = Entry(s, "@pets", id);
                    JsonNode title = Find(Table("Title"), Num(pet["title"]) + 1);
                    if (title == null) break;
                    Pay(s, (string)title["exchangeCost"]);
                    pet["title"] = Num(pet["title"]) + 1;
                    rsp["pet"] = "@pets#" + id;
                    break;
                }
                case CMD_PLAYER.TRAINER_FETCH_AWARD_REQ:
                    GiveAll(s, s["TRAINER_FETCH_AWARD_RSP"]["res_list"]);
                    s["TRAINER_QUERY_RANKING_RSP"]["awarded"] = true;
                    break;
                case CMD_PLAYER.TRAINER_FINISH_REQ:
                {
                    TRAINER_FINISH_REQ r = Decode<TRAINER_FINISH_REQ>(payload);
                    s["TRAINER_QUERY_RANKING_RSP"]["stage"] = r.stage;
                    s["TRAINER_QUERY_RANKING_RSP"]["score"] = r.score;
                    player["trainer_stage"] = r.stage;
                    break;
                }
                case CMD_PLAYER.FARM_OPEN_REQ:
                {
                    // Farm.json: diamonds before the land's level, gold from it on (as the farm tips show)
                    uint id = Decode<FARM_OPEN_REQ>(payload).land_id;
                    JsonNode farm = Find(Table("Farm"), id);
                    Pay(s, (string)farm[Num(player["lev"]) < Num(farm["openLev"]) ? "unlockCost" : "goldCost"]);
                    Land(s, id, rsp);
                    break;
                }
                case CMD_PLAYER.FARM_GROW_REQ:
                {
                    FARM_GROW_REQ r = Decode<FARM_GROW_REQ>(payload);
                    Pay(s, "1^" + Find(Table("FarmItem"), r.item_id)["buyGold"]);
                    JsonObject land = Land(s, r.land_id, rsp);
                    land["item_id"] = r.item_id;
                    land["time"] = Now() + 60 * Num(Find(Table("FarmItem"), r.item_id)?["time"]);
                    break;
                }
                case CMD_PLAYER.FARM_SPEED_UP_REQ:
                {
                    // the crop's speedDiamond for each ten minutes left, minutes rounded up (as the speed-up button shows)
                    JsonObject land = Land(s, Decode<FARM_SPEED_UP_REQ>(payload).land_id, rsp);
                    long minutes = (Math.Max(0, Num(land["time"]) - Now()) + 59) / 60;
                    Pay(s, "2^" + (minutes + 9) / 10 * Num(Find(Table("FarmItem"), Num(land["item_id"]))?["speedDiamond"]));
                    land["time"] = Now();
                    break;
                }
                case CMD_PLAYER.FARM_HARVEST_REQ:
                {
                    JsonObject land = Land(s, Decode<FARM_HARVEST_REQ>(payload).land_id, rsp);
                    if (land["item_id"] != null && Num(land["item_id"]) != 0) rsp["res_list"] = Reward(s, (string)Find(Table("FarmItem"), Num(land["item_id"]))["outPut"]);
                    land["item_id"] = 0;
                    land["time"] = 0;
                    break;
                }
                case CMD_PLAYER.ATLAS_UPGRADE_REQ:
                {
                    // the papers and gold of the furniture's level and star (FurnitureAtlasLevel.json, the star from Furniture.json)
                    JsonObject atlas = Entry(s, "@atlas", Decode<ATLAS_UPGRADE_REQ>(payload).id);
                    if (atlas != null)
                    {
                        int star = (int)Num(Find(Table("Furniture"), Num(atlas["id"]) - 1000000)["starLev"]);
                        JsonNode level = Find(Table("FurnitureAtlasLevel"), Num(atlas["lev"]));
                        Pay(s, atlas["id"] + "^" + ((string)level["pointUp"]).Split('|')[star - 1] + "|1^" + ((string)level["upPuyGold"]).Split('|')[star - 1]);
                        atlas["lev"] = Num(atlas["lev"]) + 1;
                    }
                    rsp["atlas"] = atlas?.DeepClone();
                    // a furniture level adds to the trainer's power
                    player["trainer_power"] = Num(player["trainer_power"]) + Num(s["@atlas_level_power"]);
                    break;
                }
                case CMD_PLAYER.ATLAS_MARK_VIEWED_REQ:
                    Viewed(Entry(s, "@atlas", Decode<ATLAS_MARK_VIEWED_REQ>(payload).id));
                    break;
                case CMD_PLAYER.FURNITURE_PUT_ON_REQ:
                {
                    JsonArray entries = new JsonArray();
                    foreach (FURNITURE_PUT_ON_REQ.ENTRY e in Decode<FURNITURE_PUT_ON_REQ>(payload).list)
                    {
                        JsonNode place = JsonSerializer.SerializeToNode(e.place, options);
                        JsonObject layout = Entry(s, "@layouts", (long)e.replaced, "uniq_id");
                        if (layout != null && e.replaced >> 32 == e.id)
                            layout["place"] = place;
                        else
                        {
                            if (layout != null)
                            {
                                List(s, "@layouts").Remove(layout);
                                Furniture(s, (uint)(e.replaced >> 32), 1);
                            }
                            ulong uniq = ((ulong)e.id << 32) + (ulong)List(s, "@layouts").Select(l => Num(l["uniq_id"]) & 0xffffffff).DefaultIfEmpty(0).Max() + 1;
                            List(s, "@layouts").Add(layout = new JsonObject { ["uniq_id"] = uniq, ["place"] = place });
                            Furniture(s, e.id, -1);
                        }
                        entries.Add(new JsonObject { ["layout"] = layout.DeepClone(), ["replaced"] = e.replaced, ["id"] = e.id });
                    }
                    rsp["list"] = entries;
                    break;
                }
                case CMD_PLAYER.FURNITURE_TAKE_OFF_REQ:
                {
                    ulong uniq = Decode<FURNITURE_TAKE_OFF_REQ>(payload).uniq_id;
                    JsonObject layout = Entry(s, "@layouts", (long)uniq, "uniq_id");
                    if (layout != null)
                    {
                        List(s, "@layouts").Remove(layout);
                        Furniture(s, (uint)(uniq >> 32), 1);
                    }
                    rsp["uniq_id"] = layout == null ? 0 : uniq;
                    break;
                }
                case CMD_PLAYER.COMBINE_REQ:
                {
                    // the recipe's gold and materials (Synthesis.json, as the combine tip shows them)
                    uint id = Decode<COMBINE_REQ>(payload).id;
                    JsonObject recipe = Find(Table("Synthesis"), id);
                    Pay(s, recipe["costGold"] + "|" + recipe["costItems"]);
                    Give(s, id, 1);
                    rsp["id"] = id;
                    break;
                }
                case CMD_PLAYER.COMBINE_BUY_REQ:
                {
                    // the diamonds the buy box shows: each material's price (UI_CombineProxy.CalOneFarmItemMoney) times its count
                    List<COMBINE_BUY_REQ.ENTRY> list = Decode<COMBINE_BUY_REQ>(payload).list;
                    Pay(s, "2^" + list.Sum(e => MaterialPrice(e.id) * e.amt));
                    foreach (COMBINE_BUY_REQ.ENTRY e in list) Give(s, e.id, e.amt);
                    break;
                }
                case CMD_PLAYER.LOTTERY_RUN_REQ:
                {
                    // the wheel stops on the next slots in turn: one, or five for the rich man's run
                    JsonArray slots = List(s, "@lottery_slots");
                    JsonArray indexes = new JsonArray(), won = new JsonArray();
                    for (int i = 0; i < (Decode<LOTTERY_RUN_REQ>(payload).rich_man ? 5 : 1) && slots.Count > 0; i++)
                    {
                        long index = Num(s["@lottery_next"]) % slots.Count;
                        s["@lottery_next"] = index + 1;
                        indexes.Add(index);
                        won.Add(Open(s, slots[(int)index].DeepClone()));
                    }
                    rsp["index_list"] = indexes;
                    rsp["res_list"] = won;
                    break;
                }
                case CMD_PLAYER.LOTTERY_REFRESH_REQ:
                {
                    JsonArray slots = List(s, "@lottery_slots");
                    JsonNode first = slots.FirstOrDefault();
                    slots.Remove(first);
                    if (first != null) slots.Add(first);
                    break;
                }
                case CMD_PLAYER.ARENA_FETCH_CUP_CHEST_REQ:
                    GiveAll(s, s["ARENA_FETCH_CUP_CHEST_RSP"]["res_list"]);
                    break;
                case CMD_PLAYER.ARENA_ENTER_MATCHING_REQ:
                    s["@round"] = 0;
                    notices.Add(Sync(s, "START", new JsonObject { ["self"] = Fighter(s), ["oppo"] = "@arena_oppo" }, 1000));
                    // the first round once the client has shown the match (6.5 s, UI_Match) and loaded the battle
                    notices.Add(Sync(s, "PREPARE", Scores(s), 15000));
                    notices.Add(Sync(s, "PERFORM", Perform(), 15000 + PrepareTime));
                    break;
                case CMD_PLAYER.ARENA_BATTLE_SET_MOTION_REQ:
                    s["@arena_motions"] = JsonSerializer.SerializeToNode(Decode<ARENA_BATTLE_SET_MOTION_REQ>(payload).motion_list, options);
                    break;
                case CMD_PLAYER.ARENA_BATTLE_SET_SCORE_REQ:
                {
                    s["@arena_score"] = JsonSerializer.SerializeToNode(Decode<ARENA_BATTLE_SET_SCORE_REQ>(payload).score ?? new FightScore(), options);
                    s["@round"] = Num(s["@round"]) + 1;
                    if (Num(s["@round"]) < 3)
                    {
                        notices.Add(Sync(s, "PREPARE", Scores(s), 1000));
                        notices.Add(Sync(s, "PERFORM", Perform(), 1000 + PrepareTime));
                    }
                    else
                    {
                        // its rewards are kept; the notices carry no player changes, so its gold is told by the next answer that carries them
                        GiveAll(s, s["@arena_finish"]["reward_list"]);
                        foreach (JsonNode r in (JsonArray)s["@arena_finish"]["reward_list"]) if (Currency((uint)Num(r["id"])) != null) List(s, "@given").Add(Currency((uint)Num(r["id"])));
                        JsonObject finish = (JsonObject)Resolve(s, "@arena_finish");
                        foreach (KeyValuePair<string, JsonNode> kv in Scores(s)) finish[kv.Key] = kv.Value?.DeepClone();
                        notices.Add(Sync(s, "FINISH", finish, 1000));
                    }
                    break;
                }
                case CMD_PLAYER.ARENA_ROBOT_STAGE_PASS_REQ:
                    GiveAll(s, s["ARENA_ROBOT_STAGE_PASS_RSP"]["res_list"]);
                    break;
                case CMD_PLAYER.CHALLENGE_START_REQ:
                    // a start takes one of the day's challenges (of the client's total of 1)
                    s["CHALLENGE_QUERY_RSP"]["left_count"] = Math.Max(0, Num(s["CHALLENGE_QUERY_RSP"]["left_count"]) - 1);
                    break;
                case CMD_PLAYER.CHALLENGE_FINISH_REQ:
                {
                    CHALLENGE_FINISH_REQ r = Decode<CHALLENGE_FINISH_REQ>(payload);
                    JsonNode q = s["CHALLENGE_QUERY_RSP"];
                    q["score"] = Math.Max(Num(q["score"]), r.score);
                    if (r.win_flag)
                    {
                        q["layer"] = Num(q["layer"]) + 1;
                        ((JsonArray)q["layer_to_fetch"]).Add(Num(q["layer"]) - 1);
                    }
                    GiveAll(s, s["CHALLENGE_FINISH_RSP"]["res_list"]);
                    break;
                }
                case CMD_PLAYER.CHALLENGE_FETCH_REWARD_REQ:
                {
                    JsonArray toFetch = (JsonArray)s["CHALLENGE_QUERY_RSP"]["layer_to_fetch"];
                    toFetch.Remove(toFetch.FirstOrDefault(l => Num(l) == Decode<CHALLENGE_FETCH_REWARD_REQ>(payload).layer));
                    GiveAll(s, s["CHALLENGE_FETCH_REWARD_RSP"]["res_list"]);
                    rsp["layer_to_fetch"] = toFetch.DeepClone();
                    break;
                }
                case CMD_PLAYER.SNS_ENTER_ROOM_REQ:
                {
                    // room 0 asks for any room: the data file's one
                    uint room = Decode<SNS_ENTER_ROOM_REQ>(payload).id;
                    if (room != 0) rsp["id"] = room;
                    notices.Add(new Notice { name = "SNS_CHAT_NOTICE", set = new JsonObject { ["list"] = "@chat" } });
                    break;
                }
                case CMD_PLAYER.SNS_CHAT_REQ:
                {
                    SNS_CHAT_REQ r = Decode<SNS_CHAT_REQ>(payload);
                    // a private message goes to its friend (another player), not back to the sender's room
                    if (r.data?.type == CHAT_TYPE.P2P) break;
                    JsonObject chat = (JsonObject)JsonSerializer.SerializeToNode(r.data ?? new ChatData(), options);
                    chat["time"] = Now();
                    chat["player_id"] = player["id"].DeepClone();
                    chat["player_name"] = player["nickname"].DeepClone();
                    chat["player_sex"] = player["sex"].DeepClone();
                    chat["player_headurl"] = player["headurl"].DeepClone();
                    chat["arena_grade"] = player["arena_grade"].DeepClone();
                    List(s, "@chat").Add(chat);
                    notices.Add(new Notice { name = "SNS_CHAT_NOTICE", set = new JsonObject { ["list"] = new JsonArray(chat.DeepClone()) } });
                    break;
                }
                case CMD_PLAYER.SNS_WALK_START_REQ:
                    // a walk event: a meeting, then its end and the walk's reward
                    GiveAll(s, s["SNS_WALK_REWARD_NOTICE"]["res_list"]);
                    notices.Add(new Notice { name = "SNS_WALK_EVENT_BEGIN_NOTICE", set = new JsonObject(), delay = 3000 });
                    notices.Add(new Notice { name = "SNS_WALK_EVENT_END_NOTICE", set = new JsonObject(), delay = 8000 });
                    notices.Add(new Notice { name = "SNS_WALK_REWARD_NOTICE", set = new JsonObject(), delay = 8000 });
                    break;
                case CMD_PLAYER.SNS_DANCE_START_REQ:
                    // a round takes the stamina (actionforce) of its drill room (DanceDrill.json)
                    Pay(s, "4^" + Find(Table("DanceDrill"), Num(s["SNS_DANCE_START_RSP"]["stage_id"]))["actionforce"]);
                    // a quiz in the dance room's chat while the dance goes on
                    notices.Add(new Notice { name = "SNS_DANCE_QUIZ_START_NOTICE", set = new JsonObject(), delay = 3000 });
                    notices.Add(new Notice { name = "SNS_DANCE_QUIZ_FINISH_NOTICE", set = new JsonObject(), delay = 18000 });
                    break;
                case CMD_PLAYER.SNS_DANCE_FINISH_REQ:
                    GiveAll(s, s["SNS_DANCE_FINISH_RSP"]["res_list"]);
                    GiveAll(s, s["SNS_DANCE_POPULARITY_NOTICE"]["res_list"]);
                    notices.Add(new Notice { name = "SNS_DANCE_POPULARITY_NOTICE", set = new JsonObject() });
                    break;
                case CMD_PLAYER.SNS_DANCE_CHECK_START_REQ:
                    Pay(s, "4^" + Find(Table("DanceDrill"), Num(s["SNS_DANCE_CHECK_START_RSP"]["stage_id"]))["actionforce"]);
                    break;
                case CMD_PLAYER.SNS_DANCE_CHECK_FINISH_REQ:
                    GiveAll(s, s["SNS_DANCE_CHECK_FINISH_RSP"]["res_list"]);
                    break;
                case CMD_PLAYER.SNS_DANCE_QUIZ_ANSWER_REQ:
                    GiveAll(s, s["SNS_DANCE_QUIZ_ANSWER_RSP"]["res_list"]);
                    break;
                case CMD_PLAYER.SNS_SHOW_CREATE_TEAM_REQ:
                {
                    // the team of the player, whom data.json's @mates join
                    SNS_SHOW_CREATE_TEAM_REQ r = Decode<SNS_SHOW_CREATE_TEAM_REQ>(payload);
                    JsonArray mates = (JsonArray)Resolve(s, "@mates");
                    mates.Insert(0, Mate(s));
                    s["@team"] = new JsonObject { ["team_id"] = 1, ["map_id"] = r.map_id, ["mate_list"] = mates };
                    rsp["team_id"] = 1;
                    rsp["map_id"] = r.map_id;
                    Notice update = TeamUpdate(s);
                    update.delay = 2000;
                    notices.Add(update);
                    break;
                }
                case CMD_PLAYER.SNS_SHOW_JOIN_TEAM_REQ:
                {
                    SNS_SHOW_JOIN_TEAM_REQ r = Decode<SNS_SHOW_JOIN_TEAM_REQ>(payload);
                    JsonArray mates = (JsonArray)Resolve(s, "@mates");
                    mates.Add(Mate(s));
                    s["@team"] = new JsonObject { ["team_id"] = r.team_id, ["map_id"] = r.map_id, ["mate_list"] = mates };
                    rsp["team_id"] = r.team_id;
                    rsp["map_id"] = r.map_id;
                    rsp["mate_list"] = mates.DeepClone();
                    notices.Add(TeamUpdate(s));
                    break;
                }
                case CMD_PLAYER.SNS_SHOW_LEAVE_TEAM_REQ:
                    s.Remove("@team");
                    s["@show_started"] = false;
                    break;
                case CMD_PLAYER.SNS_SHOW_KICKOUT_TEAM_REQ:
                {
                    JsonArray mates = (JsonArray)s["@team"]?["mate_list"] ?? new JsonArray();
                    mates.Remove(Find(mates, Decode<SNS_SHOW_KICKOUT_TEAM_REQ>(payload).id));
                    rsp["mate_list"] = mates.DeepClone();
                    notices.Add(TeamUpdate(s));
                    break;
                }
                case CMD_PLAYER.SNS_SHOW_START_REQ:
                    s["@show_started"] = true;
                    notices.Add(new Notice { name = "SNS_SHOW_START_NOTICE", set = new JsonObject { ["show_id"] = ShowId(s), ["mate_list"] = Mates(s) } });
                    break;
                case CMD_PLAYER.SNS_SHOW_SET_SCORE_REQ:
                {
                    FightScore score = Decode<SNS_SHOW_SET_SCORE_REQ>(payload).score ?? new FightScore();
                    JsonArray entries = new JsonArray();
                    foreach (JsonObject m in Mates(s).OfType<JsonObject>())
                    {
                        bool me = Num(m["id"]) == Num(player["id"]);
                        entries.Add(new JsonObject { ["id"] = m["id"].DeepClone(), ["nickname"] = m["name"]?.DeepClone(), ["headurl"] = m["headurl"]?.DeepClone(), ["lev"] = m["lev"]?.DeepClone(),
                            ["score"] = JsonSerializer.SerializeToNode(me ? score : new FightScore { total = 1500, basic = 1000, equip = 500 }, options),
                            ["output_list"] = new JsonArray(new JsonObject { ["id"] = 1, ["amount"] = 200 }) });
                    }
                    Give(s, 1, 200);
                    s["@show_started"] = false;
                    // the client sets its score as the show starts; the show's result comes when its 33 s (the client's dance timeline) are over
                    notices.Add(new Notice { name = "SNS_SHOW_FINISH_NOTICE", set = new JsonObject { ["show_id"] = ShowId(s), ["entry_list"] = entries }, delay = 33000 });
                    break;
                }
                case CMD_PLAYER.SNS_SHOW_QUERY_STATE_REQ:
                    rsp["started"] = s["@show_started"]?.DeepClone() ?? false;
                    rsp["show_id"] = ShowId(s);
                    rsp["mate_list"] = Mates(s);
                    break;
                case CMD_PLAYER.SNS_FRIENDS_QUERY_LIST_REQ:
                {
                    SNS_FRIENDS_QUERY_LIST_REQ r = Decode<SNS_FRIENDS_QUERY_LIST_REQ>(payload);
                    // the players followed or following: the friends list counts all but recommended (LBS) ones, and the
                    // stand-in has no nearby players to recommend
                    rsp["list"] = new JsonArray(List(s, "@friends").OfType<JsonObject>()
                        .Where(f => Value<FRIEND_STATE>(f["state"]) != 0 && (!r.online_only || (bool)f["online"])).Select(f => f.DeepClone()).ToArray());
                    break;
                }
                case CMD_PLAYER.SNS_FRIENDS_QUERY_REQ:
                {
                    uint id = Decode<SNS_FRIENDS_QUERY_REQ>(payload).player_id;
                    JsonObject me = id == Num(player["id"]) ? (JsonObject)s["@sns"].DeepClone() : null;
                    if (me != null) foreach (string k in new[] { "id", "nickname", "sex", "lev", "headurl", "signature", "birthday" }) me[k] = player[k]?.DeepClone();
                    rsp["friend"] = me ?? Entry(s, "@friends", id)?.DeepClone();
                    break;
                }
                case CMD_PLAYER.SNS_FRIENDS_FILTER_REQ:
                {
                    SNS_FRIENDS_FILTER_REQ r = Decode<SNS_FRIENDS_FILTER_REQ>(payload);
                    // a search by place (the recommendation) lists the next four of the players (@players) who are not friends
                    if (r.location != null && r.id == 0 && string.IsNullOrEmpty(r.name))
                    {
                        List<JsonObject> others = List(s, "@players").OfType<JsonObject>().Where(p => Entry(s, "@friends", Num(p["id"])) == null).ToList();
                        long next = Num(s["@recommend_next"]);
                        rsp["list"] = new JsonArray(others.Skip((int)(next % Math.Max(1, others.Count))).Concat(others).Take(Math.Min(4, others.Count)).Select(f => f.DeepClone()).ToArray());
                        s["@recommend_next"] = next + 4;
                        break;
                    }
                    rsp["list"] = new JsonArray(List(s, "@friends").Concat(List(s, "@players").Where(p => Entry(s, "@friends", Num(p["id"])) == null)).OfType<JsonObject>()
                        .Where(f => r.id == 0 && string.IsNullOrEmpty(r.name) || Num(f["id"]) == r.id || !string.IsNullOrEmpty(r.name) && ((string)f["nickname"]).Contains(r.name))
                        .Select(f => f.DeepClone()).ToArray());
                    break;
                }
                case CMD_PLAYER.SNS_FRIENDS_FOLLOW_REQ:
                case CMD_PLAYER.SNS_FRIENDS_UNFOLLOW_REQ:
                {
                    bool follow = cmd == CMD_PLAYER.SNS_FRIENDS_FOLLOW_REQ;
                    uint id = follow ? Decode<SNS_FRIENDS_FOLLOW_REQ>(payload).id : Decode<SNS_FRIENDS_UNFOLLOW_REQ>(payload).id;
                    JsonObject f = Entry(s, "@friends", id);
                    // a player followed who is not a friend yet (@players) joins the friends
                    if (f == null && follow && Entry(s, "@players", id) != null) List(s, "@friends").Add(f = (JsonObject)Entry(s, "@players", id).DeepClone());
                    long followers = Num(f?["followers"]);
                    if (f != null)
                    {
                        int state = Value<FRIEND_STATE>(f["state"]);
                        bool followsMe = state == (int)FRIEND_STATE.FRIEND_STATE_FOLLOW_EACH_OTHER || state == (int)FRIEND_STATE.FRIEND_STATE_FOLLOW_EACH_OTHER_HALF;
                        // the followed player has one follower more, the unfollowed one less
                        if (follow != (state == (int)FRIEND_STATE.FRIEND_STATE_FOLLOW || state == (int)FRIEND_STATE.FRIEND_STATE_FOLLOW_EACH_OTHER))
                            f["followers"] = Math.Max(0, Num(f["followers"]) + (follow ? 1 : -1));
                        f["state"] = (int)(follow ? (followsMe ? FRIEND_STATE.FRIEND_STATE_FOLLOW_EACH_OTHER : FRIEND_STATE.FRIEND_STATE_FOLLOW)
                            : (followsMe ? FRIEND_STATE.FRIEND_STATE_FOLLOW_EACH_OTHER_HALF : FRIEND_STATE.FRIEND_STATE_NONE));
                    }
                    // the friends after the change (an unfollowed player who does not follow back leaves them); an unfollowed player
                    // still listed keeps the followers as they were, as the client takes one off itself (UI_FriendInfo.EventUnfollowBack)
                    rsp["list"] = new JsonArray(List(s, "@friends").OfType<JsonObject>().Where(e => Value<FRIEND_STATE>(e["state"]) != 0).Select(e => e.DeepClone()).ToArray());
                    foreach (JsonNode e in (JsonArray)rsp["list"]) if (!follow && Num(e["id"]) == id) e["followers"] = followers;
                    break;
                }
                case CMD_PLAYER.TRAINER_CHECK_REQ:
                {
                    // the player's own values for the conditions of TrainerCondition.json: level, the pet's level, cards held, trainer power
                    long[] having = { Num(player["lev"]), Num(ActivePet(s)?["lev"]), List(s, "@motions").Count, Num(player["trainer_power"]) };
                    rsp["having"] = new JsonArray(having.Select((v, i) => (JsonNode)new JsonObject { ["type"] = i + 1, ["val"] = v }).ToArray());
                    break;
                }
                case CMD_PLAYER.SNS_HOME_QUERY_REQ:
                    rsp["home"] = Home(s, Decode<SNS_HOME_QUERY_REQ>(payload).player_id).DeepClone();
                    break;
                case CMD_PLAYER.SNS_HOME_HEI_REQ:
                {
                    // a prank costs the hearts the prank screen asks, 5 more for each earlier one (UI_FriendHit)
                    long cost = 5 * (Num(s["@hei_counter"]) + 1);
                    if (Num(s["@love"]) < cost) throw new Refusal { code = RET_PLAYER.ERR_HEART_LESS };
                    s["@love"] = Num(s["@love"]) - cost;
                    s["@hei_counter"] = Num(s["@hei_counter"]) + 1;
                    JsonObject home = Home(s, Decode<SNS_HOME_HEI_REQ>(payload).player_id);
                    home["heied"] = true;
                    GiveAll(s, s["SNS_HOME_HEI_RSP"]["res_list"]);
                    rsp["home"] = home.DeepClone();
                    break;
                }
                case CMD_PLAYER.SNS_HOME_MO_REQ:
                {
                    uint id = Decode<SNS_HOME_MO_REQ>(payload).player_id;
                    // a stroke earns a heart
                    s["@love"] = Num(s["@love"]) + 1;
                    JsonObject f = Entry(s, "@friends", id);
                    if (f != null) f["intimacy"] = Num(f["intimacy"]) + 1;
                    rsp["home"] = Home(s, id).DeepClone();
                    rsp["friend"] = f?.DeepClone();
                    break;
                }
                case CMD_PLAYER.SNS_HOME_HEI_CLEAR_SICK_REQ:
                    s["@sick_time"] = 0;
                    break;
                case CMD_PLAYER.SNS_HOME_MESSAGE_QUERY_REQ:
                    rsp["list"] = Messages(s, Decode<SNS_HOME_MESSAGE_QUERY_REQ>(payload).player_id);
                    break;
                case CMD_PLAYER.SNS_HOME_MESSAGE_LEAVE_REQ:
                {
                    SNS_HOME_MESSAGE_LEAVE_REQ r = Decode<SNS_HOME_MESSAGE_LEAVE_REQ>(payload);
                    List(s, "@messages").Add(new JsonObject { ["board"] = Board(s, r.player_id), ["id"] = player["id"].DeepClone(), ["sex"] = player["sex"].DeepClone(),
                        ["nickname"] = player["nickname"].DeepClone(), ["lev"] = player["lev"].DeepClone(), ["arena_grade"] = player["arena_grade"].DeepClone(),
                        ["headurl"] = player["headurl"].DeepClone(), ["time"] = Now(), ["text"] = r.text });
                    rsp["list"] = Messages(s, r.player_id);
                    break;
                }
                case CMD_PLAYER.SNS_TREASURY_HELP_REQ:
                {
                    JsonArray helpers = (JsonArray)s["@treasury"]["helper_list"];
                    if (Find(helpers, Num(player["id"])) == null)
                        helpers.Add(new JsonObject { ["id"] = player["id"].DeepClone(), ["sex"] = player["sex"].DeepClone(), ["nickname"] = player["nickname"].DeepClone(),
                            ["lev"] = player["lev"].DeepClone(), ["arena_grade"] = player["arena_grade"].DeepClone(), ["headurl"] = player["headurl"].DeepClone() });
                    rsp["friend"] = Entry(s, "@friends", Decode<SNS_TREASURY_HELP_REQ>(payload).player_id)?.DeepClone();
                    break;
                }
                case CMD_PLAYER.SNS_TREASURY_ROB_REQ:
                    Give(s, 1, (int)Num(s["SNS_TREASURY_ROB_RSP"]["amount"]));
                    Home(s, Decode<SNS_TREASURY_ROB_REQ>(payload).player_id)["treasury_opered"] = true;
                    break;
                case CMD_PLAYER.SNS_TREASURY_FETCH_REQ:
                    rsp["amount"] = s["@treasury"]["amount"].DeepClone();
                    Give(s, 1, (int)Num(s["@treasury"]["amount"]));
                    s["@treasury"]["amount"] = 0;
                    s["@treasury"]["begin_time"] = Now();
                    break;
                case CMD_PLAYER.SNS_NEST_CHEST_FETCH_REQ:
                {
                    SNS_NEST_CHEST_FETCH_REQ r = Decode<SNS_NEST_CHEST_FETCH_REQ>(payload);
                    JsonNode nest = s["SNS_NEST_QUERY_RSP"];
                    long count = Num(nest["evaluate_count"]);
                    nest["evaluate_grade"] = (nest["evaluate_grade"].GetValue<double>() * count + r.evaluate) / (count + 1);
                    nest["evaluate_count"] = count + 1;
                    nest.AsObject().Remove("chest");
                    GiveAll(s, s["SNS_NEST_CHEST_FETCH_RSP"]["output"]);
                    rsp["evaluate_count"] = nest["evaluate_count"].DeepClone();
                    rsp["evaluate_grade"] = nest["evaluate_grade"].DeepClone();
                    break;
                }
            }
        }

        // The pet's exp rises by add; each time it reaches its level's exp (PetLevel.json), the pet is a level higher.
        static void AddPetExp(JsonObject pet, long add)
        {
            pet["exp"] = Num(pet["exp"]) + add;
            JsonNode level;
            while ((level = Table("PetLevel").FirstOrDefault(l => Num(l["id"]) == Num(pet["lev"]))) != null && Num(pet["exp"]) >= Num(level["levelExp"]))
            {
                pet["exp"] = Num(pet["exp"]) - Num(level["levelExp"]);
                pet["lev"] = Num(pet["lev"]) + 1;
            }
        }

        static long Num(JsonNode n)
        {
            long v;
            if (n != null && n.GetValueKind() == JsonValueKind.String) return long.TryParse((string)n, out v) ? v : 0;
            return n == null ? 0 : n.Deserialize<long>(options);
        }

        // An enum value, written in data.json by name or number.
        static int Value<T>(JsonNode n) where T : struct, Enum
        {
            return n != null && n.GetValueKind() == JsonValueKind.String ? Convert.ToInt32(Enum.Parse<T>((string)n)) : (int)Num(n);
        }

        static JsonArray List(JsonObject s, string name)
        {
            if (s[name] == null) s[name] = new JsonArray();
            return (JsonArray)s[name];
        }

        static JsonObject Entry(JsonObject s, string list, long id, string key = "id")
        {
            return Find(List(s, list), id, key);
        }

        static JsonObject ActivePet(JsonObject s)
        {
            string pet = (string)s["@player"]["pet"];
            return pet == null ? null : Entry(s, "@pets", long.Parse(pet.Split('#')[1]));
        }

        // A pet of the player: a new one is data.json's @new_pet.
        static JsonObject AddPet(JsonObject s, uint id)
        {
            JsonObject pet = Entry(s, "@pets", id);
            if (pet == null)
            {
                List(s, "@pets").Add(pet = (JsonObject)s["@new_pet"].DeepClone());
                pet["id"] = id;
                pet["birthday"] = Now();
            }
            return pet;
        }

        // A request refused with the error code the client shows for it.
        class Refusal : Exception
        {
            public RET_PLAYER code;
        }

        static string Currency(uint id)
        {
            return id == 1 ? "gold" : id == 2 ? "diamond" : id == 3 ? "voucher" : id == 4 ? "sp" : id == 5 ? "exp" : null;
        }

        // The record counting resource id: cloth and talent pieces, cups, and medals (the arena's score, as
        // the client shows it).
        static string Counted(uint id)
        {
            return id == 6 ? "@cups" : id == 7 ? "@medals" : id == 13 ? "@equip_piece" : id == 14 ? "@talent_piece" : null;
        }

        // How much of resource id the player holds.
        static long Have(JsonObject s, uint id)
        {
            if (Currency(id) != null) return Num(s["@player"][Currency(id)]);
            if (Counted(id) != null) return Num(s[Counted(id)]);
            if (id / 100000 == 2) return Num(Entry(s, "@motions", id)?["amount"]);
            if (id / 100000 == 15 || id == 602401) return Num(Entry(s, "@furniture", id)?["amt"]);
            if (id / 100000 == 25) return Num(Entry(s, "@atlas", id)?["amt"]);
            return Num(Entry(s, "@items", id)?["amount"]);
        }

        // Takes a price ("ID^AMOUNT|...", times over) or refuses the request, taking nothing, when the
        // player holds less: gold, diamonds, vouchers, stamina, cups and medals with their own codes, anything
        // else as a missing material.
        static void Pay(JsonObject s, string cost, int times = 1)
        {
            List<long[]> price = cost.Split('|', StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split('^').Select(long.Parse).ToArray()).ToList();
            foreach (long[] p in price)
                if (Have(s, (uint)p[0]) < p[1] * times)
                    throw new Refusal { code = p[0] == 1 ? RET_PLAYER.ERR_GOLD_LESS : p[0] == 2 ? RET_PLAYER.ERR_DIAMOND_LESS : p[0] == 3 ? RET_PLAYER.ERR_COIN_LESS
                        : p[0] == 4 ? RET_PLAYER.ERR_ENERGY_LESS : p[0] == 6 ? RET_PLAYER.ERR_ARENA_CUP_LESS : p[0] == 7 ? RET_PLAYER.ERR_MEDAL_LESS : RET_PLAYER.ERR_MATERIAL_INVALID };
            foreach (long[] p in price) Give(s, (uint)p[0], -(int)(p[1] * times));
        }

        // The diamonds of one material bought for a combine, as UI_CombineProxy.CalOneFarmItemMoney counts them.
        static long MaterialPrice(uint id)
        {
            if (id >= 918 && id <= 921) return long.Parse(((string)Find(Table("Param"), 500010)["vInt"]).Split(',')[0]);
            JsonNode item = Find(Table("FarmItem"), id);
            long output = item == null ? 0 : long.Parse(((string)item["outPut"]).Split('|')[0].Split('^')[1]);
            if (output <= 0) return 1;
            return ((Num(item["time"]) + 9) / 10 * Num(item["speedDiamond"]) + output - 1) / output;
        }

        // Gives each "ID^AMOUNT" of a table's reward; returns them as a Res list.
        static JsonArray Reward(JsonObject s, string reward)
        {
            JsonArray list = new JsonArray();
            foreach (string r in (reward ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
                list.Add(new JsonObject { ["id"] = long.Parse(r.Split('^')[0]), ["amount"] = long.Parse(r.Split('^')[1]) });
            return (JsonArray)GiveAll(s, list);
        }

        // Adds amount of resource id (less when negative): currencies are the player's, action cards,
        // furniture, furniture papers, pieces, cups and medals are counted, pets, clothes and themes kept, the rest are items.
        static void Give(JsonObject s, uint id, int amount)
        {
            JsonObject player = (JsonObject)s["@player"];
            string currency = Currency(id);
            if (currency != null) player[currency] = Math.Max(0, Num(player[currency]) + amount);
            else if (Counted(id) != null) s[Counted(id)] = Math.Max(0, Num(s[Counted(id)]) + amount);
            else if (id / 100000 == 25)
            {
                JsonObject atlas = Entry(s, "@atlas", id);
                if (atlas != null) atlas["amt"] = Math.Max(0, Num(atlas["amt"]) + amount);
            }
            else if (id / 100000 == 2)
            {
                JsonObject motion = Entry(s, "@motions", id);
                if (motion == null) List(s, "@motions").Add(motion = new JsonObject { ["id"] = id, ["lev"] = 1, ["amount"] = 0, ["viewed"] = false });
                motion["amount"] = Math.Max(0, Num(motion["amount"]) + amount);
            }
            else if (id / 100000 == 3)
            {
                if (amount > 0) AddPet(s, id);
            }
            else if (id / 100000 == 4)
            {
                // a piece lasts its row's time from now (Cloth.json, in seconds as the client shows it; 0 for ever)
                long time = Num(Find(Table("Cloth"), id)?["time"]);
                if (amount > 0 && Entry(s, "@equips", id) == null) List(s, "@equips").Add(new JsonObject { ["id"] = id, ["viewed"] = false, ["aging_time"] = time > 0 ? Now() + time : 0 });
            }
            else if (id / 100000 == 8)
            {
                if (amount > 0 && !List(s, "@themes").Any(t => Num(t) == id)) List(s, "@themes").Add(id);
            }
            else if (id / 100000 == 15 || id == 602401) Furniture(s, id, amount);
            else if (id > 7)
            {
                JsonObject item = Entry(s, "@items", id);
                if (item == null) List(s, "@items").Add(item = new JsonObject { ["id"] = id, ["amount"] = 0 });
                item["amount"] = Math.Max(0, Num(item["amount"]) + amount);
            }
        }

        // Gives a Res; a box (Chest.json) is opened instead: for each "STAR^COUNT" of its card, that many action cards
        // of the star (PetMotion.json's actionStar) in turn, given and returned as the box's drops.
        static JsonNode Open(JsonObject s, JsonNode res)
        {
            JsonNode chest = Find(Table("Chest"), Num(res["id"]));
            if (chest == null)
            {
                Give(s, (uint)Num(res["id"]), (int)Num(res["amount"]));
                return res;
            }
            JsonArray drops = new JsonArray();
            foreach (string[] card in ((string)chest["card"]).Split('|').Select(c => c.Split('^')))
            {
                List<JsonNode> pool = Table("PetMotion").Where(m => Num(m["actionStar"]) == long.Parse(card[0])).ToList();
                for (long i = 0; i < long.Parse(card[1]) * Num(res["amount"]); i++)
                {
                    drops.Add(new JsonObject { ["id"] = Num(pool[(int)(Num(s["@box_drawn"]) % pool.Count)]["id"]), ["amount"] = 1 });
                    s["@box_drawn"] = Num(s["@box_drawn"]) + 1;
                }
            }
            res["drops"] = GiveAll(s, drops);
            return res;
        }

        // Gives each Res of list; returns a copy of the list.
        static JsonNode GiveAll(JsonObject s, JsonNode list)
        {
            foreach (JsonNode res in (list as JsonArray) ?? new JsonArray()) Give(s, (uint)Num(res["id"]), (int)Num(res["amount"]));
            return list?.DeepClone();
        }

        static void Furniture(JsonObject s, uint id, int amount)
        {
            JsonObject f = Entry(s, "@furniture", id);
            if (f == null) List(s, "@furniture").Add(f = new JsonObject { ["id"] = id, ["amt"] = 0 });
            f["amt"] = Math.Max(0, Num(f["amt"]) + amount);
        }

        static void Viewed(JsonObject entry)
        {
            if (entry != null) entry["viewed"] = true;
        }

        static JsonObject Item(JsonObject s, uint id)
        {
            return (JsonObject)Entry(s, "@items", id)?.DeepClone() ?? new JsonObject { ["id"] = id, ["amount"] = 0 };
        }

        // A land of the farm (one is there once opened).
        static JsonObject Land(JsonObject s, uint id, JsonObject rsp)
        {
            JsonObject land = Entry(s, "@lands", id);
            if (land == null) List(s, "@lands").Add(land = new JsonObject { ["id"] = id, ["item_id"] = 0, ["time"] = 0 });
            rsp["land"] = "@lands#" + id;
            return land;
        }

        static JsonObject Home(JsonObject s, uint playerId)
        {
            JsonObject home = Entry(s, "@homes", playerId);
            if (home == null) List(s, "@homes").Add(home = new JsonObject { ["id"] = playerId, ["treasury_opered"] = false, ["heied"] = false });
            return home;
        }

        // The message board of a player: 0 is the player's own.
        static long Board(JsonObject s, uint playerId)
        {
            return playerId == Num(s["@player"]["id"]) ? 0 : playerId;
        }

        static JsonArray Messages(JsonObject s, uint playerId)
        {
            return new JsonArray(List(s, "@messages").Where(m => Num(m["board"]) == Board(s, playerId)).Select(m => m.DeepClone()).ToArray());
        }

        static JsonObject Mate(JsonObject s)
        {
            JsonObject p = (JsonObject)Resolve(s, "@player");
            return new JsonObject { ["id"] = p["id"].DeepClone(), ["lev"] = p["lev"].DeepClone(), ["name"] = p["nickname"].DeepClone(), ["headurl"] = p["headurl"].DeepClone(),
                ["trainer_stage"] = p["trainer_stage"]?.DeepClone(), ["pet"] = p["pet"]?.DeepClone(), ["motion_list"] = Resolve(s, "@motions") };
        }

        static JsonArray Mates(JsonObject s)
        {
            return (JsonArray)(s["@team"]?["mate_list"]?.DeepClone() ?? new JsonArray(Mate(s)));
        }

        static long ShowId(JsonObject s)
        {
            return Num(s["@team"]?["map_id"]) * 10 + 1;
        }

        static Notice TeamUpdate(JsonObject s)
        {
            return new Notice { name = "SNS_SHOW_TEAM_UPDATE_NOTICE", set = new JsonObject { ["mate_list"] = Mates(s) } };
        }

        // The player as an arena fighter (the opponent is @arena_oppo in data.json).
        static JsonObject Fighter(JsonObject s)
        {
            JsonObject p = (JsonObject)Resolve(s, "@player");
            return new JsonObject { ["lev"] = p["lev"].DeepClone(), ["grade"] = p["arena_grade"].DeepClone(), ["nickname"] = p["nickname"].DeepClone(), ["sex"] = p["sex"].DeepClone(),
                ["headurl"] = p["headurl"].DeepClone(), ["pet"] = p["pet"]?.DeepClone(), ["motion_list"] = Resolve(s, "@motions") };
        }

        static JsonObject Scores(JsonObject s)
        {
            JsonNode self = s["@arena_score"]?.DeepClone() ?? new JsonObject { ["total"] = 0 };
            long round = Num(s["@round"]);
            return new JsonObject { ["self"] = self, ["oppo"] = new JsonObject { ["total"] = 400 * round, ["basic"] = 300 * round, ["equip"] = 100 * round }, ["is_winner"] = Num(self["total"]) >= 400 * round };
        }

        // A round: PREPARE, then PERFORM when the preparing time (Pvp.json's time) is over, then the
        // client's score; three rounds, then FINISH.
        const int PrepareTime = 20000;

        static JsonObject Perform()
        {
            return new JsonObject { ["self"] = "@arena_motions", ["oppo"] = "@arena_oppo_motions" };
        }

        static Notice Sync(JsonObject s, string phase, JsonObject part, int delay)
        {
            return new Notice { name = "ARENA_BATTLE_SYNC_NOTICE", set = new JsonObject { ["phase"] = phase, [phase.ToLowerInvariant()] = part }, delay = delay };
        }
    }
}
