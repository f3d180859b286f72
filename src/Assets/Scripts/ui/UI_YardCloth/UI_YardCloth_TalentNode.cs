/*
 * Draws one talent slot of the current pet: OK with an icon when the slot holds a talent, NotOK
 * when it does not. The property panel adds the component, calls SetData with the slot index (0 to
 * 2) and calls RefreshData again on each redraw. RefreshData does nothing until both GameAwake and
 * SetData have run.
 */
using UnityEngine;
using proto;

namespace melbeVo
{
    public class UI_YardCloth_TalentNode : ViewBasic
    {
        Transform _ok;
        Transform _okIcon;
        Transform _notOK;
        bool _awaked = false;
        bool _inited = false;
        int _idx = 0;
        UI_PetInfoProxy _uiPetInfoProxy;

        /// <summary>
        /// Calls RefreshData in case SetData has already run.
        /// </summary>
        protected override void GameAwake()
        {
            _ok = transform.FindChild("OK");
            _okIcon = _ok.FindChild("icon");
            _notOK = transform.FindChild("NotOK");
            _awaked = true;
            RefreshData();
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
        public void SetData(int idx)
        {
            _idx = idx;
            _inited = true;
            RefreshData();
        }
        public void RefreshData()
        {
            // Both flags are needed, because _ok and _notOK exist only after GameAwake and _idx
            // has meaning only after SetData.
            if(!_awaked || !_inited)
            {
                return;
            }
            Pet.TalentSlot talentSlot = null;
            // A slot is read only for an owned pet whose talent list is longer than _idx. For
            // example, with 2 entries, index 2 stays empty.
            if (TUIPetInfoProxy.CurPetInfo.State == UI_PetInfoProxy.PetState.Have
                && TUIPetInfoProxy.CurPetInfo.PetData != null && TUIPetInfoProxy.CurPetInfo.PetData.talent_slot_list != null
                && TUIPetInfoProxy.CurPetInfo.PetData.talent_slot_list.Count > _idx)
            {
                talentSlot = TUIPetInfoProxy.CurPetInfo.PetData.talent_slot_list[_idx];
            }
            // A null slot, a null talent or a talent id of 0 all count as empty.
            if (talentSlot == null || talentSlot.talent == null || talentSlot.talent.id == 0)
            {
                _ok.gameObject.SetActive(false);
                _notOK.gameObject.SetActive(true);
            }
            else
            {
                _ok.gameObject.SetActive(true);
                _notOK.gameObject.SetActive(false);
                // The icon prefab is found by the talent's base_id in ResVO, loaded from its asset
                // bundle, and cloned under _okIcon when the load callback runs.
                ResVO resVO = DataBase.GetData<ResVO>(talentSlot.talent.base_id.ToString());
                if (resVO != null && !string.IsNullOrEmpty(resVO.bundle) && !string.IsNullOrEmpty(resVO.prefab1))
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(resVO.bundle,resVO.prefab1,delegate(GameObject obj) {
                        UIHelper.CloneGo(_okIcon,obj,1f,true,false,true);
                    });
                }
            }
        }

        UI_PetInfoProxy TUIPetInfoProxy
        {
            get
            {
                if (_uiPetInfoProxy == null)
                {
                    _uiPetInfoProxy = (UI_PetInfoProxy)facade.GetProxy(UI_PetInfoCommand.NAME);
                }
                return _uiPetInfoProxy;
            }
        }
    }
}
