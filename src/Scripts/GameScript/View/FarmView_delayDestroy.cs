/*
 * Destroys its own GameObject once a countdown runs out; the static Add attaches it to a transform
 * and sets the delay, which is 1 second by default.
 */
using UnityEngine;

namespace melbeVo
{
    // 延时删除自己的物体，如农场中的渲染动物
    public class DelayDestroy : ViewBasic
    {
        private float m_DelayTime = 1f;

        public void Init(float delay)
        {
            m_DelayTime = delay;
        }

        protected override void GameAwake()
        {

        }

        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {
            m_DelayTime -= Time.deltaTime;

            // A delay of zero or less destroys the object on the first update.
            if(m_DelayTime <= 0)
                Destroy(this.gameObject);
        }

        protected override void GameOnDestroy()
        {

        }

        public static DelayDestroy Add(Transform tf, float delay)
        {
            if (tf == null || tf.gameObject == null)
                return null;

            DelayDestroy compScript = tf.gameObject.AddComponent<DelayDestroy>();
            compScript.Init(delay);
            return compScript;
        }
    }
}
