/*
 * Scrolling notice. InitData puts the content just past the right edge of this object's rect and
 * starts it moving. GameUpdate moves it left at a fixed speed until it has fully left on the left
 * side, then hides the object and calls noticeFinish. Prepare caches the rect and text on first
 * use, so it works whether GameStart or InitData runs first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

/// <summary>
/// 滚动公告: 公告文字从显示区右边移到左边, 移完隐藏并通知 noticeFinish (有排队的公告时接着放)
/// </summary>
public class NoticeFlow : ViewBasic
{
    public static Action noticeFinish;

    /// <summary>
    /// 每秒移动的距离
    /// </summary>
    private const float speed = 120f;

    private RectTransform _area;
    private Text _text;
    private bool _flowing;

    protected override void GameStart()
    {
        Prepare();
    }

    protected override void GameUpdate()
    {
        if (!_flowing)
        {
            return;
        }
        Vector3 pos = _text.transform.localPosition;
        pos.x -= speed * Time.deltaTime;
        _text.transform.localPosition = pos;
        // Example: a 600-wide area and a 200-wide text start at x = 400 and stop below -400. That
        // is 800 units at 120 per second, about 6.7 seconds of scaled time.
        if (pos.x < -(_area.rect.width + _text.preferredWidth) / 2f)
        {
            _flowing = false;
            gameObject.SetActive(false);
            if (noticeFinish != null)
            {
                noticeFinish();
            }
        }
    }

    public override void InitData(IData data)
    {
        INoticeVO vo = data as INoticeVO;
        if (vo == null)
        {
            return;
        }
        Prepare();
        gameObject.SetActive(true);
        _text.text = vo.content;
        _text.transform.localPosition = new Vector3((_area.rect.width + _text.preferredWidth) / 2f, 0f, 0f);
        _flowing = true;
    }

    private void Prepare()
    {
        if (_text != null)
        {
            return;
        }
        _area = transform as RectTransform;
        _text = transform.FindChild("Text").GetComponent<Text>();
    }
}
