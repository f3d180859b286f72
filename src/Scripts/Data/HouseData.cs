using System.Collections.Generic;
using UnityEngine;
using proto;
using engine;
using Effect.CameraAnimation;

public class HouseAtlasDataUI:IData
{
    public List<HouseAtlasItemDataUI> itemList = new List<HouseAtlasItemDataUI>();
}
