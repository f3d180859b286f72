/*
 * Draws one tile in the atlas grid. GameAwake caches the child widgets and sets up the red-point
 * badge, InitData fills the tile from a HouseAtlasItemDataUI, and GameStart hooks the "anniu"
 * button to handleClick. A click first passes the click throttle shared through
 * UI_HouseAtlasProxy. It then either dispatches HouseAtlas_ShowByType with the atlas id or shows
 * the locked message.
 */
using melbeVo;
using proto;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_HouseAtlasItem : ViewBasic 
{
    #region 每个物件需要的属性
    Text _nameTex = null;
    GameObject _itemParentGO = null;
    Text _progressTex = null;
    Text _scoreTex = null;
    GameObject _lockGO = null;

    Text _lockTex = null;

    GameObject _furnitureBG = null;
    GameObject _otherBG = null;
    #endregion
    #region Init and so on
    public UI_HouseAtlasItem()
    {
    }
    protected override void GameAwake()
    {
        
        _nameTex = transform.FindChild("Name").GetComponent<Text>();
        _itemParentGO = transform.FindChild("itemParent").gameObject;
        _scoreTex = transform.FindChild("score").GetComponent<Text>();
        _progressTex = transform.FindChild("progress/des").GetComponent<Text>();
        _lockGO = transform.FindChild("lock").gameObject;
        _furnitureBG = transform.FindChild("BG/furnBG").gameObject;
        _otherBG = transform.FindChild("BG/otherBG").gameObject;
        _lockTex = transform.FindChild("lock/name").GetComponent<Text>();
        _lockTex.text = ConvertDataMgr.GetTextByID("2123", string.Empty);
        // The red-point widget is created in a callback, so clientRedPoint can still be null when
        // InitData runs, and UpdateRedPoint checks for that.
        PrefabInPrefab.GetChild(transform.FindChild("tips"), (GameObject obj) =>
        {
            clientRedPoint = new ClientRedPoint(obj.transform);
        });
    }
    ClientRedPoint clientRedPoint;
    HouseAtlasItemDataUI itemData;
    public override void InitData(IData data)
    {
        UIHelper.SetActive(true, gameObject);
        itemData = data as HouseAtlasItemDataUI;
        _nameTex.text = ConvertDataMgr.GetTextByID(itemData.vo.name, string.Empty);
        // Loads the item's preview prefab under itemParent from the bundle named in the config
        // entry.
        CommonDataMgr.createPrefab(_itemParentGO, itemData.vo.bundle, itemData.vo.prefab1, null, true);
        // Text id "2124" gets the progress as "cur,total"; for example, 3 of 10 gives "3,10".
        _progressTex.text = ConvertDataMgr.GetTextByID("2124",string .Format("{0},{1}",itemData.curNum,itemData.totalNum));

        // vo.id is a string, so it is converted to compare with Enum_AtlasUIType. Cookbook (1) and
        // furniture (2) show a score, each with its own label text, and every other id hides the
        // score.
        int i = Convert.ToInt32(itemData.vo.id);
        if (i == (int)Enum_AtlasUIType.cookbookAtlasUI)
        {
            UIHelper.SetActive(true, _scoreTex.gameObject);
            _scoreTex.text = string.Format("{0}{1}",ConvertDataMgr.GetTextByID("2128", string.Empty), itemData.score);
        }
        else if (i == (int)Enum_AtlasUIType.furnitureAtlasUI)
        {
            UIHelper.SetActive(true, _scoreTex.gameObject);
            _scoreTex.text = string.Format("{0}{1}",ConvertDataMgr.GetTextByID("2127", string.Empty), itemData.score);
        }
        else
        { UIHelper.SetActive(false, _scoreTex.gameObject); }
        // Whatever the type, the furniture background is hidden and the other background is shown.
        UIHelper.SetActive(false, _furnitureBG);
        UIHelper.SetActive(true, _otherBG);
        // The lock overlay shows exactly when the item is not open.
        UIHelper.SetActive(!itemData.isOpen, _lockGO);
        UpdateRedPoint();
    }
    #endregion
    #region 红点更新 按键处理方法
    public void UpdateRedPoint()
    {
        if (clientRedPoint == null)
        {
            return;
        }
        CommonDataMgr.UpdateRedPoint(clientRedPoint, itemData.redPoint);
    }
    void handleClick(GameObject go)
    {
        // While the shared flag is false, clicks are ignored. CheckCanClick clears the flag, and a
        // timer sets it back after limitTime, which is 0.3 s.
        if (!UI_HouseAtlasProxy.isCanClick)
        {
            return;
        }
        UI_HouseAtlasProxy.CheckCanClick();
        if (go == this.gameObject)
        {
            if (itemData == null)
            {
                return;
            }
            // Items without isLinkTo do nothing on click, even when they are open.
            if (!itemData.isLinkTo)
            {
                return;
            }
            if (itemData.isOpen)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.HouseAtlas_ShowByType.ToString(), Convert.ToInt32(itemData.vo.id)));
            }
            else
            { 
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2123", string.Empty));
            }
        }
        
        
    }
    protected override void GameOnDestroy()
    {

    }
    #endregion

    protected override void GameStart()
    {
        UGUIBtnListener.Get(gameObject, "anniu").onClicked += handleClick;
    }
    protected override void GameUpdate()
    {

    }
}
