/*
 * Nine fun effect kinds numbered 0 to 8, None at zero, marked Serializable.
 */
using System;

namespace Assets.Script
{
    [Serializable]
    public enum Enum_FunEffectType
    {
        None,
        Mydestery,
        DoubleScore,
        QuestionMark,
        Shit,
        Bomb,
        Angel,
        BlackHole,
        Devil
    }
}
