/*
 * Holds shared game resources in static fields: music clips, numbered sprite arrays, loading tips
 * and a filter word string. Nothing here loads or checks them; they stay null until other code
 * assigns them.
 */
using UnityEngine;

/// <summary>
/// 游戏启动时放好的公共资源: 背景音乐, 数字图片, 加载提示, 屏蔽词
/// </summary>
public static class ResMgr
{
    public static AudioClip[] audioClips;
    public static AudioClip loadingMusic;
    public static AudioClip loginSceneMusic;
    public static AudioClip homeBGMusic;
    public static AudioClip friendBGMusic;
    public static AudioClip battleBGMusic;

    public static Sprite[] numericSprite1;
    public static Sprite[] numericSprite2;
    public static Sprite[] numericSprite3;
    public static Sprite[] numericSprite4;
    public static Sprite[] numericSprite5;
    public static Sprite[] numericSprite6;
    public static Sprite[] numericSprite7;
    public static Sprite[] numericSprite8;
    public static Sprite[] numericSprite9;

    public static string[] ab_loading_tips;
    public static string filterWords;
}
