/*
 * Sets up the farm scene. OnCreate registers a FarmProxy under NAME, the name FarmCamera uses to
 * fetch it. The first OnExecute builds the FarmScene view and its HomeMediator, and later
 * executions reuse them.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 庄园场景命令: 场景加载完执行, 创建庄园数据代理和场景显示对象
    /// </summary>
    public class FarmCommand : CommandBasic
    {
        private FarmScene _scene = null;

        public static string NAME
        {
            get { return CMD_Enum.FarmScene.ToString(); }
        }

        public override void OnCreate()
        {
            proxy = new FarmProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (null == _scene)
            {
                _scene = UGUItools.createCompByName<FarmScene>("FarmScene", null);
                mediator = new HomeMediator(_scene, NAME);
            }
        }

        protected override void OnDispose()
        {
        }
    }
}
