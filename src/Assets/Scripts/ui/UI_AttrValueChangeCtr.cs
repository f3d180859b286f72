/*
 * Shows one pet attribute as a percentage on a button and plays the button's icon animation while
 * that value is at or below the attribute's bad-mood threshold. Setup needs both the component's
 * awake pass and Init: whichever comes last, through TryWork, reads the stored attribute value and
 * shows it without animation. After that, event-bus handlers feed new values into SetVal, which
 * counts the text from the value on screen to the target over half a second with iTween. The
 * iTween callbacks then repaint the text and recheck the threshold on each step.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_AttrValueChangeCtr : ViewBasic
    {
        private Animation m_Anim;          //属性值改变动画

        private Text m_PercentTex;         //属性值

        /// <summary>
        /// Mirrors whether the icon animation is enabled, so PlayAnim acts only when the wanted
        /// state differs.
        /// </summary>
        private bool m_IsAnimPlaying;      //动画是否正在播放

        private int m_LastValue;           //上一个值

        private int m_NewValue;            //新的值

        /// <summary>
        /// The value most recently painted during a tween; the next SetVal starts from here, so a
        /// change that arrives mid-tween continues from what is on screen.
        /// </summary>
        private int m_LastiTweenValue;     //上一次传入的中间值

        private proto.FEED_ATTR mType;       //属性类型

        private ConsumpitonAttributeVO attributeData; //conConstVO的属性表

        private bool m_Inited;             //初始化完毕

        private bool m_Awaked;             //自己awake完毕

        /// <summary>
        /// Set by Init; when false, the add-use and notice on/off events are ignored.
        /// </summary>
        private bool m_IsInFeed;

        /// <summary>
        /// When false in feed mode, check-notice refreshes are skipped until the on/off event turns
        /// notices back on.
        /// </summary>
        private bool m_OpenNotice = true;

        protected override void GameAwake()
        {
            //属性值文字
            if (this.transform.FindChild("Num") != null)
            {
                this.m_PercentTex = this.transform.FindChild("Num").GetComponent<Text>();
                this.m_PercentTex.text = "0";
            }
            this.m_IsAnimPlaying = false;
            // The icon animation starts disabled; SetOneValue enables it through PlayAnim once the
            // value falls to the bad-mood threshold.
            this.m_Anim = this.transform.FindChild("Icon").GetComponent<Animation>();
            if (this.m_Anim != null)
            {
                this.m_Anim.enabled = false;
            }
            this.m_LastValue = 0;
            this.m_OpenNotice = true;
            this.m_Awaked = true;
            TryWork();
        }

        protected override void GameStart()
        {
            facade.AddEvent(Event_Enum.Raise_ChangeValue.ToString(),EventChangeValue);
            facade.AddEvent(Event_Enum.Raise_ValueCheckNotice.ToString(), EventValueCheckNotice);
            facade.AddEvent(Event_Enum.Raise_AddUseValue.ToString(), EventAddUseValue);
            facade.AddEvent(Event_Enum.Raise_OpenOrCloseValueChangeNotice.ToString(), EventOpenOrCloseValueChangeNotice);
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Raise_ChangeValue.ToString(), EventChangeValue);
            facade.RemoveEvent(Event_Enum.Raise_ValueCheckNotice.ToString(), EventValueCheckNotice);
            facade.RemoveEvent(Event_Enum.Raise_AddUseValue.ToString(), EventAddUseValue);
            facade.RemoveEvent(Event_Enum.Raise_OpenOrCloseValueChangeNotice.ToString(), EventOpenOrCloseValueChangeNotice);
        }

        private void OnEnable()
        {
            TryWork();
        }

        public void Init(proto.FEED_ATTR type,bool isInFeed=false)
        {
            this.m_IsInFeed = isInFeed;
            this.mType = type;
            // The attribute enum's hash code, in text form, is the key into the consumption
            // attribute table whose badMood field sets the warning threshold.
            this.attributeData = DataBase.GetData<ConsumpitonAttributeVO>(this.mType.GetHashCode().ToString());
            this.m_Inited = true;
            TryWork();
        }

        /// <summary>
        /// Called from awake, OnEnable and Init, so the first display happens whichever of these
        /// finishes last; before both flags are set it does nothing.
        /// </summary>
        private void TryWork()
        {
            if (!m_Inited || !m_Awaked)
                return;

            SetVal(CommonDataMgr.GetFollowPetFeedAttrVal(mType), true);
        }

        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <param name="val">属性值</param>
        /// <param name="onshow">是否是第一次显示</param>
	    private void SetVal(int val, bool onshow = false)
        {
            // onshow snaps all three values to val, so nothing tweens. Otherwise, with 40 on
            // screen and 60 arriving, last becomes 40, new becomes 60, and DoChange counts from 40
            // up to 60.
            if (onshow)
            {
                this.m_LastValue = this.m_NewValue = this.m_LastiTweenValue = val;
            }
            else
            {
                this.m_LastValue = this.m_LastiTweenValue;
                this.m_NewValue = val;
            }
            DoChange();
        }

        private void DoChange()
        {
            // Without the table row there is no threshold, so nothing is drawn.
            if(attributeData==null)
                return;
            SetOneValue(this.m_LastValue);
            if (m_LastValue != m_NewValue)
            {
                // Reset before the tween starts so the first update step is compared against the
                // start value.
                m_LastiTweenValue = this.m_LastValue;
                // iTween calls OniTweenUpdate by name with each interpolated int, and calls
                // OniTweenComplete at the end.
                iTween.ValueTo(base.gameObject, iTween.Hash("from", m_LastValue,"to", m_NewValue,"easeType",iTween.EaseType.linear,"time",0.5f,"loopType",iTween.LoopType.none,"onupdate", "OniTweenUpdate","oncomplete", "OniTweenComplete"));
            }
        }

        /// <summary>
        /// 增长动画更新
        /// </summary>
        /// <param name="val"></param>
        private void OniTweenUpdate(int val)
        {
            // Skips steps whose integer value has not changed since the last repaint.
            if (val == m_LastiTweenValue)
                return;

            m_LastiTweenValue = val;
            SetOneValue(val);
        }

        private void SetOneValue(int val)
        {
            if (this.m_PercentTex != null)
            {
                this.m_PercentTex.text = string.Format("{0}%", val);
            }

            // Example: with badMood 30, a value of 30 or less plays the warning animation and 31
            // stops it.
            if (val <= attributeData.badMood)
            {
                PlayAnim(true);
            }
            else
            {
                PlayAnim(false);
            }
        }

        private void OniTweenComplete()
        {
            this.m_LastValue = this.m_NewValue;
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="play"></param>
        private void PlayAnim(bool play)
        {
            if (this.m_Anim != null && this.m_IsAnimPlaying != play)
            {
                this.m_Anim.enabled = play;
                this.m_IsAnimPlaying = play;

                if (!play)
                {
                    // Stopping the animation can leave the icon mid-pose, so its scale and
                    // rotation are reset by hand.
                    this.m_Anim.transform.localScale = Vector3.one;
                    this.m_Anim.transform.localRotation = Quaternion.Euler(Vector3.zero);
                }
            }
        }

        private bool EventChangeValue(object[] args)
        {
            if (!m_Inited || !m_Awaked)
                return true;

            // Expects [attribute type as int, new value]; events for other attributes are ignored.
            if (args == null || args.Length < 2)
                return true;

            proto.FEED_ATTR type = (proto.FEED_ATTR)(int)args[0];
            if (type != mType)
                return true;

            int val = (int)args[1];
            SetVal(val);

            return true;
        }

        private bool EventAddUseValue(object[] args)
        {
            if (!m_Inited || !m_Awaked)
                return true;

            if (!m_IsInFeed)
                return true;

            if (args == null||args.Length!=1)
                return true;

            // Shows the smaller of the stored value and the current target plus addVal. Example:
            // stored 80, target 70: addVal 5 shows 75, and addVal 20 (sum 90) shows 80.
            int addVal = (int)args[0];

            int min=CommonDataMgr.GetFollowPetFeedAttrVal(this.mType);
            if ((m_NewValue + addVal) <= min)
                min = m_NewValue + addVal;

            SetVal(min);

            return true;
        }

        private bool EventOpenOrCloseValueChangeNotice(object[] args)
        {
            if (!m_Inited || !m_Awaked)
                return true;

            if (!m_IsInFeed)
                return true;

            if (args == null || args.Length != 1)
                return true;

            // Reopening refreshes from the stored value with a tween; closing only blocks
            // check-notice refreshes.
            m_OpenNotice = (bool)args[0];
            if (m_OpenNotice)
            {
                SetVal(CommonDataMgr.GetFollowPetFeedAttrVal(this.mType));
            }

            return true;
        }

        private bool EventValueCheckNotice(object[] args)
        {
            if (!m_Inited || !m_Awaked)
                return true;

            if (m_IsInFeed&&!m_OpenNotice)
                return true;

            if (args == null || args.Length != 1)
                return true;

            // args[0] chooses a snap (true) or a tween (false) to the stored value.
            bool onshow = (bool)args[0];
            SetVal(CommonDataMgr.GetFollowPetFeedAttrVal(this.mType),onshow);

            return true;
        }

        
    }

}
