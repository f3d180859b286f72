/*
 * Picks one animation ID at random, weighted by its matching RandomAudioSet, and writes it into
 * the owner's Animator ActID parameter. It then plays that set's sound for the pet type in
 * PetData. values and sets are parallel arrays edited as one compound array. They must have the
 * same nonzero length, or the action just finishes. Every path ends in CheckFinish on entry, which
 * sends finishEvent if it is set.
 */
using UnityEngine;

using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Animator")]
    [Tooltip("Random head animation")]
    public class RandomActAni : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Animator))]
        [Tooltip("The target")]
        public FsmOwnerDefault gameObject;

        /// <summary>
        /// values[i] pairs with sets[i]; the CompoundArray attribute shows them as one list of rows
        /// in the editor.
        /// </summary>
        [CompoundArray("States", "ID", "Set")]
        public PetEnum.ActID[] values;

        public RandomAudioSet[] sets;
        public FsmEvent finishEvent;

        private Animator _animator;

        public override void Reset()
        {
            gameObject = null;
            finishEvent = null;
            values = new PetEnum.ActID[0];
            sets = new RandomAudioSet[0];
        }

        public override void OnEnter()
        {
            // Both arrays are indexed by the same picked index, so a length mismatch would leave a
            // row without its partner.
            if (sets == null || sets.Length<= 0 || values.Length != sets.Length)
            {
                CheckFinish();
                return;
            }

            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                CheckFinish();
                return;
            }
            _animator = go.GetComponent<Animator>();
            if (_animator == null)
            {
                CheckFinish();
                return;
            }

            SetParameter();
        }

        private void SetParameter()
        {
            var randIdx = GetRandomWeightedIndex();
            // -1 means every weight was zero or below, so the animator and audio are left
            // unchanged.
            if (randIdx != -1)
            {
                _animator.SetInteger(PetEnum.ActIDHash, (int)values[randIdx]);
                DoPlaySound(randIdx);
            }

            CheckFinish();
        }

        private void CheckFinish()
        {
            if (finishEvent != null)
            {
                Fsm.Event(finishEvent);
            }
            Finish();
        }

        private int GetRandomWeightedIndex()
        {
            // A single entry is chosen only when its weight is positive.
            if (sets.Length==1)
            {
                return sets[0].weight.Value > 0 ? 0 : -1;
            }

            int weightSum = 0;
            for (var i = 0; i < sets.Length; i++)
            {
                // Negative weights are written back as zero, which changes the stored FsmInt, so
                // they take no share of the roll.
                if (sets[i].weight.Value < 0)
                {
                    sets[i].weight.Value = 0;               
                }
                weightSum += sets[i].weight.Value;
            }

            var index = -1;
            if (weightSum > 0)
            {
                // Random.Range on ints excludes the upper bound. With weights 2, 0, 3 (sum 5),
                // rolls 0–1 pick index 0 and rolls 2–4 pick index 2.
                var randomIndex = UnityEngine.Random.Range(0, weightSum);
                weightSum = 0;
                for (var i = 0; i < sets.Length; ++i)
                {
                    weightSum += sets[i].weight.Value;
                    if (sets[i].weight.Value == 0)
                    {
                        continue;
                    }
                    if (randomIndex < weightSum)
                    {
                        index = i;
                        break;
                    }
                }
            }
            return index;
        }

        private void DoPlaySound(int idx)
        {
            if (sets[idx].audioID != PetEnum.AudioID.None)
            {
                var petData = Fsm.GetFsmInt("PetData");
                if (petData != null)
                {
                    // The volume comes from the chosen set and is passed along with the pet type
                    // and audio ID.
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayAudio.ToString(), petData.Value, sets[idx].audioID, sets[idx].volume.Value));
                }
            }
        }
    }

    /// <summary>
    /// Per-row settings: weight is the relative chance, audioID is the sound played with that row
    /// (None for silence), and volume is limited to 0–1 in the editor.
    /// </summary>
    public class RandomAudioSet
    {
        public FsmInt weight = 1;
        public PetEnum.AudioID audioID = PetEnum.AudioID.None;

        [HasFloatSlider(0, 1)]
        public FsmFloat volume = 1f;
    }
}
