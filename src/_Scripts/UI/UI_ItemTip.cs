/*
 * Shows an item's name, description and icon. AfterShow takes these either from the resource table
 * or from the param table, depending on the init data, and lets non-empty name and desc fields in
 * the init data override the table text. Awake wires the close button and subscribes to the
 * guide's remove-other-UI event. InitData stores the data and requests a show. Hiding removes the
 * command, and destroying the view drops the subscription.
 */
using melbeVo;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_ItemTip : UI_AniView
    {
        public class ItemTipInitData : IData
        {
            /// <summary>
            /// Table key; IsInResVO picks whether it is looked up in ResVO (true, the default) or
            /// ParamVO.
            /// </summary>
            public String item_id = string.Empty;
            public Boolean IsInResVO = true;
            /// <summary>
            /// When non-empty, desc and name replace the text that would be read from the table.
            /// </summary>
            public String desc = string.Empty;
            public String name = string.Empty;
        }

        private Transform _closeBtn;
        private Text _name;
        private Text _des;
        private Transform _icon;

        private ItemTipInitData _data;

        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            _closeBtn = _ui.FindChild("CloseBtn");
            PrefabInPrefab.GetChild(_closeBtn, (x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    clickEvent = OnClickExit
                });
            });

            _name = _ui.FindChild("Name").GetComponent<Text>();
            _des = _ui.FindChild("Des").GetComponent<Text>();
            _icon = _ui.FindChild("Icon");

            // Removed in GameOnDestroy; the handler only hides the tip.
            facade.AddEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
            TryShow();
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);

            _data = data as ItemTipInitData;
            TryShow();
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);

            String bundle, prefab, name, desc;
            bundle = prefab = name = desc = string.Empty;

            if (_data.IsInResVO)
            {
                ResVO resvo = DataBase.GetData<ResVO>(_data.item_id);
                // A missing resource row closes the tip instead of showing blank fields.
                if (resvo == null)
                {
                    OnClickExit();
                    return;
                }
                bundle = resvo.bundle;
                // Resources of the PICS type show prefab2; every other type uses prefab1.
                prefab = resvo.enumType == Convert.ToInt32(Enum_ResType.PICS) ? resvo.prefab2 : resvo.prefab1;

                name = ConvertDataMgr.GetTextByID(resvo.name.ToString());
                desc = ConvertDataMgr.GetTextByID(resvo.tip.ToString());
            }
            else
            {
                // The param-table path reads its text ids from name9 and functionValue rather than
                // name and tip.
                ParamVO vo = DataBase.GetData<ParamVO>(_data.item_id);
                prefab = vo.prefab1;
                bundle = vo.bundle;

                name = ConvertDataMgr.GetTextByID(vo.name9.ToString());
                desc = ConvertDataMgr.GetTextByID(vo.functionValue.ToString());
            }

            // Overrides apply field by field, e.g. a custom name with an empty desc still shows
            // the table's description.
            _name.text = string.IsNullOrEmpty(_data.name) ? name : _data.name;
            _des.text = string.IsNullOrEmpty(_data.desc) ? desc : _data.desc;

            UGUItools.LoadAssetByAssetBundle<GameObject>(bundle, prefab, (obj) =>
            {
                UIHelper.CloneGo(_icon, obj);
            });
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            // Removing the command makes the next open load a fresh instance.
            facade.RemoveCmd(UI_ItemTipCommand.NAME);
        }

        private void OnClickExit(GameObject go = null)
        {
            TryHide();
        }

        private bool EventRemoveOtherUI(object[] args)
        {
            TryHide();
            return true;
        }

    }
}
