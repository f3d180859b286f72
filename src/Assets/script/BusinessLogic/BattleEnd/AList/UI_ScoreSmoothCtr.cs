/*
 * Slides the ScoreImage child toward a target x called limit by a fixed number of units each
 * frame. A downward move also shrinks the grid's left padding. If the target is not reached within
 * cd_time (1 s), the image snaps to it. InitData computes the target and the direction, and
 * GameUpdate does the stepping.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 分数条平滑移动
    /// </summary>
    public class ScoreSmoothCtr : ViewBasic
    {

        GridLayoutGroup scoreProgerssGrid = null;

        Transform scoreTrans = null;


        //时间差，每一帧累加
        private float delta_time = 0f;
        //cd时间上限
        private int cd_time = 1;

        //移动速度

        int per = 1;


        bool isStartCD = false;//启动cd

        bool isCanUP = false;

        bool isCanDown = false;

        int limit;

        protected override void GameAwake()
        {

        }

        void initUI()
        {
            if(scoreProgerssGrid == null)
            {
                scoreProgerssGrid = this.GetComponent<GridLayoutGroup>();
                scoreTrans = scoreProgerssGrid.transform.FindChild("ScoreImage");
                // The image is shifted 10 units right once, on the first initialisation only.
                scoreTrans.localPosition += new Vector3(10f, 0f, 0f);
            }
        }

        protected override void GameStart()
        {
        }

        public void InitData(float left_percent, int total_num)
        {

            initUI();
            UIHelper.SetActive(true, gameObject);
            float per_num = left_percent;
            // For example, a left_percent of 0.5 and a total_num of 400 give limit = -200 + 200 =
            // 0 and per = 4 units per frame. With a total_num under 100, per becomes 0, and only
            // the 1 s timeout moves the image.
            limit = -200 + (int)(per_num * total_num);
            per = (int)(0.01f * total_num);

            isStartCD = true;

            // The padding and the image position are compared separately. Both isCanUP and
            // isCanDown can therefore end up true, in which case both branches below run each
            // frame and share delta_time.
            if(scoreProgerssGrid.padding.left > limit)
            {
                isCanDown = true;
            }
            else
            {
                isCanUP = true;
            }

            if(scoreTrans.localPosition.x > limit)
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
            if(isStartCD)
            {
                if(isCanUP)
                {
                    // The step is per frame, not scaled by time. The real speed therefore depends
                    // on frame rate, with the 1 s timeout as the bound.
                    delta_time += Time.deltaTime;


                    if (delta_time < cd_time)
                    {
                        scoreTrans.localPosition += new Vector3(per, 0, 0);

                        if (scoreTrans.localPosition.x >= limit)
                        {
                            scoreTrans.localPosition = new Vector3(limit, 0f, 0f);

                            delta_time = 0f;
                            isCanUP = false;
                            isStartCD = false;

                        }
                    }
                    else
                    {
                        // On timeout the image is placed exactly at the limit and the animation
                        // stops.
                        scoreTrans.localPosition = new Vector3(limit, 0f, 0f);

                        delta_time = 0f;
                        isCanUP = false;
                        isStartCD = false;

                    }
                }

                if(isCanDown)
                {
                    delta_time += Time.deltaTime;

                    if (delta_time < cd_time)
                    {
                        // Moving down also reduces the grid's left padding by the same step, which
                        // shifts the laid-out children.
                        scoreProgerssGrid.padding.left -= per;

                        scoreTrans.localPosition -= new Vector3(per, 0, 0);

                        if (scoreTrans.localPosition.x <= limit)
                        {
                            scoreTrans.localPosition = new Vector3(limit, 0f, 0f);

                            delta_time = 0f;
                            isCanDown = false;
                            isStartCD = false;

                        }
                    }
                    else
                    {
                        scoreTrans.localPosition = new Vector3(limit, 0f, 0f);

                        delta_time = 0f;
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
