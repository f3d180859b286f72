/*
 * Creation parameters for a pet: transform, layer, parent and prefab source, plus the settings
 * ClientPet, its shadow and its cloth manager use. By default the pet sits at the origin with unit
 * scale on Enum_Layer.pet1.
 */
using UnityEngine;
using proto;
using melbeVo;

public class StructPet : IData
{
    public Vector3 pos = Vector3.zero;
    public bool isLocalPos = true;
    public Vector3 rotate = Vector3.zero;
    public bool isLocalRotate;
    public Vector3 scale = Vector3.one;
    public Enum_Layer petLayer = Enum_Layer.pet1;
    public int createFlag = 0;
    public object createPar;

    public GameObject parent;
    public string mediatorName;
    public string bundle;
    public string prefab;

    //ClientPet使用参数
    public bool isCheckCharacterCtr;
    public Shadow.ShadowType shadowType;
    public Enum_Layer shadowLayer;
    public int shadowIndex;
    public bool shadowDelayShow = true;
    public bool shadowRefreshPos = true;
    public bool shadowRefreshPosY = true;
    public int shadowRefreshRate = 3;
    public float shadowScaleFactor = 1f;
    public uint[] clothIDs;
    public ClothMgr.PoseType poseType;

}
