/*
 * Shows one recycled row of the title list. TryRefreshUI takes a row's data and looks up the child
 * widgets once, on first use. It redraws only when the data object differs by reference from the
 * one drawn last. initRes must run before InitByState, because initRes parses the title's
 * exchangeCost and stores the last entry in buy_data, which InitByState reads for the cost button.
 * Clicks either dispatch the unlock event for a NotGet title or open an item tip for one of the
 * condition slots.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_PetTitleItem : JLayoutItem
    {
        private Text m_titleTex;
        private Text m_tagAddNameTex;
        /// <summary>
        /// Direct children of the tagAdd text, one for each output attribute. A title's output
        /// needs at least as many slots as it has entries.
        /// </summary>
        private Transform[] m_tagList;

        private Transform m_conditionGridTrans;
        private Transform[] m_conditionList;

        private GameObject m_notGotBtn;
        private GameObject m_GotBtn;
        private GameObject m_CannotClickBtn;

        /// <summary>
        /// Compared by reference. The proxy builds new row objects on each rebuild, so any rebuild
        /// forces a redraw.
        /// </summary>
        private PetTitleItemDataUI _last_data;
        /// <summary>
        /// Resource id and required count for every exchangeCost entry except the last. The click
        /// handler reads these to open item tips.
        /// </summary>
        private List<int[]> _condition = new List<int[]>();
        /// <summary>
        /// [resource id, amount] taken from the last exchangeCost entry. It is the price shown on
        /// the unlock button.
        /// </summary>
        private int[] buy_data;
        private PetTitleItemDataUI title_data = new PetTitleItemDataUI();
        private void initUI()
        {
            // m_titleTex doubles as the flag that tells whether the lookups below have already
            // run.
            if (m_titleTex == null)
            {
                m_titleTex = transform.FindChild("name").GetComponent<Text>();
                m_tagAddNameTex = transform.FindChild("tagAdd").GetComponent<Text>();
                m_tagList = UIHelper.FindComsInDirectChilren<Transform>(m_tagAddNameTex.transform);
                m_conditionGridTrans = transform.FindChild("conditionGrid");
                m_conditionList = UIHelper.FindComsInDirectChilren<Transform>(m_conditionGridTrans);
                for (int i = 0; i < m_conditionList.Length; i++)
                {
                    UIHelper.SetActive(false, m_conditionList[i].gameObject);
                }

                // The button fields are filled inside these callbacks. The OnClick wiring below
                // needs those values to be in place by then.
                PrefabInPrefab.GetChild(transform.FindChild("btn_notGet"),(obj) =>
                {
                    m_notGotBtn = obj;
                });
                PrefabInPrefab.GetChild(transform.FindChild("btn_got"),(obj) =>
                {
                    m_GotBtn = obj;
                });
                PrefabInPrefab.GetChild(transform.FindChild("btn_cannotclick"), (obj) =>
                {
                    m_CannotClickBtn = obj;
                });
                // m_CannotClickBtn gets no click handler.
                UIHelper.OnClick(handleClick, m_notGotBtn, m_GotBtn);
                for(int i=0;i<m_conditionList.Length;i++)
                {
                    UIHelper.OnClick(handleClick, m_conditionList[i].gameObject);
                }
            }
        }

        public override void TryRefreshUI(IJLayoutItemData data)
        {
            UIHelper.SetActive(true, gameObject);
            PetTitleItemDataUI cur_data = data as PetTitleItemDataUI;
            title_data = cur_data;
            initUI();
            if (_last_data == null || _last_data != title_data)
            {
                m_titleTex.text = ConvertDataMgr.GetTextByID(cur_data.titleVO.name.ToString(), string.Empty);
                m_tagAddNameTex.text = ConvertDataMgr.GetTextByID("272", string.Empty);

                initRes(cur_data);

                InitByState(cur_data.titleState);

                // Entries are split on '|' and each one on '^' into resource id and amount.
                // Example: "3^50|4^20" sets tag 0 to the name of resource 3 plus "+50", and tag 1
                // to the name of resource 4 plus "+20".
                string[] outputs = UIHelper.StringToTArray<string>(cur_data.titleVO.output, '|');
                for (int i = 0; i < outputs.Length; i++)
                {
                    int[] outputAttribute = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(outputs[i]), '^');

                    m_tagList[i].GetComponent<Text>().text = string.Format("{0}+{1}", ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>(outputAttribute[0].ToString()).name.ToString(), string.Empty), outputAttribute[1]);
                }

                _last_data = title_data;
            }
        }
        /// <summary>
        /// Shows the unlock conditions. A NotGet title shows "owned/required" against its resList,
        /// and every other state shows only the required count.
        /// </summary>
        private void initRes(PetTitleItemDataUI _data)
        {
            if (title_data.titleState == Enum_PetTitleState.NotGet)
            {
                if ((_last_data == null) || (_last_data != null))
                {
                    // The resource list is compared by reference, so the slots are rebuilt when
                    // the proxy supplies a different list object.
                    if ((_last_data == null) || (_last_data.resList != title_data.resList))
                    {
                        _condition.Clear();
                        for (int i = 0; i < m_conditionList.Length; i++)
                        {
                            UIHelper.SetActive(false, m_conditionList[i].gameObject);
                        }
                        // Example: "101^2|102^3|1^500" fills slot 0 with 101 (needs 2) and slot 1
                        // with 102 (needs 3). buy_data becomes [1, 500].
                        string[] conditions = UIHelper.StringToTArray<string>(_data.titleVO.exchangeCost, '|');
                        for (int i = 0; i < conditions.Length; i++)
                        {
                            int[] condition = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(conditions[i]), '^');
                            if (i >= conditions.Length - 1)
                            {
                                buy_data = condition;    //最后一个是解锁称号的
                                continue;
                            }
                            else
                            {
                                _condition.Add(condition);
                            }
                            Transform spot = m_conditionList[i].FindChild("spot");
                            ResVO resVO = DataBase.GetData<ResVO>(condition[0].ToString());

                            // Stays 0 when resList is null or has no entry for this id. If the id
                            // appears more than once, the last match wins.
                            int curCount = 0;
                            if (title_data.resList != null && title_data.resList.Count > 0)
                            {
                                for (int j = 0; j < title_data.resList.Count; j++)
                                {
                                    if (title_data.resList[j].id == condition[0])
                                    {
                                        curCount = title_data.resList[j].amount;
                                    }
                                }
                            }
                            UIHelper.SetActive(true, m_conditionList[i].gameObject);

                            // Loads the resource's icon prefab into the slot's spot child on each
                            // redraw.
                            CommonDataMgr.createPrefab(spot.gameObject, resVO.bundle, resVO.prefab1, null, true);
                            // With 1 owned and 2 required this reads "1/2".
                            m_conditionList[i].FindChild("Text").GetComponent<Text>().text = string.Format("{0}/{1}", curCount, condition[1].ToString());
                        }
                    }
                }
            }
            else
            {
                _condition.Clear();
                for (int i = 0; i < m_conditionList.Length; i++)
                {
                    UIHelper.SetActive(false, m_conditionList[i].gameObject);
                }
                string[] conditions = UIHelper.StringToTArray<string>(_data.titleVO.exchangeCost, '|');
                for (int i = 0; i < conditions.Length; i++)
                {
                    int[] condition = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(conditions[i]), '^');
                    if (i >= conditions.Length - 1)
                    {
                        buy_data = condition;    //最后一个是解锁称号的
                        continue;
                    }
                    else
                    {
                        _condition.Add(condition);
                        UIHelper.SetActive(true, m_conditionList[i].gameObject);
                        Transform spot = m_conditionList[i].FindChild("spot");
                        ResVO resVO = DataBase.GetData<ResVO>(condition[0].ToString());
                        CommonDataMgr.createPrefab(spot.gameObject, resVO.bundle, resVO.prefab1, null, true);
                        m_conditionList[i].FindChild("Text").GetComponent<Text>().text = string.Format("{0}", condition[1].ToString());
                    }
                }
            }
        }

        public override void InitData(IData data)
        {
        }

        /// <summary>
        /// NotOpen and NotGet both show the cost button filled from buy_data, each with its own
        /// text ID. Got shows only the cannot-click button, and InUse shows only the got button.
        /// buy_data must already be set by initRes.
        /// </summary>
        private void InitByState(Enum_PetTitleState _state)
        {
            switch (_state)
            {
                case Enum_PetTitleState.NotOpen:
                    UIHelper.SetActive(true, m_notGotBtn);
                    UIHelper.SetActive(false, m_GotBtn, m_CannotClickBtn);
                    UIHelper.FillCommonBtn(m_notGotBtn, new UIHelper.FillCommonBtnData
                    {
                        num = buy_data[1].ToString(),
                        text = ConvertDataMgr.GetTextByID("277", string.Empty),
                        iconID = buy_data[0].ToString()
                    });
                    break;
                case Enum_PetTitleState.NotGet:
                    UIHelper.SetActive(true, m_notGotBtn);
                    UIHelper.SetActive(false, m_GotBtn, m_CannotClickBtn);
                    UIHelper.FillCommonBtn(m_notGotBtn, new UIHelper.FillCommonBtnData
                    {
                        num = buy_data[1].ToString(),
                        text = ConvertDataMgr.GetTextByID("174", string.Empty),
                        iconID = buy_data[0].ToString()
                    });
                    break;

                case Enum_PetTitleState.Got:
                    UIHelper.SetActive(false, m_notGotBtn, m_GotBtn);
                    UIHelper.SetActive(true, m_CannotClickBtn);
                    UIHelper.FillCommonBtn(m_CannotClickBtn, new UIHelper.FillCommonBtnData
                    {
                        text = ConvertDataMgr.GetTextByID("273", string.Empty),
                    });
                    break;
                case Enum_PetTitleState.InUse:

                    UIHelper.SetActive(false, m_notGotBtn, m_CannotClickBtn);
                    UIHelper.SetActive(true, m_GotBtn);
                    UIHelper.FillCommonBtn(m_GotBtn, new UIHelper.FillCommonBtnData
                    {
                        text = ConvertDataMgr.GetTextByID("274", string.Empty),
                    });
                    break;
                default:
                    break;
            }
        }

        private void handleClick(GameObject go)
        {
            // Clicks on the got button do nothing.
            if (go == m_GotBtn)
            {}
            else if (go == m_notGotBtn)
            {
                if (title_data.titleState == Enum_PetTitleState.NotGet)
                {
                    // Sends the title's id as the single event argument. UI_PetTitleMediator
                    // handles this event.
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Title_UnlockTitle.ToString(), new object[] { Convert.ToInt32(title_data.titleVO.id) }));
                }
                else if (title_data.titleState == Enum_PetTitleState.NotOpen)
                {
                    DebugTool.LogGreen("点击了未开放");
                }
            }
            else if (go == m_conditionList[0].gameObject)
            {
                // The first condition slot opens the item tip for the first stored condition's
                // resource id.
                UI_ItemTipMediator.ShowTip(new UI_ItemTip.ItemTipInitData() { item_id = _condition[0][0].ToString() });
            }
            else if (go == m_conditionList[1].gameObject)
            {
                // The second slot opens a tip only when a second condition was parsed.
                if (_condition.Count > 1) {
                    UI_ItemTipMediator.ShowTip(new UI_ItemTip.ItemTipInitData() { item_id = _condition[1][0].ToString() });
                }
            }
        }

        protected override void GameAwake()
        {}

        protected override void GameStart()
        {}

        protected override void GameOnDestroy()
        {}

        protected override void GameUpdate()
        {}
    }

    /// <summary>
    /// Binds the row view type to its data type for the generic layout used by UI_PetTitle.
    /// </summary>
    public class UI_PetTitleLayOut : JLayoutGroup<UI_PetTitleItem, PetTitleItemDataUI>
    {}
}
