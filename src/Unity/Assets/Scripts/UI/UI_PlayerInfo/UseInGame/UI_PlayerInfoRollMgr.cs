/*
 * All three wheels use one RollColumn type. The year and month wheels call RefreshDays on change,
 * so the day range follows the chosen month. The request data object from UI_PlayerInfoProxy
 * supplies the initial values and is also the object sent on OK.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 玩家信息里改生日和性别的面板 (PlayerInfo_ShowModify 时打开): 年、月、日三个滚轮上下拖动选值, 男女二选一;
    /// 确定后把新生日和性别发给服务器 (回来 PlayerInfo_ModifyOK, 玩家信息界面刷新)
    /// </summary>
    public class UI_PlayerInfoRollMgr : ViewBasic
    {
        /// <summary>
        /// 一个滚轮: 上下拖动一行 (ROW_HEIGHT) 换一个数, 显示在 Val 上
        /// </summary>
        public class RollColumn : MonoBehaviour, IDragHandler
        {
            private const float ROW_HEIGHT = 40f;
            public int min;
            public int max;
            public int value;
            public Action onChanged;
            /// <summary>
            /// Holds drag distance not yet turned into whole rows; it carries over between drag
            /// events.
            /// </summary>
            private float _dragged;

            public void Set(int newMin, int newMax, int newValue)
            {
                min = newMin;
                max = newMax;
                // Out-of-range values are clamped, so dragging past either end stops at min or
                // max.
                value = Mathf.Clamp(newValue, min, max);
                transform.FindChild("Val").GetComponent<Text>().text = value.ToString();
            }

            public void OnDrag(PointerEventData eventData)
            {
                _dragged += eventData.delta.y;
                // The cast truncates toward zero. An accumulated 95 gives 2 rows with 15 left
                // over, and -50 gives -1 row with -10 left over. Upward drags raise the value.
                int rows = (int)(_dragged / ROW_HEIGHT);
                if (rows == 0)
                {
                    return;
                }
                _dragged -= rows * ROW_HEIGHT;
                Set(min, max, value + rows);
                // Fires after every whole-row step, even when clamping left the value unchanged.
                if (onChanged != null)
                {
                    onChanged();
                }
            }
        }

        private GameObject _panel;
        private RollColumn _year;
        private RollColumn _month;
        private RollColumn _day;
        private Toggle _male;
        private Toggle _female;

        protected override void GameAwake()
        {
            Transform ui = transform.FindChild("UI");
            _panel = ui.gameObject;
            _year = UGUItools.addCompTo<RollColumn>(ui.FindChild("Year").gameObject);
            _month = UGUItools.addCompTo<RollColumn>(ui.FindChild("Month").gameObject);
            _day = UGUItools.addCompTo<RollColumn>(ui.FindChild("Day").gameObject);
            // The day wheel gets no handler, because changing the day does not alter the month
            // length.
            _year.onChanged = RefreshDays;
            _month.onChanged = RefreshDays;
            _male = ui.FindChild("Sex/Male").GetComponent<Toggle>();
            _female = ui.FindChild("Sex/Female").GetComponent<Toggle>();
            // Each toggle sets the other to the opposite state, keeping exactly one sex selected.
            _male.onValueChanged.AddListener(on => _female.isOn = !on);
            _female.onValueChanged.AddListener(on => _male.isOn = !on);
            UGUIEventListener.Get(ui.FindChild("OkBtn").gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick = OnClickOk;
            UGUIEventListener.Get(transform.FindChild("Mask").gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick = go => Show(false);
            UIHelper.TranslateStaticLable(transform, "178", string.Empty, "UI/OkBtn/Text");
            facade.AddEvent(Event_Enum.PlayerInfo_ShowModify.ToString(), EventShowModify);
            // Hidden at start; only the show-modify event opens it.
            Show(false);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.PlayerInfo_ShowModify.ToString(), EventShowModify);
        }

        private UI_PlayerInfoProxy TUIPlayerInfoProxy
        {
            get { return (UI_PlayerInfoProxy)facade.GetProxy(UI_PlayerInfoCommand.NAME); }
        }

        private void Show(bool show)
        {
            _panel.SetActive(show);
            transform.FindChild("Mask").gameObject.SetActive(show);
        }

        private bool EventShowModify(object[] args)
        {
            C2S_SET_PLAYER_INFO_REQ_rqst.SetPlayerInfoReqData data = TUIPlayerInfoProxy._data;
            proto.Date birth = ConvertDataMgr.CheckBirth(data.birthday);
            int thisYear = DateTime.Now.Year;
            // Years run from a hundred years ago up to this year; a birth year outside that range
            // is clamped.
            _year.Set(thisYear - 100, thisYear, birth.year);
            _month.Set(1, 12, birth.month);
            // This must come after the year and month wheels, because the day range uses their
            // already clamped values; for February 2023 the day is capped at 28.
            _day.Set(1, DateTime.DaysInMonth(_year.value, _month.value), birth.day);
            bool male = ConvertDataMgr.CheckSex(data.sex) == proto.SEX.MALE;
            _male.isOn = male;
            _female.isOn = !male;
            Show(true);
            return true;
        }

        private void RefreshDays()
        {
            // Keeps the current day but clamps it, so 31 becomes 30 when April is chosen.
            _day.Set(1, DateTime.DaysInMonth(_year.value, _month.value), _day.value);
        }

        private void OnClickOk(GameObject go)
        {
            C2S_SET_PLAYER_INFO_REQ_rqst.SetPlayerInfoReqData data = TUIPlayerInfoProxy._data;
            // Changes the proxy's shared data object in place before sending it.
            data.birthday = new proto.Date { year = _year.value, month = _month.value, day = _day.value };
            data.sex = _male.isOn ? proto.SEX.MALE : proto.SEX.FEMALE;
            new C2S_SET_PLAYER_INFO_REQ_rqst().execute(data);
            // The panel closes without waiting for the server reply.
            Show(false);
        }
    }
}
