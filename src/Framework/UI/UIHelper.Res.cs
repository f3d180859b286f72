/*
 * Parses config strings into protocol Res lists and FightAttr objects. Records are split on '|'
 * and fields on '^' through StringToTArray, and each record is parsed on its own.
 */
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    public static partial class UIHelper
    {
        /// <summary>
        /// "id^数量" -> Res
        /// </summary>
        public static Res String2Res(string str)
        {
            // "1001^5" gives id 1001 and amount 5. A single field leaves amount at its default,
            // and fields after the second are ignored.
            int[] v = StringToTArray<int>(GetTrimString(str), '^');
            Res res = new Res();
            if (v.Length > 0)
            {
                // The parsed int is cast to uint, so a negative id wraps to a large value.
                res.id = (uint)v[0];
            }
            if (v.Length > 1)
            {
                res.amount = v[1];
            }
            return res;
        }

        /// <summary>
        /// "id^数量|id^数量..." -> Res 表
        /// </summary>
        public static List<Res> String2ResList(string str)
        {
            List<Res> list = new List<Res>();
            foreach (string one in StringToTArray<string>(str, '|'))
            {
                list.Add(String2Res(one));
            }
            return list;
        }

        /// <summary>
        /// "属性类型^值|..." -> 战斗属性
        /// </summary>
        public static FightAttr String2FightAttr(string str)
        {
            FightAttr attr = new FightAttr();
            foreach (string one in StringToTArray<string>(str, '|'))
            {
                int[] v = StringToTArray<int>(GetTrimString(one), '^');
                // Records with fewer than two fields are skipped. For example, "3^120|7" yields
                // one attribute with type 3 and total 120.
                if (v.Length > 1)
                {
                    FightAttr.Attr a = new FightAttr.Attr();
                    a.type = (FIGHT_ATTR)v[0];
                    a.total = v[1];
                    attr.list.Add(a);
                }
            }
            return attr;
        }

        /// <summary>
        /// 某项战斗属性的总值
        /// </summary>
        public static int GetFightAttrTotalValByType(FightAttr attr, FIGHT_ATTR type)
        {
            if (attr == null)
            {
                return 0;
            }
            // Only the first entry of a given type counts. A missing type, like a null attr, gives
            // 0.
            FightAttr.Attr a = attr.list.Find(x => x.type == type);
            return a != null ? a.total : 0;
        }
    }
}
