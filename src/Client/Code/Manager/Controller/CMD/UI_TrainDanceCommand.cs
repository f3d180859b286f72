/*
 * Creates the dance proxy when the command is created and, when executed, loads and shows the
 * dance training view. LoadUI waits for the UI camera, loads the prefab from the UI bundle, places
 * it under the canvas with zero rotation and attaches a mediator. It initializes the proxy before
 * the view, because the view's InitData reads proxy state and may start training. OnDispose
 * destroys the view object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using melbeVo;
using AssetBundles;

namespace melbeVo
{
    public class UI_TrainDanceCommand : CommandBasic
    {
        private GameObject _Canvas;
        private UI_TrainDance _uiTrainDance;

        /// <summary>
        /// m_uiTrainDanceGO holds the loaded prefab; _uiTrainDance is the instance created under
        /// the canvas.
        /// </summary>
        private GameObject m_uiTrainDanceGO;
        private UI_TrainDance m_uiTrainDanceUI;

        /// <summary>
        /// Key under which the proxy is fetched and the mediator is named.
        /// </summary>
        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_TrainDance.ToString();
            }
        }

        protected override void OnExecute(IEvent evt)
        {
            AssetBundleManager.StartCoroutine(LoadUI(), string.Empty);
        }

        private IEnumerator LoadUI()
        {
            yield return BundleKit.NeedUI_camera();

            _Canvas = GameConfig.CANVAS.gameObject;
            string ui_bundle = Enum_Bundle.ui_bundle.ToString();

            yield return AssetBundleManager.StartCoroutine
            (
                UIHelper.LoadPrefab
                (
                    ui_bundle,
                    "UI_TrainDance",
                    delegate(GameObject obj)
                    {
                        m_uiTrainDanceGO = obj;

                        _uiTrainDance = UGUItools.createCompByPrefab<UI_TrainDance>(m_uiTrainDanceGO, _Canvas, true, true);
                        _uiTrainDance.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        mediator = new UI_TrainDanceMediator(_uiTrainDance, NAME);
                        danceProxy().InitData();
                        SocialDanceDataUI m = new SocialDanceDataUI();
                        _uiTrainDance.InitData(m);
                    }
                ),
                string.Empty
            );
        }

        protected override void OnDispose()
        {
            m_uiTrainDanceGO = null;
            if (_uiTrainDance != null)
            {
                GameObject.Destroy(_uiTrainDance.gameObject);
            }
        }

        /// <summary>
        /// The same proxy the view fetches, created under NAME in OnCreate.
        /// </summary>
        private UI_TrainDanceProxy danceProxy()
        {
            return (UI_TrainDanceProxy)facade.GetProxy(NAME);
        }

        public override void OnCreate()
        {
            proxy = new UI_TrainDanceProxy(NAME);
        }
    }
}
