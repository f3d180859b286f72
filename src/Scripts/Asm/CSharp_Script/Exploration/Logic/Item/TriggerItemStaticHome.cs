/*
 * Turns clicks on home trigger items into UI actions chosen by trigger type. Doors and mail
 * register and then run their UI command. Food, water, mood and clean triggers open the raise
 * screen with the matching feed attribute and check a guide step. After collection SetPetLook
 * runs, and when one of those four feed triggers ends, a collect-guide next-step event is
 * dispatched.
 */
using proto;

namespace melbeVo
{
    public class TriggerItemStaticHome : TriggerItemStatic
    {
        #region Action
        protected override void DoClick()
        {
            base.DoClick();
            // A false result from DoCommonClick stops here, so no UI opens.
            if (!DoCommonClick())
                return;

            DoClick_UI();
        }

        protected override void DoAfterCollect()
        {
            base.DoAfterCollect();
            SetPetLook();
        }

        protected override void DoAfterEnd()
        {
            base.DoAfterEnd();

            // Door and mail triggers end without advancing the collect guide.
            switch (_data.type)
            {
                case SceneTriggerProxy.TriggerType.Food:
                case SceneTriggerProxy.TriggerType.Water:
                case SceneTriggerProxy.TriggerType.Mood:
                case SceneTriggerProxy.TriggerType.Clean:
                    facade.DispatchEvent(new GameEvent(Event_Enum.CollectGuider_DoNext.ToString()));
                    break;

                default:
                    break;
            }
        }

        void DoClick_UI()
        {
            switch (_data.type)
            {
                case SceneTriggerProxy.TriggerType.Door:
                    // The command is registered right before it is executed, so ExecuteCmd finds
                    // it on the first click.
                    facade.RegisterCmd(typeof(UI_ClickDoorCommand), UI_ClickDoorCommand.NAME);
                    facade.ExecuteCmd(new GameEvent(UI_ClickDoorCommand.NAME));
                    break;

                case SceneTriggerProxy.TriggerType.Mail:
                    facade.RegisterCmd(typeof(UI_ClickMailCommand), UI_ClickMailCommand.NAME);
                    // The mail command gets this trigger's configured id as its init data.
                    facade.ExecuteCmd(new GameEvent(UI_ClickMailCommand.NAME, new object[] { new UI_ClickMail.ClickMailInitData() { sceneTriggerId = _data.vo.id } }));
                    break;

                case SceneTriggerProxy.TriggerType.Food:
                case SceneTriggerProxy.TriggerType.Water:
                case SceneTriggerProxy.TriggerType.Mood:
                case SceneTriggerProxy.TriggerType.Clean:
                    UI_DoRaiseMediator.OpenDoRaise(new UI_DoRaiseProxy.DoRaiseInitData()
                    {
                        raiseType = GetFeedAttr(),
                        fromSceneTrigger = true, // 场景任务处理
                    });
                    // -新手指引打开宠物喂食界面
                    UI_GameGuider.CheckUIGameGuider("10023");
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Maps the four feed triggers to feed attributes, e.g. Clean gives ATTR_HEALTH. Any other
        /// type falls back to ATTR_FOOD, though DoClick_UI calls this only for the four feed types.
        /// </summary>
        FEED_ATTR GetFeedAttr()
        {
            switch (_data.type)
            {
                case SceneTriggerProxy.TriggerType.Food:
                    return FEED_ATTR.ATTR_FOOD;
                case SceneTriggerProxy.TriggerType.Water:
                    return FEED_ATTR.ATTR_WATER;
                case SceneTriggerProxy.TriggerType.Mood:
                    return FEED_ATTR.ATTR_MOOD;
                case SceneTriggerProxy.TriggerType.Clean:
                    return FEED_ATTR.ATTR_HEALTH;
                default:
                    return FEED_ATTR.ATTR_FOOD;
            }
        }
        #endregion
    }
}
