/*
 * Fills one row of the training attribute list. execute looks up the resource row for the training
 * attribute type. On a first call it loads that row's prefab2 from the UI bundle into the spot
 * child at 0.42 scale. It then writes the name, the level, experience against the level table's
 * trainLevelExp, the fight attribute's training bonus and the fight attribute's name.
 */
using melbeVo;
using proto;
using UnityEngine;
using UnityEngine.UI;

public class UI_Property_Item : ViewBasic
{
    #region begining

    private Transform _spot_train;

    private Text propertyAdditional;
    private Text tagName;
    private Text propertyLevel;
    private Text propertyName;
    private Text propertyExp;

    /// <summary>
    /// Cleared only inside the load callback once the icon is placed, so any call made before the
    /// load finishes clears the spot again and starts another load.
    /// </summary>
    private bool is_first = true;

    #endregion
    protected override void GameAwake()
    {
        // All child paths depend on the prefab's hierarchy, and the text children are found by
        // their default names.
        _spot_train = transform.FindChild("spot");

        propertyAdditional = transform.FindChild("tagNum").GetComponent<Text>();
        tagName = transform.FindChild("tagName").GetComponent<Text>();
        propertyLevel = transform.FindChild("Text").GetComponent<Text>();
        propertyName = transform.FindChild("Text (1)").GetComponent<Text>();
        propertyExp = transform.FindChild("Image/Text (2)").GetComponent<Text>();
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



    public void execute(TrainAttr.Attr train_attr, FightAttr.Attr fight_attr, UI_TrainPetVO vo)
    {
        // The enum value is cast to int, and its decimal string is the key into the resource
        // table.
        int _id = (int)train_attr.type;
        ResVO resvo = DataBase.GetData<ResVO>(_id.ToString());

        if (is_first)
        {
            UIHelper.DestroyAllChildren(_spot_train);
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), resvo.prefab2, delegate(GameObject back)
            {
                if (back != null && _spot_train != null)
                {
                    GameObject go = UGUItools.CreateCompByPrefab(back, _spot_train.gameObject);
                    go.transform.localScale = Vector3.one * 0.42f;

                    is_first = false;
                }
            });

        }

        propertyName.text = ConvertDataMgr.GetTextByID(resvo.name.ToString());
        propertyLevel.text = string.Format("Lv.{0}", train_attr.lev);
        PetLevelVO petLevelVo = DataBase.GetData<PetLevelVO>(train_attr.lev.ToString());
        // For example, lev 3, exp 40 and trainLevelExp 100 for level 3 show "40/100".
        propertyExp.text = string.Format("{0}/{1}", train_attr.exp, petLevelVo.trainLevelExp);

        // A train value of 5 shows "+5".
        propertyAdditional.text = string.Format("+{0}", fight_attr.train);

        ResVO fightVo = DataBase.GetData<ResVO>(((int)fight_attr.type).ToString());
        tagName.text = ConvertDataMgr.GetTextByID(fightVo.name.ToString());
    }
}
