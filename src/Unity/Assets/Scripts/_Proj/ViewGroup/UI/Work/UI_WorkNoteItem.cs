/*
 * Renders one home log entry: a description, a month/day date, a player head and one of two
 * buttons. Like other cells, it waits until both GameAwake and InitData have run before TryWork
 * fills anything. TryWork looks at the log's operation to choose the visible button, the button
 * label (which differs between Self and Friend note lists) and the description text id. The
 * description includes the actor's nickname, coloured by sex, and any extra values. Both buttons
 * open the friend info panel for the player in the log entry.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;
using System;

namespace melbeVo
{
    public class UI_WorkNoteItem : ViewBasic
    {
        private Transform _head;
        private Text _des;
        private Text _time;
        private Transform _btnBlue;
        private Transform _btnGreen;
        private Text _blueText;
        private Text _greenText;

        public class WorkNoteItemData : IData
        {
            /// <summary>
            /// The log entry supplies the operation, actor, sex, level, time and any amount or item
            /// id shown in the description.
            /// </summary>
            public HomeLog msg;
            public UI_WorkNoteProxy.NoteType noteType; 
        }

        private WorkNoteItemData _data;

        private bool _awaked;
        private bool _inited;

        protected override void GameAwake()
        {
            _head = transform.FindChild("itemParent");
            _des = transform.FindChild("des").GetComponent<Text>();
            _time = transform.FindChild("Time").GetComponent<Text>();
            _btnBlue = transform.FindChild("BtnBlue");
            _btnGreen = transform.FindChild("BtnGreen");
            _blueText = transform.FindChild("BtnBlue/Icon/Text").GetComponent<Text>();
            _greenText = transform.FindChild("BtnGreen/Icon/Text").GetComponent<Text>();
            
            // Both buttons share the same handler; TryWork decides which one is visible for the
            // current operation.
            UGUIEventListener.Get(_btnBlue.gameObject,Enum_SoundEffect_UI.anniu.ToString()).onClick += OnClickVisit;
            UGUIEventListener.Get(_btnGreen.gameObject,Enum_SoundEffect_UI.anniu.ToString()).onClick += OnClickVisit;

            _awaked = true;
            TryWork();
        }

        public override void InitData(IData data)
        {
            _data = data as WorkNoteItemData;
            _inited = true;
            TryWork();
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

        private void OnClickVisit(GameObject go)
        {
            // Opens the info panel for the player who made the log entry, not for the owner of the
            // note list.
            UI_FriendInfoMediator.OpenFriendInfo(new UI_FriendInfoProxy.FriendInfoData
            {
                player_id = _data.msg.player_id
            });
        }

        private void TryWork()
        {
            // Both the children and the data must be present; the last of GameAwake and InitData
            // to run does the rendering.
            if (!_awaked || !_inited) { return; }

            // An operation not listed here leaves the buttons and the description unchanged, but
            // the date and the head are still filled below.
            switch (_data.msg.oper)
            {
                // 偷零食
                case HOME_OPER.HOME_OPER_ROB:
                    _btnGreen.gameObject.SetActive(false);
                    _btnBlue.gameObject.SetActive(true);
                    // Self lists get one label and Friend lists get another; the Friend label is
                    // the same across every operation.
                    _blueText.text = _data.noteType == UI_WorkNoteProxy.NoteType.Self ? ConvertDataMgr.GetTextByID("710") : ConvertDataMgr.GetTextByID("108");
                    // The rob amount is passed as a third substitution value after the colour and
                    // the nickname.
                    _des.text = ConvertDataMgr.GetTextByID("714", UIHelper.BuildReplaceContent(ConvertDataMgr.GetSexColor(_data.msg.sex, true), _data.msg.nickname, _data.msg.rob_amount.ToString()));
                    break;
                // 踢屁股
                case HOME_OPER.HOME_OPER_KICK:
                    _btnGreen.gameObject.SetActive(true);
                    _btnBlue.gameObject.SetActive(false);
                    _greenText.text = _data.noteType == UI_WorkNoteProxy.NoteType.Self ? ConvertDataMgr.GetTextByID("711") : ConvertDataMgr.GetTextByID("108");
                    _des.text = ConvertDataMgr.GetTextByID("713", UIHelper.BuildReplaceContent(ConvertDataMgr.GetSexColor(_data.msg.sex, true), _data.msg.nickname));
                    break;
                // 护零食
                case HOME_OPER.HOME_OPER_SAFE:
                    _btnGreen.gameObject.SetActive(false);
                    _btnBlue.gameObject.SetActive(true);
                    _blueText.text = _data.noteType == UI_WorkNoteProxy.NoteType.Self ? ConvertDataMgr.GetTextByID("710") : ConvertDataMgr.GetTextByID("108");
                    _des.text = ConvertDataMgr.GetTextByID("712", UIHelper.BuildReplaceContent(ConvertDataMgr.GetSexColor(_data.msg.sex, true), _data.msg.nickname));
                    break;
                // 抢美食, 夺劳动果实
                case HOME_OPER.HOME_OPER_BE_ROB:
                    _btnGreen.gameObject.SetActive(true);
                    _btnBlue.gameObject.SetActive(false);
                    _greenText.text = _data.noteType == UI_WorkNoteProxy.NoteType.Self ? ConvertDataMgr.GetTextByID("711") : ConvertDataMgr.GetTextByID("108");
                    _des.text = ConvertDataMgr.GetTextByID("1163", UIHelper.BuildReplaceContent(ConvertDataMgr.GetSexColor(_data.msg.sex, true), _data.msg.nickname));
                    break;
                // 揪心情
                case HOME_OPER.HOME_OPER_RELEASE:
                    _btnGreen.gameObject.SetActive(false);
                    _btnBlue.gameObject.SetActive(true);
                    _blueText.text = _data.noteType == UI_WorkNoteProxy.NoteType.Self ? ConvertDataMgr.GetTextByID("710") : ConvertDataMgr.GetTextByID("108");
                    // The food name comes from the FeedVO record keyed by item_id; when no record
                    // exists, an empty string is substituted.
                    string food = string.Empty;
                    FeedVO vo = DataBase.GetData<FeedVO>(_data.msg.item_id.ToString());
                    if (vo != null)
                    {
                        food = ConvertDataMgr.GetTextByID(vo.name);
                    }
                    // A constant 1 is passed as the third substitution value, before the food
                    // name.
                    _des.text = ConvertDataMgr.GetTextByID("1238", UIHelper.BuildReplaceContent(ConvertDataMgr.GetSexColor(_data.msg.sex, true), _data.msg.nickname, 1, food));                    
                    break;
                default:
                    break;
            }

            // Only the month and day are shown, each zero-padded to two digits; for example, March
            // 7 gives "03" and "07".
            DateTime time = UIHelper.Timestamp2DateTime(_data.msg.time);
            _time.text = ConvertDataMgr.GetTextByID("715", UIHelper.BuildReplaceContent(string.Format("{0:D2}", time.Month), string.Format("{0:D2}", time.Day)));

            // The head is filled with the log actor's sex, level, nickname, arena grade and
            // checked head URL.
            PrefabInPrefab.GetChild(_head, (x) =>
            {
                UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData
                {
                    sex = _data.msg.sex,
                    lev = _data.msg.lev,
                    nickname = _data.msg.nickname,
                    useRichBkg = true,
                    arenaDegree = _data.msg.arena_grade,
                    headurl = ConvertDataMgr.CheckHeadUrl(_data.msg.headurl)
                });
            });
        }
    }
}
