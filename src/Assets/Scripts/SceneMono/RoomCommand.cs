/*
 * Connects the room scene to the command, proxy and mediator framework. DoRegister stores the
 * entry data, replaces any earlier RoomCommand registration and loads the scene bundle. The
 * command's OnCreate makes a new RoomProxy, and OnExecute builds the RoomScene view and its
 * mediator once. Disposing the mediator destroys the scene object.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 房间场景命令: 场景加载完执行, 创建房间数据代理和场景显示对象
    /// </summary>
    public class RoomCommand : CommandBasic
    {
        private RoomScene _scene = null;

        public static string NAME
        {
            get { return CMD_Enum.RoomScene.ToString(); }
        }

        public override void OnCreate()
        {
            proxy = new RoomProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // A repeated execute reuses the scene already built instead of creating a second one.
            if (null == _scene)
            {
                _scene = UGUItools.createCompByName<RoomScene>("RoomScene", null);
                mediator = new RoomMediator(_scene, NAME);
            }
        }

        protected override void OnDispose()
        {
            // Disposing the room command also removes the friend-room UI command.
            facade.RemoveCmd(UI_RoomFriendCommand.NAME);
        }
    }

    /// <summary>
    /// 房间场景的中介: 命令移除时销毁场景对象
    /// </summary>
    public class RoomMediator : MediatorBasic
    {
        public RoomMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
        }

        protected override void OnDispose()
        {
            if (view != null)
            {
                Object.Destroy(view.gameObject);
            }
        }

        /// <summary>
        /// 进入房间 (自己的或好友的): 每次进入都用新的房间命令和数据, 加载房间场景, 场景加载完执行房间命令
        /// </summary>
        public static void DoRegister(RoomProxy.RegisterData data)
        {
            RoomProxy.registerData = data;
            // Removing before registering means each room entry gets a new command, and so a new
            // proxy, instead of the previous room's state.
            Facade.instance.RemoveCmd(RoomCommand.NAME);
            Facade.instance.RegisterCmd(typeof(RoomCommand), RoomCommand.NAME);
            BundleKit.CreateScene(typeof(RoomCommand), Enum_Bundle.roomscene_bundle.ToString(), "Room", CMD_Enum.RoomScene);
        }
    }
}
