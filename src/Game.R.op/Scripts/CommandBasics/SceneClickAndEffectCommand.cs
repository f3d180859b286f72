/*
 * Builds the scene-click-and-effect view on the first execution whose event value is an array with
 * exactly one scene type, creating its mediator and initialising it with that type; later
 * executions leave the scene as it is.
 */
using UnityEngine;
using melbeVo;
using proto;

namespace melbeVo
{
    public class SceneClickAndEffectCommand : CommandBasic
    {

        public static string NAME
        {
            get { return CMD_Enum.SceneClickAndEffect.ToString(); }
        }

        private SceneClickAndEffectScene _scene;

        public override void OnCreate()
        {
            proxy = new SceneClickAndEffectProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // A missing value or an array without exactly one element is ignored; the element is
            // cast through int to SceneType.
            if ((object[])evt.GetValue() == null || ((object[])evt.GetValue()).Length != 1)
            {
                return;
            }
            SceneClickAndEffectProxy.SceneType type = (SceneClickAndEffectProxy.SceneType)(int)((object[])evt.GetValue())[0];

            // Only the first valid execution creates the scene; later scene types are not applied.
            if (_scene == null)
            {
                _scene = UGUItools.createCompByName<SceneClickAndEffectScene>("SceneClickAndEffectScene", null);
                mediator =  new SceneClickAndEffectMediator(_scene, NAME);
                _scene.InitData(new SceneClickAndEffectScene.SceneClickAndEffectSceneData()
                {
                    type = type
                });
            }
        }

        protected override void OnDispose()
        {
        }
    }
}
