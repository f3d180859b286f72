/*
 * Shows a three-star rating that follows an object in world space on the canvas. Awake parks it
 * off-screen at y -1000. InitStarData lights the earned stars and starts tracking, and each update
 * places it at the target plus offsetPos projected onto GameConfig.CANVAS, destroying it once the
 * target is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_StagePointStar : melbeVo.ViewBasic
{
    Transform[] m_starUpTransList;
    Transform[] m_starDownTransList;

    bool m_isStart;
    GameObject m_target;
    public Vector3 offsetPos = new Vector3(0, -2.2f, 0);

    protected override void GameAwake()
    {
        transform.localPosition = new Vector3(0, -1000, 0);
    }

    public void InitStarData(int _star, GameObject _go)
    {
        m_isStart = true;
        m_starUpTransList = melbeVo.UIHelper.FindComsInDirectChilren<Transform>(transform.FindChild("star_up"));
        m_starDownTransList = melbeVo.UIHelper.FindComsInDirectChilren<Transform>(transform.FindChild("star_bg"));
        m_target = _go;

        // _star must be 0 to 3: stars 0 to _star-1 show filled and the rest show their background,
        // so 2 gives two filled stars and a third background star.
        for (int i = 0; i < _star; i++)
        {
            melbeVo.UIHelper.SetActive(true, m_starUpTransList[i].gameObject);
        }

        for (int i = _star; i < 3; i++)
        {
            melbeVo.UIHelper.SetActive(true, m_starDownTransList[i].gameObject);
        }
    }

    protected override void GameOnDestroy()
    { }

    protected override void GameStart()
    { }

    protected override void GameUpdate()
    {
        if (m_isStart)
        {
            // Unity's == reports a destroyed object as null, so destroying the target also removes
            // this rating.
            if (m_target == null)
            {
                m_isStart = false;
                Destroy(this.gameObject);
                return;
            }
            if (this.gameObject != null && m_target != null)
            {
                transform.localPosition = melbeVo.UIHelper.PosWorld2Canvas(m_target.transform.position + offsetPos, GameConfig.CANVAS, null);
            }
        }
    }
}
