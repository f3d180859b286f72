/*
 * Opens the level-up window. OnExecute takes an object array holding exactly one LevUpInitData. On
 * the first call it loads the UI_LevUp prefab from the UI bundle under the upper canvas, attaches
 * the view, creates its mediator and passes the data to it. Later calls pass the data straight to
 * the existing view.
 */
using UnityEngine;

 
namespace melbeVo
{
    public class UI_LevUpCommand : CommandBasic
    {
        private UI_LevUp _view;

        public static string NAME { get { return CMD_Enum.UI_LevUp.ToString(); } }

        public override void OnCreate()
        {
            proxy = new UI_LevUpProxy(NAME);
      
        }

        protected override void OnExecute(IEvent evt)
        {
            // Cleared before the payload check, so even an ignored call resets it.
            GameProxy.m_PlayerInfo.m_backToData = null;

            // Any payload that is not a one-element array is ignored.
            if( (object[])evt.GetValue() == null || ((object[])evt.GetValue()).Length != 1)
            {
                return;
            }

            UI_LevUp.LevUpInitData data = (UI_LevUp.LevUpInitData)((object[])evt.GetValue())[0] ;

            if (_view == null)
            {
                GameObject canvas = UGUItools.RootCanvasGo_UP;
                // Without the upper canvas nothing is loaded and the call has no effect.
                if (canvas != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_LevUp",
                                                           (obj) =>
                                                           {
                                                               GameObject go = UGUItools.CreateCompByPrefab(
                                                                   obj as GameObject, canvas, false);

                                                               this._view = UGUItools.addCompTo<UI_LevUp>(go, null);
                                                               // The object starts inactive; the view shows itself
                                                               // through TryShow once its gates pass.
                                                               go.gameObject.SetActive(false);

                                                               mediator = new UI_LevUpMediator(_view, NAME);

                                                               _view.InitData(data);
                                                           });
                }
            }
            else
            {
                // The existing view is reused and restarts its flow through InitData.
                _view.InitData(data);
            }
        }

        protected override void OnDispose()
        {

        }
       
    }
}
