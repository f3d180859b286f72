/*
 * Connects the title panel to game events and server requests. On creation it subscribes to three
 * events and removes them on dispose. Show sends a title query for the current pet.
 * UI_PetTitleProxy handles the reply, rebuilds the rows and raises Title_InitTitleData, which this
 * mediator forwards to the panel. Unlock clicks from a row become an unlock request, and stage
 * updates rebuild the rows with the stored curID and a new resource list.
 */
using System.Collections.Generic;
using UnityEngine;
using proto;

namespace melbeVo
{
    public class UI_PetTitleMediator : MediatorBasic
    {
        private UI_PetTitle _view;
        public UI_PetTitleMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
            _view = view as UI_PetTitle;
        }
        protected override void OnCreate()
        {
            Facade.instance.AddEvent(Event_Enum.Title_InitTitleData.ToString(), InitTitleData);
            Facade.instance.AddEvent(Event_Enum.Title_UnlockTitle.ToString(), UnlockTitle);
            Facade.instance.AddEvent(Event_Enum.Stage_UpdatePetTitle.ToString(), Stage_UpdatePetTitle);

        }
        protected override void OnDispose()
        {
            Facade.instance.RemoveEvent(Event_Enum.Title_InitTitleData.ToString(), InitTitleData);
            Facade.instance.RemoveEvent(Event_Enum.Title_UnlockTitle.ToString(), UnlockTitle);
            Facade.instance.RemoveEvent(Event_Enum.Stage_UpdatePetTitle.ToString(), Stage_UpdatePetTitle);
        }
        /// <summary>
        /// Acts only when exactly three arguments arrive. Only the second one, the resource list,
        /// is used. It returns true whether or not it acts.
        /// </summary>
        private bool Stage_UpdatePetTitle(params object[] args)
        {
            if (args != null && args.Length == 3)
            {
                List<Res> _sundryitem_list = (List<Res>)args[1];
                titleProxy().initTitleDatas(UI_PetTitleProxy.curID, _sundryitem_list);
            }
            return true;
        }

        private UI_PetTitleProxy titleProxy()
        {
            return (UI_PetTitleProxy)Facade.instance.GetProxy(UI_PetTitleCommand.NAME);
        }

        private bool ClickNotOpen(params object[] args)
        {
            return true;
        }
        private bool InitTitleData(params object[] args)
        {
            // The panel builds its rows after its own 0.15 s delay.
            _view.InitData(titleProxy().titleDatas);
            // Sets the score tip's position before the tip is opened.
            GameProxy.m_scoreTipData.initPos = new Vector3(0, 400, 0);
            CommonDataMgr.OpenScoreTip();
            return true;
        }
        private bool UnlockTitle(params object[] args)
        {
            // Takes the pet from the pet info proxy when that command is registered, and otherwise
            // from the player's own pet.
            uint petID = petInfoProxy() == null ? GameProxy.m_PlayerInfo.playervo.pet.id : petInfoProxy().CurPetInfo.ID;
            C2S_TITLE_UNLOCK_REQ req = new C2S_TITLE_UNLOCK_REQ();
            req.execute(new C2S_TITLE_UNLOCK_REQ.TitleUnLock
            {
                petID = petID
            });
            return true;
        }
        public override void Show()
        {
            base.Show();
            C2S_TITLE_QUERY_REQ req = new C2S_TITLE_QUERY_REQ();
            req.execute(new C2S_TITLE_QUERY_REQ.TitleQueryData
            {
                petID = petInfoProxy() == null ? GameProxy.m_PlayerInfo.playervo.pet.id : petInfoProxy().CurPetInfo.ID
            });
        }
        private UI_PetInfoProxy petInfoProxy()
        {
            // Returns null when UI_PetInfoCommand is not registered. Both callers check for that
            // case.
            if (Facade.instance.HasCmd(UI_PetInfoCommand.NAME))
            {
                return (UI_PetInfoProxy)Facade.instance.GetProxy(UI_PetInfoCommand.NAME);
            }
            return null;
        }
    }

}
