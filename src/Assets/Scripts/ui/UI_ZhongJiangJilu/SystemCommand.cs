/*
 * Shows system message boxes: each execute reads the first event argument as the message text. A
 * MessageBox.msgType of 0 uses the simple box; any other value uses the full box. loadMessageBox
 * polls the shared message node every 0.1 seconds until the wanted component appears, starting a
 * single asset bundle load, then stores the node's Canvas and passes the component on. setInfo
 * then sets the canvas camera and shows the text. The full box is kept in a static field and
 * reused once loaded. The simple box is fetched through the coroutine each time.
 */
using AssetBundles;
using System.Collections;
using UnityEngine;
namespace melbeVo
{
    public class SystemCommand : CommandBasic
    {
        Canvas messageboxCanvas; //Message消息弹窗画布
        Camera ui_camera_home;
        public static string NAME
        {
            get
            {
                return CMD_Enum.SystemModle.ToString();
            }
        }
        private string ui_messagebox = "UI_FixedMessageBox";
        private string ui_simplemessagebox = "UI_SimpleMessageBox";

        /// <summary>
        /// Static, so every SystemCommand instance shares the loaded boxes.
        /// </summary>
        private static SystemMessageBoxPanel _simple_msgBox;
        private static SystemMessageBoxPanel _full_msgBox;


        private static SystemMessageBoxPanel simple_msgBox { get { return _simple_msgBox; } }
        private static SystemMessageBoxPanel full_msgBox { get { return _full_msgBox; } }


        /// <summary>
        /// True while the full box is loading; full-box messages that arrive then are dropped.
        /// </summary>
        bool locked = false;


        public override void OnCreate()
        {
            keep = true;
            facade.RegisterCmd(typeof(NoticeCommand), NoticeCommand.NAME);

        }

        protected override void OnExecute(IEvent evt)
        {
            // A SystemProxy is created only when none is registered under NAME.
            bool hasIt = Facade.instance.HasProxy(NAME);
            if (!hasIt)
            {
                proxy = new SystemProxy(NAME);
            }

            object[] args = evt.GetValue() as object[];
            // An empty argument array or a null first argument shows nothing.
            if (args.Length <= 0 || args[0] == null)
            {
                return;
            }
            DebugTool.LogRed(" info type : "+MessageBox.msgType);
            //提示窗口是左下角的
            if (MessageBox.msgType == 0)
            {

            AssetBundleManager.StartCoroutine(loadMessageBox<SystemMessageBoxPanel>
                    (ui_simplemessagebox, delegate(SystemMessageBoxPanel uiobj)
                    {
                        _simple_msgBox = uiobj;
                        setInfo(evt, simple_msgBox);
                    }), string.Empty);
            }
            else //中间的提示框，带有确定和取消选项
            {
                if (locked)
                {
                    return;
                }
                // The first full-box message starts the load; later ones reuse the cached panel
                // directly.
                if (full_msgBox == null)
                {

                    DebugTool.LogRed("a info type : " + MessageBox.msgType);
                    locked = true;
                    AssetBundleManager.StartCoroutine(loadMessageBox<SystemMessageBoxPanel>
                        (ui_messagebox, delegate(SystemMessageBoxPanel uiobj)
                        {
                            _full_msgBox = uiobj;
                            locked = false;
                            setInfo(evt, full_msgBox);
                        }), string.Empty);
                }
                else
                {
                    DebugTool.LogRed("b info type : " + MessageBox.msgType);
                    setInfo(evt, full_msgBox);
                }
            }

        }
        private void setInfo(IEvent evt, SystemMessageBoxPanel msgBoxUI)
        {
            // The UI camera is looked up by name once and cached; Camera.main is used while it
            // cannot be found.
            if (ui_camera_home == null)
            {
                GameObject cameraGo = GameObject.Find(Enum_CameraName.UI_Camera.ToString());
                if (cameraGo != null)
                {
                    ui_camera_home = cameraGo.GetComponent<Camera>();
                }
            }
            if (ui_camera_home != null)
            {
                messageboxCanvas.worldCamera = ui_camera_home;
                DebugTool.LogRed("homeUIcamera");
            }
            else
            {
                messageboxCanvas.worldCamera = Camera.main;
                DebugTool.LogRed("Maincamera");
            }
            messageboxCanvas.planeDistance = 0.32f;

            if (!msgBoxUI.gameObject.activeSelf)
                msgBoxUI.gameObject.SetActive(true);

            // The message text is args[0] cast to string; ShowBox gets it after Show.
            if (msgBoxUI != null && evt.GetValue() as object[] != null && (evt.GetValue() as object[]).Length > 0)
            {
                msgBoxUI.Show();
                string info = (string)(evt.GetValue() as object[])[0];
                msgBoxUI.ShowBox(info);
            }
        }
        /// <summary>
        /// The loading flag keeps each call to a single bundle load. The loop ends only when the
        /// cloned object has put the component on the message node; if it is already there, the
        /// loop is skipped.
        /// </summary>
        IEnumerator loadMessageBox<T>(string assetName, System.Action<T> callback) where T : Behaviour
        {
            GameObject go = UIHelper.getMessageNode().gameObject;
            T obj = go.GetComponent<T>();
            bool loading = false;

            while (obj == null)
            {
                if (!loading)
                {
                    loading = true;
                    UGUItools.LoadAssetByAssetBundle<T>(AppendHotRes.GetResPath(assetName), assetName, delegate(T uiobj)
                    {
                        UGUItools.CloneNew(UIHelper.getMessageNode(), uiobj, false, true);
                        canvasSetActive(true);
                    });
                }
                yield return new WaitForSeconds(0.1f);
                obj = go.GetComponent<T>();
                if (obj != null)
                    break;
            }
            // The Canvas is read from the same message node, and setInfo needs it to assign the
            // camera.
            messageboxCanvas = go.GetComponent<Canvas>();
            callback(obj);
        }
        private void canvasSetActive(bool active)
        {
            if (messageboxCanvas != null)
            {
                messageboxCanvas.gameObject.SetActive(active);
            }
        }
        protected override void OnDispose()
        {

        }
    }
}
