/*
 * Draws one cell of the atlas category grid from a HouseAtlasCateItemDataUI and turns clicks on it
 * into facade events or messages. InitData picks the model to load, the furniture or clothing
 * background, a single overlay (level lock, upgrade, make, new or material lock) and the star
 * background. The flags it reads come from the data's UpdateArgs. handleClick reads the same flags
 * to decide what a click produces, and GameStart attaches it to the cell's button listener.
 */
using System;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图鉴二级界面 item
/// </summary>
// ReSharper disable once InconsistentNaming
public class UI_HouseAtlasCategoryItem : ViewBasic
{
    #region Variables

    #region 塞数据用的变量
    private GameObject _bgParentGO;
    private GameObject _itemParentGO;

    private Text _levTex;
    private Text _nameTex;
    private Text _scoreTex;

    private GameObject _upLevelGO;
    private Text _upLevelTex;

    private GameObject _lockGO;
    private Text _lockTex;

    private GameObject _makeableGO;
    private Text _makeableTex;

    private GameObject _newGO;
    private Text _newTex;

    private GameObject _furnBgGO;
    private GameObject _clothBgGO;
    #endregion

    /// <summary>
    /// Star count of the background now built; -1 makes the first InitData build one, and
    /// bgStarTrans caches that background's RectTransform for reuse.
    /// </summary>
    private int last_star_num = -1;


    private HouseAtlasCateItemDataUI cateItemData;
    private RectTransform bgStarTrans;
    #endregion

    #region Monobehavior

    /// <summary> 初始化组件,通过_ui.AddComponent调用 </summary>
    protected override void GameAwake()
    {
        // Child paths must match the item prefab; FindChild returns null for a missing path and
        // the member access after it then throws.
        _bgParentGO = transform.FindChild("bgParent").gameObject;
        _itemParentGO = transform.FindChild("itemParent").gameObject;

        _levTex = transform.FindChild("lev").GetComponent<Text>();
        _nameTex = transform.FindChild("name").GetComponent<Text>();
        _scoreTex = transform.FindChild("score").GetComponent<Text>();

        _upLevelGO = transform.FindChild("upLevel").gameObject;
        _upLevelTex = transform.FindChild("upLevel/Up").GetComponent<Text>();

        _lockGO = transform.FindChild("lock").gameObject;
        _lockTex = transform.FindChild("lock/NoGet").GetComponent<Text>();

        _makeableGO = transform.FindChild("makeable").gameObject;
        _makeableTex = transform.FindChild("makeable/Up").GetComponent<Text>();

        _newGO = transform.FindChild("new").gameObject;
        _newTex = transform.FindChild("new/Up").GetComponent<Text>();

        _clothBgGO = transform.FindChild("clothBG").gameObject;
        _furnBgGO = transform.FindChild("furnBG").gameObject;

  
    }


