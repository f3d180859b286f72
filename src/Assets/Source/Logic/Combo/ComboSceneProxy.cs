/*
 * Runs the rhythm combo mini-game. The constructor picks a difficulty at random from the current
 * level's list, splits it into rounds, and builds the pet score controller sized by the total
 * number of inputs. For each round, ResetRoundComboList parses that round's entries into the
 * shared static _comboList. CreateComboByTime is then polled with the elapsed time and spawns each
 * entry once as a pooled single or double prompt on the lower canvas. Input timings are graded
 * against thresholds held by petsCtr, and CreateEvaluateEffectByType shows a pooled burst and
 * grade effect that go back to their pools on a timer. On level 1 a guide queue walks the player
 * through the four prompt types via the Combo_ToNext and Combo_ClickGuide events; initPool must
 * run before any prompt or effect is created, and CheckResult turns the final score into stars.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using proto;
using melbeVo;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// curComboVO and petList are static and are read at once by the constructor, so both must be
/// filled before an instance is made.
/// </summary>
public class ComboSceneProxy : ProxyBasic
{
    //Pool
    StillPool<UI_ComboSingle> _SingleClickPool;
    StillPool<UI_ComboSingle> _SinglePressPool;

    StillPool<UI_ComboDouble> _DoubleClickPool;
    StillPool<UI_ComboDouble> _DoublePressPool;


    /// <summary>
    /// Grade effect pools loaded from the petsCtr.evaluateVO entries chosen by GetEffectParam; each
    /// item used is freed two seconds later.
    /// </summary>
    StillPool<PoolItem> _prefectPool;
    StillPool<PoolItem> _greatPool;
    StillPool<PoolItem> _goodPool;
    StillPool<PoolItem> _missPool;

    /// <summary>
    /// Burst effect pools, one per combo type, loaded from comboEffectVO; each item used is freed
    /// half a second later.
    /// </summary>
    StillPool<PoolItem> _boomSingleClickPool;
    StillPool<PoolItem> _boomSinglePressPool;
    StillPool<PoolItem> _boomDoubleClickPool;
    StillPool<PoolItem> _boomDoublePressPool;

    public BattleCameraCtr battleCameraCtr;
    public ComboPetDataCtr petsCtr;

    /// <summary>
    /// Pet entries handed to ComboPetDataCtr in the constructor.
    /// </summary>
    public static List<proto.TRAINER_START_RSP.ENTRY> petList = new List<proto.TRAINER_START_RSP.ENTRY>();

    public Vector3 posL = new Vector3(0f, 0f, -2.6f); //根据shader图片得到 左右
    public Vector3 posR = new Vector3(0f, 0f, -2.6f);
    /// <summary>
    /// Current level row: its combo field lists candidate difficulty ids, and an id of 1 turns on
    /// the guide.
    /// </summary>
    public static ComboVO curComboVO;

    public bool isStart;
    public bool isDance;

    public static bool isFirstCheck = true; //onenable check the first time
    /// <summary>
    /// Copied into every result by CheckResult; nothing in this class writes it.
    /// </summary>
    public static int lastHighestScore = 0;

    /// <summary>
    /// Static, so shared by every instance: ResetRoundComboList rebuilds it and CreateComboByTime
    /// scans it.
    /// </summary>
    public static List<ComboData> _comboList = new List<ComboData>();
    public TagIconMgr tagEffectMgr;

    /// <summary>
    /// Param 423; functionValue1 holds the comma-separated starRate thresholds for three and for
    /// two stars.
    /// </summary>
    ParamVO starRateVO;
    /// <summary>
    /// One string per round, split on '|'; each holds ';'-separated entries of the form
    /// 'createTime,positionId,comboType'.
    /// </summary>
    string[] comboRoundDatas;

    public float clickLimitTime = 1f;
    public float pressLimitTime = 1.5f;

    /// <summary>
    /// Raised for each guide step so each step's timer gets its own name.
    /// </summary>
    int _next_index;

    private static int evaluate_index = 0;
    /// <summary>
    /// Counts guide clicks; Combo_ClickGuide acts only on the first two.
    /// </summary>
    private int clickGuideNum = 0;

    /// <summary>
    /// Raised on every call so each effect gets its own timer name.
    /// </summary>
    private int setTimeAndFreeIndex = 0;
    /// <summary>
    /// Params 417 to 420, in the order Click, LongPress, DoubleClick, DoubleLongPress, matching the
    /// indices used by getComboType and CreateEffectByComboType.
    /// </summary>
    ParamVO[] comboEffectVO = new ParamVO[4];

    #region  引导相关
    /// <summary>
    /// Counts prompts spawned by CreateComboByTime.
    /// </summary>
    int _create_index = 0;

    /// <summary>
    /// Four guide prompts, one per combo type, dequeued one at a time by Combo_ToNext; they are
    /// filled only on level 1.
    /// </summary>
    Queue<ComboData> queueComboGuide = new Queue<ComboData>();

    /// <summary>
    /// Two extra guide tips from params 421 and 422, handed out by GetOtherGuideData.
    /// </summary>
    Queue<ComboData> otherGuide = new Queue<ComboData>();

    /// <summary>
    /// isGuide is recomputed by CheckIsNeedGuide, while curRoundGuide keeps the value set at
    /// construction for the whole round.
    /// </summary>
    public bool isGuide = false;
    public bool curRoundGuide = false;
    #endregion

    #region  引导次数
    /// <summary>
    /// Prompts spawned per type; once all four counts are above zero, CheckIsNeedGuide clears
    /// isGuide.
    /// </summary>
    private int _clickNum = 0;
    private int _pressNum = 0;

    private int _doubleClickNum = 0;
    private int _doublePressNum = 0;
    #endregion

    /// <summary>
    /// The order of steps matters: the round strings are split before getComboDataCount sizes
    /// petsCtr, and comboEffectVO is filled before InitGuideComboData reads it.
    /// </summary>
    public ComboSceneProxy(string NAME) : base(NAME)
    {
        starRateVO = DataBase.GetData<ParamVO>("423");

        int[] _tarray = UIHelper.StringToTArray<int>(curComboVO.combo, ',');

        // The int overload of Random.Range excludes its maximum. For combo '3,5,7', rate is 0, 1
        // or 2, so each of the three difficulty ids is equally likely.
        int rate = UnityEngine.Random.Range(0, _tarray.Length);

        int _random_index = _tarray[rate];

        //获取到的难度 随机取combo中的值
        ComboDiffcultVO difficultVO = DataBase.GetData<ComboDiffcultVO>(_random_index.ToString());

        comboRoundDatas = UIHelper.StringToTArray<string>(difficultVO.combo, '|');

        petsCtr = new ComboPetDataCtr(getComboDataCount(), petList);

        tagEffectMgr = new TagIconMgr();

        int index = 0;
        // Ids 417 to 420 fill slots 0 to 3.
        for (int i = 417; i <= 420; i++)
        {
            comboEffectVO[index] = DataBase.GetData<ParamVO>(i.ToString());

            index++;
        }

        // Only level 1 gets the guide queues; on other levels they stay empty.
        if (Convert.ToInt32(curComboVO.id) == 1)
        {
            InitGuideComboData();
        }

        // The type counters all start at zero, so on level 1 this sets isGuide to true.
        CheckIsNeedGuide();

        curRoundGuide = isGuide;
    }

    /// <summary>
    /// Clears references, disposes petsCtr and every pool, then destroys each UI_ComboSingle and
    /// UI_ComboDouble found as a direct child of the lower canvas.
    /// </summary>
    void Dispose()
    {
        battleCameraCtr = null;
        tagEffectMgr = null;

        isStart = false;
        isDance = false;

        petsCtr.Dispose();

        disposePool();

        petsCtr = null;

        UI_ComboSingle[] tip_array = UIHelper.FindComsInDirectChilren<UI_ComboSingle>(UGUItools.RootCanvasGo_DOWN.transform);

        UI_ComboDouble[] tip_array1 = UIHelper.FindComsInDirectChilren<UI_ComboDouble>(UGUItools.RootCanvasGo_DOWN.transform);

        if (tip_array != null && tip_array.Length > 0)
        {
            for (int i = 0; i < tip_array.Length; i++)
            {
                if (tip_array[i] != null)
                {
                    UnityEngine.Object.Destroy(tip_array[i].gameObject);
                }
            }
        }

        if (tip_array1 != null && tip_array1.Length > 0)
        {
            for (int i = 0; i < tip_array1.Length; i++)
            {
                if (tip_array1[i] != null)
                {
                    UnityEngine.Object.Destroy(tip_array1[i].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// 根据节拍获到所需combo时候的VO
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    private ParamVO getComboType(Enum_ComboType _type)
    {
        // Maps a combo type to its slot in comboEffectVO.
        switch (_type)
        {
            case Enum_ComboType.Click:
                return comboEffectVO[0];

            case Enum_ComboType.LongPress:
                return comboEffectVO[1];

            case Enum_ComboType.DoubleClick:
                return comboEffectVO[2];

            case Enum_ComboType.DoubleLongPress:
                return comboEffectVO[3];
        }

        // Any other type yields null, and the callers here read fields from the result without a
        // check, so only the four listed types may be passed.
        return null;
    }

    /// <summary>
    /// Builds the four guide prompts in the order Click, LongPress, DoubleClick, DoubleLongPress.
    /// Each one takes its spawn position from the ComboPosVO named by functionValue, its tip text
    /// id from name9, and its tip position from functionValue1.
    /// </summary>
    private void InitGuideComboData()
    {
        queueComboGuide = new Queue<ComboData>();

        queueComboGuide.Enqueue(new ComboData()
        {
            comboType = Enum_ComboType.Click,
            createPos = ChangePos(getComboType(Enum_ComboType.Click).functionValue),
            guideID = getComboType(Enum_ComboType.Click).name9,
            guidePos = GuidePos(getComboType(Enum_ComboType.Click).functionValue1)
        });

        queueComboGuide.Enqueue(new ComboData()
        {
            comboType = Enum_ComboType.LongPress,
            createPos = ChangePos(getComboType(Enum_ComboType.LongPress).functionValue),
            guideID = getComboType(Enum_ComboType.LongPress).name9,
            guidePos = GuidePos(getComboType(Enum_ComboType.LongPress).functionValue1)
        });

        queueComboGuide.Enqueue(new ComboData()
        {
            comboType = Enum_ComboType.DoubleClick,
            createPos = ChangePos(getComboType(Enum_ComboType.DoubleClick).functionValue),
            guideID = getComboType(Enum_ComboType.DoubleClick).name9,
            guidePos = GuidePos(getComboType(Enum_ComboType.DoubleClick).functionValue1)
        });

        queueComboGuide.Enqueue(new ComboData()
        {
            comboType = Enum_ComboType.DoubleLongPress,
            createPos = ChangePos(getComboType(Enum_ComboType.DoubleLongPress).functionValue),
            guideID = getComboType(Enum_ComboType.DoubleLongPress).name9,
            guidePos = GuidePos(getComboType(Enum_ComboType.DoubleLongPress).functionValue1)
        });

        // Params 421 and 422 give two tips that have no prompt; they are queued in that order.
        ParamVO tapVO = DataBase.GetData<ParamVO>("421");

        ParamVO burstVO = DataBase.GetData<ParamVO>("422");

        otherGuide.Enqueue(new ComboData()
        {
            guideID = tapVO.name9,
            guidePos = GuidePos(tapVO.functionValue1)
        });

        otherGuide.Enqueue(new ComboData()
        {
            guideID = burstVO.name9,
            guidePos = GuidePos(burstVO.functionValue1)
        });
    }

    /// <summary>
    /// Returns the next extra tip, or null once none are left; it is always null on levels other
    /// than 1, since the queue is never filled there.
    /// </summary>
    public ComboData GetOtherGuideData()
    {
        if (otherGuide != null && otherGuide.Count > 0)
        {
            return otherGuide.Dequeue();
        }

        return null;
    }

    /// <summary>
    /// Looks up a ComboPosVO by id and parses its 'x,y' pos string; a pos of '120,-40' gives (120,
    /// -40).
    /// </summary>
    private Vector2 ChangePos(string _s)
    {
        ComboPosVO comboPosVO = DataBase.GetData<ComboPosVO>(_s);

        int[] _p_array = UIHelper.StringToTArray<int>(comboPosVO.pos, ',');

        Vector2 _pos = new Vector2(_p_array[0], _p_array[1]);

        return _pos;
    }

    /// <summary>
    /// 引导页面坐标轮换
    /// </summary>
    /// <param name="_s"></param>
    /// <returns></returns>
    private Vector2 GuidePos(string _s)
    {
        // Unlike ChangePos, this parses 'x,y' directly, with no table lookup.
        int[] _p_array = UIHelper.StringToTArray<int>(_s, ',');

        Vector2 _pos = new Vector2(_p_array[0], _p_array[1]);

        return _pos;
    }

    /// <summary>
    /// 引导步骤依次完成
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    private bool Combo_ToNext(params object[] args)
    {
        // While guide prompts remain, this hides the tip at once; a one-second timer then spawns
        // the next prompt and shows its text at guidePos. Once the queue is empty, it hides the
        // tip and either sends the next extra tip or starts play.
        if (queueComboGuide.Count > 0)
        {
            _next_index++;

            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.ComboUI_ShowGuideTip.ToString(), string.Empty));

            // The timer name includes _next_index, so each guide step registers a separate timer.
            TimerMgr.Register(string.Format("_next_index_{0}", _next_index), 1f, () => //引导过渡
            {
                ComboData _temp_data = queueComboGuide.Dequeue();

                CreateComboByType(_temp_data);

                ParamVO cancel_data = getComboType(_temp_data.comboType);

                string _s = ConvertDataMgr.GetTextByID(_temp_data.guideID, string.Empty); //引导文字

                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.ComboUI_ShowGuideTip.ToString(), _s, _temp_data.guidePos));
            });
        }
        else
        {
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.ComboUI_ShowGuideTip.ToString(), string.Empty));

            // Uses the flag fixed at construction, so the choice does not depend on how many
            // prompts have been spawned since.
            if (curRoundGuide)
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Combo_ShowGuide.ToString(), GetOtherGuideData()));
            }
            else
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Combo_ToStart.ToString()));
            }
        }

        return true;
    }

    /// <summary>
    /// Subscribes the two guide handlers; OnDispose removes the same methods.
    /// </summary>
    public override void OnCreate()
    {
        Facade.instance.AddEvent(Event_Enum.Combo_ToNext.ToString(), Combo_ToNext);
        Facade.instance.AddEvent(Event_Enum.Combo_ClickGuide.ToString(), Combo_ClickGuide);
    }

    public override void OnDispose()
    {
        Dispose();

        Facade.instance.RemoveEvent(Event_Enum.Combo_ToNext.ToString(), Combo_ToNext);
        Facade.instance.RemoveEvent(Event_Enum.Combo_ClickGuide.ToString(), Combo_ClickGuide);
    }

    private bool Combo_ClickGuide(params object[] args)
    {
        // The first guide click advances to the next guide step and the second starts play; later
        // clicks only raise the counter.
        switch (clickGuideNum) //引导点击执行操作
        {
            case 0:
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Combo_ToNext.ToString()));
                break;

            case 1:
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Combo_ToStart.ToString()));
                break;
        }

        clickGuideNum++;

        return true;
    }

    /// <summary>
    /// A score below finishScore1 gives 0 stars whatever the rate. Otherwise a starRate at or above
    /// the first threshold gives 3 stars, at or above the second gives 2, and anything lower gives
    /// 1. For example, with thresholds '0.9,0.6', a passing score with starRate 0.7 earns 2 stars.
    /// </summary>
    public ComboResultData CheckResult()
    {
        ComboResultData _result = petsCtr.GetRealyScore(false);

        float[] _starArray = UIHelper.StringToTArray<float>(starRateVO.functionValue1, ',');

        _result.comboLayerID = curComboVO.id;

        _result.highestScore = lastHighestScore;

        int CurScore = _result.score;

        bool isWinComboGame = CurScore >= curComboVO.finishScore1 ? true : false;

        int star_num = 0;

        if (CurScore >= curComboVO.finishScore1)
        {
            if (_result.starRate >= _starArray[0])
            {
                star_num = 3;
            }
            else if (_result.starRate >= _starArray[1])
            {
                star_num = 2;
            }
            else
            {
                star_num = 1;
            }
        }
        else
        {
            star_num = 0;
        }

        _result.starNum = star_num;

        return _result;
    }

    /// <summary>
    /// Rounds are numbered from 1, so round 1 reads comboRoundDatas[0]. The shared list is cleared
    /// and refilled with unspawned entries. For example, entry '2.5,12,1' spawns at 2.5 s at the
    /// position of ComboPosVO 12, with its combo type cast from 1.
    /// </summary>
    public void ResetRoundComboList(int _round)
    {
        if (_comboList != null && _comboList.Count > 0)
        {
            _comboList.Clear();
        }

        string[] _array = UIHelper.StringToTArray<string>(comboRoundDatas[_round - 1], ';');

        for (int i = 0; i < _array.Length; i++)
        {
            string[] _arrayMain = UIHelper.StringToTArray<string>(_array[i], ',');

            ComboData _data = new ComboData();

            _data.createTime = (float)Convert.ToDouble(_arrayMain[0]);

            int[] _posArray = UIHelper.StringToTArray<int>(DataBase.GetData<ComboPosVO>(_arrayMain[1]).pos, ',');

            _data.createPos = new Vector3(_posArray[0], _posArray[1], 0f);

            _data.comboType = (Enum_ComboType)Convert.ToInt32(_arrayMain[2]);

            _data.isCreate = false;

            _comboList.Add(_data);
        }
    }

    /// <summary>
    /// Counts inputs across all rounds: single types add one, double types add two, and any other
    /// type value adds nothing. Entries of types Click, DoubleClick and LongPress give 4.
    /// </summary>
    private int getComboDataCount()
    {
        int num = 0;

        for (int i = 0; i < comboRoundDatas.Length; i++)
        {
            string[] _array = UIHelper.StringToTArray<string>(comboRoundDatas[i], ';');

            for (int j = 0; j < _array.Length; j++)
            {
                string[] _arrayMain = UIHelper.StringToTArray<string>(_array[j], ',');

                Enum_ComboType _comboType = (Enum_ComboType)Convert.ToInt32(_arrayMain[2]);

                switch (_comboType)
                {
                    case Enum_ComboType.Click:
                    case Enum_ComboType.LongPress:
                        num++;
                        break;

                    case Enum_ComboType.DoubleClick:
                    case Enum_ComboType.DoubleLongPress:
                        num += 2;
                        break;
                }
            }
        }

        DebugTool.LogGreen("num : " + num);

        return num;
    }

    /// <summary>
    /// 判断单个刹车的结果
    /// </summary>
    /// <param name="_time"></param>
    /// <returns></returns>
    public Enum_Evaluate CheckSingleClickEvaluate(float _time)
    {
        // clickLimitArray is read as ascending. Times at or below [0], or at or above [3], miss;
        // below [1] is GOOD, below [2] is GREAT, and anything else is PERFECT. With limits 0.2,
        // 0.4, 0.6, 1.0, a time of 0.5 is GREAT, 0.7 is PERFECT and 1.0 is MISS.
        if (_time <= petsCtr.clickLimitArray[0] || _time >= petsCtr.clickLimitArray[3])
        {
            return Enum_Evaluate.MISS;
        }

        if (_time < petsCtr.clickLimitArray[1])
        {
            return Enum_Evaluate.GOOD;
        }

        if (_time < petsCtr.clickLimitArray[2])
        {
            return Enum_Evaluate.GREAT;
        }

        return Enum_Evaluate.PERFECT;
    }

    /// <summary>
    /// 根据输入刹车时间 判断结果
    /// </summary>
    /// <param name="_time"></param>
    /// <returns></returns>
    public Enum_Evaluate CheckPress(float _time)
    {
        // Longer holds grade higher: up to [0] misses, up to [1] is GOOD, up to [2] is GREAT, and
        // anything longer is PERFECT. Unlike clicks, a hold has no upper bound that turns it into
        // a miss.
        if (_time <= petsCtr.pressLimitArray[0])
        {
            return Enum_Evaluate.MISS;
        }

        if (_time <= petsCtr.pressLimitArray[1])
        {
            return Enum_Evaluate.GOOD;
        }

        else if (_time <= petsCtr.pressLimitArray[2])
        {
            return Enum_Evaluate.GREAT;
        }

        return Enum_Evaluate.PERFECT;
    }

    /// <summary>
    /// 判断双击刹车结果
    /// </summary>
    /// <param name="_left_time"></param>
    /// <param name="_right_time"></param>
    /// <returns></returns>
    public Enum_Evaluate CheckDoubleClick(float _left_time, float _right_time)
    {
        // A zero time on either side yields MISS.
        if (_left_time == 0 || _right_time == 0)
        {
            return Enum_Evaluate.MISS;
        }

        // Both taps must land closer together than clickDeltaTime. With a delta of 0.15, taps at
        // 1.00 and 1.10 are PERFECT, while taps at 1.00 and 1.20 miss.
        float _delta_time = Math.Abs(_left_time - _right_time);

        if (_delta_time >= petsCtr.clickDeltaTime)
        {
            return Enum_Evaluate.MISS;
        }

        return Enum_Evaluate.PERFECT;
    }

    /// <summary>
    /// 检测长按刹车的时间区间
    /// </summary>
    /// <param name="_left_time"></param>
    /// <param name="_right_time"></param>
    public Enum_Evaluate CheckDoublePress(float _left_time, float _right_time)
    {
        // A zero time on either side yields MISS; otherwise each hold is graded on its own by
        // CheckPress.
        if (_left_time == 0 || _right_time == 0)
        {
            return Enum_Evaluate.MISS;
        }

        Enum_Evaluate left = CheckPress(_left_time);

        Enum_Evaluate right = CheckPress(_right_time);

        // Returns whichever of the two grades has the larger underlying enum value.
        return left > right ? left : right;
    }

    /// <summary>
    /// 根据match类型 播放动作
    /// </summary>
    public void CreateEvaluateEffectByType(Enum_ComboType _combo_type, Enum_Evaluate _type, Vector3 _pos, bool is_create_boom = true)
    {
        string bundle = string.Empty;

        string prefab = string.Empty;

        // The burst is shown first unless the caller passes false; both effects are placed at _pos
        // on the lower canvas.
        if (is_create_boom)
        {
            CreateBoomEffectByComboType(_pos, _combo_type);
        }

        switch (_type)
        {
            case Enum_Evaluate.PERFECT:
                // Grade effects stay for two seconds before going back to their pool.
                UseCheckInit(_prefectPool, _pos, 2, UGUItools.RootCanvasGo_DOWN);
                break;

            case Enum_Evaluate.GREAT:
                UseCheckInit(_greatPool, _pos, 2, UGUItools.RootCanvasGo_DOWN);
                break;

            case Enum_Evaluate.GOOD:
                UseCheckInit(_goodPool, _pos, 2, UGUItools.RootCanvasGo_DOWN);
                break;

            case Enum_Evaluate.MISS:
                UseCheckInit(_missPool, _pos, 2, UGUItools.RootCanvasGo_DOWN);
                break;

            default:

                break;
        }
    }

    /// <summary>
    /// evaluateVO is indexed PERFECT, GREAT, GOOD, MISS at slots 0 to 3; any other grade falls back
    /// to the MISS entry.
    /// </summary>
    private ParamVO GetEffectParam(Enum_Evaluate _type)
    {
        switch (_type)
        {
            case Enum_Evaluate.MISS:
                return petsCtr.evaluateVO[3];

            case Enum_Evaluate.GOOD:
                return petsCtr.evaluateVO[2];

            case Enum_Evaluate.GREAT:
                return petsCtr.evaluateVO[1];

            case Enum_Evaluate.PERFECT:
                return petsCtr.evaluateVO[0];
        }

        return petsCtr.evaluateVO[3];
    }

    /// <summary>
    /// Places the item, then runs _back once _wait_time has passed; callers use _back to return the
    /// item to its pool.
    /// </summary>
    private void setTimeAndFree(PoolItem _item, Vector3 _pos, float _wait_time, System.Action _back)
    {
        _item.transform.localPosition = _pos;

        setTimeAndFreeIndex++;

        TimerMgr.Register(string.Format("setTimeAndFree_{0}", setTimeAndFreeIndex), _wait_time, () =>
         {
             if (_back != null)
             {
                 _back();
             }
         });
    }

    /// <summary>
    /// 创建combo时间
    /// </summary>
    /// <param name="_time"></param>
    public void CreateComboByTime(float _time)
    {
        // Spawns each entry whose createTime lies between 0.01 s before and 0.05 s after _time,
        // and isCreate keeps it from spawning twice. An entry at 3.00 spawns for any _time from
        // 2.99 to 3.05, so calls must come less than about 0.06 s apart or the entry is skipped.
        for (int i = 0; i < _comboList.Count; i++)
        {
            if (!_comboList[i].isCreate && _time >= _comboList[i].createTime - 0.01 && _time <= _comboList[i].createTime + 0.05)
            {
                _create_index++;

                _comboList[i].isCreate = true;

                CreateComboByType(_comboList[i]);
            }
        }
    }

    public void CheckIsNeedGuide()
    {
        // Levels above 1 never guide; level 1 guides until at least one prompt of every type has
        // been spawned.
        if (Convert.ToInt32(curComboVO.id) > 1)
        {
            isGuide = false;
        }
        else if (_clickNum > 0 && _pressNum > 0 && _doubleClickNum > 0 && _doublePressNum > 0)
        {
            isGuide = false;
        }
        else
        {
            isGuide = true;
        }
    }

    /// <summary>
    /// Prompt pools load fixed prefabs from the UI bundle, while effect pools take bundle and
    /// prefab2 from params. This needs petsCtr and comboEffectVO to be ready, which the constructor
    /// ensures.
    /// </summary>
    public void initPool()
    {
        _SingleClickPool = new StillPool<UI_ComboSingle>(Enum_Bundle.ui_bundle.ToString(), "UI_ComboSingle");
        _SinglePressPool = new StillPool<UI_ComboSingle>(Enum_Bundle.ui_bundle.ToString(), "UI_ComboSingle");

        _DoubleClickPool = new StillPool<UI_ComboDouble>(Enum_Bundle.ui_bundle.ToString(), "UI_ComboDouble");
        _DoublePressPool = new StillPool<UI_ComboDouble>(Enum_Bundle.ui_bundle.ToString(), "UI_ComboDouble");

        _missPool = new StillPool<PoolItem>(GetEffectParam(Enum_Evaluate.MISS).bundle, GetEffectParam(Enum_Evaluate.MISS).prefab2);
        _goodPool = new StillPool<PoolItem>(GetEffectParam(Enum_Evaluate.GOOD).bundle, GetEffectParam(Enum_Evaluate.GOOD).prefab2);
        _greatPool = new StillPool<PoolItem>(GetEffectParam(Enum_Evaluate.GREAT).bundle, GetEffectParam(Enum_Evaluate.GREAT).prefab2);
        _prefectPool = new StillPool<PoolItem>(GetEffectParam(Enum_Evaluate.PERFECT).bundle, GetEffectParam(Enum_Evaluate.PERFECT).prefab2);

        _boomSingleClickPool = new StillPool<PoolItem>(getComboType(Enum_ComboType.Click).bundle, getComboType(Enum_ComboType.Click).prefab2);
        _boomSinglePressPool = new StillPool<PoolItem>(getComboType(Enum_ComboType.LongPress).bundle, getComboType(Enum_ComboType.LongPress).prefab2);
        _boomDoubleClickPool = new StillPool<PoolItem>(getComboType(Enum_ComboType.DoubleClick).bundle, getComboType(Enum_ComboType.DoubleClick).prefab2);
        _boomDoublePressPool = new StillPool<PoolItem>(getComboType(Enum_ComboType.DoubleLongPress).bundle, getComboType(Enum_ComboType.DoubleLongPress).prefab2);
    }

    /// <summary>
    /// Every pool is disposed here, so initPool must have run before OnDispose.
    /// </summary>
    public void disposePool()
    {
        _goodPool.Dispose();
        _missPool.Dispose();
        _greatPool.Dispose();
        _prefectPool.Dispose();

        _SingleClickPool.Dispose();
        _SinglePressPool.Dispose();
        _DoubleClickPool.Dispose();
        _DoublePressPool.Dispose();

        _boomSingleClickPool.Dispose();
        _boomSinglePressPool.Dispose();
        _boomDoubleClickPool.Dispose();
        _boomDoublePressPool.Dispose();
    }

    /// <summary>
    /// Returns a single prompt to the pool of its type; any other type is ignored.
    /// </summary>
    public void freeSinglePool(UI_ComboSingle _t, Enum_ComboType _type)
    {
        if (_type == Enum_ComboType.Click)
        {
            _SingleClickPool.FreeTip(_t);
        }

        else if (_type == Enum_ComboType.LongPress)
        {
            _SinglePressPool.FreeTip(_t);
        }
    }

    /// <summary>
    /// Returns a double prompt to the pool of its type; any other type is ignored.
    /// </summary>
    public void FreeDoublePool(UI_ComboDouble _t, Enum_ComboType _type)
    {
        if (_type == Enum_ComboType.DoubleClick)
        {
            _DoubleClickPool.FreeTip(_t);
        }

        else if (_type == Enum_ComboType.DoubleLongPress)
        {
            _DoublePressPool.FreeTip(_t);
        }
    }

    /// <summary>
    /// 根据类型 创建相应的combo
    /// </summary>
    /// <param name="_data"></param>
    private void CreateComboByType(ComboData _data)
    {
        // Guide state is recomputed before this prompt is counted, so it reflects only the prompts
        // spawned by earlier calls.
        CheckIsNeedGuide();

        if (_data.comboType == Enum_ComboType.Click)
        {
            // Position, rotation and scale are all set, so a pooled prompt's placement depends
            // only on _data.
            UI_ComboSingle _combo = _SingleClickPool.UseTip(UGUItools.RootCanvasGo_DOWN);

            _combo.transform.localPosition = _data.createPos;

            _combo.transform.localRotation = Quaternion.Euler(Vector3.zero);

            _combo.transform.localScale = Vector3.one;

            _combo.InitData(_data);
        }

        else if (_data.comboType == Enum_ComboType.LongPress)
        {
            UI_ComboSingle _combo = _SinglePressPool.UseTip(UGUItools.RootCanvasGo_DOWN);

            _combo.transform.localPosition = _data.createPos;

            _combo.transform.localRotation = Quaternion.Euler(Vector3.zero);

            _combo.transform.localScale = Vector3.one;

            _combo.InitData(_data);
        }

        else if (_data.comboType == Enum_ComboType.DoubleClick)
        {
            UI_ComboDouble _combo = _DoubleClickPool.UseTip(UGUItools.RootCanvasGo_DOWN);

            _combo.transform.localPosition = _data.createPos;

            _combo.transform.localRotation = Quaternion.Euler(Vector3.zero);

            _combo.transform.localScale = Vector3.one;

            _combo.InitData(_data);
        }

        else if (_data.comboType == Enum_ComboType.DoubleLongPress)
        {
            UI_ComboDouble _combo = _DoublePressPool.UseTip(UGUItools.RootCanvasGo_DOWN);

            _combo.transform.localPosition = _data.createPos;

            _combo.transform.localRotation = Quaternion.Euler(Vector3.zero);

            _combo.transform.localScale = Vector3.one;

            _combo.InitData(_data);
        }

        // These counters feed CheckIsNeedGuide.
        if (_data.comboType == Enum_ComboType.Click)
        {
            _clickNum++;
        }
        else if (_data.comboType == Enum_ComboType.LongPress)
        {
            _pressNum++;
        }
        else if (_data.comboType == Enum_ComboType.DoubleClick)
        {
            _doubleClickNum++;
        }
        else if (_data.comboType == Enum_ComboType.DoubleLongPress)
        {
            _doublePressNum++;
        }
    }

    /// <summary>
    /// 创建combo破碎动效
    /// </summary>
    /// <param name="_data"></param>
    public void CreateEffectByComboType(GameObject _parent, ComboData _data, Action<GameObject> _back = null)
    {
        // Creates prefab1 through CommonDataMgr instead of the pooled prefab2; any type other than
        // the first three uses the DoubleLongPress entry.
        string bundle = string.Empty;
        string prefab = string.Empty;

        if (_data.comboType == Enum_ComboType.Click)
        {
            prefab = comboEffectVO[0].prefab1;
            bundle = comboEffectVO[0].bundle;
        }
        else if (_data.comboType == Enum_ComboType.LongPress)
        {
            prefab = comboEffectVO[1].prefab1;
            bundle = comboEffectVO[1].bundle;
        }
        else if (_data.comboType == Enum_ComboType.DoubleClick)
        {
            prefab = comboEffectVO[2].prefab1;
            bundle = comboEffectVO[2].bundle;
        }
        else
        {
            prefab = comboEffectVO[3].prefab1;
            bundle = comboEffectVO[3].bundle;
        }

        CommonDataMgr.createPrefab(_parent, bundle, prefab, _back, true);
    }

    /// <summary>
    /// 创建combo爆炸动效
    /// </summary>
    /// <param name="_data"></param>
    public void CreateBoomEffectByComboType(Vector3 _pos, Enum_ComboType _combo_type)
    {
        string bundle = string.Empty;
        string prefab = string.Empty;

        // Any type other than the first three uses the DoubleLongPress burst pool; bursts last
        // half a second.
        if (_combo_type == Enum_ComboType.Click)
        {
            UseCheckInit(_boomSingleClickPool, _pos, 0.5f, UGUItools.RootCanvasGo_DOWN);
        }
        else if (_combo_type == Enum_ComboType.LongPress)
        {
            UseCheckInit(_boomSinglePressPool, _pos, 0.5f, UGUItools.RootCanvasGo_DOWN);
        }
        else if (_combo_type == Enum_ComboType.DoubleClick)
        {
            UseCheckInit(_boomDoubleClickPool, _pos, 0.5f, UGUItools.RootCanvasGo_DOWN);
        }
        else
        {
            UseCheckInit(_boomDoublePressPool, _pos, 0.5f, UGUItools.RootCanvasGo_DOWN);
        }
    }

    /// <summary>
    /// Takes an item parented to _parent, places it at _pos, and returns it to the same pool after
    /// wait_time.
    /// </summary>
    private void UseCheckInit(StillPool<PoolItem> _pool, Vector3 _pos, float wait_time, GameObject _parent)
    {
        PoolItem _item = null;

        _item = _pool.UseTip(_parent);

        setTimeAndFree(_item, _pos, wait_time, () =>
        {
            _pool.FreeTip(_item);
        });
    }
}
