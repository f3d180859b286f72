/*
 * Animates numbers shown in UI Text. RollNumber drives an iTween ValueTo on its own object, which
 * sends each tweened value to OnRollUpdate by name, then calls OnRollComplete, where the exact
 * target is written. RollNumberForBattle starts such a roll from whatever number its Text
 * currently shows. NumericLogic remembers the last value and runs its own half-second linear roll
 * as a coroutine on a component the caller supplies.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 文字上的数字在一段时间内从 from 滚到 to
    /// </summary>
    public class RollNumber : MonoBehaviour
    {
        Text _text;
        string _format = "{0}";
        bool _showSign;
        int _frameInterval = 1;
        int _frames;
        int _to;

        /// <summary>
        /// Returns the RollNumber already on go or adds one, so repeated rolls share one component
        /// and its settings.
        /// </summary>
        public static RollNumber Get(GameObject go)
        {
            return UGUItools.addCompTo<RollNumber>(go);
        }

        /// <summary>
        /// 滚动数字: format 是显示格式, showSign 时正数带 "+", delay 秒后开始, frameInterval 帧刷新一次文字
        /// </summary>
        public void DoRoll(int from, int to, float time, iTween.EaseType easeType = iTween.EaseType.linear, bool showSign = false, string format = "{0}",
            float delay = 0f, bool ignoreTimeScale = false, int frameInterval = 1)
        {
            // Looked up on every roll; without a Text on this object, Show writes nothing.
            _text = GetComponent<Text>();
            _format = format;
            _showSign = showSign;
            _frameInterval = System.Math.Max(frameInterval, 1);
            _frames = 0;
            _to = to;
            // Written immediately, so the start value shows during the delay.
            Show(from);
            iTween.ValueTo(gameObject, iTween.Hash("from", (float)from, "to", (float)to, "time", time, "delay", delay, "easetype", easeType,
                "ignoretimescale", ignoreTimeScale, "onupdate", "OnRollUpdate", "oncomplete", "OnRollComplete"));
        }

        void OnRollUpdate(float value)
        {
            // With frameInterval 3 the text changes on calls 0, 3, 6 and skips the rest;
            // OnRollComplete still writes the exact target.
            if (_frames++ % _frameInterval == 0)
            {
                Show((int)System.Math.Round(value));
            }
        }

        void OnRollComplete()
        {
            Show(_to);
        }

        void Show(int value)
        {
            if (_text != null)
            {
                // With showSign, 5 shows as "+5", while 0 and negatives get no plus; format
                // "{0:D6}" turns 42 into "000042".
                _text.text = (_showSign && value > 0 ? "+" : string.Empty) + string.Format(_format, value);
            }
        }
    }

    public class RollNumData
    {
        public int toNum;
    }

    /// <summary>
    /// 战斗总分: 从显示着的分数滚到新分数 (六位数字)
    /// </summary>
    public class RollNumberForBattle : MonoBehaviour
    {
        public void InitData(RollNumData data)
        {
            Text text = GetComponent<Text>();
            int from;
            // A missing Text, or text that isn't a plain integer, starts the roll from 0; "000042"
            // parses as 42.
            if (text == null || !int.TryParse(text.text, out from))
            {
                from = 0;
            }
            RollNumber.Get(gameObject).DoRoll(from, data.toNum, 0.5f, iTween.EaseType.linear, false, "{0:D6}");
        }
    }
}

namespace melbeVo.UI
{
    /// <summary>
    /// 货币数字: 直接设值, 或在 runner 上滚到新值 (后面接 end)
    /// </summary>
    public class NumericLogic
    {
        public Text tt;
        int _value;

        public void initValue(int value)
        {
            _value = value;
            if (tt != null)
            {
                tt.text = value.ToString();
            }
        }

        /// <summary>
        /// _value changes at once, so a later call rolls from this target even if this roll is
        /// still running. The value is set directly when asked to, with no runner, or when the
        /// runner is inactive, since an inactive object can't start coroutines.
        /// </summary>
        public void valueTo(int value, bool isImmediately, MonoBehaviour runner, string end = "")
        {
            int from = _value;
            _value = value;
            if (isImmediately || runner == null || !runner.isActiveAndEnabled)
            {
                if (tt != null)
                {
                    tt.text = value + end;
                }
                return;
            }
            runner.StartCoroutine(Roll(from, value, end));
        }

        IEnumerator Roll(int from, int to, string end)
        {
            const float duration = 0.5f;
            for (float t = 0f; t < duration; t += Time.deltaTime)
            {
                if (tt == null)
                {
                    yield break;
                }
                // Rolling from 100 to 200 shows 150 at t = 0.25. The loop ends once t reaches 0.5,
                // and the exact target is written after it.
                tt.text = (int)System.Math.Round(Mathf.Lerp(from, to, t / duration)) + end;
                yield return null;
            }
            if (tt != null)
            {
                tt.text = to + end;
            }
        }
    }
}
