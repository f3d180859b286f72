/*
 * Unity view for one category tab. InitData fills both labels from a HouseAtlasToggleDataUI,
 * switches the tab on when its selfType equals the shared curSelectSelfTypeID, and applies the red
 * point. When a user turns on a tab other than the current one, toggleBtn dispatches
 * HouseCate_ClickToggleItem with the tab id and index. The mediator turns that event into a new
 * query. isFirst blocks the event while the code itself sets the toggle state.
 */
using melbeVo;
using UnityEngine;
using UnityEngine.UI;
using CoreGameLib;

public class UI_HouseAtlasToggleItem : ViewBasic {

    private Text m_typeTex;
    private Text m_typeSelectTex;

    private GameObject m_selectGO;
    private GameObject m_notSelectGO;
    private ClientRedPoint clientRedPoint;

    private Toggle _toggle;

    /// <summary>
    /// While true, turning the toggle on updates the visuals but dispatches no click event.
    /// </summary>
    bool isFirst = true;
    private HouseAtlasToggleDataUI m_toggleData = new HouseAtlasToggleDataUI();

    /// <summary>
    /// When the tab being turned on is already the current one, it is made non-interactable, so the
    /// user cannot turn it off again; turning off restores interaction and the unselected look.
    /// </summary>
    private void toggleBtn(bool _state) {
        if (_state) {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
            if (UI_HouseAtlasCategoryProxy.curSelectSelfTypeID != m_toggleData.selfType) {
                //将新选中与旧选中传给外部，用于滚动循环列表

                if (gameObject.activeInHierarchy && !isFirst) {
                    facade.DispatchEvent(new GameEvent(Event_Enum.HouseCate_ClickToggleItem.ToString(), m_toggleData.selfType, m_toggleData._index));
                }

                _toggle.interactable = true;
                UIHelper.SetActive(true, m_selectGO);
                UIHelper.SetActive(false, m_notSelectGO);
            } else {
                _toggle.interactable = false;
                UIHelper.SetActive(true, m_selectGO);
                UIHelper.SetActive(false, m_notSelectGO);
            }
        } else {
            _toggle.interactable = true;
            UIHelper.SetActive(false, m_selectGO);
            UIHelper.SetActive(true, m_notSelectGO);
        }
    }

    public override void InitData(IData data) {
        isFirst = true;

        m_toggleData = data as HouseAtlasToggleDataUI;
        UIHelper.SetActive(true, gameObject);
        m_typeTex = transform.FindChild("notSelect/Label").GetComponent<Text>();
        m_typeSelectTex = transform.FindChild("select/Label").GetComponent<Text>();
        m_typeTex.text = m_toggleData.name;
        m_typeSelectTex.text = m_typeTex.text;

        // These objects are looked up before isOn is changed below, because that change can fire
        // toggleBtn, which uses them.
        m_notSelectGO = transform.FindChild("notSelect").gameObject;
        m_selectGO = transform.FindChild("select").gameObject;

        _toggle.isOn = false;
        if (m_toggleData.selfType == UI_HouseAtlasCategoryProxy.curSelectSelfTypeID) {
            _toggle.isOn = true;
            toggleBtn(true);
        }
        UpdateRedPoint(m_toggleData);

        // The GameObject is renamed to the tab id.
        name = m_toggleData.selfType.ToString();
        isFirst = false;
    }

    /// <summary>
    /// Deselects the tab without dispatching; isFirst stays true until the next InitData.
    /// </summary>
    public void resetToggle() {
        isFirst = true;
        _toggle.isOn = false;
        toggleBtn(false);
    }

    protected override void GameAwake() {
        _toggle = GetComponent<Toggle>();
        // Sharing the parent's ToggleGroup keeps only one tab on at a time.
        _toggle.group = transform.parent.GetComponent<ToggleGroup>();
        _toggle.onValueChanged.AddListener(toggleBtn);

        PrefabInPrefab.GetChild(transform.FindChild("tips"), delegate(GameObject obj) {
            clientRedPoint = new ClientRedPoint(obj.transform);
        });

    }

    /// <summary>
    /// Also replaces the stored tab data, so later clicks dispatch the new id and index.
    /// </summary>
    public void UpdateRedPoint(HouseAtlasToggleDataUI _data) {
        m_toggleData = _data;
        CommonDataMgr.UpdateRedPoint(clientRedPoint, m_toggleData.redPoint);
    }

    protected override void GameOnDestroy() { }
    protected override void GameStart() { }
    protected override void GameUpdate() { }
}
