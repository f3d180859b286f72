/*
 * Moves the object along a parabolic arc to a target. InitData records the start point and derives
 * the arc height, and each update places the object by elapsed time until it arrives.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 抛物线飞行: 从当前位置以 Angle 度的仰角抛向 Target, 用 time 秒飞到
    /// </summary>
    public class Radar : ViewBasic
    {
        public class RadarData : IData
        {
            public float time = 0.5f;
            public Vector3 Target;
            public float Angle = 45f;
        }

        private RadarData _data;
        private Vector3 _start;
        private float _height;
        private float _elapsed;

        public override void InitData(IData data)
        {
            _data = data as RadarData;
            if (_data == null)
            {
                return;
            }
            _start = transform.position;
            _elapsed = 0f;
            // 抛物线 y = 4h t(1-t) 起点的斜率为 tan(Angle)
            _height = Vector3.Distance(_start, _data.Target) * (float)System.Math.Tan(_data.Angle * Mathf.Deg2Rad) / 4f;
        }

        protected override void GameUpdate()
        {
            if (_data == null)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            // A time of zero or less jumps straight to the target.
            float t = _data.time > 0 ? Mathf.Clamp01(_elapsed / _data.time) : 1f;
            // With a distance of 8 and an angle of 45 degrees the height is 2, so at the midpoint
            // t = 0.5 the object sits 4*2*0.25 = 2 above the straight line; the distance includes
            // any vertical gap.
            transform.position = Vector3.Lerp(_start, _data.Target, t) + Vector3.up * (4f * _height * t * (1f - t));
            if (t >= 1f)
            {
                // Clearing the data stops further updates and leaves the object exactly at Target.
                _data = null;
            }
        }
    }
}
