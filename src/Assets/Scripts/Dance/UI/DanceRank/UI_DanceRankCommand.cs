/*
 * Loads the UI_DanceRank prefab from the UI bundle in a coroutine, mounts it under the canvas,
 * fills it with the DanceRankDataUI passed as the first event argument, and plays the results
 * sound. Disposing destroys the view, and the view triggers that itself through RemoveCmd.
 */
using UnityEngine;
using System.Collections;

namespace melbeVo
{
    public class UI_DanceRankCommand : CommandBasic
    {
        /// <summary>
        /// The enum string that the view passes to RemoveCmd to dispose this command.
        /// </summary>
        public static string NAME
        {
            get { return CMD_Enum.UI_DanceRank.ToString(); }
        }

        private UI_DanceRank m_uiDanceRank;

        protected override void OnExecute(IEvent evt)
        {
            // The event value must be an object[] whose first element is a DanceRankDataUI; LoadUI
            // casts it directly.
            global::AssetBundles.AssetBundleManager.StartCoroutine(LoadUI(((object[])evt.GetValue())[0]));
        }

        DanceRankDataUI rankData;

        /// <summary>
        /// m_uiDanceRank is set only inside the load callback, so disposing before loading ends
        /// destroys nothing.
        /// </summary>
        protected override void OnDispose()
        {
            if (m_uiDanceRank != null)
            {
                GameObject.Destroy(m_uiDanceRank.gameObject);
            }
        }

        public override void OnCreate()
        {
        }

        private IEnumerator LoadUI(object _obj)
        {
            string ui_bundle = Enum_Bundle.ui_bundle.ToString();

            yield return global::AssetBundles.AssetBundleManager.StartCoroutine(
                ui_bundle.LoadPrefab("UI_DanceRank", (obj) =>
                {
                    //在ui_canvas目录下挂载自己的UI界面
                    UI_DanceRank _ui = obj.createCompByPrefab<UI_DanceRank>(
                        global::GameConfig.CANVAS.gameObject);
                    // The rotation is reset so the view sits flat on the canvas.
                    _ui.transform.localRotation = Quaternion.Euler(Vector3.zero);

                    rankData = (DanceRankDataUI)_obj;

                    //填充界面数据
                    _ui.InitData(rankData);

                    m_uiDanceRank = _ui;

                    //结算播放音效
                    global::GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
                }));
        }
    }
}
