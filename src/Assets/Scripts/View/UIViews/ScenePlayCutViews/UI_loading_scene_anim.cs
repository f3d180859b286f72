/*
 * Animates the scene loading screen. Its toLoadingUI handler sizes the bar and cycles a dotted
 * loading label. On each enable it picks a random background sprite and a random tip. Tips need
 * SetData to have supplied the static dictionary, whose count sets the range of tip ids looked up
 * through DataBase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class UI_loading_scene_anim : ViewBasic
{
    [SerializeField]
    RectTransform loadingBar;

    [SerializeField]
    Sprite[] imgs;

    [SerializeField]
    Text tipsLabel;
    int index;

    [SerializeField]
    Text loadingLabel;

    string[] labels;

    float finalWidth;

    static Dictionary<string, LoadingTipsVO> _vos;

    Sprite imgprite;
    Image img;

    float timerRate = 0.2f;

    protected override void GameAwake()
    {
        facade.AddEvent(Enum_BundleEvent.toLoadingUI.ToString(), showSceneloadingInfo);
        img = GetComponent<Image>();
        string loading_ = ConvertDataMgr.VeryfyLocalLanguage("1010");
        // Holds the localized word followed by one, two and three dots, shown in turn.
        labels = new string[] { loading_ + ".", loading_ + "..", loading_ + "..." };
    }

    /// <summary>
    /// Needs at least two arguments with obj[1] a boxed float fraction: 0.5 gives width 164, and %
    /// 329 keeps 1.0 at 328 while values past about 1.003 wrap.
    /// </summary>
    bool showSceneloadingInfo(params object[] obj) 
    {
        if (obj == null || obj.Length < 2)
        {
            return true;
        }
        if (loadingBar != null && loadingBar.gameObject.activeSelf && !(obj[1] is bool))
        {
            float progress = (float)obj[1];
            float width = progress * 328;
            finalWidth = width;
            finalWidth %= 329;

            Vector2 size = new Vector2(finalWidth, loadingBar.rect.height);
          
            UGUI_Layout.SetRectTransform_DeltaSize(loadingBar, size);
        }

        // deltaTime is subtracted once per event rather than per frame, so the dots advance about
        // every 0.2 s only when one event arrives each frame; index also counts every event, so
        // the label picked depends on event count.
        timerRate -= Time.deltaTime;
        if (loadingLabel != null && timerRate < 0f)
        {
            loadingLabel.text = labels[index % 3];
            timerRate = 0.2f;
        }
        index++;
        return true;
    }

    /// <summary>
    /// The dictionary is shared by all instances; GameOnDestroy on any instance sets it to null,
    /// and tips are skipped until SetData runs again.
    /// </summary>
    public static void SetData(Dictionary<string, LoadingTipsVO> vos) 
    {
        _vos = vos;
    }

    protected override void GameOnDestroy()
    {
        _vos = null;
    }

    protected override void GameStart()
    {
        
    }

    protected override void GameOnEnable()
    {
        base.GameOnEnable();
        // 随机图片 Sprite
        int randomIndex = 0;
        // The integer Range excludes the upper bound and returns 0, 1 or 2, so imgs needs at least
        // three sprites.
        randomIndex = UnityEngine.Random.Range(0, 3);
        DebugTool.LogYellow("--------->>>>>> random: " + randomIndex);
        imgprite = imgs[randomIndex];
        if (img != null)
        {
            img.overrideSprite = imgprite;
        }

        // 从配置文件中 随机 Label 
        if (_vos != null)
        {
            // Ids run from 1 to the dictionary count inclusive, used as string keys; with 5
            // entries a key from 1 to 5 is picked. Any exception from the lookup or the text
            // conversion is logged, and the previous tip text stays.
            randomIndex = UnityEngine.Random.Range(1, _vos.Count + 1);
            DebugTool.LogYellow("--------->>>>>> randomIndex: " + randomIndex);

            try
            {
                LoadingTipsVO vo = DataBase.GetData<LoadingTipsVO>(randomIndex.ToString());
                tipsLabel.text = ConvertDataMgr.GetTextByID(vo.content);
            }
            catch (Exception e)
            {
                DebugTool.LogError("UI_loading_scene_anim:: " + e.Message);
            }
        }
    }

    protected override void GameUpdate()
    {
        
    }
}
