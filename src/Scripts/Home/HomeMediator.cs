/*
 * Mediator for scene commands: disposing it destroys the scene view's GameObject. Its static
 * DoRegister registers the home command and asks BundleKit to load the first of the player's
 * scenes as the home scene.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 场景中介: 场景类命令 (家园, 好友家, 遛狗, 剧情, 场景触发点...) 的场景显示对象, 命令移除时销毁场景对象
    /// </summary>
    public class HomeMediator : MediatorBasic
    {
        public HomeMediator(ViewBasic view, string NAME) : base(view, NAME)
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
        /// 回家园: 注册家园命令并加载玩家当前的家园场景, 场景加载完执行家园命令
        /// </summary>
        public static void DoRegister()
        {
            Facade.instance.RegisterCmd(typeof(HomeCommand), HomeCommand.NAME);
            GameProxy game_proxy = (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
            // Uses the first entry of myScene; with an empty list this indexing throws.
            SceneVO scene = game_proxy.myScene[0];
            BundleKit.CreateScene(typeof(HomeCommand), scene.bundle, scene.scene, CMD_Enum.HomeScene, false, null, true);
        }
    }
}
