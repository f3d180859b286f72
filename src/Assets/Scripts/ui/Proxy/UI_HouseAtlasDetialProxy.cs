/*
 * Holds, in a static field, the item shared by the atlas detail command and mediator.
 */
using melbeVo;
using UnityEngine;
using proto;

public class UI_HouseAtlasDetialProxy : ProxyBasic
{
    public static HouseAtlasCateItemDataUI itemData;

    public UI_HouseAtlasDetialProxy(string name) : base(name) { }

    public override void OnCreate()
    {

    }

    public override void OnDispose()
    {

    }
}
