/*
 * Holds what is needed to enter a linked feature: a link id, a string value and optional combine
 * data.
 */
using UnityEngine;
using melbeVo;

public class EnterModelData : IData
{
    public int linkID;
    public string value;
    public UI_Combine.CombineInitData withData;
    public EnterModelData() { }
}
