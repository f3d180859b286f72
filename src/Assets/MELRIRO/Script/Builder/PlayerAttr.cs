/*
 * Keeps the client's copy of the player: the server Player message, a local red-dot record, a few
 * flags and the cached trainer rank. Server updates arrive through SetRedDot and ProcessDiff. Each
 * one checks every field the message marks as Specified against the local value, copies the fields
 * that changed and records a change enum for most of them. ProcessDiff ends by calling ProcessPet,
 * which merges the pet data and is the one place the collected Home_RefreshPlayerInfo event is
 * dispatched. The playervo setter must run before ProcessDiff, IsVip, VipTime and the HeadUrl,
 * PlayerSex, Birth and Theme getters, because they read _playervo without a null check.
 */
using System;
using System.Collections.Generic;
using melbeVo.UI_Module;

/// <summary>
/// 玩家。
/// </summary>
namespace melbeVo
{
    /// <summary>
    /// 基础数值。
    /// </summary>
    public class PlayerAttr
    {

        // 玩家数据。
        private proto.Player _playervo;
        /// <summary>
        /// Part of the PlayerPrefs key used by UpdateTrainerRank and GetTrainerRank, so each user
        /// id keeps its own cached rank.
        /// </summary>
        public uint UserId = 9999;
        public uint Skey;

        /// <summary>
        /// 训练家等级。
        /// </summary>
        public uint TrainerRank = 0;

        //红点（客户端可操作）
        private proto.RedDot _loaclRedDot;

        /// <summary>
        /// Written through SetSpFlag, which raises Home_SpFlagChange only when the stored value
        /// actually flips.
        /// </summary>
        public bool has_new_sp;

        /// <summary>
        /// 家族。
        /// </summary>
        public bool IsHasFamily = true;
        public string FamilyName = "快乐家族";
        public string FamilyIcon = string.Empty;

        /// <summary>
        /// 回跳数据。
        /// </summary>
        public BackToData m_backToData = null;

        // 主线ID
        public List<uint> localThemeList = new List<uint>();

        /// <summary>
        /// 构造函数。
        /// </summary>
        public PlayerAttr()
        {

        }

        public uint signInID;


        /// <summary>
        /// 刷新玩家信息。
        /// </summary>
        public proto.Player playervo
        {
            // Returns the raw message, so this is null until the setter has run.
            get
            {
                return this._playervo;
            }
            set
            {
                // A null value is only logged, not rejected; it is still stored below.
                if (value == null)
                {
                    DebugTool.LogError(" _playervo is null");
                }

                this._playervo = value;

            }
        }

        /// <summary>
        /// 本地红点信息。
        /// </summary>
        public proto.RedDot LocalRedDot
        {
            get
            {
                // Built lazily with every flag off and counters at their empty value, so SetRedDot
                // always has a local value to compare against.
                if (null == _loaclRedDot)
                {
                    _loaclRedDot = new proto.RedDot();
                    _loaclRedDot.arena_count = 0;
                    _loaclRedDot.equip_lottery_avaliable = false;
                    _loaclRedDot.has_train_feed = false;
                    _loaclRedDot.motion_upgradable = false;
                    _loaclRedDot.new_mail = false;
                    _loaclRedDot.new_message = false;
                    _loaclRedDot.talent_lottery_avaliable = false;
                    _loaclRedDot.has_new_equip = false;
                    _loaclRedDot.treasury_done = false;
                    _loaclRedDot.atlas_state = proto.ATLAS_STATE.ATLAS_STATE_NONE;
                    // farm_state starts at -1 rather than 0, so a first server value of 0 still
                    // differs and is reported as FarmState.
                    _loaclRedDot.farm_state = -1;
                    _loaclRedDot.trainer_check_qualified = false;
                }
                return _loaclRedDot;
            }
        }

        public void CleanRedDot()
        {
            // The next LocalRedDot access rebuilds the defaults, so the following SetRedDot
            // reports every specified field that differs from them.
            _loaclRedDot = null;
        }

