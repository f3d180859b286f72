/*
 * Detail panel for one house atlas entry. It shows the item's model, stars, level and score, sets
 * up previous/next arrows from its paging fields, and chooses between the upgrade, grey upgrade
 * and make buttons from the item's state. GameAwake looks up the child objects and fills the three
 * nested-prefab buttons once; InitData can then be called any number of times to redraw for a new
 * HouseAtlasCateItemDataUI. Clicks dispatch facade events carrying the current item, send an
 * upgrade request with its realID, or close the panel after a 0.2 second animation. Furniture
 * entries scale their scores by a per-category rate; clothing entries (atlasType 2) do not.
 */
using System;
using melbeVo;
using proto;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_HouseAtlasDetial : UI_CommonAni
{
    private Text _titleTex;
    private Text _levTex;
    private Text _scoreTex;
    private Text _addScoreTex;
    private Text _descTex;

    private GameObject _makeBtn;// 制作(比如 case)
    private GameObject _upLevelBtn;// 升级
    private GameObject _upLevelGrayBtn;// 灰色升级

    private Transform _parentTrans;
    private Transform _starTrans;

    private GameObject _scoreBGgo;


    private GameObject _leftBtn;
    private GameObject _rightBtn;

    /// <summary>
    /// Public so the mediator can replay the upgrade effect; it starts hidden in GameAwake.
    /// </summary>
    public GameObject m_fxGO;
    private GameObject _clothBG;
    private GameObject _furnBG;

    /// <summary>
    /// Replaced by the argument on every InitData, so the click handler always acts on the last
    /// item drawn.
    /// </summary>
    private HouseAtlasCateItemDataUI atlasData = new HouseAtlasCateItemDataUI();

    /// <summary>
    /// _cur_score is the current-level score, after the furniture rate when that applies.
    /// </summary>
    private int _cur_score;
    private int _need_paper;
    private int _need_money;

    protected override void GameAwake()
    {
        base.GameAwake();
        _titleTex = transform.FindChild("UI/Content/Name").GetComponent<Text>();

        _levTex = transform.FindChild("UI/Content/lev").GetComponent<Text>();
        _scoreTex = transform.FindChild("UI/Content/score").GetComponent<Text>();

        _scoreBGgo = _scoreTex.transform.FindChild("Image").gameObject;

        _addScoreTex = _scoreTex.transform.FindChild("Image/add").GetComponent<Text>();

        _descTex = transform.FindChild("UI/Content/desc").GetComponent<Text>();

        m_fxGO = transform.FindChild("FX/effect").gameObject;

        _clothBG = transform.FindChild("UI/Content/parent/clothBG").gameObject;
        _furnBG = transform.FindChild("UI/Content/parent/furnBG").gameObject;

        // The buttons are nested prefabs, so their GameObjects arrive through callbacks; InitData
        // reads their parents, so these callbacks must have run before it is called.
        PrefabInPrefab.GetChild(transform.FindChild("UI/Content/btnParent/upLevelBtn"), x =>
        {
            _upLevelBtn = x;
            UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
            {
                text = ConvertDataMgr.GetTextByID("2133", string.Empty),
            });
        });

        PrefabInPrefab.GetChild(transform.FindChild("UI/Content/btnParent/upLevelGrayBtn"), x =>
        {
            _upLevelGrayBtn = x;
            UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
            {
                text = ConvertDataMgr.GetTextByID("2133", string.Empty),
            });
        });

        PrefabInPrefab.GetChild(transform.FindChild("UI/Content/btnParent/makeBtn"), x =>
        {
            _makeBtn = x;
            UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
            {
                text = ConvertDataMgr.GetTextByID("2134", string.Empty),
            });
        });

        UIHelper.SetActive(false, m_fxGO);

        _parentTrans = transform.FindChild("UI/Content/parent/parent");
        _starTrans = transform.FindChild("UI/Content/parent/Star");

        _leftBtn = transform.FindChild("UI/Content/leftBtn").gameObject;
        _rightBtn = transform.FindChild("UI/Content/rightBtn").gameObject;

    }

    public override void InitData(IData data)
    {
        // Reactivates the panel in case it was closed, and moves it last among its siblings so
        // UGUI draws it above them.
        UIHelper.SetActive(true, gameObject);
        transform.SetAsLastSibling();

        atlasData = data as HouseAtlasCateItemDataUI;

        string typeStr = string.Empty;

        HouseAtlasVO vo = DataBase.GetData<HouseAtlasVO>(atlasData.atlasType.ToString());
        ResVO resVO = DataBase.GetData<ResVO>(atlasData.resID.ToString());
        // Builds the item's model from its ResVO bundle and prefab1 under _parentTrans.
        CommonDataMgr.createPrefab(_parentTrans.gameObject, resVO.bundle, resVO.prefab1.ToString(), null, true);

        UIHelper.SetItemStars(_starTrans, atlasData.starNum, UIHelper.Enum_StarUseType.Normal, null);

        initLeftRightBtn();

        // Scores at the current and the next level; score2 uses lev + 1, so the difference is the
        // gain from one upgrade.
        _cur_score = ConvertDataMgr.GetLevelNum(atlasData.starNum, atlasData.lev, atlasData.atlasType, Enum_LevelDataType.Score);
        int score2 = ConvertDataMgr.GetLevelNum(atlasData.starNum, atlasData.lev + 1, atlasData.atlasType, Enum_LevelDataType.Score);

        // 如果是服饰图鉴
        if (atlasData.atlasType == 2)
        {
            PetVO petVO = DataBase.GetData<PetVO>(atlasData.cateType.ToString());
            ClothVO clothVO = DataBase.GetData<ClothVO>(atlasData.resID.ToString());

            _titleTex.text = string.Format("{0}.{1}", ConvertDataMgr.GetTextByID(petVO.name9, string.Empty), ConvertDataMgr.GetTextByID(clothVO.name9, string.Empty));

            typeStr = ConvertDataMgr.GetTextByID("2127", string.Empty);

            ClothAtlasLevelVO _levVO = DataBase.GetData<ClothAtlasLevelVO>(atlasData.lev.ToString());
            UIHelper.SetActive(true, _clothBG);
            UIHelper.SetActive(false, _furnBG);
        }
        else
        {
            _titleTex.text = ConvertDataMgr.GetTextByID(resVO.name.ToString(), string.Empty);
            typeStr = ConvertDataMgr.GetTextByID("2128", string.Empty);

            FurnitureAtlasVO _furVO = DataBase.GetData<FurnitureAtlasVO>(atlasData.cateType.ToString());

            // Example: a level score of 33 and a rate of 1.5 give 49.5, which the int cast
            // truncates to 49; both values are scaled, so the gain shown below uses the same rate.
            _cur_score = (int)(_cur_score * Convert.ToDouble(_furVO.rate));
            score2 = (int)(score2 * Convert.ToDouble(_furVO.rate));

            UIHelper.SetActive(false, _clothBG);
            UIHelper.SetActive(true, _furnBG);
        }

        _levTex.text = string.Format("+{0}", atlasData.lev);

        // Both costs are looked up at the current level, not at lev + 1.
        _need_paper = ConvertDataMgr.GetLevelNum(atlasData.starNum, atlasData.lev, atlasData.atlasType, Enum_LevelDataType.PointUp);
        _need_money = ConvertDataMgr.GetLevelNum(atlasData.starNum, atlasData.lev, atlasData.atlasType, Enum_LevelDataType.UpPay);

        // Text 2135 receives one comma-joined argument string: the atlas type name, the item's
        // amount and _need_paper.
        _descTex.text = ConvertDataMgr.GetTextByID("2135",
            string.Format("{0},{1},{2}", ConvertDataMgr.GetTextByID(vo.name, string.Empty), atlasData.amount.ToString(), _need_paper));

        // 满级了
        if (atlasData.isUpToEnd)
        {
            // At the top level both upgrade buttons are hidden through their parent objects and
            // the gain badge is hidden, leaving only the score.
            UIHelper.SetActive(false, _upLevelGrayBtn.transform.parent.gameObject, _upLevelBtn.transform.parent.gameObject);
            _scoreTex.text = string.Format("{0}{1}", typeStr, _cur_score);
            UIHelper.SetActive(false, _scoreBGgo);
        }
        // 没有获取，不可制作，也不可升级
        else if (!atlasData.isGet || ( atlasData.isGet && (atlasData.isNeedLimit) ) )
        {
            // Reached when the item is not owned, or is owned but isNeedLimit is set; the
            // condition reduces to !isGet || isNeedLimit and shows the same state as the top-level
            // case.
            UIHelper.SetActive(false, _upLevelGrayBtn.transform.parent.gameObject, _upLevelBtn.transform.parent.gameObject);
            _scoreTex.text = string.Format("{0}{1}", typeStr, _cur_score);
            UIHelper.SetActive(false, _scoreBGgo);
        }
        else
        {
            // Only this branch shows the gain badge and one of the two upgrade buttons.
            UIHelper.SetActive(true, _scoreBGgo);

            _scoreTex.text = string.Format("{0}{1}", typeStr, _cur_score);

            // 加分
            int addScore = score2 - _cur_score;
            // Example: a current score of 120 and a next score of 150 show +30.
            if (addScore > 0)
            {
                _addScoreTex.text = string.Format("+{0}", addScore);
            }

            // 可以升级
            if (atlasData.isCanLevel)
            {
                // isCanLevel chooses the button: the active one sends the request on click, while
                // the grey one only shows a message; both display _need_money as the price.
                UIHelper.SetActive(false, _upLevelGrayBtn.transform.parent.gameObject);
                UIHelper.SetActive(true, _upLevelBtn.transform.parent.gameObject);
                UIHelper.FillCommonBtn(_upLevelBtn, new UIHelper.FillCommonBtnData
                {
                    iconID = "1",
                    num = _need_money.ToString(),
                });
            }
            // 不可升级
            else
            {
                UIHelper.SetActive(true, _upLevelGrayBtn.transform.parent.gameObject);
                UIHelper.SetActive(false, _upLevelBtn.transform.parent.gameObject);
                // The grey button wraps the price in a rich-text colour tag.
                UIHelper.FillCommonBtn(_upLevelGrayBtn, new UIHelper.FillCommonBtnData
                {
                    iconID = "1",
                    num = "<color=#FFFF00FF>" + _need_money.ToString() + "</color>",
                });
            }
        }

        // 如果已经拥有
        if (atlasData.isGet)
        {
            // The make button's visibility depends only on isGet, independently of the upgrade
            // branches above.
            UIHelper.SetActive(true, _makeBtn.transform.parent.gameObject);
        }
        else
        {
            UIHelper.SetActive(false, _makeBtn.transform.parent.gameObject);
        }
    }

    private void initLeftRightBtn()
    {
        // index is 0-based within the current page, and selfPage runs from 1 to totalPage; the
        // left arrow is hidden only on the first entry of the first page, and the right arrow only
        // on the last entry of the last page.
        if (atlasData.totalPage == 1)
        {
            // A single entry hides both arrows. Example with one page of five entries: index 0
            // shows only the right arrow, index 4 only the left, and index 2 both.
            if (atlasData.selfPageTotalCount == 1)
            {
                UIHelper.SetActive(false, _leftBtn, _rightBtn);
            }
            else if (atlasData.index == 0)
            {
                UIHelper.SetActive(false, _leftBtn);
                UIHelper.SetActive(true, _rightBtn);
            }
            else if (atlasData.index == (atlasData.selfPageTotalCount - 1))
            {
                UIHelper.SetActive(true, _leftBtn);
                UIHelper.SetActive(false, _rightBtn);
            }
            else
            {
                UIHelper.SetActive(true, _leftBtn, _rightBtn);
            }
        }
        else
        {
            // 最后一页
            if (atlasData.selfPage == atlasData.totalPage)
            {
                // 最后一个
                if (atlasData.index == (atlasData.selfPageTotalCount - 1))
                {
                    // Example: with totalPage 3, selfPage 3 and five entries on the page, index 4
                    // hides the right arrow, while index 0 on that page still shows both.
                    UIHelper.SetActive(false, _rightBtn);
                    UIHelper.SetActive(true, _leftBtn);
                }
                else
                {
                    UIHelper.SetActive(true, _leftBtn, _rightBtn);
                }
            }
            else if (atlasData.selfPage == 1)
            {
                // 第1个
                if (atlasData.index == 0)
                {
                    UIHelper.SetActive(false, _leftBtn);
                    UIHelper.SetActive(true, _rightBtn);
                }
                else
                {
                    UIHelper.SetActive(true, _leftBtn, _rightBtn);
                }
            }
            else
            {
                // Middle pages always show both arrows.
                UIHelper.SetActive(true, _leftBtn, _rightBtn);
            }
        }

    }

    private void handleClick(GameObject go)
    {
        // Returns early while UI_HouseAtlasProxy.isCanClick is false; otherwise CheckCanClick is
        // called before any button is handled.
        if (!UI_HouseAtlasProxy.isCanClick)
        {
            return;
        }

        UI_HouseAtlasProxy.CheckCanClick();

        if (go == _leftBtn)
        {
            // The arrows do not change the page here; they only dispatch an event carrying the
            // current item.
            facade.DispatchEvent(new GameEvent(Event_Enum.HouseDetial_ClickUp.ToString(), new object[] { atlasData }));
        }
        else if (go == _rightBtn)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.HouseDetial_ClickNext.ToString(), new object[] { atlasData }));
        }
        else if (go == _makeBtn)
        {
            // The limit check comes before the amount check, so an item at its limit reports the
            // limit even when amount is 0.
            if (atlasData.curAmount >= atlasData.limitAmount)
            {
                MessageBox.SendSimpleMsg("数量已达上限", null);
                return;
            }

            if (atlasData.amount == 0)
            {
                MessageBox.SendSimpleMsg("图纸数量不足", null);
                return;
            }

            // The panel is hidden and HouseCate_ToMake is dispatched only after the 0.2 second
            // close animation.
            closeUI(() =>
            {
                UIHelper.SetActive(false, gameObject);
                facade.DispatchEvent(new GameEvent(Event_Enum.HouseCate_ToMake.ToString(), new object[] { atlasData }));
            }, 0.2f);
        }
        else if (go == _upLevelBtn)
        {
            // Sends the upgrade request only when isCanLevel is still true; otherwise the click
            // does nothing.
            if (atlasData.isCanLevel)
            {
                C2S_ATLAS_UPDATE_REQ req = new C2S_ATLAS_UPDATE_REQ();
                (req).execute(
                    new C2S_ATLAS_UPDATE_REQ.AtlasUpdateData
                    {
                        id = atlasData.realID,
                    }
                );
            }

        }
        else if (go == _upLevelGrayBtn)
        {
            MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2136", string.Empty), null);
        }
        else if (go == m_maskBtn)
        {
            // Closing also hides m_fxGO, so the effect is off when the panel is shown again.
            closeUI(() =>
            {
                UIHelper.SetActive(false, m_fxGO);
                UIHelper.SetActive(false, gameObject);
            }, 0.2f);
        }
    }

    protected override void GameOnDestroy()
    {
        
    }

    protected override void GameStart()
    {
        // Registers one handler for all six clickable objects; handleClick tells them apart by
        // reference.
        UIHelper.OnClick(handleClick, _leftBtn, _rightBtn, _makeBtn, _upLevelBtn,_upLevelGrayBtn, m_maskBtn);
    }
    protected override void GameUpdate()
    {
        
    }

}
