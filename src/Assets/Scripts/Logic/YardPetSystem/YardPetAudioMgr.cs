/*
 * Builds and serves a per-pet table of audio entries, each with a bundle name, a prefab name and
 * an interval, keyed by PetEnum.AudioID. The two-argument constructor stores the bundle and then
 * loads the pet's PetAudioVO record through DataBase. It turns each audio ID into an entry with
 * the static GetPetAudioDataConfig switch. Lookups go through GetAudioData, which answers
 * HitAnimal and KillAnimal from fixed values instead of the table. GetAudioInterval reads the
 * interval from whatever GetAudioData returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace melbeVo
{
    public class YardPetAudioMgr
    {
        /// <summary>
        /// Result of mapping one audio ID against a PetAudioVO; the defaults are what callers get
        /// for a null record, for AudioID.None, or for an ID the switch does not list.
        /// </summary>
        public class PetAudioDataConfig
        {
            public string prefabName = string.Empty;
            /// <summary>
            /// Stays -1 for every ID except Hungry, Dismay, Thirsty, Dirty and Sick, which copy a
            /// length field from the record.
            /// </summary>
            public float interval = -1f;
        }

        public class PetAudioData
        {
            public float interval;
            public string bundle;
            public string prefab;

            public PetAudioData() { }

            /// <summary>
            /// Copies the config's interval and prefab name but takes the bundle from the caller.
            /// The callback runs synchronously after these fields are set, and LoadData relies on
            /// that to fill the rest of the table.
            /// </summary>
            public PetAudioData(PetAudioVO vo, PetEnum.AudioID audioID, string audioBundle, Action callback = null)
            {
                var data = GetPetAudioDataConfig(vo, audioID);
                interval = data.interval;
                bundle = audioBundle;
                prefab = data.prefabName;

                if (callback != null)
                {
                    callback();
                }
            }
        }

        string _petBundle;

        /// <summary>
        /// Filled only by LoadData; after the parameterless constructor it stays empty, so
        /// GetAudioData returns null for every ID except HitAnimal and KillAnimal.
        /// </summary>
        Dictionary<PetEnum.AudioID, PetAudioData> _data = new Dictionary<PetEnum.AudioID, PetAudioData>();

        public YardPetAudioMgr()
        {

        }

        public YardPetAudioMgr(string petID, string petBundle)
        {
            // Must be assigned before LoadData, because every PetAudioData built there copies
            // _petBundle as its bundle.
            _petBundle = petBundle;
            LoadData(petID);
        }

        /// <summary>
        /// Returns -1 when there is no entry. HitAnimal and KillAnimal return 0, because their
        /// entries are built without setting interval and a float field defaults to 0.
        /// </summary>
        public float GetAudioInterval(PetEnum.AudioID state)
        {
            var tempData = GetAudioData(state);
            if (tempData != null)
            {
                return tempData.interval;
            }
            return -1;
        }

        public PetAudioData GetAudioData(PetEnum.AudioID state)
        {
            // These two IDs never touch _data. They always get a new object with the shared audio
            // bundle and a fixed prefab, so they behave the same even for a manager with no pet
            // loaded.
            if (state == PetEnum.AudioID.HitAnimal)
            {
                return new PetAudioData { bundle = Enum_Bundle.audio_bundle.ToString(), prefab = "Hit" };
            }
            else if (state == PetEnum.AudioID.KillAnimal)
            {
                return new PetAudioData { bundle = Enum_Bundle.audio_bundle.ToString(), prefab = "Click_animal" };
            }
            if (_data == null)
            {
                return null;
            }
            if (!_data.ContainsKey(state))
            {
                return null;
            }
            return _data[state];
        }

        /// <summary>
        /// The record is looked up by the pet ID string. If it is null, GetPetAudioDataConfig still
        /// returns a default config, so every entry is created with an empty prefab name and
        /// interval -1.
        /// </summary>
        void LoadData(string petID)
        {
            PetAudioVO vo = DataBase.GetData<PetAudioVO>(petID);
            // The HomeShow entry is created first, and its constructor's callback adds one entry
            // for each remaining enum value.
            _data[PetEnum.AudioID.HomeShow] = new PetAudioData(vo, PetEnum.AudioID.HomeShow, _petBundle, () =>
            {
                var values = Enum.GetValues(typeof(PetEnum.AudioID));
                foreach (PetEnum.AudioID state in values)
                {
                    // None has no sound. HitAnimal and KillAnimal are answered by GetAudioData
                    // itself, and HomeShow was already stored by the enclosing constructor call.
                    if (state == PetEnum.AudioID.None ||
                        state == PetEnum.AudioID.HitAnimal ||
                        state == PetEnum.AudioID.KillAnimal ||
                        state == PetEnum.AudioID.HomeShow)
                    {
                        continue;
                    }

                    // Enum values missing from the switch in GetPetAudioDataConfig still get an
                    // entry here, holding an empty prefab name and interval -1.
                    _data[state] = new PetAudioData(vo, state, _petBundle);
                }
            });

        }

        /// <summary>
        /// Convenience overload that turns a numeric pet ID into the string key DataBase is queried
        /// with.
        /// </summary>
        public static PetAudioDataConfig GetPetAudioDataConfig(uint petID, PetEnum.AudioID audioID)
        {
            PetAudioVO vo = DataBase.GetData<PetAudioVO>(petID.ToString());
            return GetPetAudioDataConfig(vo, audioID);
        }

        public static PetAudioDataConfig GetPetAudioDataConfig(PetAudioVO vo, PetEnum.AudioID audioID)
        {
            PetAudioDataConfig config = new PetAudioDataConfig();
            // Returns before the switch, so the default prefab name string.Empty and interval -1
            // come back unchanged.
            if (vo == null || audioID == PetEnum.AudioID.None)
            {
                return config;
            }
            config.interval = -1;

            // Each case copies one prefab-name field from the record. For example, Hungry sets
            // prefabName from vo.hungry and interval from vo.hungryLen, while Jump sets only
            // vo.jump and leaves interval at -1.
            switch (audioID)
            {
                case PetEnum.AudioID.StandChild1:
                    config.prefabName = vo.standChild1; break;
                case PetEnum.AudioID.StandChild3:
                    config.prefabName = vo.standChild3; break;
                case PetEnum.AudioID.StandChild4:
                    config.prefabName = vo.standChild4; break;
                case PetEnum.AudioID.StandChild5:
                    config.prefabName = vo.standChild5; break;
                case PetEnum.AudioID.StandChild6:
                    config.prefabName = vo.standChild6; break;
                case PetEnum.AudioID.StandChild2:
                    config.prefabName = vo.standChild2; break;
                case PetEnum.AudioID.SitChild1:
                    config.prefabName = vo.sitChild1; break;
                case PetEnum.AudioID.SitChild2:
                    config.prefabName = vo.sitChild2; break;
                case PetEnum.AudioID.SitChild3:
                    config.prefabName = vo.sitChild3; break;
                case PetEnum.AudioID.SitChild4:
                    config.prefabName = vo.sitChild4; break;
                case PetEnum.AudioID.LieChild1:
                    config.prefabName = vo.LieChild1; break;
                case PetEnum.AudioID.LieChild2:
                    config.prefabName = vo.LieChild2; break;
                case PetEnum.AudioID.Play01:
                    config.prefabName = vo.Play01; break;
                case PetEnum.AudioID.Play02:
                    config.prefabName = vo.Play02; break;
                case PetEnum.AudioID.Play03:
                    config.prefabName = vo.Play03; break;
                case PetEnum.AudioID.Play04:
                    config.prefabName = vo.Play04; break;
                case PetEnum.AudioID.LayChild1:
                    config.prefabName = vo.LayChild1; break;
                case PetEnum.AudioID.LayChild2:
                    config.prefabName = vo.LayChild2; break;
                case PetEnum.AudioID.LeftLieChild1:
                    config.prefabName = vo.LeftLieChild1; break;
                case PetEnum.AudioID.RightLieChild1:
                    config.prefabName = vo.RightLieChild1; break;
                case PetEnum.AudioID.Jump:
                    config.prefabName = vo.jump; break;
                case PetEnum.AudioID.Turn:
                    config.prefabName = vo.turn; break;
                case PetEnum.AudioID.Hungry:
                    config.prefabName = vo.hungry;
                    config.interval = vo.hungryLen; break;
                case PetEnum.AudioID.Dismay:
                    config.prefabName = vo.dismay;
                    config.interval = vo.dismayLen; break;
                case PetEnum.AudioID.Thirsty:
                    config.prefabName = vo.thirsty;
                    config.interval = vo.thirstyLen; break;
                case PetEnum.AudioID.Dirty:
                    config.prefabName = vo.dirty;
                    config.interval = vo.dirtyLen; break;
                case PetEnum.AudioID.Eat:
                    config.prefabName = vo.eat; break;
                case PetEnum.AudioID.Drink:
                    config.prefabName = vo.drink; break;
                case PetEnum.AudioID.Brushing1:
                    config.prefabName = vo.brushing1; break;
                case PetEnum.AudioID.Brushing2:
                    config.prefabName = vo.brushing2; break;
                case PetEnum.AudioID.Brushing3:
                    config.prefabName = vo.brushing3; break;
                case PetEnum.AudioID.Brushing4:
                    config.prefabName = vo.brushing4; break;
                case PetEnum.AudioID.Brushend:
                    config.prefabName = vo.brushend; break;
                case PetEnum.AudioID.Collect:
                    config.prefabName = vo.Collect; break;
                case PetEnum.AudioID.HomeShow:
                    config.prefabName = vo.HomeShow; break;
                case PetEnum.AudioID.Sick:
                    config.prefabName = vo.sick;
                    config.interval = vo.sickLen; break;
                case PetEnum.AudioID.Hit1:
                    config.prefabName = vo.hit1; break;
                case PetEnum.AudioID.Hit2:
                    config.prefabName = vo.hit2; break;
                case PetEnum.AudioID.Hit3:
                    config.prefabName = vo.hit3; break;
                case PetEnum.AudioID.Refuse:
                    // The Refuse ID reads the record field spelled rufuse.
                    config.prefabName = vo.rufuse; break;
                case PetEnum.AudioID.LevUp:
                    config.prefabName = vo.levUp; break;
            };
            return config;
        }
    }
}