    public override void InitData(IData data)
    {
        // Reactivates the cell, since the grid hides surplus cells instead of destroying them.
        UIHelper.SetActive(true, gameObject);
        cateItemData = data as HouseAtlasCateItemDataUI;

        ResVO resVO = DataBase.GetData<ResVO>(cateItemData.resID.ToString());
        // Unowned entries show the model from realID, owned ones the model from resID, while the
        // name text always comes from resID.
        if (!cateItemData.isGet)
        {
            ResVO realVO = DataBase.GetData<ResVO>(cateItemData.realID.ToString());
            CommonDataMgr.createPrefab(_itemParentGO, realVO.bundle, realVO.prefab1, null);
        }
        else
        {
            CommonDataMgr.createPrefab(_itemParentGO, resVO.bundle, resVO.prefab1, null);
        }
        _nameTex.text = ConvertDataMgr.GetTextByID(resVO.name.ToString());
        // The GameObject is renamed to the entry's realID.
        name = cateItemData.realID.ToString();
        int needMaker = ConvertDataMgr.GetLevelNum(cateItemData.starNum, cateItemData.lev,
            cateItemData.atlasType, Enum_LevelDataType.PointUp);
        int needGold = ConvertDataMgr.GetLevelNum(cateItemData.starNum, cateItemData.lev,
            cateItemData.atlasType, Enum_LevelDataType.UpPay);
        // Score for the entry's current star count and level, shown only for owned entries.
        int score = ConvertDataMgr.GetLevelNum(cateItemData.starNum, cateItemData.lev,
            cateItemData.atlasType, Enum_LevelDataType.Score);
        // Only the furniture and clothing atlas types switch backgrounds; any other type leaves
        // both backgrounds as they were.
        if (cateItemData.atlasType == (int) Enum_Atlas.Furni)
        {
            //家具图鉴

            UIHelper.SetActive(false, _clothBgGO);
            UIHelper.SetActive(true, _furnBgGO);

        }
        else if (cateItemData.atlasType == (int)Enum_Atlas.JJCloth)
        {

            UIHelper.SetActive(true, _clothBgGO);
            UIHelper.SetActive(false, _furnBgGO);

            //服饰图鉴
        }
        // Owned branch: a level lock takes priority over the upgrade badge, and with neither flag
        // set all overlays are hidden.
        if (cateItemData.isGet)
        {

            if (cateItemData.isNeedLimit)
            {
                //由于等级不足未解锁
                UIHelper.SetActive(false, _upLevelGO, _makeableGO, _newGO);
                UIHelper.SetActive(true, _lockGO);
                // Text 2129 is filled with the entry's lev.
                _lockTex.text = ConvertDataMgr.GetTextByID("2129", cateItemData.lev.ToString());
            }
            else if (cateItemData.isCanLevel)
            {
                UIHelper.SetActive(true, _upLevelGO);
                UIHelper.SetActive(false, _lockGO, _makeableGO, _newGO);
                _upLevelTex.text = ConvertDataMgr.GetTextByID("2132", String.Empty);
            }
            else
            {
                UIHelper.SetActive(false, _upLevelGO);
                UIHelper.SetActive(false, _lockGO, _makeableGO, _newGO);
            }

            // E.g. lev 3 reads "+3".
            _levTex.text = String.Format("+{0}", cateItemData.lev.ToString());
            if (cateItemData.atlasType == (int)Enum_Atlas.Furni)
            {
                //家具图鉴

                FurnitureAtlasVO furnitureVO = DataBase.GetData<FurnitureAtlasVO>(cateItemData.cateType.ToString());
                // The furniture score is scaled by the category's rate and truncated: score 120
                // with rate 1.25 shows 150.
                _scoreTex.text = String.Format("{0}{1}", ConvertDataMgr.GetTextByID("2128", String.Empty), (int)(score * Convert.ToDouble(furnitureVO.rate)));

            }
            else if (cateItemData.atlasType == (int)Enum_Atlas.JJCloth)
            {
                _scoreTex.text = String.Format("{0}{1}", ConvertDataMgr.GetTextByID("2127", String.Empty), score);
                //服饰图鉴
            }
        }
        else
        {
            // Unowned branch: no score or level text; a level lock comes first, then the make
            // badges, otherwise a material lock.
            _scoreTex.text = String.Empty;
            _levTex.text = String.Empty;

            if (cateItemData.isNeedLimit)
            {
                //由于等级不足未解锁
                UIHelper.SetActive(false, _upLevelGO, _makeableGO, _newGO);
                //显示黑色幕布
                UIHelper.SetActive(true, _lockGO);
                _lockTex.text = ConvertDataMgr.GetTextByID("2129", cateItemData.lev.ToString());
            }
            else if (cateItemData.isCanMake)
            {
                // A makeable entry shows either the new badge or the makeable badge, never both.
                if (cateItemData.isNEW)
                {
                    //是new
                    UIHelper.SetActive(false, _upLevelGO, _lockGO, _makeableGO);
                    UIHelper.SetActive(true, _newGO);
                    _newTex.text = ConvertDataMgr.GetTextByID("2179", String.Empty);

                }
                else
                {
                    //不为new
                    UIHelper.SetActive(false, _upLevelGO, _lockGO, _newGO);
                    UIHelper.SetActive(true, _makeableGO);
                    _makeableTex.text = ConvertDataMgr.GetTextByID("2130", String.Empty);
                    
                }
            }
            else
            {
                //由于素材导致无法制作
                UIHelper.SetActive(false, _upLevelGO, _makeableGO, _newGO);
                UIHelper.SetActive(true, _lockGO);
                _lockTex.text = ConvertDataMgr.GetTextByID("2131", String.Empty);
            }
        }
        // Zero stars blanks the score and level text whatever the branches above set.
        if (cateItemData.starNum == 0)
        {
            _scoreTex.text = String.Empty;
            _levTex.text = String.Empty;
        }



        // Unowned entries always use the zero-star background.
        int starNum = cateItemData.isGet ? cateItemData.starNum : 0;
        // The background is rebuilt only when the star count changes; otherwise the cached
        // RectTransform is resized again to 178 by 230.
        if (last_star_num != starNum)
        {
            UIHelper.SetItemBGStars(_bgParentGO.transform,
            starNum,
            Enum_StarType.Prefab3,
            obj =>
            {
                // Set inside the callback, so last_star_num and bgStarTrans change only once the
                // background object has been delivered.
                last_star_num = starNum;
                bgStarTrans = obj.GetComponent<RectTransform>();
                bgStarTrans.sizeDelta = new Vector2(178, 230);
            });
        } else
        {
            bgStarTrans.sizeDelta = new Vector2(178, 230);
        }
    }

    private void handleClick(GameObject go)
    {
        // Only clicks on the cell itself are handled.
        if (go == gameObject)
        {
            // Zero-star entries raise no event; category type 4 also shows message 2217.
            if (cateItemData.starNum == 0)
            {
                DebugTool.LogGreen("星级为0，不可点击");
                if (cateItemData.cateType == 4)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2217", String.Empty));
                }
            }
            else 
            {
                // Makeable entries go to making: a new one first raises HouseCate_ClickMark, then
                // HouseCate_ToMake, both carrying this data.
                if (cateItemData.isCanMake)
                {
                    if (cateItemData.isNEW)
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.HouseCate_ClickMark.ToString(), new object[] { cateItemData }));
                    }
                    facade.DispatchEvent(new GameEvent(Event_Enum.HouseCate_ToMake.ToString(), new object[] { cateItemData }));
                    
                } else
                {
                    //是否获得？
                    if (cateItemData.isGet)
                    {
                        // Owned entries that are not level-locked open via
                        // HouseCate_ClickCateItem; owned but locked entries do nothing on click.
                        if (!cateItemData.isNeedLimit)
                        {
                            facade.DispatchEvent(new GameEvent(Event_Enum.HouseCate_ClickCateItem.ToString(), new object[] { cateItemData }));
                        }
                    }
                    else
                    {
                        // Unowned entries that can't be made only show message 2181.
                        MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2181", String.Empty));
                    }

                }
            }
        }
    }

    /// <summary> 物体被销毁时调用,通过_ui.AddComponent调用 </summary>
    protected override void GameOnDestroy()
    {
    }

    /// <summary> 启动游戏时调用,通过_ui.AddComponent调用 </summary>
    protected override void GameStart()
    {
        // Click handling starts here, with the anniu sound effect name passed to the listener.
        UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString(), false).onClicked += handleClick;
    }

    /// <summary> 更新时调用,通过_ui.AddComponent调用 </summary>
    protected override void GameUpdate()
    {
    }
    #endregion
}
