/*
 * Shows one pet head in the auto-feed settings list as an on/off toggle. Clicking the item flips
 * isOn and keeps the proxy's _opts.pet_list in sync, and the tip child acts as the visible
 * checkmark. The pet head is filled by TryWork, which only proceeds once both GameAwake and
 * InitData have run, in either order.
 */
using System;
using System.Collections.Generic;
using CoreGameLib;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    //自动喂养的宠物单元
    public class UI_AutoFeedPetItem : ViewBasic
    {
        Transform _itemParent;
        Transform _tip;

        AutoFeedPetItemInitData _data;

        bool _awaked;
        bool _inited;
         UI_AutoFeedProxy _AutoFeedProxy;
        /// <summary>
        /// Looks up the proxy on first use and caches it for later calls.
        /// </summary>
        protected UI_AutoFeedProxy TAutoFeedProxy
        
        {
            get
            {
                if (_AutoFeedProxy == null)
                    _AutoFeedProxy = (UI_AutoFeedProxy)facade.GetProxy(UI_AutoFeedCommand.NAME);
                return _AutoFeedProxy;
            }
        }

        protected override void GameAwake()
        {
            _itemParent = transform.FindChild("itemParent");
            _tip = transform.FindChild("tip");
            _tip.gameObject.SetActive(false);

            // The click handler reads _data, so InitData must have run before the first click.
            UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClicked += (t) => {
                _data.isOn = !_data.isOn;

                if (_data.isOn)
                {
                    // The Contains check prevents a duplicate id, and Remove does nothing if the
                    // id is absent. The list therefore holds each pet at most once.
                    if (!TAutoFeedProxy._opts.pet_list.Contains(_data.pet_id))
                        TAutoFeedProxy._opts.pet_list.Add(_data.pet_id);
                }
                else
                {
                    TAutoFeedProxy._opts.pet_list.Remove(_data.pet_id);
                }

                _tip.gameObject.SetActive(_data.isOn);

            };

            _awaked = true;

            TryWork();
        }
        protected override void GameStart()
        {
        }
        public override void InitData(IData data)
        {
            _data = data as AutoFeedPetItemInitData;

            _inited = true;

            // The tip shows the initial on/off state before any click.
            _tip.gameObject.SetActive(_data.isOn);

            TryWork();
        }
        protected override void GameUpdate()
        {
        }
        protected override void GameOnDestroy()
        {
        }

        void TryWork()
        {
            // The two flags make the head fill wait until both the child lookup and the data are
            // in place.
            if (!_awaked || !_inited)
                return;

            PrefabInPrefab.GetChild(_itemParent, (p) =>
            {
                UIHelper.FillPetHeadData data = new UIHelper.FillPetHeadData()
                {
                    petID = _data.pet_id,
                };

                UIHelper.FillPetHead(p, data);
            });
        }


         /// <summary>
         /// Data passed to InitData: the pet to show and whether it starts selected.
         /// </summary>
         public class AutoFeedPetItemInitData : IData
        {
            public uint pet_id;
            public bool isOn;
        }
    }
}
