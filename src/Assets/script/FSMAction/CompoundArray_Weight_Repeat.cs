/*
 * Plain data holder pairing an FsmInt weight with an FsmBool repeat flag; it has no behaviour of
 * its own.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    public class CompoundArray_Weight_Repeat
    {
        public FsmInt weight;
        public FsmBool repeat;
    }
}
