/*
 * Shows a tap menu for a scene trigger with close, SP and activity buttons, and manages the
 * command that loads it. The command loads the prefab once, inactive, attaches the view and a
 * mediator, and passes each execution's ClickMailInitData to InitData, which keeps it and tries to
 * show the menu. While the menu is shown, the home UI is hidden through a facade event. Closing
 * with flag 0 ends the trigger, restores the home UI and removes the command. The SP button sends
 * a collect request; the reply opens a collect display that hides this menu through the
 * show-or-hide event while it plays and shows it again afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public class UI_ClickMail : UI_AniView
    {
        public class ClickMailInitData : IData
        {
            /// <summary>
            /// When an SP reward arrives, this id is looked up as a SceneTriggerVO to pick the icon
            /// bundle and prefab.
            /// </summary>
            public string sceneTriggerId;
        }

        private Transform _closeBtn;             //关闭界面按钮
        private Transform _spBtn;                //SP按钮
        private Transform _activityBtn;          //活动按钮

        /// <summary>
        /// Real time of the last accepted SP click, used to ignore repeats within 0.5 seconds.
        /// </summary>
        private float _lastClickTime;
        private ClickMailInitData _data;

        /// <summary>
        /// 组件缓动加载时调用
        /// </summary>
        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            _closeBtn = _ui.FindChild("CloseBtn");
            _spBtn = _ui.FindChild("Sp");
            _activityBtn = _ui.FindChild("Activity");
            FillBtn();
            facade.AddEvent(Event_Enum.SceneInteraction_SpPickRsp.ToString(), EventPickRsp);
            facade.AddEvent(Event_Enum.SceneTrigger_ShowOrHideMenu.ToString(), EventShowOrHideMenu);
            TranslateStaticLabel();
            TryShow();
        }

        /// <summary>
        /// 组件销毁时调用
        /// </summary>
        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.SceneInteraction_SpPickRsp.ToString(), EventPickRsp);
            facade.RemoveEvent(Event_Enum.SceneTrigger_ShowOrHideMenu.ToString(), EventShowOrHideMenu);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            _data = data as ClickMailInitData;
            TryShow();
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            // Only flag 0 ends the scene trigger and restores the home UI; other flags leave both
            // as they are.
            if (flag == 0)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_ToEnd.ToString(), null));
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.All, true }));
            }
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            // Only a flag 0 hide removes the command; other flags leave it registered.
            if (flag == 0)
            {
                facade.RemoveCmd(UI_ClickMailCommand.NAME);
            }
        }

        protected override bool BeforeShow(int flag)
        {
            if (flag == 0)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.All, false }));
            }
            return base.BeforeShow(flag);
        }

        private bool EventShowOrHideMenu(object[] args)
        {
            // Anything other than exactly one boolean argument is ignored. true shows the menu and
            // false hides it, both passing 1 as the last argument, unlike the close button's
            // default TryHide call.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            var isShow = (bool)(args[0]);
            if (isShow == true)
            {
                TryShow(true, true, false, 1);
            }
            else
            {
                TryHide(false,false, 1);
            }
            return true;
        }

        /// <summary>
        /// 获取捡sp的奖励
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool EventPickRsp(object[] args)
        {
            // Expects the reward list and a Player; any other argument count is ignored.
            if (args == null || args.Length != 2)
            {
                return true;
            }
            var rewardList = (List<Res>)args[0];
            var diffPlayer = (Player)args[1];
            GameProxy.m_PlayerInfo.SetSpFlag(false);

            // _data must already be set by InitData, because its trigger id selects the config for
            // the icon in the collect display.
            var cof = DataBase.GetData<SceneTriggerVO>(_data.sceneTriggerId);
            // The collect command is registered before it is executed. Its start and end actions
            // hide and re-show this menu through the SceneTrigger_ShowOrHideMenu event that
            // EventShowOrHideMenu handles.
            facade.RegisterCmd(typeof(UI_CollectActCommand), UI_CollectActCommand.NAME);
            facade.ExecuteCmd(new GameEvent(UI_CollectActCommand.NAME, new object[] {
                    new UI_CollectActProxy.CollectActData
                    {
                        petID = GameProxy.m_PlayerInfo.GetCurPet().id,
                        diffPlayer = diffPlayer,
                        haveCollectFx = false,
                        rewardList = rewardList,
                        bundle = cof.iconBundle,
                        prefab = cof.iconPrefab,
                        startAction = delegate {
                            facade.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_ShowOrHideMenu.ToString(), new object[] { false }));
                        },
                        endAction = delegate {
                            facade.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_ShowOrHideMenu.ToString(), new object[] { true }));
                        }
                    }
                 }));
  
            return true;
        }

        private void FillBtn()
        {
            _closeBtn.GetChild(x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                {
                    clickEvent = delegate (GameObject go)
                        {
                            // The close button does nothing while UI_HomeNode reports that closing
                            // is not allowed.
                            if (!UI_HomeNode.CanCloseClick())
                            {
                                return;
                            }
                            TryHide();
                        }
                });
            });
            UGUIEventListener.Get(_spBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate (GameObject go)
            {
                // Clicks less than 0.5 seconds after the last accepted one are dropped without
                // updating the time. Example: after a click accepted at 10.0, a click at 10.3 is
                // ignored and one at 10.6 is accepted.
                if (Time.realtimeSinceStartup - _lastClickTime < 0.5f)
                {
                    return;
                }
                _lastClickTime = Time.realtimeSinceStartup;
                // A request goes out only when the player has new SP; otherwise a text message is
                // shown.
                if (GameProxy.m_PlayerInfo.has_new_sp)
                {
                    var req = new C2S_GET_SP_OUTPUT_REQ();
                    req.execute();
                }
                else
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1236"));
                }
            };
            UGUIEventListener.Get(_activityBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate (GameObject go)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1237"));
            };
        }

        private void TranslateStaticLabel()
        {
        }
    }

    public class UI_ClickMailCommand : CommandBasic
    {
        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_ClickMail.ToString();
            }
        }

        private UI_ClickMail _view;

        public override void OnCreate()
        {
            proxy = new UI_ClickMailProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // The event value must be an object array with exactly one element, a
            // ClickMailInitData; anything else makes the execution a no-op.
            if(evt.GetValue() == null || ((object[])evt.GetValue()).Length != 1)
            {
                return;
            }
            var data = (UI_ClickMail.ClickMailInitData)(((object[])evt.GetValue())[0]);
            if (_view == null)
            {
                var uiRoot = GameConfig.CANVAS;
                // With no canvas, the load is skipped and the execution does nothing.
                if (uiRoot != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_ClickMail", (obj) =>
                    {
                        GameObject child_Node_Obj = UGUItools.CreateCompByPrefab(obj, uiRoot.gameObject);
                        _view = UGUItools.addCompTo<UI_ClickMail>(child_Node_Obj);
                        // The new object starts inactive; InitData then calls TryShow to bring it
                        // up.
                        child_Node_Obj.gameObject.SetActive(false);
                        mediator = new UI_ClickMailMediator(_view, NAME);
                        _view.InitData(data);
                    });
                }
            }
            else
            {
                _view.InitData(data);
            }
        }

        protected override void OnDispose()
        {
        }
    }
}
