/*
 * Drives a countdown bar that moves right at a constant speed of per = length / cd_time units per
 * second. When the cd time has run out, the bar snaps back to initPos. InitData and Reset set up a
 * bar that loops. SetLineForSingle places the bar at a 107-unit slot, runs it once and then hides
 * it. While a battle command is registered and the label is visible, GameUpdate also counts whole
 * seconds down on the child text. Near the end of the countdown it hides the Guide child, looking
 * the child up on the first pass. GameAwake must run before anything can update the label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 行动条
    /// </summary>
    public class LineMoveCtr : ViewBasic
    {
        /// <summary>
        /// 是否启动cd
        /// </summary>
        private bool isStartCD = false;

        /// <summary>
        /// 初始位置
        /// </summary>
        private Vector3 initPos;

        /// <summary>
        /// 移动速度
        /// </summary>
        private float per = 1f;

        //时间差，每一帧累加
        private float delta_time = 0f;
        //cd时间上限
        private int cd_time;

        //预设的prePos的偏移量
        private Vector2 prePos = new Vector2(-315,-11);

        Text _secondTex;

        Transform guideTrans = null;

        bool is_first = true;

        /// <summary>
        /// 总长度
        /// </summary>
        float totalLength = 0f;

        /// <summary>
        /// 点击后直接停止掉
        /// </summary>
        bool isResetFalse = false;

        float _delta_cd_time = 0f;

        int time;

        public LineMoveCtr()
        {
            
        }

        /// <summary>
        /// 初始化显示数据,主角的行动条，或者是pvp下的隐藏日志条
        /// </summary>
        /// <param name="total_cd_time">cd时间</param>
        /// <param name="total_length">总长度</param>  
        public void InitData(int total_cd_time, float total_length)
        {
            _delta_cd_time = 0f;
            delta_time = 0f;

            // initPos and totalLength are captured only on the first call. Later calls change the
            // speed, but Reset keeps reusing the first length.
            if (is_first == true)
            {
                initPos = transform.localPosition;
                is_first = false;
                totalLength = total_length;
            }

            cd_time = total_cd_time;
            time = 0;
            // For example, a total_length of 400 with a total_cd_time of 10 gives per = 40 units
            // per second, so the bar covers the whole length in exactly the cd time.
            per = total_length / total_cd_time;

            if (_secondTex != null)
            {
                _secondTex.text = ConvertDataMgr.GetTextByID("346", cd_time.ToString());
            }
        }

        /// <summary>
        /// Shows the full cd_time on the label again and restarts the whole-second counter. The bar
        /// position and delta_time are left untouched.
        /// </summary>
        public void ResetTex()
        {
            _delta_cd_time = 0f;

            if (_secondTex != null)
            {
                _secondTex.text = ConvertDataMgr.GetTextByID("346", cd_time.ToString());
            }

            time = 0;
         }

        /// <summary>
        /// 一次运行多个
        /// </summary>
        public void SetLineForSingle(int total_time,int start_index,int total_count)
        {
            isStartCD = false;
             time = 0;
            UIHelper.SetActive(true, gameObject);
            // Each slot is 107 units wide, starting from prePos. For example, start_index 2 gives
            // x = -315 + 214 = -101 and y = -11.
            initPos = new Vector2(prePos.x + 107 * start_index, prePos.y);

            transform.localPosition = initPos;
            cd_time = total_time;
           float total_length = 107 * total_count;
            // For example, total_count 3 and total_time 3 give a length of 321 and a speed of 107
            // units per second, which is one slot per second.
            per = total_length / total_time;

            if (_secondTex != null)
            {
                _secondTex.text = ConvertDataMgr.GetTextByID("346", cd_time.ToString());
            }

            isStartCD = true;

            // Once this flag is set, each finished run hides the bar instead of looping. No shown
            // code clears the flag again.
            isResetFalse = true;
        }

        public void Reset(int time,bool is_start = false)
        {
            // InitData reuses the length captured on the first call. The bar is then put back at
            // initPos and either started or paused according to is_start.
            InitData(time, totalLength);

            delta_time = 0f;
            _delta_cd_time = 0f;
            time = 0;

            if (_secondTex != null)
            {
                _secondTex.text = ConvertDataMgr.GetTextByID("346", cd_time.ToString());
            }

            this.isStartCD = is_start;
            transform.localPosition = initPos;
        }

        protected override void GameAwake()
        {
            _delta_cd_time = 0f;
            _secondTex = transform.FindChild("line2/Text").GetComponent<Text>();
        }

        protected override void GameStart()
        {

        }

        /// <summary>
        /// Returns null outside a battle, which pauses the second countdown while the bar keeps
        /// moving.
        /// </summary>
        BattleProxy battleProxy()
        {
            if (Facade.instance.HasCmd(BattleCommand.NAME))
                return (BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME);
            else return null;
        }

        protected override void GameUpdate()
        {
            if (isStartCD == true)
            {
                //计算时间增量
                delta_time += Time.deltaTime;

                if (battleProxy() != null && _secondTex.gameObject.activeInHierarchy)
                {
                    _delta_cd_time += Time.deltaTime;
                    // Each time the accumulator reaches 0.9935 s, it is reset to zero and one
                    // second is counted. Any excess time is dropped, not carried over.
                    if (_delta_cd_time >= 0.9935f)
                    {
                        _delta_cd_time = 0f;
                        time ++;

                        int left_time = cd_time - time;
                        if(_secondTex!=null)
                        {
                            _secondTex.text = ConvertDataMgr.GetTextByID("346", left_time.ToString());
                        }

                        // The first time the count reaches zero, the Guide child may only be
                        // cached here. It gets hidden on a later pass.
                        if(left_time == 0)
                        {
                            if(guideTrans != null)
                            {
                                UIHelper.SetActive(false, guideTrans.gameObject);
                            }
                            else
                            {
                                GetGuide();
                            }
                        }
                    }

                    if(!BattleProxy.hadGuidePVP)
                    {
                        // In PVP before the guide has been shown, the guide is handled 0.25 s
                        // before the end of the cd time, but only while cards can still be dragged
                        // in time.
                        if (battleProxy().SetCardState != Enum_DragTimeState.NoOutTime && delta_time + 0.25f >= cd_time)
                        {

                        if(guideTrans != null)
                        {
                            UIHelper.SetActive(false, guideTrans.gameObject);
                        }
                        else
                        {
                            GetGuide();
                        }
                    }
                    }
                }             

                // The movement uses frame time, so the bar covers per × cd_time = total length
                // before it resets.
                if (delta_time < cd_time)
                {
                    transform.localPosition += new Vector3(per * Time.deltaTime, 0, 0);
                 }
                else
                {
                    _delta_cd_time = 0f;
                    delta_time = 0f;
                    time = 0;

                    transform.localPosition = initPos;

                    // In single-run mode the bar stops, hides itself and shows the full cd time
                    // again, ready for the next SetLineForSingle call.
                    if(isResetFalse)
                    {
                        isStartCD = false;

                        UIHelper.SetActive(false, gameObject);

                        if (_secondTex != null)
                        {
                            _secondTex.text = ConvertDataMgr.GetTextByID("346", cd_time.ToString());
                        }
                    }
                }
            }
        }

        void GetGuide()
        {
            
             // FindChild returns null if there is no Guide child, in which case the caller simply
             // looks it up again on a later pass.
             guideTrans = transform.FindChild("Guide");                                    
        }
        protected override void GameOnDestroy()
        {
         }
        
       
    }
}
