/*
 * Animates reward icons from a start point to currency targets on a UI canvas. setFlyEffect clones
 * one icon per count, cycling through items and targets by index, hides each clone and starts a
 * staggered Fly coroutine on runner. Each Fly waits, shows its clone and moves it along a straight
 * line bent down by a sine-shaped drop. It then destroys the clone and dispatches a Fly_End event
 * carrying the target's name and position. Clones in flight are kept in s_flying, so
 * cleanFlyEffect can destroy them all; their coroutines stop at the next null check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace melbeVo.UI
{
    /// <summary>
    /// 奖励飞向货币栏: 复制品从 from 飞到目标, 到达时发 Fly_End (目标名, 目标位置)
    /// </summary>
    public static class FlyObj
    {
        public enum Enum_Fly
        {
            Fly_End,
        }

        /// <summary>
        /// Flight time in seconds, then the extra delay per clone: with count 5 the last clone
        /// starts 0.4 s after the first.
        /// </summary>
        const float FLY_TIME = 0.6f;
        const float INTERVAL = 0.1f;

        static readonly List<GameObject> s_flying = new List<GameObject>();

        /// <summary>
        /// 飞 count 个: 依次取 items 的复制品 (带着 particle 的拖尾) 飞向 targets; noGravity 为 false 时先往下落再飞
        /// </summary>
        public static void setFlyEffect(int count, MonoBehaviour runner, Transform particle, Transform[] items, Transform[] targets,
            Canvas canvas, Camera cam, Transform from, bool noGravity)
        {
            Vector3 start = StartPos(canvas, from);
            for (int i = 0; i < count; i++)
            {
                // With 3 items and count 5, the clones use items 0, 1, 2, 0, 1; targets cycle the
                // same way. Both arrays must be non-empty, since the modulo divides by their
                // length.
                GameObject go = Object.Instantiate(items[i % items.Length].gameObject, canvas.transform, false);
                go.transform.position = start;
                if (particle != null)
                {
                    // The trail is parented to the clone, so it moves and is destroyed with it.
                    Object.Instantiate(particle.gameObject, go.transform, false);
                }
                // Clones stay hidden until their delay passes, so staggered clones don't all
                // appear at the start point together.
                go.SetActive(false);
                s_flying.Add(go);
                // The coroutines belong to runner, so disabling or destroying runner stops them
                // and leaves their clones in s_flying until cleanFlyEffect.
                runner.StartCoroutine(Fly(go, targets[i % targets.Length], start, i * INTERVAL, noGravity));
            }
        }

        static Vector3 StartPos(Canvas canvas, Transform from)
        {
            // A from inside a canvas, or a scene with no main camera, uses the world position as
            // is. Otherwise a scene object is projected through the main camera to the screen and
            // then into canvas space.
            if (from.GetComponentInParent<Canvas>() != null || Camera.main == null)
            {
                return from.position;
            }
            Vector3 local = UIHelper.PosScreen2Canvas(canvas, Camera.main.WorldToScreenPoint(from.position));
            return canvas.transform.TransformPoint(local);
        }

        static IEnumerator Fly(GameObject go, Transform target, Vector3 start, float delay, bool noGravity)
        {
            yield return new WaitForSeconds(delay);
            if (go == null || target == null)
            {
                yield break;
            }
            go.SetActive(true);
            // The drop scales with the clone's world scale, so the sag looks the same at any
            // canvas scale; noGravity gives a straight path.
            float drop = noGravity ? 0f : 100f * go.transform.lossyScale.y;
            for (float t = 0f; t < FLY_TIME; t += Time.deltaTime)
            {
                if (go == null || target == null)
                {
                    yield break;
                }
                float p = t / FLY_TIME;
                // sin(p·π) is 0 at both ends and 1 at p = 0.5, so the clone starts and ends on the
                // line and sags by the full drop halfway. target.position is read every frame, so
                // a moving target is followed.
                go.transform.position = Vector3.Lerp(start, target.position, p) - Vector3.up * (drop * (float)System.Math.Sin(p * System.Math.PI));
                yield return null;
            }
            s_flying.Remove(go);
            if (go != null)
            {
                Object.Destroy(go);
            }
            if (target != null)
            {
                // Dispatched once per clone, and only if the target still exists.
                Facade.instance.DispatchEvent(new GameEvent(Enum_Fly.Fly_End.ToString(), target.name, target.position));
            }
        }

        /// <summary>
        /// 删掉还在飞的
        /// </summary>
        public static void cleanFlyEffect()
        {
            foreach (GameObject go in s_flying)
            {
                if (go != null)
                {
                    Object.Destroy(go);
                }
            }
            s_flying.Clear();
        }
    }
}
