/*
 * Holds the server's pet and equipment lists and the purchased pet count.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 后端数据部分
/// </summary>
public class UI_TrainVO : IData
{

    public List<proto.Pet> petsList = null;
    public List<proto.Equip> equip_list = null;

    //玩家买进的宠物数量
    public int petCount = 0;
}
