/*
 * Loads an effect prefab from an asset bundle, clones it under the requested parent at a local
 * position and rotation, and schedules its destruction after data.Time seconds when that is
 * positive. The data object is read inside the load callback, so changes made to it before the
 * load finishes take effect.
 */
using UnityEngine;
using melbeVo;

/// <summary>
/// 播放特效: 从资源包加载特效预制体放到 Parent 下, Time 秒后删掉
/// </summary>
public static class EffectHelper
{
    public class EffectData
    {
        public string Bundle;
        public string Prefab;
        public Transform Parent;
        /// <summary>在 Parent 下的位置</summary>
        public Vector3 Pos;
        /// <summary>在 Parent 下的角度</summary>
        public Vector3 Rot;
        /// <summary>持续秒数, 不大于 0 时不删</summary>
        public float Time;
        /// <summary>先删掉 Parent 下同名的旧特效</summary>
        public bool DeleteOld;
    }

    public static void PlayFx(EffectData data)
    {
        if (data == null || string.IsNullOrEmpty(data.Prefab))
        {
            return;
        }
        UGUItools.LoadAssetByAssetBundle<GameObject>(data.Bundle, data.Prefab, delegate (GameObject prefab)
        {
            // The second test skips a parent that was given but destroyed during the load; a
            // parent that was null from the start passes. ReferenceEquals sees only the C#
            // reference, while Unity's == also detects destruction.
            if (prefab == null || (!ReferenceEquals(data.Parent, null) && data.Parent == null))
            {
                return;
            }
            if (data.DeleteOld)
            {
                // With a null Parent, CleanChildren returns without removing anything.
                UGUItools.CleanChildren(data.Parent, prefab.name);
            }
            GameObject fx = UIHelper.CloneGo(data.Parent, prefab, 1f, false, false, false);
            fx.transform.localPosition = data.Pos;
            fx.transform.localEulerAngles = data.Rot;
            if (data.Time > 0f)
            {
                Object.Destroy(fx, data.Time);
            }
        });
    }
}
