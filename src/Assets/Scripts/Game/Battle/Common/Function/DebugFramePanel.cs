using UnityEngine;
using UnityEngine.UI;


#if UNITY_EDITOR // Platform is Editor or Standalone
#endif
namespace melbeVo
{
    public class DebugFps : DebugFpsBase
    {
        [SerializeField]
        bool _showFPS = false;

        protected override void GameStart ()
        {
            showFPS = _showFPS;
            //替换掉原psFps位置，使用场景下的调试
            Canvas c = GameConfig.CANVAS_FOR_LOADING_NO_CAMERA_2D;
            c.sortingOrder = -99;
            GameObject go = c.gameObject;

            tt = go.transform.FindChild ("RateImage/Text").GetComponent<Text> ();
            go.transform.FindChild ("RateImage").gameObject.SetActive (false);
            tt.gameObject.SetActive (false);
        }
    }
}
