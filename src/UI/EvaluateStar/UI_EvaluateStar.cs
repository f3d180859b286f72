/*
 * Runs a two-stage rating panel. First a gift box plays a timed opening; once the box is
 * clickable, a click on the panel swaps to a star view where the player picks 1 to 5 stars and
 * sends the rating with a message. Star items and the server reply reach the panel only through
 * facade events registered in GameStart. EvaluateStar_SelectStar records the choice, and
 * EvaluateStar_ChestFetchRsp shows the rewards and closes the panel. starData, set in InitData, is
 * shared by every stage and carries the chosen count into the request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using proto;
using melbeVo;
using melbeVo.Utils;

public class UI_EvaluateStar : UI_CommonAni
{
    GameObject _boxGO;
    Animator _boxAnim;
    GameObject _starGO;
    Transform _mainTrans;

    Text _nameTex;
    GameObject _closeBtn;

    GameObject _itemGO;
    GameObject _selfStarGrid;
    GameObject _otherStarGrid;

    Text _curScoreTipTex;
    Text _curScoreTex;
    Text _peopleNumTipTex;
    Text _peopleNumTex;

    Text _tip1Tex;
    Text _tip2Tex;
    GameObject _goBtn;
    InputField _inputField;

    /// <summary>
    /// Gate for the box click: it is set true only at the end of initBox's timer chain and cleared
    /// on the first accepted click, so the opening runs once.
    /// </summary>
    bool is_can_click_box;

    EvaluateStarDataUI starData;

    /// <summary>
    /// Items of the clickable grid (isSelf false) in index order; UpdateStar relies on list
    /// position matching star index.
    /// </summary>
    List<UI_EvaluateStarItem> _otherStarList = new List<UI_EvaluateStarItem>();

    protected override void GameAwake()
    {
        _boxGO = transform.FindChild("UI/Box").gameObject;
        // _boxAnim is set only in this callback, and InitData and initBox use it, so the callback
        // must have run before them.
        PrefabInPrefab.GetChild(_boxGO.transform.FindChild("BoxParent"), (GameObject x) =>
        {
            _boxAnim = x.GetComponent<Animator>();
        });

        _starGO = transform.FindChild("UI/Star").gameObject;
        _mainTrans = _starGO.transform.FindChild("UI/Main");
        _nameTex = _mainTrans.FindChild("name").GetComponent<Text>();

        _itemGO = _mainTrans.FindChild("item").gameObject;
        _selfStarGrid = _mainTrans.FindChild("selfGrid").gameObject;
        _otherStarGrid = _mainTrans.FindChild("otherGrid").gameObject;

        _curScoreTipTex = _mainTrans.FindChild("curScoreTip").GetComponent<Text>();
        _curScoreTex = _curScoreTipTex.transform.FindChild("Text").GetComponent<Text>();
        _peopleNumTipTex = _mainTrans.FindChild("peopleNumTip").GetComponent<Text>();
        _peopleNumTex = _peopleNumTipTex.transform.FindChild("Text").GetComponent<Text>();

        _tip1Tex = _mainTrans.FindChild("tip1").GetComponent<Text>();
        _tip2Tex = _mainTrans.FindChild("tip2").GetComponent<Text>();

        _inputField = _mainTrans.FindChild("InputField").GetComponent<InputField>();

        UIHelper.SetActive(true, _boxGO);
        UIHelper.SetActive(false, _starGO);
    }

    void initBox()
    {
        ShaderTools.ForceShaderSpecifyObj(_boxAnim.gameObject);
        UIHelper.ChangeLayer(20, _boxAnim.gameObject);
        // Nested timers run the opening as a sequence: a sound after 0.2s, the box effect 0.25s
        // later, then 0.5s later the idle animation starts and the box becomes clickable, about
        // 0.95s after InitData.
        TimerMgr.Register("box_anim_1", 0.2f, () =>
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.lihe_1);
            TimerMgr.Register("rotation", 0.25f, () =>
            {
                UIHelper.CreateBoxEffect(_boxAnim.gameObject);
                TimerMgr.Register("rotation1", 0.5f, () =>
                {
                    _boxAnim.Play("Item_AwardBox_2_3");
                    is_can_click_box = true;
                });
            });
        });
    }

    void handleClick(GameObject go)
    {
        if (go == _closeBtn)
        {
            closeUI(() =>
            {
                UIHelper.SetActive(false, gameObject);
                Facade.instance.RemoveCmd(UI_EvaluateStarCommand.NAME);
            }, 0.2f);
        }
        else if (go == _goBtn)
        {
            // selectStar stays 0 until a star is clicked, so sending is refused and a message is
            // shown instead.
            if (starData.selectStar == 0)
            {
                MessageBox.SendSimpleMsg("请选择评星");
            }
            else
            {
                // The request carries the rated player, the 1 to 5 selection and whatever text is
                // in the input field.
                new C2S_SNS_NEST_CHEST_FETCH_REQ().execute(new C2S_SNS_NEST_CHEST_FETCH_REQ.SnsNestFetchReqData()
                {
                    player_id = starData.playerID,
                    evaluate = starData.selectStar,
                    msg_text = _inputField.text
                });
            }
        }
        else if (go == gameObject)
        {
            // The panel itself is the box's click target; clicks before the opening finishes, or
            // after the first accepted one, do nothing.
            if (is_can_click_box)
            {
                is_can_click_box = false;
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.lihe_2);
                _boxAnim.GetComponent<Animator>().enabled = true;
                _boxAnim.GetComponent<Animator>().Play("Item_AwardBox_2_2");
                TimerMgr.Register("GetReward", 1f, () =>
                {
                    initStarData();
                });
            }
        }
    }

    public override void InitData(IData data)
    {
        base.InitData(data);
        starData = data as EvaluateStarDataUI;
        _boxAnim.enabled = true;
        initBox();
    }


    void initStarData()
    {
        UIHelper.SetActive(false, _boxGO);
        UIHelper.SetActive(true, _starGO);
        // The send and close buttons are captured in these callbacks; handleClick compares clicks
        // against them, so they match nothing until these callbacks have run.
        PrefabInPrefab.GetChild(_mainTrans.FindChild("goBtn"), (GameObject x) =>
        {
            _goBtn = x;
            UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
            {
                text = ConvertDataMgr.GetTextByID("2168"),
                clickEvent = handleClick
            });
        });
        PrefabInPrefab.GetChild(_mainTrans.FindChild("CloseBtn"), (GameObject x) =>
        {
            _closeBtn = x;
            UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
            {
                clickEvent = handleClick
            });
        });

        // The self grid shows the current average and ignores clicks; the other grid starts empty
        // and takes the player's choice.
        InitStarList(true, _selfStarGrid);
        InitStarList(false, _otherStarGrid);

        _nameTex.text = ConvertDataMgr.GetTextByID("2162");
        _curScoreTipTex.text = ConvertDataMgr.GetTextByID("2163");
        _curScoreTex.text = ConvertDataMgr.GetTextByID("2164", starData.curStar.ToString("f2"));
        _peopleNumTipTex.text = ConvertDataMgr.GetTextByID("2165");
        _peopleNumTex.text = starData.curPeopleNum.ToString();
        _tip1Tex.text = ConvertDataMgr.GetTextByID("2166");
        _tip2Tex.text = ConvertDataMgr.GetTextByID("2167");

        // A star count of 0 selects the default prompt, matching the empty selection.
        _inputField.text = ChangeInputText(0);
    }

    /// <summary>
    /// Self stars get a fill from 0 to 1 derived from curStar; clickable stars get 0. Example with
    /// curStar 3.4: the whole part is 3 and the fraction 0.4, so stars 1 to 3 fill 1, star 4 fills
    /// 0.4 and star 5 fills 0. With 3.0 the fraction is 0, so star 4 stays empty.
    /// </summary>
    void InitStarList(bool is_self, GameObject _parent)
    {
        for (int i = 0; i < 5; i++)
        {
            EvaluateStarItemDataUI item_data = new EvaluateStarItemDataUI()
            {
                index = i,
                starNum = starData.curStar,
                isSelf = is_self
            };

            if (!is_self)
            {
                item_data.fillAmount = 0;
            }
            else
            {
                DebugTool.LogGreen("i : " + i);
                int star_int = i + 1;
                int curStarInt = (int)starData.curStar;
                float curStarFloat = starData.curStar - curStarInt;
                if (curStarInt >= star_int)
                {
                    item_data.fillAmount = 1;
                }
                else
                {
                    if (curStarFloat != 0)
                    {
                        if (curStarInt + 1 == star_int)
                        {
                            item_data.fillAmount = curStarFloat;
                        }
                        else
                        {
                            item_data.fillAmount = 0;
                        }
                    }
                    else
                    {
                        item_data.fillAmount = 0;
                    }
                }
            }

            UI_EvaluateStarItem item = UGUItools.createCompByPrefab<UI_EvaluateStarItem>(_itemGO, _parent);
            item.InitData(item_data);
            if (!is_self)
            {
                _otherStarList.Add(item);
            }
        }
    }

    /// <summary>
    /// Fills clickable stars 0 to index and empties the rest, so index 2 shows three full stars. It
    /// then swaps the message text for the one matching index+1 stars.
    /// </summary>
    public void UpdateStar(int index)
    {
        for (int i = 0; i < _otherStarList.Count; i++)
        {
            if (i <= index)
            {
                _otherStarList[i].UpdateUpAmount(1);
            }
            else
            {
                _otherStarList[i].UpdateUpAmount(0);
            }
        }

        _inputField.text = ChangeInputText(index + 1);
    }

    /// <summary>
    /// Maps a star count of 1 to 5 to its preset message; any other value, including 0, gets the
    /// default text.
    /// </summary>
    string ChangeInputText(int star)
    {
        string txt = string.Empty;
        switch (star)
        {
            case 1:
                txt = ConvertDataMgr.GetTextByID("2169");
                break;
            case 2:
                txt = ConvertDataMgr.GetTextByID("2170");
                break;
            case 3:
                txt = ConvertDataMgr.GetTextByID("2171");
                break;
            case 4:
                txt = ConvertDataMgr.GetTextByID("2172");
                break;
            case 5:
                txt = ConvertDataMgr.GetTextByID("2173");
                break;
            default:
                txt = ConvertDataMgr.GetTextByID("2175");
                break;
        }
        return txt;
    }

    /// <summary>
    /// Handles a star click: args[0] is the zero-based index, stored as a 1-based count, so index 4
    /// becomes 5.
    /// </summary>
    bool EvaluateStar_SelectStar(object[] args)
    {
        int index = (int)args[0];
        starData.selectStar = index + 1;
        UpdateStar(index);
        return true;
    }

    /// <summary>
    /// Handles the fetch reply: args[0] is the granted List&lt;Res&gt;, which is converted to drops
    /// and shown as an auto-closing reward at the home target. The panel then closes the same way
    /// the close button does.
    /// </summary>
    bool EvaluateStar_ChestFetchRsp(object[] args)
    {
        UIHelper.SetActive(false, _starGO, _boxGO);

        List<Res> m_itemList = (List<Res>)args[0];

        List<dropData> list = ConvertDataMgr.Res2DropData(m_itemList);
        GetRewardData data = new GetRewardData();
        data.drop_list = list;
        data.isAutoQuit = true;
        data.quitTime = 1f;
        data.isFlyToUp = false;
        data.target = UI_RoomFriendProxy.HomeTarget;
        CommonDataMgr.GetNormalReward(data);

        closeUI(() =>
        {
            UIHelper.SetActive(false, gameObject);
            Facade.instance.RemoveCmd(UI_EvaluateStarCommand.NAME);
        }, 0.2f);

        return true;
    }

    /// <summary>
    /// Unregisters the two handlers added in GameStart, so a destroyed panel receives no more
    /// events.
    /// </summary>
    protected override void GameOnDestroy()
    {
        facade.RemoveEvent(Event_Enum.EvaluateStar_SelectStar.ToString(), EvaluateStar_SelectStar);
        facade.RemoveEvent(Event_Enum.EvaluateStar_ChestFetchRsp.ToString(), EvaluateStar_ChestFetchRsp);
    }
    protected override void GameStart()
    {
        facade.AddEvent(Event_Enum.EvaluateStar_SelectStar.ToString(), EvaluateStar_SelectStar);
        facade.AddEvent(Event_Enum.EvaluateStar_ChestFetchRsp.ToString(), EvaluateStar_ChestFetchRsp);
        UIHelper.OnClick(handleClick, gameObject);
    }

    protected override void GameUpdate()
    {
    }
}

public class EvaluateStarDataUI : IData
{
    /// <summary>
    /// Average rating, shown with two decimals (3.456 displays as 3.46) and used to derive the self
    /// stars' fills.
    /// </summary>
    public float curStar;
    public int curPeopleNum;
    /// <summary>
    /// 0 means no choice; a star click sets it to 1 to 5.
    /// </summary>
    public int selectStar;
    public uint playerID;
}
