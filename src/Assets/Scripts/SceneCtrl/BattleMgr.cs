/*
 * Drives battle-scene visual feedback: pooled score popups, one shared card-group banner,
 * tag-based hand and pet effects, and a per-target score check. Score tips are taken from a pool
 * and handed back by a 1.5 second timer. The banner is loaded from the UI bundle on first use and
 * then reused, with a timer hiding its children about two seconds after each show. Counters and
 * cached fields persist across calls, so timer keys stay distinct and the last non-empty tag list
 * is reused when a caller passes none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace melbeVo
{
    public class BattleMgr
    {
        public TagIconMgr tagIconMgr = new TagIconMgr();

        /// <summary>
        /// Tips come from this pool and go back to it on a timer, and OnDispose disposes it; the
        /// banner object is not released there.
        /// </summary>
        private StillPool<UI_BattleScoreTips> _tipPool = new StillPool<UI_BattleScoreTips>(Enum_Bundle.ui_bundle.ToString(), "UI_BattleScoreTips");

        /// <summary>
        /// Only grows, so each tip timer key differs, e.g. the third tip registers "tip_3".
        /// </summary>
        private int _tipIndex = 0;

        /// <summary>
        /// Single banner instance shared by every group effect; it stays null until the first
        /// bundle load callback runs.
        /// </summary>
        private GameObject _groupEffect;
        /// <summary>
        /// Direct children of the banner, one per group type; the else branch of
        /// CreateCardGroupEffect relies on this being filled by the first load.
        /// </summary>
        private Transform[] _groupEffectArray;
        private int _groupEffectIndex;

        /// <summary>
        /// Last non-empty tag list passed to CreateDogEffect; when none has ever been passed it is
        /// filled from ConvertDataMgr.GetAllTagIDs().
        /// </summary>
        private int[] tagIDArray;

        public void OnDispose()
        {
            this._tipPool.Dispose();
        }

        /// <summary>
        /// Returns null when parent is null, otherwise a pooled tip placed at pos under parent. The
        /// caller should not keep using it past 1.5 seconds, because the timer returns it to the
        /// pool.
        /// </summary>
        public UI_BattleScoreTips createScoreTips(Vector3 pos, GameObject parent, int score,
            bool is_tag = false, int tag_id = 0, StageTagData data = null,
            bool is_equip_score = false, Enum_CardType card_type = Enum_CardType.CT_INVALID)
        {
            if (parent == null) return null;

            this._tipIndex++;
            UI_BattleScoreTips _score_tip = this._tipPool.UseTip();
            _score_tip.transform.SetParent(parent.transform);
            _score_tip.transform.localPosition = pos;
            _score_tip.transform.localRotation = Quaternion.Euler(Vector3.zero);

            // With the default CT_INVALID the template comes from that type's lookup entry.
            ParamVO _templete = ConvertDataMgr.GetGroupEffectDataByType(card_type);

            _score_tip.InitData(score, is_tag, tag_id, data, is_equip_score, _templete);

            TimerMgr.Register(string.Format("tip_{0}", this._tipIndex), 1.5f,
                () =>
                {
                    this._tipPool.FreeTip(_score_tip);
                    return;
                });
           
            return _score_tip;
        }
     
        /// <summary>
        /// Plays the group-type sound when one is configured, then shows the banner at pos. Both
        /// branches register the same kind of hide timer and call initDetial, but the first branch
        /// does so only after the prefab arrives.
        /// </summary>
        public void CreateCardGroupEffect(DogBattleData _data,Vector3 pos, GameObject parent)
        {            
            this._groupEffectIndex++;

            string _audio_name = ConvertDataMgr.GetCardTypeAudioByType((int)_data.groupType);
            if(!string.IsNullOrEmpty(_audio_name))
            {
                UIHelper.GetAudioClipByName(_audio_name, (clip)=>{
                    BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, clip, 1f, true);
                });
            }
            

            if (this._groupEffect == null)
            {
                CommonDataMgr.GetBundlePrefab(Enum_Bundle.ui_bundle.ToString(), "E_UI_BattleWord", x =>
                {
                    
                    this._groupEffect = UGUItools.CreateCompByPrefab(x, parent, true);

                    this._groupEffectArray = UIHelper.FindComsInDirectChilren<Transform>(this._groupEffect.transform);

                    // Hides every direct child after 1.999 seconds while leaving the banner root
                    // active, so the next call only has to enable one child.
                    TimerMgr.Register(string.Format("_groupEffect_{0}", this._groupEffectIndex), 1.999f,
                        () =>
                        {
                            for (int i=0; i<this._groupEffectArray.Length; i++)
                            {
                                UIHelper.SetActive(false, this._groupEffectArray[i].gameObject);
                            }
                            return;
                        });
                    

                    this.initDetial(pos, _data.groupType);
                    return;
                });
            }
            else
            {
                TimerMgr.Register(string.Format("_groupEffect_{0}", this._groupEffectIndex), 1.999f,
                    () =>
                    {
                        for (int i=0; i<this._groupEffectArray.Length; i++)
                        {
                            UIHelper.SetActive(false, this._groupEffectArray[i].gameObject);
                        }
                        return;
                    });

                this.initDetial(pos, _data.groupType);
            }
        }

        /// <summary>
        /// Re-enables the banner, resets its local pose, and turns on the child for the given type.
        /// </summary>
        void initDetial(Vector3 pos, Enum_CardType _type)
        {
            UIHelper.SetActive(true, this._groupEffect);
            this._groupEffect.transform.localPosition = pos;
            this._groupEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);

            SetShowEffect(_type, this._groupEffect);
        }


        private void SetShowEffect(Enum_CardType _type,GameObject _effect)
        {
            Transform _t = null;

            // The ParamVO key is the enum's integer value as text. Its name9 field must name a
            // child of the banner, or _t is null and the next line throws.
            string _effectName = DataBase.GetData<ParamVO>(((int)_type).ToString()).name9;
            _t = _effect.transform.FindChild(_effectName);
            UIHelper.SetActive(true, _t.gameObject);
        }

        /// <summary>
        /// Resolves both hand anchors by the child names stored in the pet's PetVO record, which is
        /// looked up by base_id.
        /// </summary>
        public void GetHand(bool is_left, string base_id, GameObject dog_parent, out GameObject left_hand, out GameObject right_hand)
        {
            string _key = base_id;

            PetVO _templet = DataBase.GetData<PetVO>(_key);

            left_hand = dog_parent.transform.FindChild(_templet.leftHand).gameObject;

            right_hand = dog_parent.transform.FindChild(_templet.rightHand).gameObject;
        }

        /// <summary>
        /// Spawns tag effects sized by the combo. alive_time is groupNum * 2, so a group of 4 lives
        /// 8. Four-card types get hand effects only, five- and six-card types also get a pet
        /// effect, and any other type creates nothing even though a hand effect is still fetched.
        /// </summary>
        public void CreateDogEffect(bool is_left, DogBattleData action_data, GameObject dog_parent, GameObject left_hand_parent, GameObject right_hand_parent, int[] tag_ids)
        {
            if (action_data == null || action_data.petMotion == null)
            {
                return;
            }

            int _type = 0;

            int alive_time = action_data.groupNum * 2;

            if (action_data.groupType == Enum_CardType.CT_4_SAME_COLOR || action_data.groupType == Enum_CardType.CT_4_LINE_SAME_COLOR)
            {
                _type = 2;
            }
            else if (action_data.groupType == Enum_CardType.CT_5_SAME_COLOR || action_data.groupType == Enum_CardType.CT_6_SAME_COLOR)
            {

                _type = 3;
            }

            if (tag_ids != null && tag_ids.Length > 0)
            {
                tagIDArray = tag_ids;
            }
            else
            {
                if (tagIDArray == null || tagIDArray.Length == 0)
                {
                    tagIDArray = ConvertDataMgr.GetAllTagIDs();
                }
            }

            // The integer overload of Random.Range excludes the upper bound, so the index runs
            // from 0 to Length-1 and the variant from 0 to 2. random_num is captured, so the pet
            // effect uses the same tag as the hand effect.
            int random_num = UnityEngine.Random.Range(0, tagIDArray.Length);
            int random_effect_num = UnityEngine.Random.Range(0, 3);
            tagIconMgr.GetHandEffectByTag(tagIDArray[random_num].ToString(), (GameObject hand_effect) =>
            {
                if (_type == 2)
                {
                    this.createHandEffects(hand_effect, left_hand_parent, right_hand_parent, alive_time);
                }
                else if (_type == 3)
                {
                    this.tagIconMgr.GetPetEffectByTag(tagIDArray[random_num].ToString(), random_effect_num, (x) =>
                    {

                        this.createHandEffects(hand_effect, left_hand_parent, right_hand_parent, alive_time);

                        var _effect = UIHelper.CreateOnePrefab<EvaluateEffect>(x, dog_parent);
                        _effect.transform.position = dog_parent.transform.position;
                        _effect.transform.rotation = Quaternion.Euler(new Vector3(0, -180, 0));

                        _effect.aliveTimelen = alive_time;
                        return;
                    });
                }
            });
        }

        /// <summary>
        /// Instantiates the same prefab under each hand with an identical lifetime.
        /// </summary>
        void createHandEffects(GameObject _effect, GameObject left_parent, GameObject right_parent, int alive_time)
        {
            var _effectLeft = UIHelper.CreateOnePrefab<EvaluateEffect>(_effect, left_parent);
            _effectLeft.aliveTimelen = alive_time;

            var _effectRight = UIHelper.CreateOnePrefab<EvaluateEffect>(_effect, right_parent);
            _effectRight.aliveTimelen = alive_time;
        }

        /// <summary>
        /// Finds the pet's hand anchors through GetHand, then places the tag's hand effect on both.
        /// </summary>
        public void CreateHandEffect(int tag, string pet_id, GameObject _go, int time)
        {
            GameObject _left = null;
            GameObject _right = null;
            
            GetHand(true, pet_id, _go, out _left, out _right);

            tagIconMgr.GetHandEffectByTag(tag.ToString(), (GameObject hand_effect) => {
                createHandEffects(hand_effect, _left, _right, time);
            });
        }

        /// <summary>
        /// An index of -1 picks a random variant from 0 to 2; any other value is passed through
        /// unchecked. The effect is placed at the parent's world position and turned 180 degrees
        /// around Y.
        /// </summary>
        public void CreatePetBGEffect(int tag, GameObject dog_parent, float time, int _random_index = -1)
        {
            int random_num = 0;

            if (_random_index == -1)
            {
                random_num = UnityEngine.Random.Range(0, 3);
            }
            else
            {
                random_num = _random_index;
            }

            tagIconMgr.GetPetEffectByTag(tag.ToString(), random_num, (x) =>
            {
                var _effect = UIHelper.CreateOnePrefab<EvaluateEffect>(x, dog_parent);
                _effect.transform.position = dog_parent.transform.position;
                _effect.transform.rotation = Quaternion.Euler(new Vector3(0, -180, 0));
                
                _effect.aliveTimelen = time;
                return;
            });
        }

        /// <summary>
        /// Compares by index, so target_tag_scores needs at least as many entries as the list.
        /// Equal counts as reached: a totalScore of 100 against a target of 100 gives true, and 99
        /// gives false.
        /// </summary>
        public List<bool> getResult(List<StageTagData> get_target_scores, int[] target_tag_scores)
        {
            List<bool> _scores = new List<bool>();

            for (int i = 0; i < get_target_scores.Count; i++)
            {
                bool _b = false;

                if (get_target_scores[i].totalScore >= target_tag_scores[i])
                {
                    _b = true;
                }
                else
                {
                    _b = false;
                }

                _scores.Add(_b);
            }

            return _scores;
        }
    }
}
