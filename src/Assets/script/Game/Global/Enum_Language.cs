/*
 * Thirteen languages with explicit values 0 to 12, listed in ascending order.
 */
using UnityEngine;

namespace Assets.Script
{
    public enum Enum_Language
    {
        /// <summary>
        /// A default Enum_Language value is SimplifiedChinese, because it is zero.
        /// </summary>
        SimplifiedChinese = 0,
        English = 1,
        TraditionalChinese = 2,
        Arabic = 3,
        French = 4,
        German = 5,
        Italian = 6,
        Japanese = 7,
        Korean = 8,
        Portuguese = 9,
        Russian = 10,
        Spanish = 11,
        Turkish = 12
    }
}
