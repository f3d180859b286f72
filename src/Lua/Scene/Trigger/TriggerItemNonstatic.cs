/*
 * Garbage trigger whose item appears when its scene output is due and can be collected for
 * rewards. DoInit builds a hidden ItemNode and asynchronously attaches the configured model, its
 * collider and two effects. Garbage state broadcasts show or hide the item, and a click on a
 * visible item sends a fetch request. The matching fetch response starts the shared pet
 * interaction, and on Ready the collect command shows the rewards. The collect-effect event plays
 * the pickup animation and hides the item 2.5 seconds later, while AfterCollect ends the trigger
 * and hides it at once.
 */
using proto;
using System.Collections;
using UnityEngine;

namespace melbeVo
{
    public class TriggerItemNonstatic : TriggerItem
    {
        GameObject _itemNode;
        Animator _animator;
        bool _isItemActive = false;

        protected override void GameAwake()
        {
            base.GameAwake();

            facade.AddEvent(Event_Enum.SceneInteraction_PlayCollectEffect.ToString(), EventPlayCollectEffect);
            facade.AddEvent(Event_Enum.SceneTrigger_UpdateGarbageState.ToString(), EventUpdateGarbageState);
            facade.AddEvent(Event_Enum.SceneInteraction_FetchRsp.ToString(), EventFetchRsp);
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();

            facade.RemoveEvent(Event_Enum.SceneInteraction_PlayCollectEffect.ToString(), EventPlayCollectEffect);
            facade.RemoveEvent(Event_Enum.SceneTrigger_UpdateGarbageState.ToString(), EventUpdateGarbageState);
            facade.RemoveEvent(Event_Enum.SceneInteraction_FetchRsp.ToString(), EventFetchRsp);
        }

        /// <summary>
        /// Resolved from the facade on first use and cached.
        /// </summary>
        GameProxy m_GameProxy;
        protected GameProxy TGameProxy
        {
            get
            {
                if (m_GameProxy == null)
                {
                    m_GameProxy = (GameProxy)facade.GetProxy(GameCommand.NAME);
                }
                return m_GameProxy;
            }
        }

        /// <summary>
        /// Last fetch response received. DoReady needs it to build the collect command and does
        /// nothing while it is null.
        /// </summary>
        FETCH_SCENE_OUTPUT_RSP _rsp;
        protected override void DoInit()
        {
            base.DoInit();

            _itemNode = UIHelper.CloneGo(transform);
            _itemNode.name = "ItemNode";
            // force is needed because _isItemActive already starts false. A plain
            // SetItemState(false) would return early and leave the new node visible.
            SetItemState(false, true);
            if (!string.IsNullOrEmpty(_data.vo.bundle) && !string.IsNullOrEmpty(_data.vo.prefab))
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(_data.vo.bundle, _data.vo.prefab,
                    (obj) =>
                    {
                        // Until this callback runs, _collider and _animator are null. Clicks are
                        // ignored by the base class, and SetItemState only toggles the node.
                        var rootObj = UIHelper.CloneGo(_itemNode.transform , obj);

                        rootObj.transform.localPosition = UIHelper.String2Vector3(_data.vo.itemPos);
                        _animator = rootObj.GetComponent<Animator>();

                        // The collider comes from a child named Goods; without it the item never
                        // matches a click.
                        if (rootObj.transform.FindChild("Goods") != null)
                        {
                            _collider = rootObj.transform.FindChild("Goods").GetComponent<Collider>();
                        }

                        var s_fxRoot = rootObj.transform.FindChild("E_shiqu");
                        if (s_fxRoot != null && !string.IsNullOrEmpty(_data.vo.fxBundle) && !string.IsNullOrEmpty(_data.vo.fxPrefab))
                        {
                            UGUItools.LoadAssetByAssetBundle<GameObject>(_data.vo.fxBundle, _data.vo.fxPrefab,
                                (obj2) =>
                                {
                                    if (s_fxRoot != null)
                                    {
                                        UIHelper.CloneGo(s_fxRoot, obj2);
                                    }
                                });
                        }

                        // The second effect goes into E_baozha, and its load depends only on that
                        // child existing.
                        var s_fxRoot2 = rootObj.transform.FindChild("E_baozha");
                        if (s_fxRoot2 != null)
                        {
                            UGUItools.LoadAssetByAssetBundle<GameObject>(_data.vo.fxBundle2, _data.vo.fxPrefab2,
                                (obj3) =>
                                {
                                    if (s_fxRoot2 != null)
                                    {
                                        UIHelper.CloneGo(s_fxRoot2, obj3);
                                    }
                                });
                        }
                    });
            }
        }

