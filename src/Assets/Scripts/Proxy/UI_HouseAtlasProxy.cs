/*
 * Holds atlas state: the HouseAtlasVO config table loaded in OnCreate, the server's menu list, and
 * the HouseAtlasDataUI derived from both. InitAtlasData merges the two into one item per config
 * entry and raises HouseAtlas_UpdateUI. UpdateAtlas later patches the counts. isCanClick and
 * limitTime are static, so every tile shares them as a click throttle.
 */
using melbeVo;
using proto;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_HouseAtlasProxy : ProxyBasic
{
    public HouseAtlasDataUI atlasData;
    Dictionary<string, HouseAtlasVO> atlasDic = new Dictionary<string, HouseAtlasVO>();
    public List<AtlasMenuEntry> hasMenuList = new List<AtlasMenuEntry>();
    public UI_HouseAtlasProxy(string name):base(name)
    { }
    public static bool isCanClick = true;
    public static float limitTime;
    public override void OnCreate()
    {
        limitTime = 0.3f;
        isCanClick = true;
        atlasDic = DataBase.GetDataDictionary<HouseAtlasVO>();
    }
    public override void OnDispose()
    {
    }
    public static void CheckCanClick()
    {
        if (isCanClick)
        {
            isCanClick = false;

            // The timer is registered only when the flag was true, so repeated clicks inside the
            // window add no extra timers.
            TimerMgr.Register("CheckCanClick", limitTime, () =>
            {
                isCanClick = true;
            });
        }
    }
    #region Method
    public void InitAtlasData(List<AtlasMenuEntry> _list)
    {
        hasMenuList = _list;
        atlasData = new HouseAtlasDataUI();
        foreach (var keyValue in atlasDic)
        {
            HouseAtlasItemDataUI tempData = new HouseAtlasItemDataUI();
            tempData.curNum = 0;
            tempData.vo = keyValue.Value;
            tempData.isOpen = keyValue.Value.isOpen == 1 ? true : false;
            tempData.isLinkTo = keyValue.Value.isLinkTo == 1 ? true : false;
            // A config entry with no matching menu entry keeps curNum 0 and the default red-point
            // state and score.
            if (hasMenuList != null && hasMenuList.Count > 0)
            {
                for (int i = 0; i < hasMenuList.Count; i++)
                {
                    // If several menu entries share a type, the last one wins, because the loop
                    // does not stop on a match.
                    if ((int)hasMenuList[i].type == Convert.ToInt32(keyValue.Value.id))
                    {
                        tempData.curNum = hasMenuList[i].amt;
                        tempData.redPoint = hasMenuList[i].state;
                        tempData.score = hasMenuList[i].power;
                    }
                }
            }
            tempData.totalNum = keyValue.Value.totalNum;
            atlasData.itemList.Add(tempData);
        }
        facade.DispatchEvent(new GameEvent(Event_Enum.HouseAtlas_UpdateUI.ToString(), null));
    }
    /// <summary>
    /// Only curNum is updated. Red point and score keep their values, and no UI event is raised
    /// here.
    /// </summary>
    public void UpdateAtlas(AtlasMenuEntry _data)
    {
        for (int i = 0; i < atlasData.itemList.Count; i++)
        {
            if (Convert.ToInt32(atlasData.itemList[i].vo.id) == (int)_data.type)
            {
                atlasData.itemList[i].curNum = _data.amt;
            }
        }
    }
    #endregion
}
public enum Enum_AtlasUIType
{
    //食谱类型
    cookbookAtlasUI = 1,
    //家具类型
    furnitureAtlasUI = 2,
    //四大法宝
    stageAtlasUI = 3,
    otherAtlasUI = 4,
    //厨房类型
    kitchenAtlasUI = 5,
    //学习类型
    studyAtlasUI = 6,
    //休闲类型
    recreationAtlasUI = 7,
    //特殊活动类型
    specailAtlasUI = 8
}
