/*
 * Named proxy for the level-up command; it holds no data.
 */
using melbeVo;
using UnityEngine;
using proto;

public class UI_HouseAtlasLevelUpProxy : ProxyBasic
{
    public UI_HouseAtlasLevelUpProxy(string name) : base(name) { }

    public override void OnCreate()
    {
        
    }

    public override void OnDispose()
    {

    }
}
