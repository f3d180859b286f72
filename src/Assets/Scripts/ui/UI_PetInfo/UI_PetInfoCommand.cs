/*
 * Handles the command that opens the pet info screen: it owns the UI_PetInfoProxy, fills in a
 * default pet and either reinitializes an existing view or loads, builds and initializes a new
 * one.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_PetInfoCommand : CommandBasic
    {
        public static string NAME { get { return CMD_Enum.UI_PetInfo.ToString(); } }

        public override void OnCreate()
        {
            proxy = new UI_PetInfoProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // The event value must be an object array holding one PetInfoData; anything else is
            // dropped.
            if ((object[])evt.GetValue() == null || ((object[])evt.GetValue()).Length != 1)
                return;
            UI_PetInfo.PetInfoData data = (UI_PetInfo.PetInfoData)((object[])evt.GetValue())[0];

            // A petID of 0 is replaced with the player's current pet.
            if (data.petID == 0)
                data.petID = GameProxy.m_PlayerInfo.GetCurPet().id;

            if (_view != null)
            {
                _view.InitData(data);
            }
            else
            {
                GameObject canvas = GameConfig.CANVAS.gameObject;
                if (canvas != null)
                {
                    // Loading is asynchronous. The view is created inactive and only initialized
                    // from the load callback, and a second execute before that callback still
                    // finds _view null.
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_PetInfo", (obj) =>
                    {
                        GameObject uiObj = UGUItools.CreateCompByPrefab(obj, canvas);
                        _view = UGUItools.addCompTo<UI_PetInfo>(uiObj, null, true);
                        uiObj.gameObject.SetActive(false);
                        mediator = new UI_PetInfoMediator(_view, NAME);

                        _view.InitData(data);
                    });
                }
            }
        }

        /// <summary>
        /// Disposing this command also removes two related commands.
        /// </summary>
        protected override void OnDispose()
        {
            Facade.instance.RemoveCmd(UI_PetTitleCommand.NAME);
            Facade.instance.RemoveCmd(UI_TrainingPotionCommand.NAME);
        }

        private UI_PetInfo _view;
    }
}
