/*
 * Animates one score row of the battle result. InitData rolls both score texts up from 0 over 2
 * seconds and stores each side's fill target as score divided by total. It shows a win or fail
 * marker on each bar and makes that marker the bar's handle. It then sets the start flags.
 * GameUpdate grows each Scrollbar's size a little every frame until it reaches its target, then
 * clears that side's flag.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class UI_BattleResultScoreItem : ViewBasic {
    private Text m_nameTex;
    private Text m_selfTex;
    private Text m_oppoTex;
    private Scrollbar m_self;
    private Scrollbar m_oppo;
    private Transform m_selfWin;
    private Transform m_selfFail;
    private Transform m_oppoWin;
    private Transform m_oppoFail;
    private BattleResultScoreItemData scoreData;
    /// <summary>
    /// Target Scrollbar size for each side, score over total; for example, 30 of 60 gives 0.5.
    /// </summary>
    private float _self_limit;
    private float _oppo_limit;
    /// <summary>
    /// Set by InitData and cleared by GameUpdate once that side's bar reaches its target.
    /// </summary>
    private bool _self_start;
    private bool _oppo_start;

    protected override void GameAwake() {
        m_nameTex = transform.FindChild("desc").GetComponent<Text>();
        m_selfTex = transform.FindChild("selfScore").GetComponent<Text>();
        m_oppoTex = transform.FindChild("oppoScore").GetComponent<Text>();
        m_self = transform.FindChild("self").GetComponent<Scrollbar>();
        m_oppo = transform.FindChild("oppo").GetComponent<Scrollbar>();

        m_selfWin = m_self.transform.FindChild("Sliding Area/win");
        m_selfFail = m_self.transform.FindChild("Sliding Area/fail");
        m_oppoWin = m_oppo.transform.FindChild("Sliding Area/win");
        m_oppoFail = m_oppo.transform.FindChild("Sliding Area/fail");
    }

    protected override void GameOnDestroy() { }

    protected override void GameStart() { }

    protected override void GameUpdate() {
        if (_self_start) {
            // Fixed step per frame, so the speed depends on frame rate: growing from 0 to 0.5
            // takes 100 frames.
            m_self.size += 0.005f;
            if (m_self.size >= _self_limit) {
                // Clamps the overshoot from the fixed step, so the bar ends exactly at the target.
                m_self.size = _self_limit;
                _self_start = false;
                if (_self_limit <= 0) UIHelper.SetActive(m_self.handleRect.gameObject);
            }
        }

        if (_oppo_start) {
            m_oppo.size += 0.005f;
            if (m_oppo.size >= _oppo_limit) {
                m_oppo.size = _oppo_limit;
                _oppo_start = false;
                if (_oppo_limit <= 0) UIHelper.SetActive(m_oppo.handleRect.gameObject);
            }
        }
    }

    public override void InitData(IData data) {
        scoreData = data as BattleResultScoreItemData;
        m_nameTex.text = scoreData.name;

        RollNumber.Get(m_selfTex.gameObject).DoRoll(0, scoreData.selfScore, 2f, iTween.EaseType.linear, false, "{0}", 0f, false, 3);
        RollNumber.Get(m_oppoTex.gameObject).DoRoll(0, scoreData.oppoScore, 2f, iTween.EaseType.linear, false, "{0}", 0f, false, 3);

        // On a tie both sides show the win marker.
        bool isSame = scoreData.selfScore == scoreData.oppoScore ? true : false;
        // The float cast is needed; integer division would give 0 for any score below the total.
        _self_limit = (float)scoreData.selfScore / scoreData.selfTotalScore;
        _oppo_limit = (float)scoreData.oppoScore / scoreData.oppoTotalScore;

        if (isSame) {
            UIHelper.SetActive(true, m_selfWin.gameObject, m_oppoWin.gameObject);
            UIHelper.SetActive(false, m_selfFail.gameObject, m_oppoFail.gameObject);

            m_self.handleRect = m_selfWin.GetComponent<RectTransform>();
            m_oppo.handleRect = m_oppoWin.GetComponent<RectTransform>();
        } else {
            // Exactly one side wins, so self-win pairs with oppo-fail and the reverse.
            bool selfWin = scoreData.selfScore > scoreData.oppoScore ? true : false;
            UIHelper.SetActive(selfWin, m_selfWin.gameObject, m_oppoFail.gameObject);
            UIHelper.SetActive(!selfWin, m_selfFail.gameObject, m_oppoWin.gameObject);

            // The visible marker becomes the handle, so it moves with the bar's size.
            m_self.handleRect = selfWin ? m_selfWin.GetComponent<RectTransform>() : m_selfFail.GetComponent<RectTransform>();
            m_oppo.handleRect = selfWin ? m_oppoFail.GetComponent<RectTransform>() : m_oppoWin.GetComponent<RectTransform>();
        }

        // A side with zero score hides its handle marker.
        if (scoreData.selfScore == 0) UIHelper.SetActive(false, m_self.handleRect.gameObject);
        if (scoreData.oppoScore == 0) UIHelper.SetActive(false, m_oppo.handleRect.gameObject);

        // Set last, so GameUpdate only starts once limits and handles are in place.
        _self_start = true;
        _oppo_start = true;
    }

}

public class BattleResultScoreItemData : IData {
    public int selfScore = 0;
    public int oppoScore = 0;
    public int selfTotalScore = 0;
    public int oppoTotalScore = 0;
    public string name = "";


    /// <summary>
    /// The argument order (self, self total, oppo, oppo total, name) differs from the field order;
    /// callers must match it.
    /// </summary>
    public BattleResultScoreItemData(int _self, int _self_total, int _oppo, int _oppo_total, string _name) {
        selfScore = _self;
        oppoScore = _oppo;
        selfTotalScore = _self_total;
        oppoTotalScore = _oppo_total;
        name = _name;
    }
}
