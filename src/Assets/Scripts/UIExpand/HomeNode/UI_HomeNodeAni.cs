/*
 * Base for the button animations that home nodes attach. GetAni returns the subclass matching a
 * NodeAniType, reusing one already on the transform. InitBtn reads the target node, animator and
 * timing from the table row. ShowBtn and HideBtn keep a show counter so that only a change from
 * hidden to shown, or back, calls DoAni, which the subclasses implement.
 */
using UnityEngine;
using AssetBundles;

namespace melbeVo
{
    public class UI_HomeNodeAni : ViewBasic
    {
        #region 可供使用
        public enum NodeAniType
        {
            None = 0,
            Scale = 1,
            Move = 2,
            MoveShake = 3,
        }
        /// <summary>
        /// Show counter, starting at 1 (shown); ShowBtn adds 1 and HideBtn subtracts 1. From 1, two
        /// hides go to 0 (plays hide) and then -1 (nothing); two shows then go to 0 (nothing) and 1
        /// (plays show).
        /// </summary>
        public int _showState = 1;

        #endregion 

        /// <summary>
        /// Incremented on each accepted transition and wrapped so it stays below 10000.
        /// </summary>
        protected int _stateIdx = 0;
        protected Transform _aniNode = null;
        protected float _aniTime = 0.2f;
        protected float _aniDelay = 0f;
        /// <summary>
        /// Show type from the table. Requests of a different type are ignored, except All and
        /// Second, which every component accepts.
        /// </summary>
        protected NodeAniShowType _showType;
        public enum NodeAniShowType
        {
            Side = 0,
            All = 1,
            None = 3,
            Second = 4,   //配置了第二个动画特效
        }
        protected Animator _anim;

        #region 创建

        public static UI_HomeNodeAni GetAni(Transform tf, NodeAniType type)
        {
            UI_HomeNodeAni ani = null;

            if(tf==null||tf.gameObject==null)
            {
                return null;
            }

            // None and any unlisted value fall to default and return null.
            switch (type)
            {

                case NodeAniType.Scale:
                    ani = tf.GetComponent<UI_HomeNodeAni_Scale>();
                    if (ani == null)
                    {
                        ani = tf.gameObject.AddComponent<UI_HomeNodeAni_Scale>();
                    }
                    break;
                case NodeAniType.Move:
                    ani = tf.GetComponent<UI_HomeNodeAni_Move>();
                    if (ani == null)
                    {
                        ani = tf.gameObject.AddComponent<UI_HomeNodeAni_Move>();
                    }
                    break;
                case NodeAniType.MoveShake:
                    ani = tf.GetComponent<UI_HomeNodeAni_MoveShake>();
                    if (ani == null)
                    {
                        ani = tf.gameObject.AddComponent<UI_HomeNodeAni_MoveShake>();
                    }
                    break;
                default:
                    break;
            }
            return ani;
        }
        #endregion //

        #region 系统
        protected override void GameAwake()
        {

        }
        protected override void GameStart()
        {
      
        }
        protected override void GameUpdate()
        {
   
        }
        protected override void GameOnDestroy()
        {
         
        }
        #endregion //

        #region 可执行方法

        public virtual void InitBtn(HomeFunctionVO vo)
        {
            if (vo != null)
            {
                if (string.IsNullOrEmpty(vo.aniNode))
                {
                    _aniNode = base.transform;
                }
                else
                {
                    // Path relative to this transform. If it is not found, _aniNode stays null and
                    // CheckNotNull blocks every animation.
                    _aniNode = base.transform.FindChild(vo.aniNode);         //相对路径
                }

                // A haveAnim of 1 loads an Animator from animPath, or from this transform when the
                // path is empty.
                if(vo.haveAnim==1)   //有动画
                {
                    if (!string.IsNullOrEmpty(vo.animPath))
                    {
                        Transform anim = base.transform.FindChild(vo.animPath);
                        if (anim != null)
                        {
                            _anim = anim.GetComponent<Animator>();
                        }
                    }
                    else
                    {
                        _anim = base.transform.GetComponent<Animator>();
                    }
                }
               
                _showType = (NodeAniShowType)vo.aniShowType;
                _aniDelay = vo.aniDelay;
                _aniTime = vo.aniTime;
            }
        }

        //其实就是一个动作角，不同角色分别隐藏和显示都有可能引发冲突，比如记录状态，比如这个对自己或别人状态的影响

        //处理可能出现的全部显示，怕意外出现动作不和谐才显示状态
        /// <summary>
        /// 显示btn，不能拿激活btnnode为判定条件，一篇红点问题，需要隐藏，需要tip根据data判定来执行
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isAniNodeSameBtnNodeNotShow"></param>
        public virtual bool ShowBtn(NodeAniShowType type,bool isAniNodeSameBtnNodeNotShow=false)
        {

            // The counter changes before the checks below, so a suppressed or failed animation
            // still counts.
            if (type != NodeAniShowType.Second && type != NodeAniShowType.All && type != this._showType)
            {
                return false;
            }

            _showState++;                //显示状态+

            // Only the step from 0 to 1 animates; any other result is just counted.
            if (_showState != 1)         //不等于1
            {
                return false;
            }

            GenerateStateIdx();

            if(isAniNodeSameBtnNodeNotShow)        //说明动作反播放
            {
                return false;
            }

            if (!CheckNotNull())
            {
                return false;
            }

            // The object is activated before DoAni because UI_HomeNodeAni_Move only animates an
            // active object.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            if (!DoAni(true))
            {
                return false;
            }
            return true;
        }

        //处理可能出现的全部隐藏
        /// <summary>
        /// 怕意外出现动作不和谐才隐藏状态，该隐藏没有隐藏
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isAniNodeSameBtnNodeNotShow"></param>
        public virtual bool HideBtn(NodeAniShowType type, bool isAniNodeSameBtnNodeNotShow)
        {
            if (type != NodeAniShowType.Second && type != NodeAniShowType.All && type != this._showType)
            {
                return false;
            }

            // Only the step from 1 to 0 animates, and hiding never deactivates the object here.
            _showState--;                        //隐藏状态一,这个其实可以精简到倒序执行中去
            if (_showState != 0)                 //!=0
            {
                return false;
            }

            GenerateStateIdx();

            if (isAniNodeSameBtnNodeNotShow)        //说明动作反播放
            {
                return false;
            }
            if (!CheckNotNull())
            {
                return false;
            }

            if (!DoAni(false))
            {
                return false;
            }
            return true;

        }



        /// <summary>
        /// isShow true展示，false隐藏
        /// 行为方法
        /// </summary>
        /// <param name="isShow"></param>
        /// <returns></returns>
        public virtual bool DoAni(bool isShow)
        {
            // Does nothing in the base class; subclasses play the motion and return false if it
            // cannot start.
            return true;
        }

        //判断是否合法播放
        protected bool JudgeState(bool isShow)
        {
            // True only when the counter agrees with the direction: a show needs 1 or more, and a
            // hide needs 0 or less.
            if (isShow && _showState <= 0)
            {
                return false;
            }
            if (!isShow && _showState >= 1)
            {
                return false;
            }
            return true;
        }
        #endregion //

        protected bool CheckNotNull()
        {
            // this == null relies on Unity's equality check for a destroyed component.
            if (this == null || transform == null || transform.gameObject == null || _aniNode == null || _aniNode.gameObject == null)
            {
                return false;
            }
            return true;
        }
        void GenerateStateIdx()
        {
            _stateIdx = (_stateIdx + 1) % 10000;
        }
    }
}
