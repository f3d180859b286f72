/*
 * One reward entry for the card lists, filled by InitValue from an item ID string. For an ID other
 * than "0", the ResVO row is looked up and its enumType becomes dropType; for "0" both keep their
 * defaults. The ID is also parsed with Convert.ToInt32, which throws on non-numeric text.
 */
using System;
using UnityEngine;

namespace melbeVo
{
    public class dropData : IData
    {
        public ResVO resVO;
        public Enum_DropType dropType;
        public int dropItemID;
        public int amount;
        public int level;
        public int rate;
        public int star;
        public bool isFirst;

        public void InitValue(string item_id, int _amount = 0, int _level = 1, int _rate = 0, int _star = 0, bool is_first = false)
        {
            if (!item_id.Equals("0"))
            {
                resVO = DataBase.GetData<ResVO>(item_id);
                dropType = (Enum_DropType)resVO.enumType;
            }
            int id = Convert.ToInt32(item_id);
            dropItemID = id;
            amount = _amount;
            level = _level;
            star = _star;
            rate = _rate;
            isFirst = is_first;
        }
    }
}
