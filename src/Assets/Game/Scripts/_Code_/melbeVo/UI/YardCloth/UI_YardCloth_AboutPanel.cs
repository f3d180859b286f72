/*
 * Shows a text about the current pet: its name in red, then the birthday with a label when one is
 * set, then its description. FillData rebuilds the text only when m_Dirty is set and the panel is
 * active. Changes that arrive while hidden are therefore applied when a show event makes it
 * active. The panel starts hidden and is shown or hidden by YardCloth_ShowAboutOrProperty.
 * Refreshes of type Init, SwitchPet or Rename, and a finished pet purchase, mark it dirty.
 */
namespace melbeVo
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class UI_YardCloth_AboutPanel : ViewBasic
    {
        private Text m_Text;
        private bool m_Dirty;
        private UI_PetInfoProxy uiPetInfoProxy;

        /// <summary>
        /// Marks the text stale and rebuilds it now if the panel is active.
        /// </summary>
        private bool EventCurPetBuyFinish( object[] args )
        {
            this.m_Dirty = true;
            this.FillData();
            return true;
        }

        private bool EventRefresh( object[] args )
        {
            if( ( args != null ) && ( args.Length == 2 ) )
            {
                UI_YardCloth.YardClothType state = ( UI_YardCloth.YardClothType )( ( int )args[ 0 ] );
                UI_YardCloth.YardClothRefreshType type = ( UI_YardCloth.YardClothRefreshType )( ( int )args[ 1 ] );
                this.Refresh( state, type );
            }
            return true;
        }

        /// <summary>
        /// args[0] is the visibility. FillData runs after SetActive so pending changes appear as
        /// the panel opens.
        /// </summary>
        private bool EventShowAboutOrProperty( object[] args )
        {
            if( ( args != null ) && ( args.Length == 1 ) )
            {
                bool flag = ( bool )args[ 0 ];
                base.gameObject.SetActive( flag );
                this.FillData();
            }
            return true;
        }

        /// <summary>
        /// m_Dirty is cleared first so each change is written once. Example: name A, birthday B and
        /// description C give "&lt;color=red&gt;A&lt;/color&gt;，" then the label, then "B，C". With
        /// no birthday the result is "&lt;color=red&gt;A&lt;/color&gt;，C".
        /// </summary>
        private void FillData()
        {
            if( this.m_Dirty && base.gameObject.activeSelf )
            {
                this.m_Dirty = false;
                string birthDay = this.TUIPetInfoProxy.CurPetInfo.BirthDay;
                if( !string.IsNullOrEmpty( birthDay ) )
                {
                    birthDay = "，" + ConvertDataMgr.GetTextByID( "547", string.Empty ) + birthDay;
                }
                this.m_Text.text = string.Format( "<color=red>{0}</color>{1}，{2}", this.TUIPetInfoProxy.CurPetInfo.Name, birthDay, this.TUIPetInfoProxy.CurPetInfo.Desc );
            }
        }

        protected override void GameAwake()
        {
            this.m_Dirty = false;
            this.m_Text = ( base.transform.FindChild( "Text" ) ).GetComponent<Text>();
            facade.AddEvent( global::Event_Enum.YardCloth_ShowAboutOrProperty.ToString(), new Func<object[], bool>( this.EventShowAboutOrProperty ) );
            facade.AddEvent( global::Event_Enum.YardCloth_Refresh.ToString(), new Func<object[], bool>( this.EventRefresh ) );
            facade.AddEvent( global::Event_Enum.PetInfo_CurPetBuyFinish.ToString(), new Func<object[], bool>( this.EventCurPetBuyFinish ) );
            base.gameObject.SetActive( false );
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent( global::Event_Enum.YardCloth_ShowAboutOrProperty.ToString(), new Func<object[], bool>( this.EventShowAboutOrProperty ) );
            facade.RemoveEvent( global::Event_Enum.YardCloth_Refresh.ToString(), new Func<object[], bool>( this.EventRefresh ) );
            facade.RemoveEvent( global::Event_Enum.PetInfo_CurPetBuyFinish.ToString(), new Func<object[], bool>( this.EventCurPetBuyFinish ) );
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        /// <summary>
        /// state is not used here. Other refresh types leave m_Dirty as it is, but FillData still
        /// runs and applies any change still pending.
        /// </summary>
        private void Refresh( UI_YardCloth.YardClothType state, UI_YardCloth.YardClothRefreshType type )
        {
            switch( type )
            {
                case UI_YardCloth.YardClothRefreshType.Init:
                case UI_YardCloth.YardClothRefreshType.SwitchPet:
                case UI_YardCloth.YardClothRefreshType.Rename:
                    this.m_Dirty = true;
                    break;
            }
            this.FillData();
        }

        private UI_PetInfoProxy TUIPetInfoProxy
        {
            get
            {
                if( this.uiPetInfoProxy == null )
                {
                    this.uiPetInfoProxy = ( UI_PetInfoProxy )facade.GetProxy( UI_PetInfoCommand.NAME );
                }
                return this.uiPetInfoProxy;
            }
        }
    }
}