        protected override void DoClick()
        {
            base.DoClick();
            // Hidden items ignore clicks, so a fetch request is sent only while the item is shown.
            if (!_isItemActive) return;

            // The pet is turned toward itemPos, the same value used as the model's local position.
            facade.DispatchEvent(new GameEvent(Event_Enum.Pet_SetLookAtPos.ToString(), UIHelper.String2Vector3(_data.vo.itemPos)));
            var req = new C2S_FETCH_SCENE_OUTPUT_REQ_rqst();
            // parts is the first comma-separated value of the output's copies2. This reads outVo,
            // which is only set when collectId is nonzero.
            req.execute(new C2S_FETCH_SCENE_OUTPUT_REQ_rqst.FetchSceneOutputReqData()
            {
                id = (uint)_data.vo.collectId,
                sub_id = 0,
                parts = UIHelper.StringToTArray<int>(_data.outVo.copies2,',')[0],
            });
        }

        protected override void DoReady()
        {
            base.DoReady();

            if (_rsp == null) return;

            // The collect command is registered right before it is executed on each Ready.
            facade.RegisterCmd(typeof(UI_CollectActCommand), UI_CollectActCommand.NAME);

            // The home UI is hidden when the collect animation starts and shown again when it
            // ends.
            facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_CollectAct.ToString(), new UI_CollectActProxy.CollectActData()
            {
                petID = TGameProxy.me.GetCurPet().id,
                diffPlayer = _rsp.diff_player,
                haveCollectFx = true,
                rewardList = _rsp.reward_list,
                bundle = _data.vo.iconBundle,
                prefab = _data.vo.iconPrefab,
                startAction = () =>
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));
                },
                endAction = () =>
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
                },
            }));
        }

        protected override void DoAfterCollect()
        {
            base.DoAfterCollect();
            // ToEnd is broadcast so the base class clears _working and ends the pet FSM state;
            // then the item is hidden.
            facade.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_ToEnd.ToString(), null));
            SetItemState(false);
        }

        public void SetItemState(bool active, bool force = false)
        {
            // Repeated calls with the same state are skipped unless forced. Showing sets the
            // Animator's ID to 1, while PlayCollectEffct sets it to 2.
            if (!force && _isItemActive == active) return;

            _isItemActive = active;
            if (_itemNode != null)
            {
                _itemNode.SetActive(_isItemActive);
                if (active && _animator != null)
                {
                    _animator.SetInteger("ID", 1);
                }
            }
        }
        
        void PlayCollectEffct()
        {
            if (_itemNode != null && _itemNode.activeSelf && _animator != null)
            {
                _animator.SetInteger("ID", 2);
            }

            // The item stays visible for 2.5 seconds while the collect animation plays, then
            // SetItemState(false) hides it.
            StartCoroutine("IE_DelayHideItem");
        }
        IEnumerator IE_DelayHideItem()
        {
            yield return new WaitForSeconds(2.5f);
            SetItemState(false);
        }

        bool EventFetchRsp(object[] args)
        {
            if (args == null || args.Length != 1) return true;

            _rsp = (FETCH_SCENE_OUTPUT_RSP)args[0];
            // Only responses for this trigger's collectId with a reward list go on to
            // DoCommonClick, which moves the pet and sets _working.
            if (_rsp == null || _rsp.scene_output == null || _rsp.scene_output.id != _data.vo.collectId || _rsp.reward_list == null) return true;

            if (!DoCommonClick()) return true;

            return true;
        }

        bool EventUpdateGarbageState(object[] args)
        {
            // Below the open level, or for non-garbage triggers or ones without outVo, the state
            // is left alone.
            if (GameProxy.m_PlayerInfo.playervo.lev < _data.vo.openLev) return true;
            if (_data.type != SceneTriggerProxy.TriggerType.Garbage || _data.outVo == null) return true;
            if (args == null || args.Length != 1) return true;

            var output = (SceneOutput)args[0];
            if (output == null || output.id != _data.vo.collectId) return true;

            // While an interaction runs, state updates are ignored, so the item is not shown or
            // hidden mid-collect.
            if (_working) return true;

            // The item shows once next_time has been reached. A next_time of 1000 with server time
            // 1000 or later shows it; 1001 hides it.
            if (output.next_time - GameProxy.ServerTimestamp <= 0)
            {
                SetItemState(true);
            }
            else
            {
                SetItemState(false);
            }
            return true;
        }

        bool EventPlayCollectEffect(object[] args)
        {
            // Only the trigger in use plays the effect.
            if (!_working) return true;

            PlayCollectEffct();

            return true;
        } 
    }
}
