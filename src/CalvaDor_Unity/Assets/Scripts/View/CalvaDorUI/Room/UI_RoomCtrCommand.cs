/*
 * Creates UI_RoomCtrProxy when the command is created, and each execution either builds the panel
 * or reopens it. The first execution loads the UI_RoomCtr prefab from the UI bundle, instantiates
 * it hidden under the canvas, adds the view, wires a mediator and calls InitData. Later executions
 * only call InitData, and the view's TryWork shows the panel once its other conditions hold.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 游戏中底部要显示的家具类按钮， 包含家具、灯具、电器、桌椅摆设、床上用品等等等等
    /// </summary>
    public class UI_RoomCtrCommand : CommandBasic
    {

        #region data
        public static string NAME { get { return CMD_Enum.UI_RoomCtr.ToString(); } }
        UI_RoomCtr _view;
        #endregion

        public UI_RoomCtrCommand()
        {

        }

        public override void OnCreate()
        {
            proxy = new UI_RoomCtrProxy(NAME);
        }
        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(
                    Enum_Bundle.ui_bundle.ToString(),
                    "UI_RoomCtr",
                    obj =>
                    {
                        GameObject go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject, false);
                        _view = UGUItools.addCompTo<UI_RoomCtr>(go);
                        go.gameObject.SetActive(false);
                        mediator = new UI_RoomCtrMediator(_view, NAME);
                        _view.InitData(null);
                    });

            }
            else
            {
                _view.InitData(null);
            }
        }
        protected override void OnDispose()
        {

        }
    }
}
