/*
 * On the first execute, creates the collect-guide view on a cloned GameObject, attaches a mediator
 * and calls InitData. Later executes only call InitData again, which restarts the guide from its
 * first record.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_CollectGuiderCommand : CommandBasic
    {
        public static string NAME
        {
            get { return CMD_Enum.UI_CollectGuider.ToString(); }
        }

        private UI_CollectGuider _view;

        public override void OnCreate()
        {
            // The proxy is registered under the same NAME that the view later uses to look it up.
            proxy = new UI_CollectGuiderProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                GameObject go = UIHelper.CloneGo(null, null, 1f, false);
                go.name = "ColletGuider";
                _view = go.AddComponent<UI_CollectGuider>();
                mediator = new UI_RaisePetMediator(_view, NAME);
                _view.InitData(null);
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
