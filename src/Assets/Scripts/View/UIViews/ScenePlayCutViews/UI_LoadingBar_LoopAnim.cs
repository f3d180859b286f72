/*
 * Lets other code set loading progress through a static property without holding a reference.
 * GameStart caches the bar and its NUM label in static fields, and GameOnDestroy clears them.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class UI_LoadingBar_LoopAnim : ViewBasic
{
    static RectTransform bar;
    static Text loadProgressText;

    static float finalWidth;

    public static float progress
    {
        set
        {
            // value is a 0 to 1 fraction: 0.5 gives width 250 at height 35 and the label 50%; %
            // 501 leaves 1.0 at 500 but wraps values past about 1.002 back near zero.
            float width = value * 500;
            finalWidth = width;
            finalWidth %= 501;

            UGUI_Layout.SetRectTransform_DeltaSize(bar, new Vector2(finalWidth, 35));

            int numProgress = (int)(value * 100);

            string progress = numProgress + "%";
            if (loadProgressText != null)
            {
                loadProgressText.text = progress;
            }
        }
    }

    protected override void GameAwake()
    {
    }

    protected override void GameOnDestroy()
    {
        bar = null;
        loadProgressText = null;
    }

    protected override void GameStart()
    {
        bar = transform.FindChild("LoadingBar").GetComponent<RectTransform>();
        loadProgressText = bar.FindChild("NUM").GetComponent<Text>();

        loadProgressText.text = "0%";
    }

    protected override void GameUpdate()
    {
    }
}
