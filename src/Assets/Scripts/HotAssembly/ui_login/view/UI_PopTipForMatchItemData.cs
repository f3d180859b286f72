/*
 * Holds the cell strings of one table row, which UI_PopTipForMatchItem reads by index.
 */
using System.Collections.Generic;
using melbeVo;

public class PopTipForMatchItemData:IData 
{
    public List<string> popTip = new List<string>();
}