        /// <summary>
        /// 刷新红点信息。
        /// </summary>
        public void SetRedDot(proto.RedDot red_dot)
        {
            // A null message is ignored and no event is raised.
            if (null == red_dot)
            {
                return;
            }


            // Gets one enum per field that really changed; the whole list travels in a single
            // event at the end.
            List<Enum_RedDot> redDotChangeList = new List<Enum_RedDot>(); ;

            // Fields not marked Specified are left alone. Example: local arena_count 0, server
            // sends 3 as specified, so the value is copied and ArenaCount is recorded; the same 3
            // sent again records nothing.
            if (red_dot.arena_countSpecified && red_dot.arena_count != LocalRedDot.arena_count)
            {
                LocalRedDot.arena_count = red_dot.arena_count;
                redDotChangeList.Add(Enum_RedDot.ArenaCount);
            }

            if (red_dot.equip_lottery_avaliableSpecified && red_dot.equip_lottery_avaliable != LocalRedDot.equip_lottery_avaliable)
            {
                LocalRedDot.equip_lottery_avaliable = red_dot.equip_lottery_avaliable;
                redDotChangeList.Add(Enum_RedDot.EquipLotteryAvaliable);
            }

            if (red_dot.has_train_feedSpecified && red_dot.has_train_feed != LocalRedDot.has_train_feed)
            {
                LocalRedDot.has_train_feed = red_dot.has_train_feed;
                redDotChangeList.Add(Enum_RedDot.HasTrainFeed);
            }

            if (red_dot.motion_upgradableSpecified && red_dot.motion_upgradable != LocalRedDot.motion_upgradable)
            {
                LocalRedDot.motion_upgradable = red_dot.motion_upgradable;
                redDotChangeList.Add(Enum_RedDot.MotionUpgradable);
            }

            if (red_dot.new_mailSpecified && red_dot.new_mail != LocalRedDot.new_mail)
            {
                LocalRedDot.new_mail = red_dot.new_mail;
                redDotChangeList.Add(Enum_RedDot.NewMail);

                // The sound plays on any change of new_mail, including a change back to false.
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.xiaoxi);
            }

            if (red_dot.new_messageSpecified && red_dot.new_message != LocalRedDot.new_message)
            {
                LocalRedDot.new_message = red_dot.new_message;
                redDotChangeList.Add(Enum_RedDot.NewMessage);

                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.xiaoxi);
            }

            if (red_dot.talent_lottery_avaliableSpecified && red_dot.talent_lottery_avaliable != LocalRedDot.talent_lottery_avaliable)
            {
                LocalRedDot.talent_lottery_avaliable = red_dot.talent_lottery_avaliable;
                redDotChangeList.Add(Enum_RedDot.TalentLotteryAvaliable);
            }

            if (red_dot.has_new_equipSpecified && red_dot.has_new_equip != LocalRedDot.has_new_equip)
            {
                LocalRedDot.has_new_equip = red_dot.has_new_equip;
                redDotChangeList.Add(Enum_RedDot.HasNewEquip);
            }

            if (red_dot.treasury_doneSpecified && red_dot.treasury_done != LocalRedDot.treasury_done)
            {
                LocalRedDot.treasury_done = red_dot.treasury_done;
                redDotChangeList.Add(Enum_RedDot.TreasuryDone);
            }

            // A change of atlas_state, to any value, is reported as AtlasNew.
            if (red_dot.atlas_stateSpecified && red_dot.atlas_state != LocalRedDot.atlas_state)
            {
                LocalRedDot.atlas_state = red_dot.atlas_state;
                redDotChangeList.Add(Enum_RedDot.AtlasNew);
            }

            if (red_dot.farm_stateSpecified && red_dot.farm_state != LocalRedDot.farm_state)
            {
                LocalRedDot.farm_state = red_dot.farm_state;
                redDotChangeList.Add(Enum_RedDot.FarmState);
            }

            if (red_dot.trainer_check_qualifiedSpecified && red_dot.trainer_check_qualified != LocalRedDot.trainer_check_qualified)
            {
                LocalRedDot.trainer_check_qualified = red_dot.trainer_check_qualified;
                redDotChangeList.Add(Enum_RedDot.TrainerCheck);
            }

