/*
 * Drives the combo battle HUD: a top bar with total score, countdown, tip text, pause button and
 * combo counter, plus a guide overlay and a tip bubble showing the current pet's head. GameAwake
 * caches the children by path, calling initTipUI before wiring clicks because the guide transform
 * it finds is one of the click targets, then tweens the top bar to its raised position. Other code
 * updates the bar through the public Update methods and PlayUpDown, and shows hints through
 * ShowGuide or FillTip. Clicks either request a battle pause or report a guide tap, with guide
 * taps throttled by a short timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Combo : melbeVo.ViewBasic
{
    private Text _nameTex;
    private Text _scoreTex;
    private Transform _topTrans;
    private Transform _otherTrans;
    private Text _timeTex;
    private Text _tipTex;
    private GameObject _pauseBtn;
    private GameObject _comboGO;
    private Transform _comboScoreTrans;
    private int _curScore;
    private Vector2 init_pos;
    private Vector2 up_pos;
    private melbeVo.NumImageCtr comboNumctr;
    private GameObject m_Tip;
    private Text m_TipDes;
    private Transform m_headParent;
    /// <summary>
    /// Seconds that guide taps stay blocked after one is accepted.
    /// </summary>
    private float _delta_click_time = 0.3f;
    private bool is_can_click = true;
    private Transform _guideTrans;
    private Animator _animator;
    
    protected override void GameAwake()
    {
        _topTrans = transform.FindChild("top");
        _nameTex = _topTrans.FindChild("scorebg/Name").GetComponent<Text>();
        _scoreTex = _topTrans.FindChild("scorebg/score").GetComponent<Text>();

        _otherTrans = _topTrans.FindChild("other");
        _timeTex = _otherTrans.FindChild("time/num").GetComponent<Text>();
        _tipTex = _otherTrans.FindChild("Tips/Text").GetComponent<Text>();
        _pauseBtn = _otherTrans.FindChild("Pause").gameObject;
        _comboGO = _otherTrans.FindChild("combo").gameObject;
        _comboScoreTrans = _comboGO.transform.FindChild("score");

        _nameTex.text = "总得分";
        initTipUI();
        
        UpdataTime(64);
        _scoreTex.text = "0";
        init_pos = _topTrans.localPosition;
        // up_pos sits 400 units above the starting position; PlayUpDown tweens between the two.
        up_pos = init_pos + new Vector2(0, 400);
        PlayUpDown();

        comboNumctr = _comboScoreTrans.gameObject.AddComponent<melbeVo.NumImageCtr>();
        comboNumctr.InitImageList(3, 1f);

        // _guideTrans is assigned in initTipUI, so that call must stay above this one.
        melbeVo.UIHelper.OnClick(handleClick, _pauseBtn, _guideTrans.gameObject);
    }

    protected override void GameStart()
    {
        // Formats text 1266 with finishScore1 from the static ComboSceneProxy.curComboVO.
        _tipTex.text = melbeVo.ConvertDataMgr.GetTextByID("1266", ComboSceneProxy.curComboVO.finishScore1.ToString());
    }

    private void handleClick(GameObject go)
    {
        if (go == _pauseBtn)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.PauseBattle.ToString(), true));
        }
        else if (go == _guideTrans.gameObject && is_can_click)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.Combo_ClickGuide.ToString(), true));
            is_can_click = false;
            melbeVo.UIHelper.SetActive(false, _guideTrans.gameObject);
            TimerMgr.Register("can_click", _delta_click_time, () =>
                {
                    is_can_click = true;
                });
        }
    }

    public void PlayUpDown(bool is_to_up = true)
    {
        // The "other" group is shown in both directions; the top bar then tweens over 0.2 s to
        // up_pos or back to init_pos.
        melbeVo.UIHelper.SetActive(true, _otherTrans.gameObject);
        if (is_to_up)
        {
            melbeVo.UIHelper.MoveTo(_topTrans.gameObject, up_pos, 0.2f);
        }
        else
        {
            melbeVo.UIHelper.MoveTo(_topTrans.gameObject, init_pos, 0.2f);
        }
    }

    public void UpdateCombo(int total_num, bool is_show = true)
    {
        comboNumctr.ShowNum(string.Format("{0}", total_num));
        melbeVo.UIHelper.SetActive(is_show, _comboGO);
    }

    public void UpdataTime(int _second)
    {
        string _timeText = melbeVo.UIHelper.GetCDTimeBySecondWithoutHour(_second);
        _timeTex.text = _timeText;
    }

    public void UpdateScore(int _score)
    {
        // Only a rise animates, rolling the text from the old to the new score with duration
        // argument 2, e.g. 100 to 250; any other value just becomes the new baseline without
        // touching the text.
        if (_curScore < _score)
        {
            int from = _curScore;
            int to = _score;
            melbeVo.RollNumber.Get(_scoreTex.gameObject).DoRoll(from, to, 2);
        }
        _curScore = _score;
    }

    public void UpdateNum(int num, melbeVo.Enum_Evaluate _type)
    {

    }

    private void initTipUI()
    {
        _guideTrans = transform.FindChild("anim");
        _animator = _guideTrans.FindChild("UI_GameGuider_Type").GetComponent<Animator>();
        m_Tip = transform.FindChild("Tip").gameObject;
        m_TipDes = m_Tip.transform.FindChild("Des").GetComponent<Text>();
        m_headParent = m_Tip.transform.FindChild("PetInfo/HeadMask/Head").transform;
    }

    /// <summary>
    /// Reparents the tip under the guide overlay and fills it as a non-pointing tip; the Vector2
    /// converts to a Vector3 with z = 0.
    /// </summary>
    public void ShowGuide(Vector2 _pos, string _tex)
    {
        melbeVo.UIHelper.SetActive(true, _guideTrans.gameObject);
        m_Tip.transform.SetParent(_guideTrans);
        FillTip(_pos, _tex, false);
    }

    public void FillTip(Vector3 _pos, string _tex, bool is_point_guide = true)
    {
        // Null or empty text hides the tip and skips the head load.
        if (string.IsNullOrEmpty(_tex))
        {
            m_Tip.gameObject.SetActive(false);
            return;
        }
        // Pointing tips sit under this view's root, others under the guide overlay; localPosition
        // is set after reparenting, so it is relative to the new parent.
        if (is_point_guide)
        {
            m_Tip.transform.SetParent(transform);
        }
        else
        {
            m_Tip.transform.SetParent(_guideTrans);
        }
        m_Tip.gameObject.SetActive(true);
        m_Tip.transform.localPosition = _pos;

        m_TipDes.text = _tex;
        // Looks up the resource record keyed by the player's current pet id and loads its prefab1
        // asynchronously; on each FillTip call a clone is added under the head mask once loading
        // completes.
        ResVO vo = DataBase.GetData<ResVO>(melbeVo.GameProxy.m_PlayerInfo.GetCurPet().id.ToString());
        UGUItools.LoadAssetByAssetBundle<GameObject>(vo.bundle, vo.prefab1, (obj) =>
        {
            melbeVo.UIHelper.CloneGo(m_headParent, obj, 1f, true);
        });

    }
    protected override void GameOnDestroy()
    {
    }

    protected override void GameUpdate()
    {

    }
}
