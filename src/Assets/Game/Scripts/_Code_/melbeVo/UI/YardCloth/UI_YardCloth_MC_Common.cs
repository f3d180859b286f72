/*
 * Runs the central pet display of the yard-cloth screen: the 3D pet model wearing its clothes, the
 * pet's name and a sex icon. YardCloth_Refresh events use the view type and refresh type to decide
 * whether to rewrite only the name or also rebuild the model and sex icon. A finished pet purchase
 * updates only the sex icon. The model is created through CommonDataMgr.CreateDog under the
 * mediator name UI_YardCloth_Pet, and that command is removed from the facade when this view is
 * destroyed.
 */
namespace melbeVo
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class UI_YardCloth_MC_Common : ViewBasic
    {
        private Transform m_3D;
        private Transform m_Pet;
        private Transform _clothmask;
        private Text _nameText;
        private Transform m_Sex;
        private Transform m_SexF;
        private Transform m_SexM;
        private Transform m_Drag;
        private UI_PetInfoProxy uiPetInfoProxy;

        private bool EventCurPetBuyFinish( object[] args )
        {
            this.RefreshSex();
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

        protected override void GameAwake()
        {
            this.m_3D = base.transform.FindChild( "3D" );
            this.m_Drag = base.transform.FindChild( "Drag" );
            if( this.m_Drag != null )
            {
                // UI_YardClothPetDrag searches "3D/Pet" from the Drag object's parent, which is
                // this object, so dragging turns the same m_Pet that LoadPet fills.
                this.m_Drag.gameObject.AddComponent<UI_YardClothPetDrag>();
            }
            this.m_Pet = this.m_3D.FindChild( "Pet" );
            this._clothmask = this.m_3D.transform.FindChild( "clothmask" );
            melbeVo.Utils.ShaderTools.ForceShaderSpecifyObj( this._clothmask.gameObject );
            this._nameText = ( base.transform.FindChild( "NameSex/Name" ) ).GetComponent<Text>();
            this.m_Sex = base.transform.FindChild( "NameSex/Sex" );
            this.m_SexF = this.m_Sex.FindChild( "Sex_F" );
            this.m_SexM = this.m_Sex.FindChild( "Sex_M" );
            facade.AddEvent( global::Event_Enum.YardCloth_Refresh.ToString(), new Func<object[], bool>( this.EventRefresh ) );
            facade.AddEvent( global::Event_Enum.PetInfo_CurPetBuyFinish.ToString(), new Func<object[], bool>( this.EventCurPetBuyFinish ) );
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent( global::Event_Enum.YardCloth_Refresh.ToString(), new Func<object[], bool>( this.EventRefresh ) );
            facade.RemoveEvent( global::Event_Enum.PetInfo_CurPetBuyFinish.ToString(), new Func<object[], bool>( this.EventCurPetBuyFinish ) );
            // Removes the command named like the mediatorName that LoadPet gives the pet.
            facade.RemoveCmd( CMD_Enum.UI_YardCloth_Pet.ToString() );
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        /// <summary>
        /// Destroys the previous model, then requests a new one at the holder's local origin with
        /// no extra rotation. The prefab name gets "_cloth" appended, and the scale is uniform: a
        /// PetVO scale of 1.5 gives (1.5, 1.5, 1.5). The model goes on the UIPet layer without a
        /// shadow and is dressed in the current pet's Clothes.
        /// </summary>
        private void LoadPet()
        {
            if( this.m_Pet != null )
            {
                UIHelper.DestroyAllChildren( this.m_Pet, string.Empty );
            }
            // Reset on every load so drag rotation left from the previous model does not carry
            // over.
            this.m_Pet.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 145f, 0f ) );
            global::StructPet aqPet = new global::StructPet();
            aqPet.parent = this.m_Pet.gameObject;
            aqPet.isCheckCharacterCtr = false;
            aqPet.pos = Vector3.zero;
            aqPet.isLocalPos = true;
            aqPet.rotate = Vector3.zero;
            aqPet.isLocalRotate = true;
            aqPet.mediatorName = CMD_Enum.UI_YardCloth_Pet.ToString();
            global::PetVO data = DataBase.GetData<global::PetVO>( this.TUIPetInfoProxy.CurPetInfo.ID.ToString() );
            aqPet.bundle = data.bundle;
            aqPet.prefab = data.prefab + "_cloth";
            aqPet.scale = Vector3.one * data.scale;
            aqPet.petLayer = Enum_Layer.UIPet;
            aqPet.shadowType = Shadow.ShadowType.None;
            aqPet.poseType = ClothMgr.PoseType.LikeAnimal;
            aqPet.clothIDs = this.TUIPetInfoProxy.CurPetInfo.Clothes;
            CommonDataMgr.CreateDog( aqPet );
        }

        /// <summary>
        /// In the FittingRoom view only Init acts, rebuilding everything. In the Info view, Rename
        /// rewrites the name, while Init and SwitchPet rewrite the name, rebuild the model and
        /// refresh the sex icon. Other views and types do nothing.
        /// </summary>
        private void Refresh( UI_YardCloth.YardClothType state, UI_YardCloth.YardClothRefreshType type )
        {
            UI_YardCloth.YardClothType type2 = state;
            if( type2 != UI_YardCloth.YardClothType.Info )
            {
                if( type2 == UI_YardCloth.YardClothType.FittingRoom )
                {
                    switch( type )
                    {
                        case UI_YardCloth.YardClothRefreshType.Init:
                            this._nameText.text = this.TUIPetInfoProxy.CurPetInfo.Name;
                            this.LoadPet();
                            this.RefreshSex();
                            break;
                    }
                }
            }
            else
            {
                switch( type )
                {
                    case UI_YardCloth.YardClothRefreshType.Rename:
                        this._nameText.text = this.TUIPetInfoProxy.CurPetInfo.Name;
                        break;

                    case UI_YardCloth.YardClothRefreshType.Init:
                        this._nameText.text = this.TUIPetInfoProxy.CurPetInfo.Name;
                        this.LoadPet();
                        this.RefreshSex();
                        break;

                    case UI_YardCloth.YardClothRefreshType.SwitchPet:
                        this._nameText.text = this.TUIPetInfoProxy.CurPetInfo.Name;
                        this.LoadPet();
                        this.RefreshSex();
                        break;
                }
            }
        }

        /// <summary>
        /// The icon row is hidden unless the pet is owned (state Have) and PetData is present. Male
        /// shows only Sex_M and female only Sex_F; any other sex value leaves both icons as they
        /// were.
        /// </summary>
        private void RefreshSex()
        {
            if( ( this.TUIPetInfoProxy.CurPetInfo.State != UI_PetInfoProxy.PetState.Have ) || ( this.TUIPetInfoProxy.CurPetInfo.PetData == null ) )
            {
                this.m_Sex.gameObject.SetActive( false );
            }
            else
            {
                this.m_Sex.gameObject.SetActive( true );
                if( this.TUIPetInfoProxy.CurPetInfo.PetData.sex == proto.SEX.male )
                {
                    this.m_SexF.gameObject.SetActive( false );
                    this.m_SexM.gameObject.SetActive( true );
                }
                else if( this.TUIPetInfoProxy.CurPetInfo.PetData.sex == proto.SEX.female )
                {
                    this.m_SexF.gameObject.SetActive( true );
                    this.m_SexM.gameObject.SetActive( false );
                }
            }
        }

        /// <summary>
        /// Fetched from the facade on first use and reused afterwards.
        /// </summary>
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
