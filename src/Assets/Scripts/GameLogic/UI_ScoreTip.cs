/*
 * Shows a floating score-change tip. The command takes a ScoreTipDataUI from the event, loads the
 * tip prefab once into the upper root canvas, and passes every later call to that same view. The
 * view puts its background at the given position and shows the name and the starting score. A
 * coroutine then rolls the number to the target score and hides the tip once the roll and stay
 * times have passed; a new call restarts that timer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 分数变化提示的数据: 名字, 从多少到多少, 显示的位置
    /// </summary>
    public class ScoreTipDataUI : IData
    {
        public string name = string.Empty;
        public int from;
        public int to;
        public bool isNeedShow;
        public Vector3 initPos = Vector3.zero;
    }

    /// <summary>
    /// 分数变化提示 (得分后飘出, 数字滚动到新分数后消失)
    /// </summary>
    public class UI_ScoreTipCommand : CommandBasic
    {
        public static string NAME
        {
            get { return CMD_Enum.UI_ScoreTip.ToString(); }
        }

        private UI_ScoreTip _view;
        private ScoreTipDataUI _data;

        protected override void OnExecute(IEvent evt)
        {
            object[] args = evt.GetValue() as object[];
            // The payload must be an object array whose first item is the data. Anything else
            // leaves _data null, and the view then returns without showing anything.
            _data = args != null && args.Length > 0 ? args[0] as ScoreTipDataUI : null;
            if (_view != null)
            {
                _view.InitData(_data);
                return;
            }
            // The data is kept in a field, so the load callback shows whatever the latest call
            // passed in, not the data of the call that started the load.
            UGUItools.LoadAssetByAssetBundle(Enum_Bundle.ui_bundle.ToString(), "UI_ScoreTip", (GameObject obj) =>
            {
                _view = UGUItools.createCompByPrefab<UI_ScoreTip>(obj, UGUItools.RootCanvasGo_UP, true, true);
                _view.InitData(_data);
            });
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }
    }

    /// <summary>
    /// 分数变化提示界面
    /// </summary>
    public class UI_ScoreTip : ViewBasic
    {
        public float rollTime = 1f;
        public float stayTime = 1f;

        private Transform m_bgTrans;
        private Text m_nameTex;
        private Text m_scoreTex;

        public override void InitData(IData data)
        {
            ScoreTipDataUI _data = data as ScoreTipDataUI;
            // Children are looked up once, on the first call, even when that call brings no data.
            if (m_bgTrans == null)
            {
                m_bgTrans = transform.FindChild("bg");
                m_nameTex = m_bgTrans.FindChild("name").GetComponent<Text>();
                m_scoreTex = m_bgTrans.FindChild("score").GetComponent<Text>();
            }
            if (_data == null)
            {
                return;
            }
            UIHelper.SetActive(true, gameObject);
            m_bgTrans.localPosition = _data.initPos;
            m_nameTex.text = _data.name;
            m_scoreTex.text = _data.from.ToString();
            // Stopping the old coroutine keeps an earlier tip's hide timer from cutting this one
            // short. For example, with a 1 s roll and a 1 s stay, a tip shown 1.5 s after another
            // one still stays up for the full 2 s.
            StopAllCoroutines();
            StartCoroutine(roll(_data));
        }

        IEnumerator roll(ScoreTipDataUI data)
        {
            RollNumber.Get(m_scoreTex.gameObject).DoRoll(data.from, data.to, rollTime);
            yield return new WaitForSeconds(rollTime + stayTime);
            UIHelper.SetActive(false, gameObject);
        }
    }
}
