/*
 * Creates the scene-trigger proxy when the command is created, and on the first execute builds the
 * SceneTriggerScene component with a HomeMediator; later executes reuse it. The proxy resets the
 * static InSceneTrigger flag, which click handling reads, to false on both create and dispose.
 */
using UnityEngine;

namespace melbeVo
{
    public class SceneTriggerCommand : CommandBasic
    {
        private SceneTriggerScene _scene;

        public static string NAME { get { return CMD_Enum.SceneTrigger.ToString(); } }

        public override void OnCreate()
        {
            proxy = new SceneTriggerProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_scene == null)
            {
                // The null check means only the first execute builds the scene and mediator.
                _scene = UGUItools.createCompByName<SceneTriggerScene>("SceneTriggerScene", null);
                mediator = new HomeMediator(_scene, NAME);
            }
        }

        protected override void OnDispose()
        {
        }
    }

    public class SceneTriggerProxy : ProxyBasic
    {
        public SceneTriggerProxy(string NAME) : base(NAME)
        {
        }

        public enum TriggerType
        {
            Mail, // 邮件
            Door, // 门
            Food, // 食物
            Water, // 水
            Mood, // 心情
            Clean, // 清洁
            Garbage, // 垃圾
        }

        public static bool InSceneTrigger = false;

        public override void OnCreate()
        {
            InSceneTrigger = false;
        }

        public override void OnDispose()
        {
            InSceneTrigger = false;
        }
    }
}
