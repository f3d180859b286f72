/*
 * Counts frames and unscaled time each update. Once at least one second has built up, it writes
 * the rounded average to tt if showFPS is on, then resets both counters. For example, 58 frames in
 * 1.02 s gives 56.86 + 0.5 = 57.36, shown as 57.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 帧率显示: showFPS 打开时每秒把帧率写到 tt 上
    /// </summary>
    public class DebugFpsBase : ViewBasic
    {
        protected bool showFPS;
        protected Text tt;

        private int frames;
        private float elapsed;

        protected override void GameUpdate()
        {
            frames++;
            // Unscaled time keeps counting while timeScale is 0.
            elapsed += Time.unscaledDeltaTime;
            if (elapsed < 1f)
            {
                return;
            }
            if (showFPS && tt != null)
            {
                tt.gameObject.SetActive(true);
                tt.text = "FPS: " + (int)(frames / elapsed + 0.5f);
            }
            // The counters reset every second even when nothing is shown.
            frames = 0;
            elapsed = 0f;
        }
    }
}
