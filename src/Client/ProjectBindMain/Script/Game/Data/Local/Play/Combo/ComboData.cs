/*
 * Holds a combo's type, spawn time, position, rotation, creation flag and guide placement.
 */
using melbeVo;
using UnityEngine;

public class ComboData : IData
{
    public Enum_ComboType comboType;
    public float createTime;
    public Vector2 createPos;
    public float rotation;
    public bool isCreate;

    public string guideID;
    public Vector2 guidePos;
}
