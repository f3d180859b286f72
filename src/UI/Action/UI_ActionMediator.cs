/*
 * Connects the action panel view to the action proxy through facade events. OnCreate subscribes
 * three handlers, and OnDispose removes the same three plus a command. A motion query response
 * loads the server's motion list into the proxy and then builds the panel. A level-up event swaps
 * the changed item into the proxy's list and asks for the level-up panel. A pet switch recomputes
 * the proxy's current pet data, then announces the model swap.
 */
using System;
using System.Collections.Generic;
using melbeVo;
using melbeVo.Net;
using proto;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_ActionMediator : MediatorBasic
    {
        /// <summary>
        /// Holds the result of an `as` cast, so it is null if the view passed in is not a
        /// UI_ActionCtr.
        /// </summary>
        private UI_ActionCtr _view;

        public UI_ActionMediator(ViewBasic view, String NAME)
            : base(view, NAME)
        {
            _view = view as UI_ActionCtr;
        }

        protected override void OnCreate()
        {
            isWindow = false;
            // Each AddEvent here is paired with a RemoveEvent in OnDispose that uses the same
            // handler. Change both together.
            facade.AddEvent(Event_Enum.ActionUplevel.ToString(), ActionUplevelData);
            facade.AddEvent(Event_Enum.Motion_Query_Rsp.ToString(), Motion_Query_Rsp);
			//宠物界面切换宠物
			facade.AddEvent (Event_Enum.PetInfo_SwitchPetFinish.ToString (), SwitchPet);
        }
			
		private bool Motion_Query_Rsp(object[] args)
		{
            S2C_MOTION_QUERY_rspn.MotionQueryData _motionQueryData = new S2C_MOTION_QUERY_rspn.MotionQueryData();
            _motionQueryData = (S2C_MOTION_QUERY_rspn.MotionQueryData)args[0];
            List<Motion> motionList = _motionQueryData.motionList;
            // The proxy and panel are filled only when the response type's static rsp is set. The
            // motion list is read from args before this check.
            if (S2C_MOTION_QUERY_rspn.rsp != null)
            {
                actionProxy().InitActionDatas(motionList);
                _view.InitActionPanel();
            }
			return true;
		}

		//宠物界面切换宠物
		private bool SwitchPet(object[] args)
		{
            actionProxy().updatePetData();
            // Dispatched after updatePetData so that listeners read the refreshed static
            // curActionPetData.
            facade.DispatchEvent(new GameEvent(Event_Enum.SwapeActionPetModel.ToString(),true));
			return true;
		}

		private bool ActionUplevelData(object[] args)
		{
			ActionItemData item_data = (ActionItemData)args [0];
			int ID = 0;
			// Every entry whose motion id matches is replaced by the incoming item, and ID keeps
			// the index of the last match. For example, with ids [a, b, c] and an incoming b,
			// entry 1 is replaced and entry 1 is sent to the level-up panel.
			for (int i = 0; i < actionProxy ().actionsData.Count; i++)
			{
				if (actionProxy ().actionsData [i].petMotion.id == item_data.petMotion.id)
				{
					ID = i;
					actionProxy ().actionsData [i] = item_data;
				}
			}
            facade.DispatchEvent(new GameEvent(Event_Enum.ShowActionUplevelPanel.ToString(), actionProxy().actionsData[ID]));
			return true;
		}
		private void checkActionIsNewByID(int _id)
		{
			for (int i = 0; i < actionProxy ().actionsData.Count; i++)
			{
				if (actionProxy ().actionsData [i].petMotion.id == _id.ToString())
				{
					actionProxy ().actionsData [i].isNew = false;
				}
			}
		}
        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.ActionUplevel.ToString(), ActionUplevelData);
            facade.RemoveEvent(Event_Enum.Motion_Query_Rsp.ToString(), Motion_Query_Rsp);
			facade.RemoveEvent (Event_Enum.PetInfo_SwitchPetFinish.ToString (), SwitchPet);
            // Also removes the DancePet command, which OnCreate does not register.
            facade.RemoveCmd(CMD_Enum.DancePet.ToString());
        }

        /// <summary>
        /// Looks the proxy up from the facade on every call instead of caching it.
        /// </summary>
        private UI_ActionProxy actionProxy()
        {
            return (UI_ActionProxy)facade.GetProxy(UI_ActionCommand.NAME);
        }
    }
}
