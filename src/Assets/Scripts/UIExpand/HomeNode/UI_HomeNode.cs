/*
 * Turns a transform into a menu node driven by a HomeFunctionVO table row. GetNode adds the
 * component and passes init data. GameAwake reads the row keyed by the transform name to find the
 * button, animators, red point and level limits, then subscribes to facade events. Awake and
 * InitData may come in either order, so each sets a flag and TryWork starts DelayInit only after
 * both have run. DelayInit builds child nodes from childrenId and waits on a counter that each
 * active child raises by 1 and lowers when it finishes, so a tree completes bottom-up. Parent
 * clicks toggle children; leaf clicks dispatch OnBtnClick; red point changes climb to parents.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace melbeVo
{
    public class UI_HomeNode : ViewBasic
    {
        /// <summary>
        /// Animation types for the primary and second animation components. GameAwake overwrites
        /// both from the row's aniType and aniType2, and InitNodeAni uses them to pick or add the
        /// components.
        /// </summary>
        public UI_HomeNodeAni.NodeAniType _nodeAniType;
        public UI_HomeNodeAni.NodeAniType _nodeAniType2;
        /// <summary>
        /// Set by InitNodeAni during DelayInit. It is null when the matching type is None, so every
        /// use checks for null.
        /// </summary>
        public UI_HomeNodeAni _nodeAni;
        public UI_HomeNodeAni _nodeAni2;

        /// <summary>
        /// Current logical state of this node (as a child) and of its children (as a parent). It
        /// starts true, so a first collapse request does work while a first show request is
        /// ignored.
        /// </summary>
        private bool _logicShow = true;  //逻辑显示控制
        /// <summary>
        /// Seconds a parent stays expanded before IE_DelayLogicHideChildren collapses it again.
        /// </summary>
        private float _logicAutoHideTime = 10.0f;  //父节点展开以后自动折叠子元素时间,10秒，暂定

        /// <summary>
        /// Set from the init data. RefreshTip notifies it when this node's red point changes.
        /// </summary>
        public UI_HomeNode _nodeParent;                                 //上层父节点
        public List<UI_HomeNode> _nodeChildren = new List<UI_HomeNode>();   //下层孩子们结构
        /// <summary>
        /// Second-level list found under the root at a fixed path when this node has children. It
        /// slides away while the children are shown and slides back when they are hidden.
        /// </summary>
        private Transform _nodeChildren2 = null;                             //父节点二级孩子动画
        /// <summary>
        /// Local position recorded when the list is found and used as its shown position. The
        /// hidden position is this value minus 110 on x.
        /// </summary>
        private Vector3 _nodeChildren2Pos;                                   //父节点二级孩子展示位置

        /// <summary>
        /// Starts as the transform name in GameAwake, or takes the init data's id if one is given.
        /// Events carrying a different id are ignored by this node.
        /// </summary>
        private string _id = string.Empty;                 //节点id
        /// <summary>
        /// Player level needed to use the button. A negative value keeps it locked at every level.
        /// </summary>
        private int _openLev;                   //开启等级限制
        /// <summary>
        /// Player level needed to show the button. A negative value keeps it hidden at every level.
        /// </summary>
        private int _showLev;                   //显示等级限制
        private Transform _btnNode = null;  //按钮node
        private ClientRedPoint _clientRedPoint = null;   //提示

        /// <summary>
        /// Set to 1 or -1 while the staggered coroutine runs and reset to 0 when it ends. This lets
        /// CheckLogicShowOrHideState see a cascade that was cut short by disabling the object.
        /// </summary>
        private int _logicShowOrHideState = 0;            //逻辑显示隐藏 1显示中 0无 -1隐藏中
        /// <summary>
        /// True while the auto-collapse wait is pending. It stays true if the object is disabled
        /// mid-wait, and CheckLogicShowOrHideState uses it with the start time on re-enable.
        /// </summary>
        private bool _logicAutoHiding = false;            //自动折叠计时中
        private float _logicAutoHideStarTime = 0.0f;      //显示时长统计
        private HomeFunctionVO _vo;                    //表格数据

        private HomeNodeInitData _data;             //初始化外部数据

        /// <summary>
        /// Both flags must be true before TryWork lets DelayInit run, whichever of GameAwake and
        /// InitData comes last.
        /// </summary>
        private bool _awaked = false;                   //惰性代码init方法前共存问题，谁先执行谁会失败
        private bool _inited = false;                   //惰性代码init方法前共存问题，谁先执行谁会失败

        /// <summary>
        /// Number of registered children that have not yet finished their DelayInit. Each child
        /// adds 1 from InitData and -1 at the end of its DelayInit, and this node's DelayInit waits
        /// for 0.
        /// </summary>
        private int _outInitId = 0;                     //Ctr节点等待处理id
        /// <summary>
        /// Taken from the button only on nodes with childrenId. It receives Y/N for animated
        /// toggles and Y1/N1 to jump straight to the end state.
        /// </summary>
        private Animator _ctrAnim;               //父节点控制动画主动画
        /// <summary>
        /// Triggered with "do" each time this node is logically shown again.
        /// </summary>
        private Animator _childAnim;             //动画结束时的动画


        /// <summary>
        /// The ToString of each member is used as the facade event key, so renaming a member
        /// changes the key.
        /// </summary>
        public enum NodeEventType                               //发布事件集
        {
            ShowOrHideBtn,
            ChangeTipState,
            LogicShowOrHideChildren,
            LevUpCheckLock,
            OnBtnClick,
            DataInit,
        }

        /// <summary>
        /// Passed to InitData by GetNode. initFunc is the parent's counter callback, and rootNode
        /// is the screen root that child paths are resolved from.
        /// </summary>
        public class HomeNodeInitData : global::IData
        {
            public UI_HomeNode parent;
            public Transform rootNode;
            public Action<int> initFunc;
            public string id;                   //屏幕自己的根节点配置 (好友家园的 FriendMR), 不按节点名
        }

        #region 对外接口

        public static UI_HomeNode GetNode(Transform tf, HomeNodeInitData data)
        {
            // Returns null for a missing transform. Otherwise it adds a new UI_HomeNode and calls
            // InitData on it before returning.
            UI_HomeNode node = null;

            if (tf == null || tf.gameObject == null)
            {
                return node;
            }

            node = tf.gameObject.AddComponent<UI_HomeNode>();
            if (node != null)
            {
                node.InitData(data);
            }
            return node;
        }

        //防止多点击，这样防止父子ctr动画冲突
        private static float _closeLastClickTime = 0;
        /// <summary>
        /// Per-node throttle for parent toggles. Unlike the two static times, it does not affect
        /// other nodes.
        /// </summary>
        private float _ctrNodeLastClickTime = 0;
        private static float _homeNodeLastClickTime = 0;
        /// <summary>
        /// Shared by all leaf nodes. Setting it also stamps the close time, so a close attempt
        /// right after a leaf click is refused by CanCloseClick.
        /// </summary>
        public static float HomeNodeLastClickTime
        {
            get { return _homeNodeLastClickTime; }
            set
            {
                _homeNodeLastClickTime = value;
                _closeLastClickTime = _homeNodeLastClickTime; //关闭选项前要检测刚刚点击
            }
        }
        public static float CloseLastClickTime
        {
            get { return _closeLastClickTime; }
            set
            {
                _closeLastClickTime = value;
            }
        }
        public static bool CanCloseClick()
        {
            // Refuses any close click within 0.5 s of the last accepted close or leaf click, and
            // stamps the time on success. After a leaf click at 10.0 s, a close at 10.3 s returns
            // false and one at 10.6 s returns true.
            if (Time.realtimeSinceStartup - _closeLastClickTime < 0.5f)
            {
                return false;
            }
            _closeLastClickTime = Time.realtimeSinceStartup;
            return true;
        }


        //获取红点逻辑tip，仍unitip凑够一个顶头父节点
        public ClientRedPoint.RedPointData GetTipState()
        {
            // A locked node, or one without a red point, reports an empty state. It therefore adds
            // nothing when a parent combines its children.
            if (!IsFuncOpen() || _clientRedPoint == null)
            {
                return new ClientRedPoint.RedPointData();
            }
            return _clientRedPoint.GetState();
        }

        //逻辑显示隐藏孩子们，代码一次性设置，和动态播放分开2步走
        public void LogicShowOrHideChildren(bool isShow, bool immediate)
        {
            // Does nothing for a node without children, or when the requested state already
            // matches _logicShow.
            if (_nodeChildren == null || _nodeChildren.Count <= 0)
            {
                return;
            }
            if (isShow == _logicShow)
            {
                return;
            }
            _logicShow = isShow;

            // Immediate mode sets the animator straight to its end state and switches every child
            // at once, with no sound and no auto-collapse timer.
            if (immediate)
            {
                if (_ctrAnim != null && _ctrAnim.isInitialized)
                {
                    _ctrAnim.SetTrigger(isShow ? "Y1" : "N1");
                }
                if (_nodeChildren2 != null)
                {
                    // The second-level list is the inverse of the children: it is hidden while
                    // they are shown.
                    ShowOrHideNodeChildren2(!isShow);
                }

                for (int i = 0; i < _nodeChildren.Count; i++)
                {
                    if (_nodeChildren[i] != null)
                    {
                        _nodeChildren[i].LogicShowOrHide(isShow);
                    }
                }
            }
            else
            {
                if (isShow)
                {
                    // The pending state is recorded before the coroutine starts. A cascade cut
                    // short by disabling the object therefore stays visible to
                    // CheckLogicShowOrHideState.
                    _logicShowOrHideState = 1;
                }
                else
                {
                    _logicShowOrHideState = -1;
                }
                // Any earlier auto-collapse is treated as cancelled; a show below starts a fresh
                // one.
                _logicAutoHiding = false;
                // Coroutines can only start on an active object, so when the object is inactive
                // only the flags above change.
                if (gameObject.activeInHierarchy)
                {
                    StopCoroutine("IE_LogicShowOrHideChildren");
                    StartCoroutine("IE_LogicShowOrHideChildren", isShow);

                    // Each show restarts the timer, so the children collapse 10 s after the latest
                    // expansion, not the first.
                    if (isShow)   //可操作按钮超过10秒自动武折叠
                    {
                        //自动1次
                        StopCoroutine("IE_DelayLogicHideChildren");
                        StartCoroutine("IE_DelayLogicHideChildren");
                    }
                }
            }
        }


        //逻辑显示隐藏孩子们携程
        IEnumerator IE_DelayLogicHideChildren()
        {
            // Records the start time so CheckLogicShowOrHideState can measure elapsed time if
            // disabling the object stops this coroutine during the wait.
            _logicAutoHiding = true;
            _logicAutoHideStarTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(_logicAutoHideTime);
            _logicAutoHiding = false;
            // Uses the animated path, so the automatic collapse is staggered like a clicked one.
            LogicShowOrHideChildren(false, false);
            yield break;
        }
        IEnumerator IE_LogicShowOrHideChildren(bool isShow)
        {
            // On a childless node, the request only clears the pending state.
            if (_nodeChildren == null || _nodeChildren.Count <= 0)
            {
                _logicShowOrHideState = 0;
                yield break;
            }

            if (_ctrAnim != null && _ctrAnim.isInitialized)
            {
                _ctrAnim.SetTrigger(isShow ? "Y" : "N");
            }
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.suofang);
            // Delay in seconds between consecutive children; with 4 children the cascade takes
            // about 0.1 s.
            float time = 0.025f;

            // When showing, the second list slides away first and then the children appear in list
            // order. When hiding, the children go from last to first and only then does the list
            // slide back.
            if (isShow)
            {
                if (_nodeChildren2 != null)
                {
                    ShowOrHideNodeChildren2(false);
                }
                for (int i = 0; i < _nodeChildren.Count; i++)
                {
                    if (_nodeChildren[i] != null)
                    {
                        _nodeChildren[i].LogicShowOrHide(isShow);
                    }
                    yield return new WaitForSeconds(time);
                }
            }
            else
            {
                for (int i = _nodeChildren.Count - 1; i >= 0; i--)
                {
                    if (_nodeChildren[i] != null)
                    {
                        _nodeChildren[i].LogicShowOrHide(isShow);
                    }
                    yield return new WaitForSeconds(time);
                }
                if (_nodeChildren2 != null)
                {
                    ShowOrHideNodeChildren2(true);
                }
            }
            // Not reached if the object is disabled mid-cascade, which leaves the state at 1 or
            // -1.
            _logicShowOrHideState = 0;
        }

        //逻辑显示隐藏自己
        public void LogicShowOrHide(bool isShow)
        {
            // Called by the parent for each child. The early return makes repeated calls with the
            // same value do nothing.
            if (_logicShow == isShow)
            {
                return;
            }
            _logicShow = isShow;

            if (_btnNode != null && _btnNode.gameObject != null)
            {
                // _logicShow still becomes true here, but a button below its show level stays
                // inactive.
                if (isShow && !IsNodeShow())
                {
                    return;
                }
                else
                {
                    _btnNode.gameObject.SetActive(isShow);
                    if (isShow && _childAnim != null && _childAnim.isInitialized)  //显示后继续播放，符合策划需求
                    {
                        _childAnim.SetTrigger("do");
                    }
                }
            }
        }


        //判断是否同一个动作效果一起绑在一个node体上，如果一半原效果反播放
        bool IsAniNodeSameBtnNode(bool checkShow = false)
        {
            // True only when a primary animation type is set and its component sits on the button
            // transform itself. With checkShow, it is additionally true only while the node is
            // below its show level. EventShowOrHideBtn passes this result so the animation does
            // not reactivate a button that the level check hides.
            if (_nodeAniType != UI_HomeNodeAni.NodeAniType.None && _btnNode != null && _nodeAni != null && _btnNode == _nodeAni.transform)
            {
                if (!checkShow || !IsNodeShow())
                {
                    return true;
                }
            }
            return false;
        }
        #endregion //

        #region 系统，执行时机，当退后台时，enable是默认执行的，如果退后台时发布事件放在enable中，当回到游戏时事件不会完全执行，因为host被close，所以前面imut之类的事件没处理，后面因为open会执行了
        protected override void GameAwake()
        {
            // Resets the child counter before any child can register.
            _outInitId = 0;
            _id = transform.name;
            // The table row is keyed by the transform name. Without a row, the node gets no
            // button, animators, red point or level limits, and both levels stay 0.
            _vo = DataBase.GetData<HomeFunctionVO>(_id);

            if (_vo != null)
            {
                _nodeAniType = (UI_HomeNodeAni.NodeAniType)_vo.aniType;
                _nodeAniType2 = (UI_HomeNodeAni.NodeAniType)_vo.aniType2;

                if (!string.IsNullOrEmpty(_vo.btnPath))
                {
                    // A btnPath of "None" makes the node's own transform the button. Any other
                    // value is a child path, and an empty path leaves the node without a button.
                    if (_vo.btnPath.Equals("None"))
                    {
                        _btnNode = base.transform;
                    }
                    else
                    {
                        _btnNode = base.transform.FindChild(_vo.btnPath);
                    }
                }
                // A haveChildAnim of 1 enables the child animator; an empty childAnimPath means
                // the animator on this transform.
                if (_vo.haveChildAnim == 1)
                {
                    if (!string.IsNullOrEmpty(_vo.childAnimPath))
                    {
                        Transform childAnimTrans = base.transform.FindChild(_vo.childAnimPath);
                        if (childAnimTrans != null)
                        {
                            _childAnim = childAnimTrans.GetComponent<Animator>();
                        }
                    }
                    else
                    {
                        _childAnim = base.transform.GetComponent<Animator>();
                    }
                }

                if (_btnNode != null)
                {
                    UGUIEventListener.Get(_btnNode.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClick += OnClick;   //暂时默认为这个声音

                    // Only nodes with children get the toggle animator.
                    if (!string.IsNullOrEmpty(_vo.childrenId))
                    {
                        _ctrAnim = _btnNode.GetComponent<Animator>();
                    }
                }

                if (!string.IsNullOrEmpty(_vo.tipPath))
                {
                    Transform t = transform.FindChild(_vo.tipPath);
                    if (t != null)                          //下节点还有提示，现在还是写死了，最好通过植入组件方式来组件，独立，现在和data撇不清
                    {
                        // The red point is created inside the callback and stays null if the
                        // callback gets no object. RefreshTip and GetTipState treat null as having
                        // no red point.
                        PrefabInPrefab.GetChild(t, (x) =>       //这样方便把组建，放在定制预制体的任何一个地方，当然建议专门有个红点组件容器,初始化,通过预制体传递参数来是实现包含多少红点再添加进来
                        {
                            if (x != null)
                            {
                                _clientRedPoint = new ClientRedPoint(x.transform);
                            }
                        });
                    }
                }
                _openLev = _vo.lev;
                _showLev = _vo.showLev;
            }

            // Each event added here is removed again in GameOnDestroy, so a new subscription needs
            // a matching removal there.
            facade.AddEvent(NodeEventType.ShowOrHideBtn.ToString(), EventShowOrHideBtn);                        //显示组建按钮,比如一起缩小效果状态组建，和位置换效果状态组建
            facade.AddEvent(NodeEventType.ChangeTipState.ToString(), EventChangeTipState);                      //提示状态改变
            facade.AddEvent(NodeEventType.LogicShowOrHideChildren.ToString(), EventLogicShowOrHideChildren);    //显示隐藏父节点自己子节点
            facade.AddEvent(NodeEventType.LevUpCheckLock.ToString(), EventCheckLock);                           //升级重新检测锁

            facade.AddEvent(NodeEventType.DataInit.ToString(), EventDataInit);                           //数据初始化

            _awaked = true;                                                         //惰性代码init方法前共存问题，谁先执行谁会失败
            // TryWork only proceeds if InitData has also run.
            TryWork();
        }
        public override void InitData(global::IData data)
        {
            // A null data object, or one of another IData type, leaves _data null. That later
            // skips child building and reporting to a parent.
            _data = (data as HomeNodeInitData);
            if (_data != null)
            {
                if (_data.initFunc != null)
                {
                    // An active node registers itself as pending with its parent. The parent then
                    // waits for the matching -1 from this node's DelayInit.
                    if (gameObject.activeInHierarchy)
                    {
                        _data.initFunc(1);
                    }
                    else
                    {
                        // An inactive node drops the callback, so it never reports completion and
                        // the parent does not wait for it.
                        _data.initFunc = null;                                      //未激活的节点激活后才Awake，父节点不等它
                    }
                }
                _nodeParent = _data.parent;
                // A configured id replaces the transform-name key for both event matching and the
                // table row.
                if (!string.IsNullOrEmpty(_data.id))
                {
                    _id = _data.id;
                    _vo = DataBase.GetData<HomeFunctionVO>(_id);
                }
            }

            _inited = true;                                                         //惰性代码init方法前共存问题，谁先执行谁会失败
            TryWork();
        }
        protected override void GameStart()
        {
           
        }
        protected override void GameUpdate()
        {
         
        }
        void OnEnable()
        {
            // Runs on every enable, including the first, to resume or resync the toggle state.
            CheckLogicShowOrHideState();
        }
        protected override void GameOnDestroy()
        {
            // Mirrors the five subscriptions made in GameAwake.
            facade.RemoveEvent(NodeEventType.ShowOrHideBtn.ToString(), EventShowOrHideBtn);                        //显示组建按钮
            facade.RemoveEvent(NodeEventType.ChangeTipState.ToString(), EventChangeTipState);                   //提示状态改变
            facade.RemoveEvent(NodeEventType.LogicShowOrHideChildren.ToString(), EventLogicShowOrHideChildren); //显示隐藏父节点自己子节点
            facade.RemoveEvent(NodeEventType.LevUpCheckLock.ToString(), EventCheckLock);                        //升级重新检测锁
            facade.RemoveEvent(NodeEventType.DataInit.ToString(), EventDataInit);                           //数据初始化

        }
        #endregion  //


        #region 必备方法
        void TryWork()
        {
            if (!_awaked || !_inited)
            {
                return;
            }

            // DelayInit is a coroutine, so a node that is inactive at this point does not build
            // children here.
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine("DelayInit");
            }
        }
        IEnumerator DelayInit()
        {
            // Only nodes with a root and a childrenId build children. For "A|B" the split gives
            // two ids; each is looked up in the table and resolved under the root by its uiPath.
            if (_data != null && _data.rootNode != null && _vo != null && !string.IsNullOrEmpty(_vo.childrenId))
            {
                string[] childrenIds = UIHelper.StringToTArray<string>(_vo.childrenId, '|');   //可能没有孩子配置的节点，就一个
                _nodeChildren2 = _data.rootNode.FindChild("ML/MLCtr/MLList2");    //一个猥琐的路径，感觉这个可以定制
                if (_nodeChildren2 != null)
                {
                    _nodeChildren2Pos = _nodeChildren2.localPosition;
                }

                for (int i = 0; i < childrenIds.Length; i++)
                {
                    HomeFunctionVO tVo = DataBase.GetData<HomeFunctionVO>(childrenIds[i]);
                    if (tVo != null && !string.IsNullOrEmpty(tVo.uiPath))
                    {
                        Transform tf = _data.rootNode.FindChild(tVo.uiPath);
                        if (tf != null)
                        {
                            // The child gets this node as its parent and a callback that adds its
                            // +1 and -1 reports to _outInitId.
                            UI_HomeNode node = GetNode(tf, new HomeNodeInitData() { parent = this, rootNode = _data.rootNode, initFunc = (x) => { _outInitId += x; } });
                            if (node != null)
                            {
                                _nodeChildren.Add(node);
                            }
                        }
                    }
                }
            }
            // The animation components are created here, after the table row is known.
            InitNodeAni();
            yield return new WaitForEndOfFrame();
            // With 3 active children, the counter stands at 3 and this wait ends once each child
            // has reported -1.
            yield return new WaitUntil(() => { return _outInitId == 0; });
           

            if (_data != null && _data.initFunc != null)
            {
                // Reporting -1 only after all of this node's children have finished makes
                // completion travel up the tree from the leaves.
                _data.initFunc(-1);
            }
        }
        bool EventCheckLock(params object[] args)
        {
            // Re-checks both levels after a level-up. A node that is now open refreshes its red
            // point, and the button's active state follows the show level.
            IsFuncOpen(true);
            IsNodeShow(true);
            return true;
        }
        bool EventDataInit(params object[] args)
        {
            // Starts from a collapsed state without animation; because _logicShow begins true,
            // this call does take effect.
            LogicShowOrHideChildren(false, true);
            if (_nodeAni != null)
            {
                // Both animation components are configured from this node's own row.
                _nodeAni.InitBtn(_vo);
            }
            if (_nodeAni2 != null)
            {
                _nodeAni2.InitBtn(_vo);
            }
            IsFuncOpen(true);
            IsNodeShow(true);
            return true;
        }
        bool EventLogicShowOrHideChildren(params object[] args)      //显隐子节点
        {
            // Nodes without an id ignore the broadcast. The args are the target id and the new
            // shown state, and only the node with that id reacts.
            if (string.IsNullOrEmpty(_id))
            {
                return true;
            }
            if (args == null || args.Length < 2)
            {
                return true;
            }
            string id = (string)args[0];
            if (!_id.Equals(id))
            {
                return true;
            }

            bool isShow = (bool)args[1];
            LogicShowOrHideChildren(isShow, false);
            return true;
        }
        bool EventChangeTipState(params object[] args)     //改变提示状态
        {
            if (string.IsNullOrEmpty(_id))
            {
                return true;
            }
            // Needs exactly two args: the target id and the new RedPointData.
            if (args == null || args.Length != 2)
            {
                return true;
            }

            string id = (string)args[0];
            if (!_id.Equals(id))
            {
                return true;
            }

            ClientRedPoint.RedPointData data = (ClientRedPoint.RedPointData)args[1];
            RefreshTip(data);
            return true;
        }
        bool EventShowOrHideBtn(params object[] args)      //显隐btn技巧
        {
            // Nodes without any usable animation component ignore the event.
            if (_nodeAniType == UI_HomeNodeAni.NodeAniType.None || _nodeAni == null)
            {
                if (_nodeAniType2 == UI_HomeNodeAni.NodeAniType.None || _nodeAni2 == null)
                {
                    return true;
                }
            }
            if (args == null || args.Length < 2)
            {
                return true;
            }
            // args[0] is an int converted to NodeAniShowType, and args[1] is the shown state.
            UI_HomeNodeAni.NodeAniShowType type = (UI_HomeNodeAni.NodeAniShowType)(int)args[0];
            bool isShow = (bool)args[1];

            // Second requests go only to the second component. All other types go only to the
            // primary, which filters them again against its configured show type.
            if (type == UI_HomeNodeAni.NodeAniShowType.Second)
            {
                if (_nodeAniType2 != UI_HomeNodeAni.NodeAniType.None && _nodeAni2 != null)
                {
                    if (isShow)
                    {
                        _nodeAni2.ShowBtn(type);
                    }
                    else
                    {
                        _nodeAni2.HideBtn(type, false);
                    }
                }
            }
            else if (_nodeAniType != UI_HomeNodeAni.NodeAniType.None && _nodeAni != null)
            {
                if (isShow)
                {
                    // On a button hidden by level, the flag makes the primary component update its
                    // counter without playing anything.
                    _nodeAni.ShowBtn(type, IsAniNodeSameBtnNode(true));
                }
                else
                {
                    _nodeAni.HideBtn(type, IsAniNodeSameBtnNode(true));
                }
            }

            return true;
        }
        #endregion


        #region 点击

        private void OnClick(GameObject go)
        {
            // A locked node shows the not-open message and does nothing else.
            if (!IsFuncOpen(false, true))
            {
                return;
            }

            // Nodes with childrenId act as toggles. A click dispatches LogicShowOrHideChildren
            // with this node's id and the opposite of the current state, which this node's own
            // handler then picks up.
            if (_vo != null && !string.IsNullOrEmpty(_vo.childrenId))  //ctr
            {
                // Clicks within 0.3 s of the last toggle on this node are dropped.
                if (Time.realtimeSinceStartup - _ctrNodeLastClickTime < 0.3f)
                {
                    return;
                }
                _ctrNodeLastClickTime = Time.realtimeSinceStartup;
                facade.DispatchEvent(new CEvent(NodeEventType.LogicShowOrHideChildren.ToString(), _id, !_logicShow));
            }
            else
            {
                // Leaf clicks share one static 1 s throttle across all nodes. After a click on one
                // leaf at 5.0 s, a click on any leaf at 5.6 s is ignored.
                if (Time.realtimeSinceStartup - HomeNodeLastClickTime < 1.0f)
                {
                    return;
                }
                HomeNodeLastClickTime = Time.realtimeSinceStartup;
                facade.DispatchEvent(new CEvent(NodeEventType.OnBtnClick.ToString(), gameObject));
            }
        }
        #endregion //

        #region 红点

        //孩子发送红点，自己接收
        void ChildTipNotice()
        {
            // Combines the current tip state of every non-null child and applies it to this node.
            // If that changes anything, RefreshTip continues upward to this node's own parent.
            List<ClientRedPoint.RedPointData> datas = new List<ClientRedPoint.RedPointData>();
            for (int i = 0, max = _nodeChildren.Count; i < max; i++)
            {
                if (_nodeChildren[i] != null)
                {
                    datas.Add(_nodeChildren[i].GetTipState());
                }
            }
            ClientRedPoint.RedPointData redPointData = ClientRedPoint.CombineData(datas.ToArray());
            RefreshTip(redPointData);
        }

        void RefreshTip(ClientRedPoint.RedPointData data = null)
        {
            if (_clientRedPoint == null)
            {
                return;
            }
            // With data, the state is set and the return value says whether it changed. Without
            // data, the red point's own dirty flag decides.
            bool isDirty = false;
            if (data != null)
            {
                isDirty = _clientRedPoint.SetState(data);
            }
            else
            {
                isDirty = _clientRedPoint.IsUIDirty();
            }

            // Only a change is passed upward, so propagation continues only while SetState reports
            // a change.
            if (isDirty && _nodeParent != null)
            {
                _nodeParent.ChildTipNotice();        //疑问，难道每点击关闭打开隐藏显示一次，都要向上父节点发送一下么
            }

            // A locked node tracks the state and informs its parent, but does not redraw its red
            // point.
            if (isDirty && IsFuncOpen())
            {
                _clientRedPoint.UpdateUI();
            }
        }
        #endregion //

        #region check


        //逻辑显示遇到过度函数中断，执行状态结束
        void CheckLogicShowOrHideState()
        {
            // State 1 or -1 means a cascade was interrupted, so it is requested again. State 0
            // re-fires the end-state trigger so the animator matches _logicShow.
            if (_logicShowOrHideState == 1)
            {
                LogicShowOrHideChildren(true, false);
            }
            else if (_logicShowOrHideState == -1)
            {
                LogicShowOrHideChildren(false, false);
            }
            else if (_logicShowOrHideState == 0)
            {
                if (_ctrAnim != null && _ctrAnim.isInitialized)
                {
                    _ctrAnim.SetTrigger(_logicShow ? "Y1" : "N1");
                }
                // Coroutines stop when the object is disabled, so a pending auto-collapse is
                // handled here. If more than 10 s have passed since it started, the children
                // collapse immediately; otherwise, if they are still shown, a new full 10 s wait
                // starts. Shown at 100 s and re-enabled at 112 s, they collapse at once;
                // re-enabled at 106 s, they collapse around 116 s.
                if (_logicAutoHiding)
                {
                    _logicAutoHiding = false;
                    if (Time.realtimeSinceStartup - _logicAutoHideStarTime > _logicAutoHideTime)
                    {
                        LogicShowOrHideChildren(false, true);
                    }
                    else
                    {
                        if (_logicShow)
                        {
                            StopCoroutine("IE_DelayLogicHideChildren");
                            StartCoroutine("IE_DelayLogicHideChildren");
                        }
                    }
                }
            }
        }

        //显示判断
        bool IsNodeShow(bool changeState = false)
        {
            // A negative show level hides the node at any player level. Otherwise the node shows
            // once the player level reaches _showLev; for example, level 10 with _showLev 10 shows
            // it.
            bool isShow = false;

            if (_showLev < 0)
            {
                isShow = false;
            }
            else if (GameProxy.m_PlayerInfo.playervo.lev >= _showLev)
            {
                isShow = true;
            }

            // With changeState, hiding always applies to the button. Showing applies only if the
            // primary animation does not share the button while it is in its hidden count, and,
            // when there is a root, only while the node is logically shown. So a level-up does not
            // pop up a child of a collapsed parent.
            if (changeState && (!isShow || !(IsAniNodeSameBtnNode(false) && _nodeAni._showState <= 0)) && (_data.rootNode == null || _logicShow == isShow || !isShow))
            {
                if (_btnNode != null)
                {
                    _btnNode.gameObject.SetActive(isShow);
                }
            }
            return isShow;
        }
        public bool IsFuncOpen(bool changeState = false, bool showMsg = false)
        {
            bool isOpen = false;
            // Same rule as IsNodeShow, using _openLev: a negative value never opens, otherwise the
            // player level must reach it.
            if (_openLev < 0)
            {
                isOpen = false;
            }
            else if (GameProxy.m_PlayerInfo.playervo.lev >= _openLev)
            {
                isOpen = true;
            }
            // An open node refreshes its red point when asked to change state.
            if (changeState && isOpen)
            {
                RefreshTip();
            }
            if (showMsg && !isOpen)
            {
                ShowNotOpenMsg();
            }

            return isOpen;
        }
        void ShowNotOpenMsg()
        {
            // A negative level gets one fixed text; any other level gets a text filled in with the
            // required level.
            if (_openLev < 0)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("33", string.Empty));
            }
            else
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("357", _openLev.ToString()));
            }
        }
        #endregion

        #region 动画

        void InitNodeAni()
        {
            // Either component may be null when its type is None; an existing component of the
            // chosen type is reused.
            _nodeAni = UI_HomeNodeAni.GetAni(transform, _nodeAniType);
            _nodeAni2 = UI_HomeNodeAni.GetAni(transform, _nodeAniType2);
        }
        void ShowOrHideNodeChildren2(bool show)
        {
            if (_nodeChildren2 == null)
            {
                return;
            }
            // Slides in local space over 0.2 s between the recorded position and a point 110 units
            // further along negative x.
            iTween.MoveTo(_nodeChildren2.gameObject, iTween.Hash("islocal", true, "position", show ? _nodeChildren2Pos : _nodeChildren2Pos + new Vector3(-110, 0, 0), "time", 0.2f));
        }
        #endregion //
    }
}
