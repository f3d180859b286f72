/*
 * Groups help records into topics. The constructor loads the HelpVO table, then InitHelpData turns
 * every record whose getTipId is 0 into a title and attaches to it every record with a non-zero
 * getTipId and the same type. For example, a title of type 3 collects every non-title record of
 * type 3, and those become the rows of one UI_GetTipPanel. The static initHelpData carries a
 * requested entry point between screens and is cleared when the proxy is disposed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace melbeVo
{
    public class UI_GetTipProxy : ProxyBasic
    {

        //数据
        public List<HelpPanelDataUI> helpPanelDataList = new List<HelpPanelDataUI>();
        //字典
        Dictionary<string, HelpVO> helpDic = new Dictionary<string, HelpVO>();
        //入口
        public static InitHelpData initHelpData;

        public UI_GetTipProxy(string NAME)
            : base(NAME)
        {
            // The table must be assigned before InitHelpData runs, because both lookup helpers
            // scan helpDic.
            helpDic = DataBase.GetDataDictionary<HelpVO>();
            this.InitHelpData();
        }

        public void GetInitHelpData()
        {
            if (initHelpData != null)
            {
                for (int i = 0; i < helpPanelDataList.Count; i++)
                {
                    // The title id is compared as an integer, and the loop does not stop at the
                    // first hit, so if several titles match, the last one in list order wins.
                    if (Convert.ToInt32(helpPanelDataList[i].titleVO.id) == initHelpData.id)
                    {
                        initHelpData.data = helpPanelDataList[i];
                    }
                }
            }
        }

        public override void OnCreate()
        {
        }

        public override void OnDispose()
        {
            initHelpData = null;
        }

        public void InitHelpData()
        {
            List<HelpVO> names = getHelpListByID();
            for (int i = 0; i < names.Count; i++)
            {
                HelpPanelDataUI itemData = new HelpPanelDataUI();
                itemData.titleVO = names[i];
                // Each title triggers a full scan of the table, so the cost grows with titles
                // times records; titles keep the dictionary's enumeration order.
                itemData.itemList = GetHelpListByType(names[i].type);
                helpPanelDataList.Add(itemData);
            }
        }


        List<HelpVO> getHelpListByID()
        {
            List<HelpVO> t_list = new List<HelpVO>();
            foreach (KeyValuePair<string, HelpVO> kv in helpDic)
            {
                if (kv.Value.getTipId == 0)
                {
                    t_list.Add(kv.Value);
                }
            }
            return t_list;
        }

        List<HelpVO> GetHelpListByType(int _type)
        {
            List<HelpVO> t_list = new List<HelpVO>();
            foreach (KeyValuePair<string, HelpVO> kv in helpDic)
            {
                if (kv.Value.getTipId != 0)
                {
                    if (kv.Value.type == _type)
                    {
                        t_list.Add(kv.Value);
                    }
                }
            }
            return t_list;
        }
    }

    //帮助的VO
    public class HelpPanelDataUI : IData
    {
        public HelpVO titleVO;
        public List<HelpVO> itemList;
    }
}
