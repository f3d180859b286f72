/*
 * Shows one chapter's six-piece puzzle and handles claiming it. InitData stores the chapter's
 * StageAtlasDataUI and decides when the claim mask becomes clickable. StartInitPrf must follow it,
 * because the load coroutine reads that data to match each piece prefab to a chip slot, loads the
 * pieces one at a time in gray, and reveals them once all six exist. Tapping Mask1 sends the claim
 * request or shows a message, and the close button hides the effects and the panel after closeUI's
 * 0.2 delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class UI_StageAtlasDetial :UI_CommonAni
{

    private Text m_titleTex;
    private GameObject m_closeBtn;
    private GameObject m_mask1GO;
    /// <summary>
    /// GameAwake fills one entry per direct child of bg/chips, so that node may have at most six
    /// children.
    /// </summary>
    private Transform[] m_chipParentsArray = new Transform[6];
    private Transform[] m_chipEffectArray = new Transform[6];
    private Transform[] m_chipArray;
    private StageAtlasDataUI atlaData;
    /// <summary>
    /// Gates Mask1 taps: set by InitData and cleared after a claim request, so repeat taps send
    /// nothing until InitData runs again.
    /// </summary>
    private bool isCanClick;
    private List<AtlasData> atlasDataList = new List<AtlasData>();
    private List<GameObject> imageList = new List<GameObject>();

    protected override void GameAwake() {
        base.GameAwake();
        m_titleTex = m_uiTrans.FindChild("top/bg/Text").GetComponent<Text>();

        PrefabInPrefab.GetChild(m_uiTrans.FindChild("top/Return"), (obj) => {
            m_closeBtn = obj;
        });
        m_titleTex.text = ConvertDataMgr.GetTextByID("2057", string.Empty);

        m_chipArray = UIHelper.FindComsInDirectChilren<Transform>(m_uiTrans.FindChild("bg/chips"));
        for (int i = 0; i < m_chipArray.Length; i++)
        {
            m_chipParentsArray[i] = m_chipArray[i].FindChild("parent");
            // Each parent takes its chip's name, so the coroutine can read the slot number from
            // the last underscore-separated part of the name.
            m_chipParentsArray[i].name = m_chipArray[i].name;
            m_chipEffectArray[i] = m_chipArray[i].FindChild("effect");
        }
        m_mask1GO = m_uiTrans.FindChild("Mask1").gameObject;

    }


    public override void InitData(IData data) {
        atlaData = data as StageAtlasDataUI;
        // A claimable chapter enables the mask only when the timer fires after a delay of 2; any
        // earlier timer under this key is unregistered first.
        if (atlaData.isCanGet) {
            TimerMgr.UnRegister("atlaData");
            TimerMgr.Register("atlaData", 2, delegate
            {
                m_maskBtn.GetComponent<Image>().raycastTarget = true;
                isCanClick = true;
            }, null, null, -1.0f);
        } else
        {
            isCanClick = true;
            m_maskBtn.GetComponent<Image>().raycastTarget = true;
        }
    }






    /// <summary>
    /// Restarts loading: the string form of StopCoroutine stops a run begun with the same string,
    /// so a second call cancels an unfinished load before the lists are cleared again.
    /// </summary>
    public void StartInitPrf() {
        StopCoroutine("waitForInitAtlas");
        StartCoroutine("waitForInitAtlas");
    }

    System.Collections.IEnumerator waitForInitAtlas() {
        for (int i = 0; i < m_chipParentsArray.Length; i++)
        {
            // Old piece instances are destroyed and both lists emptied, so each run starts from
            // empty slots.
            UIHelper.DestroyAllChildren(m_chipParentsArray[i]);
        }
        atlasDataList.Clear();
        imageList.Clear();
        int chip_count = atlaData.chipCount;
        ResVO _vo = DataBase.GetData<ResVO>(atlaData.atlasVO.atlasList);
        // Chip number atla_i runs from 1 to 6. GetPrefab gives its prefab, and the slot whose name
        // ends in the same number receives it.
        for (int atla_i = 1; atla_i <= 6; atla_i++)
        {

            string bundle = _vo.bundle;
            string _prefab = GetPrefab(_vo, atla_i);
            string[] arr = UIHelper.StringToTArray<string>(_prefab, '_');
            if (!string.IsNullOrEmpty(_prefab) && !string.IsNullOrEmpty(bundle))
            {
                for (int j = 0; j < m_chipParentsArray.Length; j++)
                {
                    string[] _name = UIHelper.StringToTArray<string>(m_chipParentsArray[j].name, '_');
                    if (System.Convert.ToInt32(_name[_name.Length - 1]) == System.Convert.ToInt32(arr[arr.Length - 1]))
                    {
                        // With chipCount 2, pieces 1 and 2 get canShow, piece 2 also gets
                        // isLastCanShow, and pieces 3 to 6 get neither.
                        var _atlas_data = new AtlasData
                        {
                            parent = m_chipParentsArray[j].gameObject,
                            bundle = bundle,
                            prefab = _prefab,
                            canShow = atla_i > chip_count ? false : true,
                            isLastCanShow = atla_i == chip_count  ? true : false
                        };
                        atlasDataList.Add(_atlas_data);
                    }
                }
            }
        }
        for (int atla_i = 0; atla_i < atlasDataList.Count; atla_i++)
        {
            // Pieces load one at a time. Each is hidden with the gray material until all six have
            // arrived.
            yield return CommonDataMgr.createPrefab(atlasDataList[atla_i].parent, atlasDataList[atla_i].bundle, atlasDataList[atla_i].prefab, (obj) => {

                UIHelper.SetActive(false, obj);
                obj.GetComponent<Image>().material = atlaProxy()._grayMat;

                imageList.Add(obj);
                // imageList[i] is treated as the image for atlasDataList[i], and nothing is shown
                // until the sixth piece arrives.
                if (imageList.Count == 6)
                {
                    for (int i = 0; i < atlasDataList.Count; i++)
                    {
                        UIHelper.SetActive(true, imageList[i]);
                    }
                    if (atlaData.isCanGet)
                    {
                        for (int i = 0; i < m_chipEffectArray.Length; i++)
                        {
                            UIHelper.SetActive(true, m_chipEffectArray[i].gameObject);
                        }
                    } else
                    {
                        for (int i = 0; i < atlasDataList.Count; i++)
                        {
                            // Neither claimable nor got: the highest unlocked piece turns on the
                            // effect of its slot, whose index is its suffix minus one (suffix 3
                            // uses m_chipEffectArray[2]). Earlier unlocked pieces lose gray at
                            // once.
                            if (!atlaData.isGot)
                            {
                                string[] _suffix = UIHelper.StringToTArray<string>(atlasDataList[i].prefab, '_');
                                if (atlasDataList[i].isLastCanShow)
                                {
                                    UIHelper.SetActive(true, m_chipEffectArray[System.Convert.ToInt32(_suffix[_suffix.Length - 1]) - 1].gameObject);
                                } else if (atlasDataList[i].canShow)
                                {
                                    imageList[i].GetComponent<Image>().material = null;
                                }
                            }
                            
                        }
                    }
                    //操作的时候延时
                    float _time = 0;
                    if (atlaData.isGot)
                    {
                        _time = 0;
                    } else
                    {
                        _time = 1;
                    }
                    TimerMgr.UnRegister("showAtlas");
                    // After the delay (1 when not yet got, 0 when got), every unlocked piece loses
                    // gray, including the highest one that kept it above.
                    TimerMgr.Register("showAtlas", _time, delegate
                    {
                        for (int i = 0; i < atlasDataList.Count; i++)
                        {
                            //显示以解锁的碎片
                            if (atlasDataList[i].canShow)
                            {
                                imageList[i].GetComponent<Image>().material = null;
                            }
                        }
                    }, null, null, -1.0f);
                }
            },true);
            
        }
    }

    private UI_StageAtlasProxy atlaProxy() {
        return (UI_StageAtlasProxy)facade.GetProxy(UI_StageAtlasCommand.NAME);
    }

    /// <summary>
    /// Chip 1 maps to prefab2 and so on up to chip 6, which maps to prefab7; any other number gives
    /// null.
    /// </summary>
    private string GetPrefab(ResVO _vo, int chip_num) {
        switch (chip_num)
        {
            case 1:
                return _vo.prefab2;
            case 2:
                return _vo.prefab3;
            case 3:
                return _vo.prefab4;
            case 4:
                return _vo.prefab5;
            case 5:
                return _vo.prefab6;
            case 6:
                return _vo.prefab7;
        }
        return null;
    }





    protected override void GameOnDestroy() {

    }

    void handleClick(GameObject go) {
        if (go == m_closeBtn)
        {
            // After the delay, the effects are turned off before the panel is hidden, so the next
            // open starts with none lit.
            closeUI(() =>
            {
                for (int i = 0; i < m_chipEffectArray.Length; i++)
                {
                    UIHelper.SetActive(false, m_chipEffectArray[i].gameObject);
                }
                UIHelper.SetActive(false, base.gameObject);
            }, 0.2f);
        }
        else if (go == m_mask1GO)
        {
            DebugTool.LogGreen("isCanClick : " + isCanClick);
            if (isCanClick)
            {
                // A claimable chapter sends the award request with the atlas id parsed to an
                // integer. isCanClick drops to false, so a second tap cannot resend it.
                if (atlaData.isCanGet)
                {
                    C2S_FETCH_CHAPTER_AWARD_REQ nd = new C2S_FETCH_CHAPTER_AWARD_REQ();
                    nd.execute(new C2S_FETCH_CHAPTER_AWARD_REQ.StageAtlasRewardData() { id = (uint)System.Convert.ToInt32(atlaData.atlasVO.id) });
                    isCanClick = false;
                }
                else if (atlaData.isGot)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2065", string.Empty), null);
                }
                else
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2059", string.Empty), null);
                }
            }
            
        }
    }

    protected override void GameStart() {
        UIHelper.OnClick(handleClick, m_maskBtn, m_closeBtn, m_mask1GO);

    }
    protected override void GameUpdate() {

    }
}
