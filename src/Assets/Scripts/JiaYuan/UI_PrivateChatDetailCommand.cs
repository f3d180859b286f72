using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 创建日期	2020-12-08 14:25:39
    /// UI_PrivateChatDetailCommand.cs
    /// 私聊细节
    /// </summary>
    public class UI_PrivateChatDetailCommand : CommandBasic
    {
        private UI_PrivateChatDetail _view;

        /****************************************
        * This function is a static function. 
        * it sets the command name 
        * 此方法为静态方法，设置命令名称。
        *****************************************/
        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_PrivateChatDetail.ToString();
            }
        }

        /****************************************
        * This function is a command initialization method, all the initialization code should be written here. 
        * all module will be initial at game load progress, so don't do other thing in the function.
        * 此方法为控制器初始化的方法，程序启动时会加载所有模块，所以这里不要做其他加载性动作。
        *****************************************/
        public override void OnCreate()
        {
            // The proxy is keyed by NAME; the view looks it up with this same key.
            proxy = new UI_PrivateChatDetailProxy(NAME);



        }

        /****************************************
         * This function is a command execute method, the function will be invoked by facade.ExecuteCmd. 
         * this method is the entrance of Controller,it how to handle logical is depend on developer.
         * 此方法为控制器执行的方法，执行MVC.ExecuteCmd时会调用。
         * 控制器的入口，怎么处理逻辑完全在于开发者。
        *****************************************/
        protected override void OnExecute(IEvent evt)
        {
            // The event value must be an object[], or the cast throws.
            object[] args = (object[])evt.GetValue();
            // Exactly one argument, the init data, is expected. Any other count is dropped without
            // a message.
            if (args == null || args.Length != 1)
            {
                return;
            }
            UI_PrivateChatDetailProxy.PrivateChatDetailInitData data = (UI_PrivateChatDetailProxy.PrivateChatDetailInitData)args[0];

            // The prefab loads through a callback. Until it runs, _view stays null, so each
            // execute in that window starts its own load.
            if (_view == null)
            {
                GameObject canvas = UGUItools.RootCanvasGo_DOWN;
                // With no root canvas the request is dropped and nothing opens.
                if (canvas != null)
                { 
                    UGUItools.LoadAssetByAssetBundle<GameObject>("ui_bundle", "UI_PrivateChatDetail", delegate (GameObject obj)
                    {
                        //创建界面并保持本地状态为（0,0,0）
                        GameObject ui_go = UGUItools.CreateCompByPrefab(obj, canvas);
                        //设置管理文件
                        _view = UGUItools.addCompTo<UI_PrivateChatDetail>(ui_go);
                        // Deactivated before the mediator and InitData, so the view shows only
                        // through InitData's TryShow.
                        ui_go.gameObject.SetActive(false);
                        mediator = new UI_PrivateChatDetailMediator(_view, NAME);

                        _view.InitData(data);
                    });
                }
            }
            else
            { 
                _view.InitData(data);
            }
        }

        /****************************************
         * This function is a controller dispose method, all code that release assets will be written here.
         * 控制器释放方法，所有资源释放的代码都写这部分。
        *****************************************/
        protected override void OnDispose() { }
    }
}
