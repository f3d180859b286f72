/*
 * Holds stage atlas state and derives one StageAtlasDataUI per chapter. The mediator sets curStage
 * and hasGotAtlasList; UpdateAtlasData then calls checkAtlasState to list reachable unclaimed
 * chapters and rebuilds the static stageAtlasList from the stage map table. OnCreate loads that
 * table and the gray material that the detail panel puts on locked pieces.
 */
using proto;
using System.Collections.Generic;
using UnityEngine;
using melbeVo;

public class UI_StageAtlasProxy : ProxyBasic
{
    public int curStage = 0;
    public int topLimit = 0;
    public List<uint> hasGotAtlasList = new List<uint> { };
    public List<uint> canGetAtlasList = new List<uint> { };
    public Material _grayMat;
    private StageVO _vo;
    /// <summary>
    /// Static, so the list is shared and kept across proxy instances. GetDataByID searches it
    /// linearly and returns null when no id matches.
    /// </summary>
    public static List<StageAtlasDataUI> stageAtlasList = new List<StageAtlasDataUI>();
    private Dictionary<string, StageMapVO> stageMapDic = new Dictionary<string, StageMapVO>();
    public UI_StageAtlasProxy(string NAME) : base(NAME) {
       
    }

    public override void OnCreate() {
        stageMapDic = DataBase.GetDataDictionary<StageMapVO>();
        UGUItools.LoadAssetByAssetBundle<Material>(Enum_Bundle.ui_bundle.ToString(), "Gray", (obj) => {
            _grayMat = obj;
            // The shader is looked up again by name among the shaders available at runtime and put
            // back on the loaded material.
            _grayMat.shader = Shader.Find(_grayMat.shader.name);
        });
    }

    public StageAtlasDataUI GetDataByID(string _id) {
        for (int i = 0; i < stageAtlasList.Count; i++)
        {
            if (stageAtlasList[i].atlasVO.id.Equals(_id))
            {
                return stageAtlasList[i];
            }
        }
        return null;
    }

    public void checkAtlasState() {
        // With curStage 0 nothing is recomputed, so canGetAtlasList and _vo keep their previous
        // values.
        if (curStage != 0)
        {
            _vo = DataBase.GetData<StageVO>(curStage.ToString());
            canGetAtlasList.Clear();
            // Chapters 1 to topLimit that are not yet claimed become claimable. At chapter 4 with
            // lvlId 9, topLimit is 3, so with chapter 1 claimed, chapters 2 and 3 are claimable;
            // at lvlId 18, chapter 4 counts too.
            if (_vo.lvlId == 18)//关卡数是18
            {
                topLimit = _vo.chapterId;
            } else
            {
                topLimit = _vo.chapterId - 1;
            }
            if (topLimit > 0)
            {
                for (uint i = 1; i <= topLimit; i++)
                {
                    bool isContain = UIHelper.IsContains(hasGotAtlasList.ToArray(), i);
                    if (!isContain)
                    {
                        canGetAtlasList.Add(i);
                    }
                }
            }
        }
    }

    public void UpdateAtlasData() {

        checkAtlasState();
        stageAtlasList.Clear();
        uint[] _all_atlas = hasGotAtlasList.ToArray();
        uint[] _can_atlas = canGetAtlasList.ToArray();
        // Integer division: lvlId 7 gives 2 chips and 18 gives 6; with no stage yet it is 0.
        int _cur_chip = _vo ==null ? 0 : _vo.lvlId / 3;
        foreach (var item in stageMapDic)
        {
            // Rows with an empty prefab are skipped, and ids must parse as integers to be compared
            // with chapter numbers.
            if (!string.IsNullOrEmpty(item.Value.prefab))
            {
                bool isCanGet = UIHelper.IsContains(_can_atlas, (uint)System.Convert.ToInt32(item.Value.id));
                bool isGot = UIHelper.IsContains(_all_atlas, (uint)System.Convert.ToInt32(item.Value.id));
                int _chip_num = 6;
                int chip_count = 0;
                // canGetAtlasList never holds a claimed chapter, so isCanGet and isGot are never
                // both true; either one shows all six chips.
                if (isCanGet || isGot)
                {
                    chip_count = _chip_num;
                } else
                {
                    //如果不是已经获得和可领取状态，则当前显示碎片片数为 当前等级/3
                    if (_vo !=null && _vo.chapterId == System.Convert.ToInt32(item.Value.id))
                    {
                        chip_count = _cur_chip;
                    } else
                    {
                        chip_count = 0;
                    }
                }
                var _item_vo = new StageAtlasDataUI
                {
                    atlasVO = item.Value,
                    isCanGet = isCanGet,
                    isGot = isGot,
                    chipCount = chip_count
                };
                stageAtlasList.Add(_item_vo);
            }
           
        }
    }

    private StageProxy stageProxy() {
        if (Facade.instance.HasCmd(StageCommand.NAME))
        {
            return (StageProxy)Facade.instance.GetProxy(StageCommand.NAME);
        }
        return null;
    }

    public override void OnDispose() {
       

    }
}
