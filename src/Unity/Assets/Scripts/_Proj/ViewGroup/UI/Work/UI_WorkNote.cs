/*
 * Lists home log notes for either the local player or a visited friend. Awake caches the children,
 * hides the item template and the empty tip, sets up the close button and subscribes to
 * UIWorkNote_QueryBack. Once the panel has shown, AfterShow asks the UI_WorkNote proxy for the
 * notes of the player chosen by the note type. When the proxy signals back, the list is cleared
 * and sorted newest first, and then either the empty tip appears or items are cloned from the
 * template a few per frame. After hiding, the panel removes its own command from the facade.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    public class UI_WorkNote : UI_AniView
    {
        private Transform _closeBtn;
        private Transform _itemPrefab;
        private Transform _content;
        private Transform _emptyTip;

        /// <summary>
        /// Set by UI_WorkNoteCommand; it decides whose notes are queried and how each item labels
        /// its buttons.
        /// </summary>
        public class WorkNoteInitData : IData
        {
            public UI_WorkNoteProxy.NoteType _noteType;
        }
        private WorkNoteInitData _data;
        private UI_WorkNoteProxy _uiWorkNoteProxy;


        protected override void DoGameAwake()
        {
            _closeBtn = _ui.FindChild("DownBtn");
            _itemPrefab = _ui.FindChild("ItemPrefab");
            // The template stays inactive and only serves as the source for cloned rows.
            _itemPrefab.gameObject.SetActive(false);
            _content = _ui.FindChild("ScrollView/Viewport/Content");
            _emptyTip = _ui.FindChild("EmptyTip");
            _emptyTip.gameObject.SetActive(false);
            FillBtn();
            // This subscription is removed in GameOnDestroy.
            facade.AddEvent(Event_Enum.UIWorkNote_QueryBack.ToString(), EventQueryBack);
            TranslateStaticLabel();
            TryShow(true, true, false, 0);
        }

        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.UIWorkNote_QueryBack.ToString(), EventQueryBack);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            _data = data as WorkNoteInitData;
            TryShow(true, true, false, 0);
        }

        private void OnClickExit(GameObject go)
        {
            TryHide(true, false, 0);
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            this.facade.RemoveCmd(UI_WorkNoteCommand.NAME);
        }

        protected override void AfterShow(int flag = 0)
        {
            base.AfterShow(flag);
            // Friend notes use the id of the friend held by VisitFriendProxy, and Self notes use
            // the local player's id. The reply arrives later through EventQueryBack.
            uint player_id = _data._noteType == UI_WorkNoteProxy.NoteType.Friend ? VisitFriendProxy._friend.id : GameProxy.m_PlayerInfo.playervo.id;
            TUIWorkNoteProxy.QueryNotes(player_id);
        }

        private static int SortCmp(HomeLog a, HomeLog b)
        {
            // Orders notes by time descending: with times 200 and 100, the note at 200 comes
            // first, and equal times compare as 0.
            return a.time < b.time ? 1 : (a.time > b.time ? -1 : 0);
        }

        private bool EventQueryBack(params object[] args)
        {
            // Old rows are removed first so that a repeated query response does not add
            // duplicates.
            UIHelper.DestroyAllChildren(_content, string.Empty);
            // 根据时间先后显示
            if (TUIWorkNoteProxy._notes != null && TUIWorkNoteProxy._notes.Count > 1)
            {
                // A list with 0 or 1 note needs no sorting.
                TUIWorkNoteProxy._notes.Sort(SortCmp);
            }
            // A null list and an empty list both show the empty tip.
            if (TUIWorkNoteProxy._notes == null || TUIWorkNoteProxy._notes.Count <= 0)
            {
                _emptyTip.gameObject.SetActive(true);
            }
            else
            {
                _emptyTip.gameObject.SetActive(false);
                StartCoroutine(IE_FillData());
            }

            return true;
        }

        /// <summary>
        /// Builds one row per note in the proxy's sorted list, each carrying the note and the
        /// panel's note type.
        /// </summary>
        private System.Collections.IEnumerator IE_FillData()
        {
            int idx = 0;
            foreach (var msg in TUIWorkNoteProxy._notes)
            {
                UI_WorkNoteItem item = UIHelper.CloneT<UI_WorkNoteItem>(_content, _itemPrefab.gameObject);
                item.InitData(new UI_WorkNoteItem.WorkNoteItemData
                {
                    msg = msg,
                    noteType = _data._noteType
                });
                ++idx;
                // Yields after every fourth row. With 10 notes, it yields after rows 4 and 8, so
                // the rows are built over three frames.
                if (idx % 4 == 0) { yield return new WaitForEndOfFrame(); }
            }
        }

        private void FillBtn()
        {
            PrefabInPrefab.GetChild(_closeBtn, x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                {
                    text = ConvertDataMgr.GetTextByID("178"),
                    clickEvent = OnClickExit
                });
            });
        }

        /// <summary>
        /// Looks up the proxy once under UI_WorkNoteCommand.NAME and caches it for later calls.
        /// </summary>
        protected UI_WorkNoteProxy TUIWorkNoteProxy
        {
            get
            {
                if (_uiWorkNoteProxy == null)
                { _uiWorkNoteProxy = (UI_WorkNoteProxy)facade.GetProxy(UI_WorkNoteCommand.NAME); }
                return _uiWorkNoteProxy;
            }
        }

        private void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(transform, "985", string.Empty, "UI/EmptyTip/Image1/Text", false);
        }
    }
}
