/*
 * Keeps the latest Treasury from the work refresh response and announces it through
 * UIWork_WorkRefreshOK. UIWorkData is the argument that UI_WorkCommand passes on to the view.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_WorkProxy : ProxyBasic
    {
        /// <summary>
        /// Stays null until the first UIWork_WorkRefreshRsp event arrives with exactly one
        /// argument.
        /// </summary>
        public proto.Treasury _treasury;

        public enum UIWorkType
        {
            Home,
            Friend
        }

        public class UIWorkData : IData
        {
            public UIWorkType type;
            public bool isAutoPop;
        }

        public UI_WorkProxy(string NAME) : base(NAME) { }

        public override void OnCreate()
		{
            facade.AddEvent(Event_Enum.UIWork_WorkRefreshRsp.ToString(), EventQueryRsp);
		}

		public override void OnDispose ()
		{
            facade.RemoveEvent(Event_Enum.UIWork_WorkRefreshRsp.ToString(), EventQueryRsp);
		}

        bool EventQueryRsp(params object[] args)
		{
			// Malformed events leave _treasury unchanged and raise no UIWork_WorkRefreshOK.
			if(args == null ||  args.Length != 1) { return true;}
            _treasury = (proto.Treasury)args[0];
			facade.DispatchEvent (new GameEvent (Event_Enum.UIWork_WorkRefreshOK.ToString (), null));
			return true;
		}
    }
}
