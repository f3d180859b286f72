/*
 * Shows one reward drop: the amount goes into the count text, and the drop's icon prefab, named by
 * its resource bundle and prefab, is created under the icon parent.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class UI_DanceRankResultItem : ViewBasic
{

    private Text getNumTex;
    private GameObject iconParent;
    protected override void GameAwake()
    {
        getNumTex = transform.FindChild("GotNum").GetComponent<Text>();
        iconParent = transform.FindChild("graphParent").gameObject;
    }
    public override void InitData(IData data)
    {
        dropData drop = data as dropData;
        getNumTex.text = drop.amount.ToString();
        CommonDataMgr.createPrefab(iconParent, drop.resVO.bundle, drop.resVO.prefab1);
    }
    protected override void GameOnDestroy()
    {
     
    }

    protected override void GameStart()
    {
       
    }

    protected override void GameUpdate()
    {
      
    }
}
