/*
 * Shows the atlas main screen: a category list filled from HouseAtlasDataUI and a return button.
 * Returning plays the close animation, then asks the room screen and the room pets to show again,
 * removes the atlas command and destroys the view.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图鉴主界面: 按类别 (家具, 服装...) 列出收集进度, 点类别打开二级界面; 返回时关掉图鉴, 房间界面和宠物重新显示
/// </summary>
public class UI_HouseAtlas : UI_CommonAni
{
    private Text _titleTex;
    private GameObject _returnBtn;
    private GameObject _itemGO;
    private Transform _gridTrans;
    private List<UI_HouseAtlasItem> _itemList = new List<UI_HouseAtlasItem>();

    protected override void GameAwake()
    {
        base.GameAwake();
        _titleTex = m_uiTrans.FindChild("Title/Title/Text").GetComponent<Text>();
        // The return button is delivered through a callback, and its click handler is wired only
        // there.
        PrefabInPrefab.GetChild(m_uiTrans.FindChild("Title/TL/Exit"), x =>
        {
            _returnBtn = x;
            UIHelper.OnClick(handleClick, _returnBtn);
        });
        _itemGO = m_uiTrans.FindChild("Content/Item").gameObject;
        _itemGO.SetActive(false);
        _gridTrans = m_uiTrans.FindChild("Content/Content");
        _titleTex.text = ConvertDataMgr.GetTextByID("2122", string.Empty);
    }

    /// <summary>
    /// 填入各类别 (HouseAtlasDataUI)
    /// </summary>
    public override void InitData(IData data)
    {
        HouseAtlasDataUI atlasData = data as HouseAtlasDataUI;
        if (atlasData == null)
        {
            return;
        }
        // Items are pooled: existing ones are reused, missing ones created, extras hidden. With 5
        // items built and 3 categories given, 3 are refilled and 2 hidden.
        for (int i = 0; i < atlasData.itemList.Count; i++)
        {
            if (i >= _itemList.Count)
            {
                _itemList.Add(_itemGO.createCompByPrefab<UI_HouseAtlasItem>(_gridTrans.gameObject, true, true));
            }
            _itemList[i].InitData(atlasData.itemList[i]);
        }
        for (int i = atlasData.itemList.Count; i < _itemList.Count; i++)
        {
            UIHelper.SetActive(false, _itemList[i].gameObject);
        }
    }

    private void handleClick(GameObject go)
    {
        if (go != _returnBtn)
        {
            return;
        }
        // The events go out only after the close animation finishes, so the room reappears as the
        // atlas goes away.
        closeUI(() =>
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.UIRoom_ShowOrHideUIRoom.ToString(), true));
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_ShowOrHidePets.ToString(), true));
            Facade.instance.RemoveCmd(UI_HouseAtlasCommand.NAME);
            Destroy(gameObject);
        });
    }
}
