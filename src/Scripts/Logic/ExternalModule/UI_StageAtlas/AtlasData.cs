/*
 * One puzzle piece to load: slot, asset and unlock flags.
 */
using UnityEngine;
using melbeVo;

public class AtlasData : IData
{
    public GameObject parent;
    public string prefab;
    public string bundle;
    public bool canShow;
    public bool isLastCanShow;
}
