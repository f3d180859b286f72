/*
 * Data holding a list of house atlas item entries, which starts empty.
 */
using System.Collections.Generic;
using UnityEngine;
using proto;

public class HouseAtlasDataUI:IData
{
    public List<HouseAtlasItemDataUI> itemList = new List<HouseAtlasItemDataUI>();
}
