using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Sends one of the events over time.
	/// This allows adding random elements and variations to Finite State Machines.
	/// </summary>
	[ActionCategory(ActionCategory.StateMachine)]
	public class SendRandomEvent3 : FsmStateAction
	{
		/// <summary>
		/// The possible events.
		/// </summary>
		[CompoundArray("Events", "Event", "Weight")]
		public FsmEvent[] events;

		/// <summary>
		/// The weight for each event.
		/// Higher values increase the chances of that event being picked.
		/// </summary>
		public CompoundArray_Weight_Repeat[] weights;

		private int lastIdx;
		/// <summary>
		/// Counts the weights that are set and above zero. The no-repeat rule is applied only when
		/// more than one such weight exists.
		/// </summary>
		private int usefullCnt;

		/// <summary>
		/// Reset this instance.
		/// </summary>
		public override void Reset ()
		{
			// -1 means nothing was picked yet, so the first pick can never count as a repeat.
			lastIdx = -1;
			events = new FsmEvent[0];
			weights = new CompoundArray_Weight_Repeat[0];
		}

		/// <summary>
		/// Pick a random event when entering the state.
		/// </summary>
		public override void OnEnter ()
		{
			if (events != null && events.Length > 0)
			{
				CalUsefullCnt();

				var eventIndex = GetRandomIndex();

				// When every weight is zero the index is -1, so no event is sent and Finish is not
				// reached here.
				if (eventIndex != -1)
				{
					Fsm.Event(events[eventIndex]);

					Finish();
				}
			}
			else
			{
				Finish();
			}
		}

		private void CalUsefullCnt()
		{
			usefullCnt = 0;
			for (int i = 0, imax = weights.Length; i < imax; ++i)
			{
				if (!weights[i].weight.IsNone && weights[i].weight.Value > 0)
					usefullCnt++;
			}
		}

		/// <summary>
		/// Gets the random index.
		/// </summary>
		/// <returns>The random index.</returns>
		private int GetRandomIndex()
		{
			int index = -1;
			int cycleLoopTimes = 0;

			while(true)
			{
				index = GetRandomWeightedIndex();

				if (index != -1 && usefullCnt > 1)
				{
					// A pick equal to the last one with repeat off is drawn again. After 100
					// rounds the loop stops and keeps the current index, even if it repeats.
					if(!weights[index].repeat.IsNone && !weights[index].repeat.Value && index == lastIdx)
						index = GetRandomWeightedIndex();  // try again!
					else
						break;
				}
				else
				{
					break;
				}

				if(++cycleLoopTimes > 100)
					break;
			}

			lastIdx = index;

			return index;
		}

		/// <summary>
		/// Gets the index of the random weighted.
		/// </summary>
		/// <returns>The random weighted index.</returns>
		private int GetRandomWeightedIndex()
		{
			// Sum all weights

			var weightSum = 0;
				
			for (var i = 0; i < weights.Length; i++)
			{
				// Negative weights are clamped to zero in the array itself, so the change
				// persists.
				if(weights[i].weight.Value < 0)
					weights[i].weight.Value = 0;

				weightSum += weights[i].weight.Value;
			}

			// Step through all weights and check value insersects current random value.
			// This is the weighted trick.

			int index = -1;
			
			if (weightSum > 0)
			{
				// Range is max-exclusive. With weights 2,0,3 the sum is 5 and random is 0..4: 0-1
				// picks index 0, 2-4 picks index 2.
				int random = UnityEngine.Random.Range(0, weightSum);
				weightSum = 0;
			
				for (var i = 0; i < this.weights.Length; i++)
				{
					weightSum += weights[i].weight.Value;

					if(weights[i].weight.Value == 0)
						continue;

					if (random < weightSum)
					{
						index = i;
						break;
					}
				}
			}

			return index;
		}
	}
}
