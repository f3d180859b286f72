/*
 * Holds the home log notes for the note panel. QueryNotes sends a request for one player's logs.
 * When the UIWorkNote_QueryRsp event arrives, the handler stores the returned list and raises
 * UIWorkNote_QueryBack, which UI_WorkNote listens for in order to rebuild its rows.
 */
using UnityEngine;
using proto;
using System.Collections.Generic;

namespace melbeVo
{
    public class UI_WorkNoteProxy : ProxyBasic
    {
        public enum NoteType
        {
            Self,
            Friend
        }
        /// <summary>
        /// Starts empty and is replaced on each response; UI_WorkNote sorts this same list in
        /// place.
        /// </summary>
        public List<HomeLog> _notes = new List<HomeLog>();

        public UI_WorkNoteProxy(string NAME) : base(NAME) { }

        public override void OnCreate()
        {
            facade.AddEvent(Event_Enum.UIWorkNote_QueryRsp.ToString(), EventQueryRsp);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.UIWorkNote_QueryRsp.ToString(), EventQueryRsp);
        }

        public void QueryNotes(uint playerId)
        {
            C2S_SNS_HOME_LOG_REQ req = new C2S_SNS_HOME_LOG_REQ();
            req.execute(new C2S_SNS_HOME_LOG_REQ.SnsHomeLogReqData
            {
                player_id = playerId
            });
        }

        bool EventQueryRsp(params object[] args)
        {
            // A response with a wrong argument count keeps the previous notes and raises no
            // QueryBack.
            if (args == null || args.Length != 1) { return true; }
            // The list object from the event is stored directly rather than copied into a new
            // list.
            _notes = (List<HomeLog>)args[0];

            facade.DispatchEvent(new GameEvent(Event_Enum.UIWorkNote_QueryBack.ToString(), null));
            return true;
        }
    }
}
