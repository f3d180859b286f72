/*
 * Counts aliveTimelen down by frame time and destroys the owning GameObject once it drops below
 * zero. Callers can change the 2 s default right after AddComponent, before the first update, as
 * the tip does with 1.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 评价特效管理，可重复调用
    /// </summary>
    public class EvaluateEffect : ViewBasic
    {
        /// <summary>
        /// 存活时间
        /// </summary>
        public float aliveTimelen = 2f;

        Text resultText;
        Text scoreText;

        protected override void GameAwake()
        {
            
        }
        protected override void GameOnDestroy()
        {
            
        }
        protected override void GameStart()
        {
            
        }
        protected override void GameUpdate()
        {
            aliveTimelen -= Time.deltaTime;
            // Using a strict less-than means an exact zero survives one more frame.
            if (aliveTimelen < 0f && gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
