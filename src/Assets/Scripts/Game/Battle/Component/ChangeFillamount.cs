/*
 * Animates an Image's fillAmount toward a target ratio. InitData sets the target and the
 * direction, and GameUpdate then moves the fill by a fixed step each frame. The animation ends
 * when the fill reaches the target or when cd_time seconds have passed, whichever comes first;
 * either way the fill is set exactly to the target. GameAwake must run before InitData so that
 * curImage exists.
 */
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
/// <summary>
/// image fillmount 逐渐移动至终点
/// </summary>
public class ChangeFillamount : ViewBasic {

    private Image curImage;
    private bool isStartCD = false;
    private bool isCanUP = false;
    private bool isCanDown  = false;

    private float delta_time = 0;  //时间间隔
    private float cd_time = 1f;
    /// <summary>
    /// The step is applied once per frame, not per second. At 60 fps, one second of steps covers
    /// about 0.6 of the bar, and the timeout snaps the rest.
    /// </summary>
    private float per = 0.01f;  //每隔0.01杆长  共执行1秒
    private float limit = 0;    //当前进度条极限值
	// Use this for initialization
	protected override void GameAwake () {
        curImage = GetComponent<Image>();
        curImage.fillAmount = 0;
    }

    protected override void GameStart()
    {
		
	}

    /// <summary>
    /// Sets the bar to full at once and leaves the flags unchanged, so an animation already running
    /// continues from 1.
    /// </summary>
    public void setFillamount()
    {
        curImage.fillAmount = 1f;
    }

    public void InitData(float total_limit,float basic_limit)
    {
        UIHelper.SetActive(true,gameObject);
        // Example: total 30 and basic 60 give 0.5. Values above 1 or below 0 are clamped just
        // below.
        limit = total_limit / basic_limit;
        if (curImage == null)
            return;

        if (limit >= 1f)
        {
            limit = 1;
        }
        else if (limit <= 0)
        {
            limit = 0;
        }
        isStartCD = true;
        // A fill equal to the target takes the upward path, which reaches the target and stops on
        // the next frame.
        if (curImage.fillAmount > limit)
        {
            isCanDown = true;
        }
        else
        {
            isCanUP = true;
        }

    }


    protected override void GameUpdate()
    {
        if (isStartCD)
        {
            if(isCanUP)
            {
                delta_time += Time.deltaTime;
                // delta_time accumulates across frames, so a long move is cut off after cd_time
                // and snapped to limit in the else branch.
                if (delta_time < cd_time)
                {
                    curImage.fillAmount += per;
                    if (curImage.fillAmount >= limit)
                    {
                        curImage.fillAmount = limit;
                        delta_time = 0;
                        isCanUP = false;
                        isStartCD = false;
                    }
                }
                else
                {
                    curImage.fillAmount = limit;
                    delta_time = 0;
                    isCanUP = false;
                    isStartCD = false;
                }
            }

            if(isCanDown)
            {
                delta_time += Time.deltaTime;
                if (delta_time < cd_time)
                {
                    curImage.fillAmount -= per;
                    if (curImage.fillAmount <= limit)
                    {
                        curImage.fillAmount = limit;
                        delta_time = 0;
                        isCanDown = false;
                        isStartCD = false;
                    }
                }
                else
                {
                    curImage.fillAmount = limit;
                    delta_time = 0;
                    isCanDown = false;
                    isStartCD = false;
                }
            }
           
        }
    }
    protected override void GameOnDestroy()
    {

    }
}
}
