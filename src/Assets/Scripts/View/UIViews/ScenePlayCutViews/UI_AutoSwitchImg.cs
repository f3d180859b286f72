/*
 * Cycles an Image through a small set of welcome textures and shows the next one every four
 * seconds. GameAwake shuffles the paths, loads each texture once into tex2ds and starts the timer
 * full. GameUpdate counts the timer down and wraps the index so the sequence repeats.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;
/// <summary>
/// UI 自动切换图片
/// 功能：图片按指定时间自动切换
/// </summary>

internal class UI_AutoSwitchImg : ViewBasic
{
    private const float TIME_SETTING = 4f;
    private Image _img;

    private string[] paths;
    private Texture2D[] tex2ds;

    private float _time;
    private int _i;
    
    protected override void GameAwake()
    {
        paths = new string[]{
        "Textures/UI/welcom_page",
        "Textures/UI/welcom_page_1",
        };
        

        // The order is shuffled in place, so which welcome page shows first varies between runs.
        arrRandomSort(ref paths, paths.Length);

        _img = GetComponent<Image>();

        tex2ds = new Texture2D[paths.Length];

        for (int i = 0; i < paths.Length; i++)
        {
            Texture2D tex2d = UGUItools.loadAssets<Texture2D>(paths[i]);
            tex2ds[i] = tex2d;
        }

        _time = TIME_SETTING;
    }

    protected override void GameOnDestroy()
    {
    }

    protected override void GameStart()
    {
    }

    protected override void GameUpdate()
    {
        if (tex2ds == null || tex2ds.Length < 1)
        {
            return;
        }

        // Because the timer starts at 4 s, the first switch happens only after four seconds, and
        // the Image keeps its existing sprite until then.
        _time -= Time.deltaTime;
        if (_time < 0)
        {
            // The index wraps before use, so it stays in range: with two textures it goes 0, 1, 0,
            // 1.
            _i %= tex2ds.Length;

            Texture2D tex2d = tex2ds[_i];

            UGUItools.addSprite(tex2d, _img, new Rect(0, 0, tex2d.width, tex2d.height));

            _time = TIME_SETTING;

            _i++;
        }
    }

    /// <summary>
    /// Swaps each slot with a random slot from 0 to maxLen - 1, skipping self-swaps.
    /// </summary>
    void arrRandomSort(ref string[] arr,int maxLen) 
    {
        System.Random r = new System.Random();
        int index = 0;
        string tempStr = string.Empty;
        for (int i = 0; i < arr.Length; i++)
        {
            index = r.Next(0, maxLen);
            if (index != i)
            {
                tempStr = arr[i];
                arr[i] = arr[index];
                arr[index] = tempStr;
            }
        }
    }

}
