/*
 * Opens the action screen. On the first run it builds the view and its mediator under the canvas,
 * and later runs reuse them. The entry mode from the event payload is stored on UI_ActionProxy,
 * the panel is shown and dimming is signaled, and a motion query request is executed.
 */
using System;

namespace melbeVo
{

    public class UI_ActionCommand: CommandBasic
    {
        UnityEngine.GameObject canvas;
        UI_ActionCtr actionScene;

        public static string NAME {
            get { return CMD_Enum.UI_Action.ToString (); }
        }

        protected override void OnExecute (IEvent evt)
        {
            canvas = GameConfig.CANVAS.gameObject;
            // Only the first execution creates the view and mediator; every later execution reuses
            // the same instance.
            if (null == actionScene)
            {
                actionScene = UGUItools.createCompByName<UI_ActionCtr>("UI_ActionCtr", canvas.gameObject, true, false);
               
                mediator = new UI_ActionMediator (actionScene, NAME);

            }


            // 进入动作界面的方式，决定了关闭界面的时候，最后返回的页面
			if (((object[])evt.GetValue()).Length > 0) {
				// Payload element 0 is unboxed as int and cast to Enum_EnterActionType. Both
				// writes go to fields on the proxy type, so their values persist across executions
				// when the payload is shorter.
				UI_ActionProxy.enterType = (Enum_EnterActionType)(int)((object[])evt.GetValue ())[0];
			}
			// 为了bug 12067 第二次进入动作界面，又跳回了DanceScene
			if (((object[])evt.GetValue()).Length > 1) {
				UI_ActionProxy.IsEnterFromAction = Convert.ToBoolean(((object[])evt.GetValue ())[1]);
			}

            UIHelper.SetActive(true, new UnityEngine.GameObject[]{ actionScene.gameObject});

            facade.DispatchEvent(new GameEvent(Event_Enum.ShowOrHideActionPanel.ToString(), new object[] { true })); // 控制界面亮暗

            C2S_MOTION_QUERY_rqst rqst = new C2S_MOTION_QUERY_rqst();
  
            rqst.execute();
        }

        protected override void OnDispose ()
        {
        }

        public override void OnCreate ()
        {
            this.proxy = new UI_ActionProxy (NAME);
        }
    }
}