            // Only raised when at least one field changed; the list is the only element of the
            // event's argument array.
            if (null != redDotChangeList && redDotChangeList.Count > 0)
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Home_RedDotChange.ToString(), new object[] { redDotChangeList }));
            }
        }

        /// <summary>
        /// 刷新活动图标。
        /// </summary>
        public void SetSpFlag(bool new_sp)
        {

            // Returning early keeps listeners from getting Home_SpFlagChange when nothing changed.
            if (has_new_sp == new_sp)
            {
                return;
            }

            has_new_sp = new_sp;
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Home_SpFlagChange.ToString(), null));
        }

        /// <summary>
        /// 本地当前识别的剧情关卡列表。
        /// </summary>
        public void RefreshThemeList(List<uint> themeList)
        {
            // Clears and refills the same list instance, so anyone holding localThemeList sees the
            // new content; a null themeList makes AddRange throw ArgumentNullException after the
            // list is already cleared.
            localThemeList.Clear();
            localThemeList.AddRange(themeList);
        }

        /// <summary>
        /// 是否是Vip。
        /// </summary>
        public bool IsVip(proto.VIP_CARD_TYPE type)
        {

            // Only the first card of the requested type is looked at; no card of that type means
            // not VIP.
            proto.VipCard card = _playervo.vip_card_list.Find(x => { return x.type == type; });
            if (null == card)
            {
                return false;
            }

            // The comparison is strict, so a card whose expire_time equals the server timestamp
            // already counts as expired.
            return card.expire_time > GameProxy.ServerTimestamp;
        }

        /// <summary>
        /// Vip过期时间。
        /// </summary>
        public long VipTime(proto.VIP_CARD_TYPE type)
        {
            var card = _playervo.vip_card_list.Find(x => { return x.type == type; });
            if (null == card)
            {
                return 0;
            }

            // Remaining time minus one. Example: expire_time 1000 and server time 940 give 59.
            // After expiry the result is negative; with no card it is 0.
            return (card.expire_time - GameProxy.ServerTimestamp - 1);
        }

        /// <summary>
        /// 刷新玩家信息。
        /// </summary>
        public void ProcessDiff(proto.Player diff)
        {
            // A null diff returns before ProcessPet, so no change event is raised.
            if (null == diff)
            {
                return;
            }

            // Filled here and handed to ProcessPet, which dispatches it; the Contains checks keep
            // each enum from appearing twice.
            List<Enum_PlayerInfoChange> changes = new List<Enum_PlayerInfoChange>();
            // Equals is called on the local string, so the stored headurl must be non-null
            // whenever the diff specifies one.
            if (diff.headurlSpecified && !this._playervo.headurl.Equals(diff.headurl))
            {
                this._playervo.headurl = diff.headurl;
                if (!changes.Contains(Enum_PlayerInfoChange.PlayerHead))
                {
                    changes.Add(Enum_PlayerInfoChange.PlayerHead);
                }
            }

            // The id is updated without any change enum, so no listener is told.
            if (diff.idSpecified && this._playervo.id != diff.id)
            {
                this._playervo.id = diff.id;
            }

            if (diff.nicknameSpecified && !this._playervo.nickname.Equals(diff.nickname))
            {
                this._playervo.nickname = diff.nickname;
                if (!changes.Contains(Enum_PlayerInfoChange.PlayerNickName))
                {
                    changes.Add(Enum_PlayerInfoChange.PlayerNickName);
                }
            }

            if (diff.expSpecified && this._playervo.exp != diff.exp)
            {
                this._playervo.exp = diff.exp;
                if (!changes.Contains(Enum_PlayerInfoChange.PlayerExp))
                {
                    changes.Add(Enum_PlayerInfoChange.PlayerExp);
                }
            }

            // Birthday has no Specified flag of its own; a non-null nested Date counts as present,
            // and its parts are merged one at a time without recording a change.
            if (null != diff.birthday)
            {
                if (null == this._playervo.birthday)
                {
                    // A default Date is created first so the specified parts have something to be
                    // copied onto; any part the diff leaves out keeps the default.
                    _playervo.birthday = new proto.Date() { year = 2016, month = 1, day = 1 };
                }
                if (diff.birthday.yearSpecified && diff.birthday.year != this._playervo.birthday.year)
                {
                    this._playervo.birthday.year = diff.birthday.year;
                }
                if (diff.birthday.monthSpecified && diff.birthday.month != this._playervo.birthday.month)
                {
                    this._playervo.birthday.month = diff.birthday.month;
                }
                if (diff.birthday.daySpecified && diff.birthday.day != this._playervo.birthday.day)
                {
                    this._playervo.birthday.day = diff.birthday.day;
                }
            }

            if (diff.sexSpecified && this._playervo.sex != diff.sex)
            {
                this._playervo.sex = diff.sex;
                if (!changes.Contains(Enum_PlayerInfoChange.PlayerSex))
                {
                    changes.Add(Enum_PlayerInfoChange.PlayerSex);
                }
            }

            // The signature is stored without a change enum; like headurl, the local value must be
            // non-null for Equals.
            if (diff.signatureSpecified && !this._playervo.signature.Equals(diff.signature))
            {
                this._playervo.signature = diff.signature;
            }

            // Gold, diamond and voucher all share one MoneyChange entry. Example: gold 500 to 300
            // records MoneyChange and plays the decrease effect; 300 to 500 only records
            // MoneyChange.
            if (diff.goldSpecified && this._playervo.gold != diff.gold)
            {
                if (!changes.Contains(Enum_PlayerInfoChange.MoneyChange))
                {
                    changes.Add(Enum_PlayerInfoChange.MoneyChange);
                }
                // The decrease test must read the old value before the assignment below overwrites
                // it.
                bool _isMinus = this._playervo.gold > diff.gold;
                this._playervo.gold = diff.gold;
                if (_isMinus)
                {
                    UI_Currency.ShowGet_GOLD_Effect(null, -1, _isMinus);
                }
            }

            if (diff.diamondSpecified && this._playervo.diamond != diff.diamond)
            {
                if (!changes.Contains(Enum_PlayerInfoChange.MoneyChange))
                {
                    changes.Add(Enum_PlayerInfoChange.MoneyChange);
                }
                bool _isMinus = this._playervo.diamond > diff.diamond;
                this._playervo.diamond = diff.diamond;
                if (_isMinus)
                {
                    UI_Currency.ShowGet_DIAMOND_Effect(null, -1, _isMinus);
                }
            }

            if (diff.voucherSpecified && this._playervo.voucher != diff.voucher)
            {
                if (!changes.Contains(Enum_PlayerInfoChange.MoneyChange))
                {
                    changes.Add(Enum_PlayerInfoChange.MoneyChange);
                }
                bool _isMinus = this._playervo.voucher > diff.voucher;
                this._playervo.voucher = diff.voucher;
                if (_isMinus)
                {
                    UI_Currency.ShowGet_VOUCHER_Effect(null, -1, _isMinus);
                }
            }

            // Theme changes are recorded as ChangeTheme; the Theme getter further down reads this
            // stored value.
            if (diff.themeSpecified && this._playervo.theme != diff.theme)
            {
                this._playervo.theme = diff.theme;
                if (!changes.Contains(Enum_PlayerInfoChange.ChangeTheme))
                {
                    changes.Add(Enum_PlayerInfoChange.ChangeTheme);
                }
            }

            if (diff.main_mission_doneSpecified && this._playervo.main_mission_done != diff.main_mission_done)
            {
                this._playervo.main_mission_done = diff.main_mission_done;
                if (!changes.Contains(Enum_PlayerInfoChange.MainMissionFlagChange))
                {
                    changes.Add(Enum_PlayerInfoChange.MainMissionFlagChange);
                }
            }

            if (diff.order_mission_flagSpecified && this._playervo.order_mission_flag != diff.order_mission_flag)
            {
                this._playervo.order_mission_flag = diff.order_mission_flag;
                if (!changes.Contains(Enum_PlayerInfoChange.OrderMissionFlagChange))
                {
                    changes.Add(Enum_PlayerInfoChange.OrderMissionFlagChange);
                }
            }

            // arena_grade and cookie are updated without being recorded in changes.
            if (diff.arena_gradeSpecified && this._playervo.arena_grade != diff.arena_grade)
            {
                this._playervo.arena_grade = diff.arena_grade;
            }

            if (diff.cookieSpecified && this._playervo.cookie != diff.cookie)
            {
                this._playervo.cookie = diff.cookie;
            }

            if (diff.expSpecified && this._playervo.exp != diff.exp)
            {
                this._playervo.exp = diff.exp;
            }
            // A new player level marks the guide check for that level and queues the player
            // level-up display before PlayerLev is recorded.
            if (diff.levSpecified && this._playervo.lev != diff.lev)
            {
                this._playervo.lev = diff.lev;

                // 播放升级特效
                GameGuiderMediator.MarkGuider(diff.lev);
                UI_LevUpMediator.MarkLevUp(UI_LevUpProxy.LevUpType.Player);
                if (!changes.Contains(Enum_PlayerInfoChange.PlayerLev))
                {
                    changes.Add(Enum_PlayerInfoChange.PlayerLev);
                }
            }
            // vip_exp and vip_lev are stored without a change enum.
            if (diff.vip_expSpecified && this._playervo.vip_exp != diff.vip_exp)
            {
                this._playervo.vip_exp = diff.vip_exp;
            }
            if (diff.vip_levSpecified && this._playervo.vip_lev != diff.vip_lev)
            {
                this._playervo.vip_lev = diff.vip_lev;
            }
            // sp gets no change enum; only a decrease triggers the currency effect, and the old
            // value is read before it is overwritten.
            if (diff.spSpecified && this._playervo.sp != diff.sp)
            {
                bool _isMinus = this._playervo.sp > diff.sp;
                this._playervo.sp = diff.sp;
                if (_isMinus)
                {
                    DebugTool.LogCyan("UI_Currency.ShowGet_SP_Effect:: isMinus");
                    UI_Currency.ShowGet_SP_Effect(null, -1, _isMinus);
                }
            }

            if (diff.major_mission_doneSpecified && diff.major_mission_done != this._playervo.major_mission_done)
            {
                this._playervo.major_mission_done = diff.major_mission_done;
                if (!changes.Contains(Enum_PlayerInfoChange.NormalTaskFlagChange))
                {
                    changes.Add(Enum_PlayerInfoChange.NormalTaskFlagChange);
                }

            }
            if (diff.daily_mission_doneSpecified && diff.daily_mission_done != this._playervo.daily_mission_done)
            {
                this._playervo.daily_mission_done = diff.daily_mission_done;
                if (!changes.Contains(Enum_PlayerInfoChange.DailyTaskFlagChange))
                {
                    changes.Add(Enum_PlayerInfoChange.DailyTaskFlagChange);
                }
            }

            // Recorded as TalentFlagChange when the specified flag differs from the stored one.
            if (diff.hard_stage_got_talent_flagSpecified && diff.hard_stage_got_talent_flag != this._playervo.hard_stage_got_talent_flag)
            {
                this._playervo.hard_stage_got_talent_flag = diff.hard_stage_got_talent_flag;
                changes.Add(Enum_PlayerInfoChange.TalentFlagChange);
            }

            // The card list is replaced whole, and only when the diff carries at least one card; a
            // null or empty list leaves the current cards as they are.
            if (null != diff.vip_card_list && diff.vip_card_list.Count > 0)
            {
                this._playervo.vip_card_list.Clear();
                this._playervo.vip_card_list.AddRange(diff.vip_card_list);
                changes.Add(Enum_PlayerInfoChange.VipCardChange);
            }

            // A different trainer_stage replaces the stored one and is recorded as TrainerChange.
            if (diff.trainer_stageSpecified && diff.trainer_stage != this._playervo.trainer_stage)
            {
                this._playervo.trainer_stage = diff.trainer_stage;
                changes.Add(Enum_PlayerInfoChange.TrainerChange);
            }

            // The tip data receives the old and the new trainer power, so this call must come
            // before the assignment.
            if (diff.trainer_powerSpecified && diff.trainer_power != this._playervo.trainer_power)
            {
                TGameProxy.FillScoreTipData(_playervo.trainer_power, diff.trainer_power);//填充训练家助力 升级 卖出 显示
                this._playervo.trainer_power = diff.trainer_power;
            }

            // Always called, even when diff.pet is null, because ProcessPet is what dispatches the
            // changes gathered above.
            this.ProcessPet(diff.pet, changes);
        }

        /// <summary>
        /// 刷新伙伴信息。
        /// </summary>
        public void ProcessPet(proto.Pet diffPet, List<Enum_PlayerInfoChange> changes)
        {

            // With no player or no pet diff there is nothing to merge, so only the changes
            // collected so far are dispatched.
            if (null == this._playervo || null == diffPet)
            {

                if (null != changes && changes.Count > 0)
                {
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), new object[] { changes }));
                }
                return;
            }


            if (null == this._playervo.pet)
            {
                // When there is no current pet, the diff object itself becomes the pet and no
                // pet-level change enums are added.
                this._playervo.pet = diffPet;
                if (null != changes && changes.Count > 0)
                {
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), new object[] { changes }));
                }
                return;
            }

            // pet is the live object inside _playervo, so every assignment below edits the stored
            // player directly.
            proto.Pet pet = this._playervo.pet;

            // A different pet id means the active pet was switched: SwitchPet and PetHead are
            // recorded, and each later list block then replaces the list whole instead of merging
            // it.
            if (diffPet.idSpecified && pet.id != diffPet.id)
            {
                pet.id = diffPet.id;
                if (!changes.Contains(Enum_PlayerInfoChange.SwitchPet))
                {
                    changes.Add(Enum_PlayerInfoChange.SwitchPet);
                }
                if (!changes.Contains(Enum_PlayerInfoChange.PetHead))
                {
                    changes.Add(Enum_PlayerInfoChange.PetHead);
                }
            }
            if (diffPet.birthdaySpecified && pet.birthday != diffPet.birthday)
            {
                pet.birthday = diffPet.birthday;
            }
            if (diffPet.titleSpecified && pet.title != diffPet.title)
            {
                pet.title = diffPet.title;
            }

            // The power tip is skipped during a switch, so moving to another pet does not show a
            // power gain or loss; the old power is read before it is overwritten.
            if (diffPet.powerSpecified && diffPet.power != pet.power)
            {
                if (!changes.Contains(Enum_PlayerInfoChange.SwitchPet))
                {
                    TGameProxy.FillScoreTipData(pet.power, diffPet.power, true);//填充伙伴助力 进化 卖出 显示
                }
                pet.power = diffPet.power;
            }
            // exp and lev share one PetLevExpChange entry.
            if (diffPet.expSpecified && pet.exp != diffPet.exp)
            {
                if (!changes.Contains(Enum_PlayerInfoChange.PetLevExpChange))
                {
                    changes.Add(Enum_PlayerInfoChange.PetLevExpChange);
                }
                pet.exp = diffPet.exp;
            }
            if (diffPet.levSpecified && pet.lev != diffPet.lev)
            {
                if (!changes.Contains(Enum_PlayerInfoChange.PetLevExpChange))
                {
                    changes.Add(Enum_PlayerInfoChange.PetLevExpChange);
                }

                // PetLevExpChange was just added above, so the second test always passes here, and
                // the pet level-up display depends only on there being no switch.
                if ((!changes.Contains(Enum_PlayerInfoChange.SwitchPet)) && changes.Contains(Enum_PlayerInfoChange.PetLevExpChange))
                {
                    UI_LevUpMediator.MarkLevUp(UI_LevUpProxy.LevUpType.Pet);
                }

                pet.lev = diffPet.lev;
            }
            if (diffPet.nameSpecified && (!pet.name.Equals(diffPet.name)))
            {
                pet.name = diffPet.name;
            }
            if (diffPet.sexSpecified && pet.sex != diffPet.sex)
            {
                pet.sex = diffPet.sex;
            }
            if (diffPet.spSpecified && pet.sp != diffPet.sp)
            {
                pet.sp = diffPet.sp;
                // An sp change is reported as PetSpChange only when the pet was not switched.
                if (!changes.Contains(Enum_PlayerInfoChange.SwitchPet) && !changes.Contains(Enum_PlayerInfoChange.PetSpChange))
                {
                    changes.Add(Enum_PlayerInfoChange.PetSpChange);
                }
            }
            if (diffPet.rankSpecified && pet.rank != diffPet.rank)
            {
                pet.rank = diffPet.rank;
            }


            // On a switch the equipment slots are cleared and refilled from the diff; a null diff
            // list leaves them empty.
            if (changes.Contains(Enum_PlayerInfoChange.SwitchPet) == true)
            {
                pet.equip_slot_list.Clear();
                if (null != diffPet.equip_slot_list)
                {
                    pet.equip_slot_list.AddRange(diffPet.equip_slot_list);
                }
            }
            else
            {
                // DiffSlot returns true whenever the diff holds any slots, so ChangeCloth is
                // recorded even when the slots are identical.
                if (this.DiffSlot(pet.equip_slot_list, diffPet.equip_slot_list) == true)
                {
                    changes.Add(Enum_PlayerInfoChange.ChangeCloth);
                }
            }

            if (changes.Contains(Enum_PlayerInfoChange.SwitchPet) == true)
            {
                pet.talent_slot_list.Clear();
                if (null != diffPet.talent_slot_list)
                {
                    pet.talent_slot_list.AddRange(diffPet.talent_slot_list);
                }
            }
            else
            {
                // Without a switch, talents are replaced only when the diff sends a non-empty
                // list, and no change enum is recorded.
                if (null != diffPet.talent_slot_list)
                {
                    if (diffPet.talent_slot_list.Count > 0)
                    {
                        pet.talent_slot_list.Clear();
                        pet.talent_slot_list.AddRange(diffPet.talent_slot_list);
                    }
                }
            }

            if (changes.Contains(Enum_PlayerInfoChange.SwitchPet) == true)
            {
                // pet.feed_attr must be non-null here. The notice carries true after a switch and
                // false after an ordinary feed change.
                pet.feed_attr.attrs.Clear();
                if (null != diffPet.feed_attr)
                {
                    if (null != diffPet.feed_attr.attrs)
                    {
                        pet.feed_attr.attrs.AddRange(diffPet.feed_attr.attrs);
                    }
                }
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Raise_ValueCheckNotice.ToString(), new object[] { true }));
            }
            else
            {
                if (this.DiffFeedAttr(pet.feed_attr, diffPet.feed_attr) == true)
                {
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Raise_ValueCheckNotice.ToString(), new object[] { false }));
                }
            }

            if (changes.Contains(Enum_PlayerInfoChange.SwitchPet) == true)
            {
                pet.fight_attr.list.Clear();
                if (null != diffPet.fight_attr)
                {
                    if (null != diffPet.fight_attr.list)
                    {
                        pet.fight_attr.list.AddRange(diffPet.fight_attr.list);
                    }
                }
            }
            else
            {
                // Merges fight attributes by type; no event is raised for them.
                this.DiffFightAttr(pet.fight_attr, diffPet.fight_attr);
            }


            if (changes.Contains(Enum_PlayerInfoChange.SwitchPet) == true)
            {
                pet.train_attr.attrs.Clear();
                if (null != diffPet.train_attr)
                {
                    if (null != diffPet.train_attr.attrs)
                    {
                        pet.train_attr.attrs.AddRange(diffPet.train_attr.attrs);
                    }
                }
            }
            else
            {
                // Merges training attributes by type; no event is raised for them.
                this.DiffTrainAttr(pet.train_attr, diffPet.train_attr);
            }


            if (changes.Contains(Enum_PlayerInfoChange.SwitchPet) == true)
            {
                pet.motion_list.Clear();
                if (null != diffPet.motion_list)
                {
                    pet.motion_list.AddRange(diffPet.motion_list);
                }
            }
            else
            {
                // Without a switch, the motion list is replaced whenever the diff sends at least
                // one motion.
                if (this.IsDiffMotion(pet.motion_list, diffPet.motion_list) == true)
                {
                    pet.motion_list.Clear();
                    pet.motion_list.AddRange(diffPet.motion_list);
                }
            }

            // A copy is needed because removing entries from the list being enumerated would throw
            // InvalidOperationException.
            var _changes = new List<Enum_PlayerInfoChange>(changes);

            foreach (var _change in changes)
            {

                switch (_change)
                {

                    // SwitchPet and ChangeCloth get events of their own and are removed from the
                    // copy, so they are left out of Home_RefreshPlayerInfo.
                    case Enum_PlayerInfoChange.SwitchPet:
                        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_SwitchPet.ToString(), null));
                        _changes.Remove(Enum_PlayerInfoChange.SwitchPet);
                        break;

                    case Enum_PlayerInfoChange.ChangeCloth:
                        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_RefreshYardPetCloth.ToString(), null));
                        _changes.Remove(Enum_PlayerInfoChange.ChangeCloth);
                        break;

                    default:
                        break;
                }


            }

            // Example: changes {PlayerLev, SwitchPet, PetHead} raise Pet_SwitchPet and then
            // Home_RefreshPlayerInfo with {PlayerLev, PetHead}.
            if ((null != _changes) && _changes.Count > 0)
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), new object[] { _changes }));
            }
        }

        /// <summary>
        /// Returns whether anything changed. A null or empty b changes nothing; an empty a takes
        /// all of b's entries; otherwise entries are matched by type, missing ones are added and
        /// existing ones are updated.
        /// </summary>
        private bool DiffFightAttr(proto.FightAttr a, proto.FightAttr b)
        {
            bool ret = false;
            if (null == b || null == b.list || b.list.Count <= 0)
            {
                return ret;
            }
            if (a.list.Count <= 0)
            {
                a.list.Clear();
                // AddRange stores b's Attr objects themselves, so in this case a and the diff
                // share the same entries.
                a.list.AddRange(b.list);
                ret = true;
                return ret;
            }
            foreach (proto.FightAttr.Attr attri in b.list)
            {
                proto.FightAttr.Attr tempAttr = attri;
                proto.FightAttr.Attr pAttr = a.list.Find(x =>
                {
                    return x.type == tempAttr.type;
                });
                if (null == pAttr)
                {
                    // An unmatched type is added as a new Attr built from b's values, not as b's
                    // object.
                    a.list.Add(new proto.FightAttr.Attr { type = tempAttr.type, extra = tempAttr.extra, total = tempAttr.total, train = tempAttr.train });
                    ret = true;
                    continue;
                }
                // Only extra or total trigger an update; a change in train alone is not copied.
                if (tempAttr.extra != pAttr.extra || tempAttr.total != pAttr.total)
                {

                    pAttr.extra = tempAttr.extra;
                    pAttr.total = tempAttr.total;
                    pAttr.train = tempAttr.train;

                    ret = true;

                }
            }
            return ret;
        }

        /// <summary>
        /// Same merge as DiffFightAttr for training attributes: matched by type, and updated when
        /// lev or exp differs.
        /// </summary>
        private bool DiffTrainAttr(proto.TrainAttr a, proto.TrainAttr b)
        {
            bool ret = false;
            if (null == b || null == b.attrs || b.attrs.Count <= 0)
            {
                return ret;
            }
            if (a.attrs.Count <= 0)
            {
                a.attrs.Clear();
                a.attrs.AddRange(b.attrs);
                ret = true;
                return ret;
            }
            foreach (proto.TrainAttr.Attr attri in b.attrs)
            {
                proto.TrainAttr.Attr tempAttr = attri;
                proto.TrainAttr.Attr pAttr = a.attrs.Find(x =>
                {
                    return x.type == tempAttr.type;
                });
                if (null == pAttr)
                {
                    a.attrs.Add(new proto.TrainAttr.Attr { type = tempAttr.type, exp = tempAttr.exp, lev = tempAttr.lev });
                    ret = true;
                    continue;
                }
                if ((tempAttr.lev != pAttr.lev) || (tempAttr.exp != pAttr.exp))
                {
                    pAttr.exp = tempAttr.exp;
                    pAttr.lev = tempAttr.lev;
                    ret = true;

                }
            }
            return ret;
        }

        /// <summary>
        /// Same merge again for feed attributes, where val is the only value compared and copied.
        /// </summary>
        private bool DiffFeedAttr(proto.FeedAttr a, proto.FeedAttr b)
        {
            bool ret = false;
            if (null == b || null == b.attrs || b.attrs.Count <= 0)
            {
                return ret;
            }
            if (a.attrs.Count <= 0)
            {
                a.attrs.Clear();
                a.attrs.AddRange(b.attrs);
                ret = true;
                return ret;
            }
            foreach (proto.FeedAttr.Attr attri in b.attrs)
            {
                proto.FeedAttr.Attr tempAttr = attri;
                proto.FeedAttr.Attr pAttr = a.attrs.Find(x =>
                {
                    return x.type == tempAttr.type;
                });
                if (null == pAttr)
                {
                    a.attrs.Add(new proto.FeedAttr.Attr { type = tempAttr.type, val = tempAttr.val });
                    ret = true;
                    continue;
                }
                if ((tempAttr.val != pAttr.val))
                {
                    pAttr.val = tempAttr.val;
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Only b is looked at: the result is true whenever b has at least one element, whatever a
        /// holds.
        /// </summary>
        private bool IsDiffMotion(List<uint> a, List<uint> b)
        {
            if (null == b || b.Count <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces a with b's elements whenever b is non-empty and reports true; a null or empty b
        /// leaves a alone and reports false.
        /// </summary>
        private bool DiffSlot(List<proto.Pet.EquipSlot> a, List<proto.Pet.EquipSlot> b)
        {
            bool ret = false;
            if (null == b || b.Count <= 0)
            {
                return ret;
            }
            a.Clear();
            a.AddRange(b);
            ret = true;
            return ret;
        }


        /// <summary>
        /// 清洗后的玩家头像。
        /// </summary>
        public string HeadUrl
        {
            get
            {
                // The raw headurl is passed through ConvertDataMgr.CheckHeadUrl before it is
                // returned; _playervo must be set.
                return ConvertDataMgr.CheckHeadUrl(_playervo.headurl);
            }
        }

        /// <summary>
        /// 清洗后的性别。
        /// </summary>
        public proto.SEX PlayerSex
        {
            get
            {
                return ConvertDataMgr.CheckSex(_playervo.sex);
            }
        }

        /// <summary>
        /// 清洗后的生日。
        /// </summary>
        public proto.Date Birth
        {
            get
            {
                return ConvertDataMgr.CheckBirth(_playervo.birthday);
            }
        }

        /// <summary>
        /// 获取当前上阵精灵。
        /// </summary>
        public proto.Pet GetCurPet()
        {
            // Unlike the getters around it, this one is null-safe and returns null before any
            // player is set.
            if (null == _playervo)
            {
                return null;
            }

            return _playervo.pet;
        }

        /// <summary>
        /// 清洗后的皮肤。
        /// </summary>
        public uint Theme
        {
            get
            {
                // Reads through the playervo property, then passes the theme through
                // ConvertDataMgr.CheckTheme.
                return ConvertDataMgr.CheckTheme(this.playervo.theme);
            }
        }

        /// <summary>
        /// 根据用户ID缓存训练家等级
        /// </summary>
        public void UpdateTrainerRank(int _rank)
        {
            // Example: UserId 1234 gives the key "trainerRank_1234". The TrainerRank field is not
            // updated here; only the cached value is written and Trainer_Change is raised.
            string key = string.Format("trainerRank_{0}", UserId);
            UnityEngine.PlayerPrefs.SetInt(key, _rank);

            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Trainer_Change.ToString(), null));
        }

        /// <summary>
        /// 根据用户ID获取训练家等级
        /// </summary>
        public int GetTrainerRank()
        {
            string key = string.Format("trainerRank_{0}", UserId);
            // 0 is returned when nothing has been cached for this user id.
            if (UnityEngine.PlayerPrefs.HasKey(key))
            {
                return UnityEngine.PlayerPrefs.GetInt(key);
            }
            return 0;
        }

        //-----------数据层
        protected GameProxy TGameProxy { get { if (m_GameProxy == null) m_GameProxy = (GameProxy)Facade.instance.GetProxy(GameCommand.NAME); return m_GameProxy; } }
        /// <summary>
        /// Filled on the first TGameProxy access from Facade.GetProxy(GameCommand.NAME) and reused
        /// afterwards.
        /// </summary>
        private GameProxy m_GameProxy = null;
    }

    /// <summary>
    /// 回跳数据。
    /// </summary>
    public class BackToData
    {

        /// <summary>
        /// The state to return to; the other fields are extra arguments and guide flags that go
        /// with it.
        /// </summary>
        public Enum_BackToState curBackToState;
        public string backArgs;
        public bool isToNext;
        public bool isNeedGuideElite;
        public bool isNeedGuideSweep; //判断是否需要显示扫荡引导


        public BackToData()
        {

        }

        /// <summary>
        /// Only the state is required; the rest default to an empty argument string and false
        /// flags.
        /// </summary>
        public BackToData(Enum_BackToState back_state, string _args = "", bool is_to_next = false, bool is_need_guide_elite = false, bool guide_sweep = false)
        {
            curBackToState = back_state;
            backArgs = _args;
            isToNext = is_to_next;
            isNeedGuideElite = is_need_guide_elite;
            isNeedGuideSweep = guide_sweep;
        }
    }
}
