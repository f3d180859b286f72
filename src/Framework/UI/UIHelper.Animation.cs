/*
 * Plays a legacy Animation clip from a coroutine, yielding each frame until the clip stops. With
 * useTimeScale false and timeScale at zero, the loop steps the clip by unscaled time and samples
 * it itself, ending when that time reaches the clip length. A missing clip gives a null state, so
 * the loop is skipped.
 */
using System.Collections;
using UnityEngine;

namespace melbeVo
{
    public static partial class UIHelper
    {
        /// <summary>
        /// 播放动画片段, 等它播完; useTimeScale 为 false 时时间停住 (timeScale 为 0) 也照常播
        /// </summary>
        public static IEnumerator PlayAnimation(Animation animation, string clipName, bool useTimeScale = true)
        {
            AnimationState state = animation[clipName];
            animation.Play(clipName);
            while (state != null && animation.IsPlaying(clipName))
            {
                if (!useTimeScale && Time.timeScale == 0f)
                {
                    state.time += Time.unscaledDeltaTime;
                    animation.Sample();
                    if (state.time >= state.length)
                    {
                        break;
                    }
                }
                yield return null;
            }
        }
    }
}
