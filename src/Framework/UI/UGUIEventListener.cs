/*
 * Pointer callbacks attached to UI objects, with an optional button sound. Get finds or adds the
 * listener and overwrites its sound settings on each call, while delegates already set stay.
 * UGUIEventListener plays the sound on press, release or click depending on soundType, and
 * UGUIBtnListener plays it on click; both pass it through PlaySound to GameBasic.PlayClickAudio.
 * The handlers only run when Unity's event system raycasts to the object.
 */
using melbeVo;
using UnityEngine;
using UnityEngine.EventSystems;

public delegate void VoidDelegate(GameObject go);

/// <summary>
/// 点击/按下/抬起的回调, 挂在被点的对象上; isLoudspeaker 时在 soundType 指定的时刻 (按下、抬起, 其它为点击) 播放音效 sound
/// </summary>
public class UGUIEventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;

    string sound;
    bool isLoudspeaker;
    Enum_Key soundType;

    /// <summary>
    /// Calling Get again on the same object replaces these settings; soundType None, or any value
    /// but Down, Up and up, plays the sound on click.
    /// </summary>
    public static UGUIEventListener Get(GameObject go, string sound = null, bool isLoudspeaker = true, Enum_Key soundType = Enum_Key.None)
    {
        UGUIEventListener listener = UGUItools.addCompTo<UGUIEventListener>(go);
        listener.sound = sound;
        listener.isLoudspeaker = isLoudspeaker;
        listener.soundType = soundType;
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Down plays on press, Up or up on release, and anything else on click, so a tap plays the
        // sound at most once.
        if (soundType != Enum_Key.Down && soundType != Enum_Key.Up && soundType != Enum_Key.up)
        {
            PlaySound(gameObject, sound, isLoudspeaker);
        }
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (soundType == Enum_Key.Down)
        {
            PlaySound(gameObject, sound, isLoudspeaker);
        }
        if (onDown != null)
        {
            onDown(gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (soundType == Enum_Key.Up || soundType == Enum_Key.up)
        {
            PlaySound(gameObject, sound, isLoudspeaker);
        }
        if (onUp != null)
        {
            onUp(gameObject);
        }
    }

    /// <summary>
    /// 按钮音效交给游戏的点击音效
    /// </summary>
    internal static void PlaySound(GameObject go, string sound, bool isLoudspeaker)
    {
        // A null or empty sound, or isLoudspeaker false, plays nothing.
        if (isLoudspeaker && !string.IsNullOrEmpty(sound))
        {
            GameBasic.PlayClickAudio(go, sound);
        }
    }
}

/// <summary>
/// 按钮的点击/按下回调, 点击时播放音效; 组件关掉时不响应
/// </summary>
public class UGUIBtnListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
    public VoidDelegate onClicked;
    public VoidDelegate onDown;

    string sound;
    bool isLoudspeaker;

    public static UGUIBtnListener Get(GameObject go, string sound = null, bool isLoudspeaker = true)
    {
        UGUIBtnListener listener = UGUItools.addCompTo<UGUIBtnListener>(go);
        listener.sound = sound;
        listener.isLoudspeaker = isLoudspeaker;
        return listener;
    }

    /// <summary>
    /// 用按钮的默认音效, 点击回调设为 clicked
    /// </summary>
    public static UGUIBtnListener Get2(GameObject go, bool isLoudspeaker, VoidDelegate clicked)
    {
        // Sets onClicked and leaves onDown as it was.
        UGUIBtnListener listener = Get(go, Enum_SoundEffect_UI.anniu.ToString(), isLoudspeaker);
        listener.onClicked = clicked;
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The sound plays before the callback runs; this listener has no press or release sound.
        UGUIEventListener.PlaySound(gameObject, sound, isLoudspeaker);
        if (onClicked != null)
        {
            onClicked(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown(gameObject);
        }
    }
}
