/*
 * Links the training view to pet-info events and keeps it in step with the shared training-pet
 * state in UI_TrainProxy. On each event, a handler first rebuilds the current training pet through
 * the proxy and then pushes it to the view. A pet switch reinitialises the whole view. Data-ready,
 * equip-change and update-OK events only refresh the attribute list. Show records the active pet
 * id once per lock, then restores the selection to it before drawing.
 */
using UnityEngine;
using melbeVo;
using Facade = melbeVo.Facade;

public class UI_TrainMediator : MediatorBasic
{
    private UI_Train _view;
    private UI_TrainProxy _proxy;

    public UI_TrainMediator(ViewBasic view, string NAME)
        : base(view, NAME)
    {
        // The cast yields null when the view is not a UI_Train, so every handler checks _view
        // before touching it.
        _view = view as UI_Train;
    }

    protected override void OnCreate()
    {
        facade.AddEvent(Event_Enum.PetInfo_SwitchPetFinish.ToString(), SwitchPet);
        facade.AddEvent(Event_Enum.PetInfo_PetInfoDataReady.ToString(), PetInfoDataReady);
        facade.AddEvent(Event_Enum.PetInfo_UpdateTrainPetDataCurPetOK.ToString(), UpdateOK);
        // Equipment changes reuse the data-ready handler, so they trigger the same attribute
        // refresh.
        facade.AddEvent(Event_Enum.PetInfo_ChangeEquipFinish.ToString(), PetInfoDataReady);
    }

    protected override void OnDispose()
    {
        // Removal passes the same handler methods that OnCreate registered, so each subscription
        // is matched and undone.
        facade.RemoveEvent(Event_Enum.PetInfo_SwitchPetFinish.ToString(), SwitchPet);
        facade.RemoveEvent(Event_Enum.PetInfo_PetInfoDataReady.ToString(), PetInfoDataReady);
        facade.RemoveEvent(Event_Enum.PetInfo_UpdateTrainPetDataCurPetOK.ToString(), UpdateOK);
        facade.RemoveEvent(Event_Enum.PetInfo_ChangeEquipFinish.ToString(), PetInfoDataReady);
    }


    private bool UpdateOK(object[] args)
    {
        if (_view != null)
        {
            proxy.UpdateCurTrainPet();
            // Refreshing attributes needs the protocol pet, so the view is left as it is when no
            // pet data came back.
            if (UI_TrainProxy.GetCurTrainPet().pet != null)
            {
                _view.updateEach(UI_TrainProxy.GetCurTrainPet().pet.train_attr.attrs);
            }
        }
        return true;
    }


    private bool PetInfoDataReady(object[] args)
    {
        if (_view != null)
        {
            proxy.UpdateCurTrainPet();
            if (UI_TrainProxy.GetCurTrainPet().pet != null)
            {
                _view.updateEach(UI_TrainProxy.GetCurTrainPet().pet.train_attr.attrs);
            }
        }
        return true;
    }

    private bool SwitchPet(object[] args)
    {
        if (_view == null) return true;
        proxy.UpdateCurTrainPet();
        _view.InitData(UI_TrainProxy.GetCurTrainPet());
        return true;
    }

    /// <summary>
    /// 重写显示接口
    /// </summary>
    public override void Show()
    {
        // The original pet id is captured only while the lock is off, so repeated Shows keep the
        // id from the first opening.
        if (!UI_Train.locked)
        {
            UI_TrainProxy.recordOriginal_idOfPet();
            UI_Train.locked = true;
        }

        // Every Show puts the selected id back to the recorded one, even when the lock was already
        // set.
        UI_TrainProxy.resetToOriginal_idOfPet();

        _view.InitData(UI_TrainProxy.GetCurTrainPet());
    }


    /// <summary>
    /// The proxy is looked up once on first use and then cached in _proxy.
    /// </summary>
    private UI_TrainProxy proxy
    {
        get
        {
            if (_proxy == null)
            {
                _proxy = facade.GetProxy(UI_TrainCommand.NAME) as UI_TrainProxy;
            }
            return _proxy;
        }
    }
}
