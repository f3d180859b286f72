/*
 * Builds the title screen's rows from the TitleVO table. QueryRsp receives the current title id
 * and a resource list, stores the id in the static curID and calls initTitleDatas. That method
 * ranks each title against the current id. Lower ids are Got, the equal id is InUse, the next id
 * is NotGet and carries the resource list, and higher ids are NotOpen and left out. Example: with
 * id 3 and titles 1–6, titles 1–2 are Got, 3 is InUse, 4 is NotGet, and 5–6 are dropped, so
 * canShowCount is 4. Rows follow the order in which the dictionary enumerates, and the method ends
 * by dispatching Title_InitTitleData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    public class UI_PetTitleProxy : ProxyBasic
    {
        private Dictionary<string, TitleVO> titleDic = new Dictionary<string, TitleVO>();
        private Dictionary<string, MedalResVO> medalDic = new Dictionary<string, MedalResVO>();
        public PetTitleDataUI titleDatas = new PetTitleDataUI();
        public UI_PetTitleProxy(string NAME)
            : base(NAME)
        {
            titleDic = DataBase.GetDataDictionary<TitleVO>();
            medalDic = DataBase.GetDataDictionary<MedalResVO>();
        }
        /// <summary>
        /// Shared with UI_PetTitle for the scroll progress and with the mediator for stage updates.
        /// </summary>
        public static int curID = 0;
        public override void OnCreate()
        {
            facade.AddEvent(Event_Enum.Title_QueryRsp.ToString(), QueryRsp);
        }
        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Title_QueryRsp.ToString(), QueryRsp);
        }
        private bool QueryRsp(params object[] args)
        {
            // args[0] is the current title id, and args[1] is the List<Res> of owned resources.
            int id = Convert.ToInt32(args[0]);
            curID = id;
            List<Res> _sundryitem_list = (List<Res>)args[1];
            initTitleDatas(id, _sundryitem_list);
            return true;
        }
        public void initTitleDatas(int unlock_id, List<Res> _sundryitem_list)
        {
            int id = unlock_id;
            // A new container and new row objects each time, so row views see new references and
            // redraw.
            titleDatas = new PetTitleDataUI();
            List<PetTitleItemDataUI> datas = new List<PetTitleItemDataUI>();
            int index = 0;
            foreach (var item in titleDic)
            {
                int item_id = Convert.ToInt32(item.Value.id);
                PetTitleItemDataUI _data = new PetTitleItemDataUI();
                _data.titleVO = item.Value;
                // index counts only the rows that are kept, because it goes up only when a row is
                // added.
                _data.index = index;
                _data.resList = null;
                if (item_id < id)
                {
                    _data.titleState = Enum_PetTitleState.Got;
                }
                else if (item_id == id)
                {
                    _data.titleState = Enum_PetTitleState.InUse;
                    titleDatas.curOpenIndex = index;
                }
                else if (item_id == id + 1)
                {
                    _data.titleState = Enum_PetTitleState.NotGet;
                    _data.resList = _sundryitem_list;

                }
                else if (item_id > id)
                {
                    _data.titleState = Enum_PetTitleState.NotOpen;
                }
                // NotOpen titles are counted neither as rows nor in canShowCount.
                if (_data.titleState != Enum_PetTitleState.NotOpen)
                {
                    titleDatas.canShowCount++;
                    datas.Add(_data);
                    index++;
                }
            }
            titleDatas.petTitleData = datas;

            // Dispatched with null arguments. The mediator reads titleDatas from this proxy
            // directly.
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Title_InitTitleData.ToString(), null));
        }
    }
}
