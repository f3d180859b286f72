/*
 * Shows the dance-arena rank screen. UI_ArenaRankCommand takes an ArenaRankDataUI from the first
 * event argument, then refills the existing view or loads the prefab under the lower root canvas
 * and fills the new one. UI_ArenaRank writes the player's stats, places a badge prefab picked by
 * grade and lists that grade's season rewards from PvpVO; closing only hides it and dispatches
 * HideArenaReward. Disposing the command destroys the view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 斗舞段位界面的数据: 自己的段位, 勋章, 排名, 胜场, 胜率, 赛季剩余天数
    /// </summary>
    public class ArenaRankDataUI : IData
    {
        public string headURL = string.Empty;
        public string playerName = string.Empty;
        /// <summary>
        /// Selects both the badge row (ParamVO key 305 plus grade) and the PvpVO row.
        /// </summary>
        public int gradeID = 1;
        public int medalNum;
        public int curRank;
        public int vectoryNum;
        public float vectoryRate;
        public int lastTime;
        public MatchItem myData;
    }

    /// <summary>
    /// 斗舞段位和赛季奖励
    /// </summary>
    public class UI_ArenaRankCommand : CommandBasic
    {
        public static string NAME
        {
            get { return CMD_Enum.UI_ArenaRank.ToString(); }
        }

        private UI_ArenaRank _view;
        private ArenaRankDataUI _data;

        protected override void OnExecute(IEvent evt)
        {
            object[] args = evt.GetValue() as object[];
            // Missing, empty or mistyped arguments leave _data null; the view is then shown with
            // its old content.
            _data = args != null && args.Length > 0 ? args[0] as ArenaRankDataUI : null;
            if (_view != null)
            {
                _view.InitData(_data);
                return;
            }
            // The callback reads the _data field, so it uses the data of the latest execution at
            // the moment the prefab arrives.
            CommonDataMgr.GetBundlePrefab(Enum_Bundle.ui_bundle.ToString(), "UI_ArenaRank", (GameObject obj) =>
            {
                _view = UGUItools.createCompByPrefab<UI_ArenaRank>(obj, UGUItools.RootCanvasGo_DOWN, true, true);
                _view.InitData(_data);
            });
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }
    }

    /// <summary>
    /// 段位界面: 头像, 名字, 段位名和徽章, 勋章, 排名, 胜场, 胜率, 赛季剩余天数, 本段位赛季奖励; 关闭后匹配界面重新显示宝箱
    /// </summary>
    public class UI_ArenaRank : ViewBasic
    {
        private Text m_nameTex, m_gradeTex, m_medalTex, m_rankTex, m_winTex, m_rateTex, m_timeTex;
        private Transform m_badgeTrans, m_rewardGridTrans;
        private GameObject m_closeBtn;

        protected override void GameAwake()
        {
            Transform bg = transform.FindChild("bg");
            m_nameTex = bg.FindChild("name").GetComponent<Text>();
            m_gradeTex = bg.FindChild("grade").GetComponent<Text>();
            m_medalTex = bg.FindChild("medal").GetComponent<Text>();
            m_rankTex = bg.FindChild("rank").GetComponent<Text>();
            m_winTex = bg.FindChild("win").GetComponent<Text>();
            m_rateTex = bg.FindChild("rate").GetComponent<Text>();
            m_timeTex = bg.FindChild("time").GetComponent<Text>();
            m_badgeTrans = bg.FindChild("badge");
            m_rewardGridTrans = bg.FindChild("rewards");
            m_closeBtn = bg.FindChild("closeBtn").gameObject;
            UIHelper.OnClick(handleClick, m_closeBtn);
        }

        private void handleClick(GameObject go)
        {
            // Hides only; the view is kept and refilled on the next execute.
            UIHelper.SetActive(false, gameObject);
            facade.DispatchEvent(new GameEvent(Event_Enum.HideArenaReward.ToString()));
        }

        public override void InitData(IData data)
        {
            ArenaRankDataUI _data = data as ArenaRankDataUI;
            // Activated before the null check, so a null payload still brings the view back up
            // unchanged.
            UIHelper.SetActive(true, gameObject);
            if (_data == null)
            {
                return;
            }
            m_nameTex.text = _data.playerName;
            m_medalTex.text = _data.medalNum.ToString();
            m_rankTex.text = _data.curRank.ToString();
            m_winTex.text = _data.vectoryNum.ToString();
            // Multiplied by 100 and truncated to a whole percent: 0.678 shows 67%.
            m_rateTex.text = string.Format("{0}%", (int)(_data.vectoryRate * 100));
            m_timeTex.text = _data.lastTime.ToString();

            UIHelper.DestroyAllChildren(m_badgeTrans);
            // The badge key is 305 plus the grade: grade 3 reads ParamVO "308"; with no such row
            // the badge area stays empty.
            string _badge = (305 + _data.gradeID).ToString();
            if (DataBase.HasData<ParamVO>(_badge))
            {
                ParamVO _badge_vo = DataBase.GetData<ParamVO>(_badge);
                CommonDataMgr.createPrefab(m_badgeTrans.gameObject, _badge_vo.bundle, _badge_vo.prefab1);
            }

            UIHelper.DestroyAllChildren(m_rewardGridTrans);
            // Grade name and rewards are cleared before the PvpVO lookup, so an unknown grade
            // shows neither.
            m_gradeTex.text = string.Empty;
            if (!DataBase.HasData<PvpVO>(_data.gradeID.ToString()))
            {
                return;
            }
            PvpVO _pvp = DataBase.GetData<PvpVO>(_data.gradeID.ToString());
            m_gradeTex.text = ConvertDataMgr.GetTextByID(_pvp.name9);
            // An empty seasonAward string gives no reward cards.
            List<dropData> _drops = string.IsNullOrEmpty(_pvp.seasonAward) ? null : ConvertDataMgr.Res2DropData(UIHelper.String2ResList(_pvp.seasonAward));
            for (int i = 0; _drops != null && i < _drops.Count; i++)
            {
                // Copied into a per-iteration local so each asynchronous callback builds the card
                // for its own drop.
                dropData _drop = _drops[i];
                CommonDataMgr.createPrefab(m_rewardGridTrans.gameObject, Enum_Bundle.ui_bundle.ToString(), "UI_BattleResultCardItem", (GameObject obj) =>
                {
                    obj.AddComponent<UI_BattleResultCardItem>().InitData(_drop, true);
                }, false);
            }
        }
    }
}
