/*
 * Handles the plus button of the yard cloth view, sending the player toward the cloth shop for the
 * current pet. A click needs an owned, loaded pet and an open shop function, and then asks for
 * confirmation. Each other case shows a message instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace melbeVo
{
    public class UI_YardCloth_PlusItem : ViewBasic
    {
        UI_PetInfoProxy uiPetInfoProxy;
		UI_PetInfoProxy TUIPetInfoProxy
		{
			get
			{
				if (uiPetInfoProxy == null)
					uiPetInfoProxy = (UI_PetInfoProxy)facade.GetProxy(UI_PetInfoCommand.NAME);
				return uiPetInfoProxy;
			}
		}

        protected override void GameAwake()
        {
            // The click handler plays the anniu sound effect.
            UGUIBtnListener.Get(this.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClicked += OnClickSelf;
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

        void OnClickSelf(GameObject go)
        {
            if (TUIPetInfoProxy.CurPetInfo.State == UI_PetInfoProxy.PetState.Have &&
                TUIPetInfoProxy.CurPetInfo.PetData != null)
            {
                // When the shop function is closed, the player gets a message instead of the
                // confirmation.
                if (HomeProxy.IsFunctionOpen("Shop", false))
                {
                    MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("548"), ConfirmToShop);
                }
                else
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1335"));
                }
            }
            else
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("549"));
            }
        }

        void ConfirmToShop()
        {
            // The pet info view is asked to close before the cloth shop opens. The shop is given
            // the current pet's ID.
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ExitPetInfo.ToString(), null));
            CommonDataMgr.ToShop(new EnterShopData
            {
                enter_type = Enum_ShopType.ClothShop,
                pet_id = TUIPetInfoProxy.CurPetInfo.ID,
            });
        }
    }
}
