/*
 * Shows a reward popup. The event's value is an object array whose first element is a
 * GetRewardData, and its enterType selects both the prefab name and the view component: dance
 * reward, reward tips, or the common reward, which is also the fallback. The prefab is loaded from
 * the UI bundle in a coroutine. When it arrives, any reward views left under the previous parent
 * are destroyed, and the new view is created under the requested parent, renamed to the prefab
 * name and bound to a UI_GetRewardMediator. On dispose the command removes its view and, if
 * CommonDataMgr.rewardQueue still holds rewards, calls CommonDataMgr.QueueReward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;
using System;
using UnityEngine.EventSystems;

namespace melbeVo
{
    /// <summary>
    /// 获得奖励界面
    /// </summary>
    public class UI_GetRewardCommand : CommandBasic
    {
        GameObject getAwardGO;
        GameObject canvasGO;
        GameObject parent;
        UI_GetReward m_curReward;

        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_GetReward.ToString();
            }
        }

        protected override void OnExecute(IEvent evt)
        {            
            // The cast throws when the event value is not an object array.
            AssetBundles.AssetBundleManager.StartCoroutine(loadUI((object[])evt.GetValue()), string.Empty);
        }

        protected override void OnDispose()
        {
            // The loaded prefab reference is dropped, but the view itself is cleaned only when it
            // is still active and a parent was recorded.
            getAwardGO = null;
            if (m_curReward != null)
            {
                if (m_curReward.gameObject.activeSelf && parent != null)
                {
                    // loadUI renamed the instance to its prefab name, so that name identifies it
                    // among the parent's children.
                    UGUItools.CleanChildren(parent.transform, m_curReward.name);
                }
            }
            //当前页面关闭，并且队列中还存在奖励
            if (CommonDataMgr.rewardQueue != null && CommonDataMgr.rewardQueue.Count > 0)
            {
                CommonDataMgr.QueueReward();
            }
        }

        public override void OnCreate()
        {

        }

        IEnumerator loadUI(object[] args)
        {
            GetRewardData data = (GetRewardData)args[0];
            string name = GetName(data.enterType);
            yield return AssetBundles.AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(Enum_Bundle.ui_bundle.ToString(), name, (GameObject obj) =>
            {
                // RemoveUI runs before createUI updates canvasGO, so it clears reward views under
                // the previous popup's parent. On the first run canvasGO is null and nothing is
                // removed.
                RemoveUI();
                getAwardGO = obj;
                createUI(data);
                m_curReward.name = name;
                mediator = new UI_GetRewardMediator(m_curReward, NAME);
            }));
        }

        //移除当前UI
        void RemoveUI()
        {
            if (canvasGO != null)
            {
                // Only direct children are checked, so reward views nested deeper are left in
                // place.
                UI_GetReward[] getRewards = UIHelper.FindComsInDirectChilren<UI_GetReward>(canvasGO.transform);
                if (getRewards != null && getRewards.Length > 0)
                {
                    for (int i = 0; i < getRewards.Length; i++)
                    {
                        if (getRewards[i] != null && getRewards[i].gameObject != null)
                        {
                            GameObject.Destroy(getRewards[i].gameObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 创建奖励界面
        /// </summary>
        void createUI(GetRewardData _data)
        {
            // A null parent falls back to the bottom root canvas, the same value a new
            // GetRewardData starts with.
            parent = _data.parent == null ? UGUItools.RootCanvasGo_DOWN : _data.parent;
            canvasGO = parent.gameObject;
            switch (_data.enterType)
            {
                case Enum_RewardEnterType.TrainDance:
                    UI_DanceReward danceReward = UGUItools.createCompByPrefab<UI_DanceReward>(getAwardGO,parent, true, true);
                    this.InitReward(danceReward, _data);
                    // m_curReward is typed UI_GetReward, so the dance and tips views must derive
                    // from it, which lets OnDispose and the mediator treat all three alike.
                    m_curReward = danceReward;
                    // Only the dance and tips variants play the screen sound here.
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
                    break;
                case Enum_RewardEnterType.CommonRewardTips:
                    UI_CommonRewardTips commonRewardTips = UGUItools.createCompByPrefab<UI_CommonRewardTips>(getAwardGO, parent, true, true);
                    this.InitReward(commonRewardTips, _data);
                    m_curReward = commonRewardTips;
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
                    break;
                case Enum_RewardEnterType.CommonReward:
                default:
                    UI_GetReward getReward = UGUItools.createCompByPrefab<UI_GetReward>(getAwardGO, parent,true,true);
                    this.InitReward(getReward, _data);
                    m_curReward = getReward;
                    break;
            }
        }

        void InitReward<T>(T t,GetRewardData _data) where T : ViewBasic
        {
            // The position is reset before InitData, so the view starts at the parent's origin
            // whatever the prefab stored.
            t.transform.localPosition = Vector3.zero;
            t.InitData(_data);
        }

        /// <summary>
        /// Mirrors the switch in createUI; a new enter type needs matching cases in both, or it
        /// falls back to the common reward.
        /// </summary>
        string GetName(Enum_RewardEnterType enter_type)
        {
            switch (enter_type)
            {
                case Enum_RewardEnterType.TrainDance:
                    return "UI_DanceReward";
                case Enum_RewardEnterType.CommonRewardTips:
                    return "UI_CommonRewardTips";
                case Enum_RewardEnterType.CommonReward:
                default:
                    return "UI_GetReward";
            }
        }

    }

    /// <summary>
    /// 奖品内容
    /// </summary>
    public class GetRewardData : IData
    {
        /// <summary>
        /// Field initialisers run for each new instance. Every GetRewardData therefore starts on
        /// the bottom root canvas, auto-quits after 1 second, shows the effect and uses the common
        /// reward layout unless the caller changes these.
        /// </summary>
        public GameObject parent = UGUItools.RootCanvasGo_DOWN;                                 //父物体
        public bool isChangeLayer;                                                              //脱光界面需要用 强制修改层级显示
        public List<dropData> drop_list;                                                        //掉落数据，显示到奖品中
        public string title_content;                                                            //顶部提示消息
        public Vector3 pos;                                                                     //坐标
        public bool isAutoQuit = true;                                                          //默认为自动退出
        public float quitTime = 1f;                                                             //退出时间
        public bool isShowEffect = true;                                                        //是否显示抽卡时出现的特效
        public Enum_RewardEnterType enterType = Enum_RewardEnterType.CommonReward;              //入口类型
        public string centerTips;                                                               //中间消息提示（奖励界面专用）
        public string button1Name;                                                              //按钮1的名称
        public string button2Name;                                                              //按钮2的名称
        public Action btn1CallBack;                                                             //按钮1的回调
        public Action btn2CallBack;                                                             //按钮2的回调
        public Transform target;                                                                //奖励飞往的目标（奖励飞往专用）
        public bool isFlyToUp;                                                                 //装备飞往类型
    }
}
