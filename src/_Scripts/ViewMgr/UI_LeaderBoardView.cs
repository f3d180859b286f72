/*
 * Leaderboard data and view. LeaderBoardDataUI carries the toggle entries and, per rank type, a
 * rank list with an optional row for the player. The first InitData builds one toggle per entry,
 * and a toggle turned on dispatches LeaderBoard_ClickRankToggle with its type. Every InitData
 * rebuilds the rank list for the type in LeaderBoardProxy.CurSelectType. fillItem writes one row,
 * used both for list clones and for the fixed self row.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排行榜界面的数据: 各种排行 (页签) 和每种的名次
/// </summary>
public class LeaderBoardDataUI : IData
{
    /// <summary>
    /// typeDatas is read only by the first InitData call, while rankTypeList is searched on every
    /// call.
    /// </summary>
    public List<LeaderBoardToggleItemDataUI> typeDatas = new List<LeaderBoardToggleItemDataUI>();
    public List<LeaderBoardTypeData> rankTypeList = new List<LeaderBoardTypeData>();
}

/// <summary>
/// 一个排行页签
/// </summary>
public class LeaderBoardToggleItemDataUI : IData
{
    public int type;
    public LeaderboardVO voData;
}

/// <summary>
/// 一种排行: 名次列表和自己的名次
/// </summary>
public class LeaderBoardTypeData
{
    /// <summary>
    /// Matched against LeaderBoardProxy.CurSelectType to pick the list shown.
    /// </summary>
    public int rankType;
    public List<LeaderBoardItemDataUI> rankList = new List<LeaderBoardItemDataUI>();
    /// <summary>
    /// Null hides the self row.
    /// </summary>
    public LeaderBoardItemDataUI selfRankData;
}

/// <summary>
/// 一个名次
/// </summary>
public class LeaderBoardItemDataUI : IData
{
    public int rankID;
    public uint playerID;
    public string icon = string.Empty;
    public string nickName = string.Empty;
    public int value;
    public proto.SEX sex;
    public uint petID;
    public int rankType;
    /// <summary>
    /// Shows the pet text; the pet's name is filled only when a PetVO exists under petID.
    /// </summary>
    public bool isShowPet;
    public bool isOnlySelf;
    /// <summary>
    /// False shows "-" in place of rankID.
    /// </summary>
    public bool isInRank;
}

/// <summary>
/// 排行榜: 页签 (点击发 LeaderBoard_ClickRankToggle), 当前页签的名次列表, 自己的名次, 关闭
/// </summary>
public class UI_LeaderBoard : ViewBasic
{
    private Transform m_toggleGridTrans;
    private GameObject m_toggleItemGO;
    private Transform m_listTrans;
    private GameObject m_rankItemGO;
    private GameObject m_selfGO;
    private GameObject m_closeBtn;
    /// <summary>
    /// Set once the toggles are built, so later InitData calls only rebuild the rank list and never
    /// add toggles again.
    /// </summary>
    private bool m_toggleInited;

    protected override void GameAwake()
    {
        Transform bg = transform.FindChild("bg");
        m_toggleGridTrans = bg.FindChild("toggles");
        m_toggleItemGO = bg.FindChild("toggleItem").gameObject;
        m_listTrans = bg.FindChild("list");
        m_rankItemGO = bg.FindChild("rankItem").gameObject;
        m_selfGO = bg.FindChild("self").gameObject;
        m_closeBtn = bg.FindChild("closeBtn").gameObject;
        // Both templates stay hidden; the visible toggles and rows are clones of them.
        UIHelper.SetActive(false, m_toggleItemGO, m_rankItemGO);
        // Closing only hides the view; the next InitData call shows it again.
        UIHelper.OnClick(go => UIHelper.SetActive(false, gameObject), m_closeBtn);
    }

    public override void InitData(IData data)
    {
        LeaderBoardDataUI _data = data as LeaderBoardDataUI;
        // The view is shown before the null check, so null data still opens it.
        UIHelper.SetActive(true, gameObject);
        if (_data == null)
        {
            return;
        }
        if (!m_toggleInited)
        {
            m_toggleInited = true;
            for (int i = 0; i < _data.typeDatas.Count; i++)
            {
                LeaderBoardToggleItemDataUI _type = _data.typeDatas[i];
                GameObject _go = UGUItools.CreateCompByPrefab(m_toggleItemGO, m_toggleGridTrans.gameObject, true, true);
                _go.transform.FindChild("name").GetComponent<Text>().text = ConvertDataMgr.GetTextByID(_type.voData.name);
                Toggle _toggle = _go.GetComponent<Toggle>();
                _toggle.group = m_toggleGridTrans.GetComponent<ToggleGroup>();
                // The starting toggle is the one matching the current type. The listener is added
                // after isOn is set, so this setting dispatches nothing.
                _toggle.isOn = _type.type == LeaderBoardProxy.CurSelectType;
                _toggle.onValueChanged.AddListener(is_on =>
                {
                    if (is_on)
                    {
                        // _type is declared inside the loop, so each toggle's listener sends its
                        // own type. Only the toggle turning on sends; the one the group turns off
                        // does not.
                        facade.DispatchEvent(new GameEvent(Event_Enum.LeaderBoard_ClickRankToggle.ToString(), _type.type));
                    }
                });
            }
        }

        LeaderBoardTypeData _cur = _data.rankTypeList.Find(t => t.rankType == LeaderBoardProxy.CurSelectType);
        // The old rows are removed before the null check, so an unmatched type leaves the list
        // empty.
        UIHelper.DestroyAllChildren(m_listTrans);
        if (_cur == null)
        {
            return;
        }
        for (int i = 0; i < _cur.rankList.Count; i++)
        {
            GameObject _go = UGUItools.CreateCompByPrefab(m_rankItemGO, m_listTrans.gameObject, true, true);
            fillItem(_go.transform, _cur.rankList[i]);
        }
        UIHelper.SetActive(_cur.selfRankData != null, m_selfGO);
        if (_cur.selfRankData != null)
        {
            fillItem(m_selfGO.transform, _cur.selfRankData);
        }
    }

    // 界面随画布一起被清掉时 (切场景, 重新登录) 命令连同 mediator 一并移除, 下次打开重新加载
    protected override void GameOnDestroy()
    {
        if (mediator != null)
        {
            facade.RemoveCmd(LeaderBoardCommand.NAME);
        }
    }

    private static void fillItem(Transform item, LeaderBoardItemDataUI data)
    {
        // For example, a row with isInRank false and rankID 5 shows "-".
        item.FindChild("rank").GetComponent<Text>().text = data.isInRank ? data.rankID.ToString() : "-";
        item.FindChild("name").GetComponent<Text>().text = data.nickName;
        item.FindChild("value").GetComponent<Text>().text = data.value.ToString();
        Text _pet = item.FindChild("pet").GetComponent<Text>();
        UIHelper.SetActive(data.isShowPet, _pet.gameObject);
        if (data.isShowPet && DataBase.HasData<PetVO>(data.petID.ToString()))
        {
            _pet.text = ConvertDataMgr.GetTextByID(DataBase.GetData<PetVO>(data.petID.ToString()).name9);
        }
        UIHelper.FillPlayerHead(item.FindChild("head").gameObject, new UIHelper.FillPlayerHeadData() { headurl = data.icon });
    }
}
