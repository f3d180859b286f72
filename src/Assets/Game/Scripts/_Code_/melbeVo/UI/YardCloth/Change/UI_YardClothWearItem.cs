/*
 * Shows one worn-equipment slot of the current pet for the position given in InitData: the cloth
 * icon, stars, an optional glow effect, remaining time and a small panel of info and take-off
 * buttons. DoWork builds the display only after both GameAwake and InitData have run and the
 * object is active, so whichever of the two comes second builds it. YardCloth_Refresh events
 * re-read the worn item from the pet-info proxy. YardCloth_SelectOneWearCloth events, broadcast by
 * every slot's own clicks, open the button panel on the one slot whose equip id matches and close
 * it on the rest. Icons are loaded through the yard-cloth proxy cache.
 */
namespace melbeVo
{
    using proto;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class UI_YardClothWearItem : ViewBasic
    {
        private Transform m_Cloth;
        private Transform m_ClothParent;
        private Transform m_Fx;
        private Transform m_InfoBtn;
        private Transform m_Star;
        private UnityEngine.UI.Text _remainTime;
        private Transform m_Select;
        private Transform m_Btn;
        private Transform m_GetOffBtn;
        private UI_PetInfoProxy uiPetInfoProxy;
        private YardClothWearItemInitData m_Data;
        private bool m_Awaked;
        private bool m_Inited;
        /// <summary>
        /// True while this slot's button panel and selection mark are shown; SetBtn keeps it in
        /// step.
        /// </summary>
        private bool m_BtnOpened;
        private UI_YardClothProxy m_YardClothProxy;

        /// <summary>
        /// args[1] is the refresh type. Only Init, ChangeEquip and SwitchPet re-read the worn item;
        /// other types are ignored. It always returns true.
        /// </summary>
        private bool EventRefresh( object[] args )
        {
            if( ( args != null ) && ( args.Length == 2 ) )
            {
                UI_YardCloth.YardClothRefreshType type = ( UI_YardCloth.YardClothRefreshType )( ( int )args[ 1 ] );
                UI_YardCloth.YardClothRefreshType type2 = type;
                if( type2 != UI_YardCloth.YardClothRefreshType.Init )
                {
                    if( type2 != UI_YardCloth.YardClothRefreshType.ChangeEquip )
                    {
                        if( type2 != UI_YardCloth.YardClothRefreshType.SwitchPet )
                        {
                            return true;
                        }
                    }
                }
                Equip wearEquip = this.TUIPetInfoProxy.CurPetInfo.GetWearEquip( this.m_Data.type );
                // An empty suit slot shows the back-slot item instead, if there is one.
                if( ( wearEquip == null ) && ( this.m_Data.type == EQUIP_POS.EQUIP_POS_SUIT ) )
                {
                    wearEquip = this.TUIPetInfoProxy.CurPetInfo.GetWearEquip( EQUIP_POS.EQUIP_POS_BACK );
                }
                if( wearEquip != null )
                {
                    // The same non-zero id is already shown, so there is nothing to rebuild and
                    // DoWork is skipped.
                    if( ( this.m_Data.eq != null ) && ( ( this.m_Data.eq.id != 0 ) && ( wearEquip.id == this.m_Data.eq.id ) ) )
                    {
                        return true;
                    }
                    // A new Equip is made with only id and aging_time copied, so this slot holds
                    // its own object with just those two fields.
                    this.m_Data.eq = new Equip();
                    this.m_Data.eq.id = wearEquip.id;
                    this.m_Data.eq.aging_time = wearEquip.aging_time;
                }
                else
                {
                    this.m_Data.eq = null;
                }
                this.DoWork();
            }
            return true;
        }

        /// <summary>
        /// With args[0] true, every slot closes its panel. With false, args[1] is an equip id: the
        /// slot showing that id opens its panel and refreshes its time, and every other slot
        /// closes. A false with no id does nothing.
        /// </summary>
        private bool EventSelectOneWearCloth( object[] args )
        {
            if( ( args != null ) && ( args.Length >= 1 ) )
            {
                bool flag = ( bool )args[ 0 ];
                if( flag )
                {
                    this.SetBtn( false );
                }
                else if( args.Length >= 2 )
                {
                    uint num = ( uint )args[ 1 ];
                    if( ( ( this.m_Data.eq != null ) && ( this.m_Data.eq.id != 0 ) ) && ( num == this.m_Data.eq.id ) )
                    {
                        this.SetBtn( true );
                        this.RefreshTime();
                    }
                    else
                    {
                        this.SetBtn( false );
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The cloth area and the button panel both start hidden. Button labels come from text ids
        /// in ConvertDataMgr and are filled in once the nested button prefabs are available.
        /// </summary>
        protected override void GameAwake()
        {
            global::UGUIBtnListener.Get( base.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true ).onClicked += new VoidDelegate( this.OnClickItem );
            this.m_Select = base.transform.FindChild( "Cloth/Select" );
            this.m_Cloth = base.transform.FindChild( "Cloth" );
            this.m_Cloth.gameObject.SetActive( false );
            this.m_ClothParent = this.m_Cloth.FindChild( "ClothParent" );
            this.m_Star = this.m_Cloth.FindChild( "Star" );
            this.m_Fx = this.m_Cloth.FindChild( "Fx" );
            this.m_Btn = this.m_Cloth.FindChild( "Btn1" );
            this.m_Btn.gameObject.SetActive( false );
            this.m_BtnOpened = false;
            this._remainTime = ( this.m_Cloth.FindChild( "Info/Time" ) ).GetComponent<Text>();
            this.m_InfoBtn = this.m_Btn.FindChild( "Info1" );
            PrefabInPrefab.GetChild( this.m_InfoBtn, delegate ( GameObject x )
            {
                UIHelper.FillCommonBtn( x, new UIHelper.FillCommonBtnData
                {
                    text = ConvertDataMgr.GetTextByID( "746", string.Empty ),
                    clickEvent = new VoidDelegate( this.OnClickInfoBtn )
                } );
            } );
            this.m_GetOffBtn = this.m_Btn.FindChild( "GetOff1" );
            PrefabInPrefab.GetChild( this.m_GetOffBtn, delegate ( GameObject x )
            {
                UIHelper.FillCommonBtn( x, new UIHelper.FillCommonBtnData
                {
                    text = ConvertDataMgr.GetTextByID( "554", string.Empty ),
                    clickEvent = new VoidDelegate( this.OnClickGetOffBtn )
                } );
            } );
            facade.AddEvent( global::Event_Enum.YardCloth_SelectOneWearCloth.ToString(), new Func<object[], bool>( this.EventSelectOneWearCloth ) );
            facade.AddEvent( global::Event_Enum.YardCloth_Refresh.ToString(), new Func<object[], bool>( this.EventRefresh ) );
            // Set before DoWork so this call can build the display when InitData has already run.
            this.m_Awaked = true;
            this.DoWork();
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent( global::Event_Enum.YardCloth_SelectOneWearCloth.ToString(), new Func<object[], bool>( this.EventSelectOneWearCloth ) );
            facade.RemoveEvent( global::Event_Enum.YardCloth_Refresh.ToString(), new Func<object[], bool>( this.EventRefresh ) );
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        /// <summary>
        /// Marks the slot initialised and tries DoWork, which builds the display if GameAwake has
        /// already run.
        /// </summary>
        public override void InitData( global::IData data )
        {
            base.InitData( data );
            this.m_Data = data as YardClothWearItemInitData;
            this.m_Inited = true;
            this.DoWork();
        }

        /// <summary>
        /// Needs awake, inited and activeSelf; an inactive slot is left as it is until a later
        /// call. An equip with id 0 counts as empty. For a filled slot, the cloth data is looked up
        /// by the id as a string and its prefab is cloned under ClothParent. The glow prefab is
        /// added only when isEffects is 1. An empty slot hides the cloth area and destroys the
        /// icon, star and effect children.
        /// </summary>
        private void DoWork()
        {
            if( ( this.m_Awaked && this.m_Inited ) && base.gameObject.activeSelf )
            {
                if( ( this.m_Data.eq != null ) && ( this.m_Data.eq.id != 0 ) )
                {
                    this.m_Cloth.gameObject.SetActive( true );
                    global::ClothVO data = DataBase.GetData<global::ClothVO>( this.m_Data.eq.id.ToString() );
                    this.YardClothProxy.LoadRes( this.m_ClothParent, data.bundle, data.prefab, null, false );
                    UIHelper.SetItemStars( this.m_Star, data.star, UIHelper.Enum_StarUseType.Normal, null );
                    if( data.isEffects == 1 )
                    {
                        this.YardClothProxy.LoadRes( this.m_Fx, Enum_Bundle.ui_bundle.ToString(), "UI_Item_ShopCloth_Light_prf", null, false );
                    }
                    else
                    {
                        UIHelper.DestroyAllChildren( this.m_Fx, string.Empty );
                    }
                    this.RefreshTime();
                }
                else
                {
                    this.m_Cloth.gameObject.SetActive( false );
                    UIHelper.DestroyAllChildren( this.m_ClothParent, string.Empty );
                    UIHelper.DestroyAllChildren( this.m_Star, string.Empty );
                    UIHelper.DestroyAllChildren( this.m_Fx, string.Empty );
                }
            }
        }

        /// <summary>
        /// Closes every slot's panel first, then asks for the worn item to be taken off by sending
        /// false with the equip.
        /// </summary>
        private void OnClickGetOffBtn( GameObject go )
        {
            object[] objArray1 = new object[] { true };
            facade.DispatchEvent( new GameEvent( global::Event_Enum.YardCloth_SelectOneWearCloth.ToString(), objArray1 ) );
            object[] objArray2 = new object[] { false, this.m_Data.eq };
            facade.DispatchEvent( new GameEvent( global::Event_Enum.PetInfo_ChangeEquip.ToString(), objArray2 ) );
        }

        /// <summary>
        /// Closes every panel, then requests the detail view for this equip with false as its
        /// second argument.
        /// </summary>
        private void OnClickInfoBtn( GameObject go )
        {
            object[] objArray1 = new object[] { true };
            facade.DispatchEvent( new GameEvent( global::Event_Enum.YardCloth_SelectOneWearCloth.ToString(), objArray1 ) );
            object[] objArray2 = new object[] { this.m_Data.eq, false };
            facade.DispatchEvent( new GameEvent( global::Event_Enum.YardCloth_ShowDetail.ToString(), objArray2 ) );
        }

        /// <summary>
        /// Works as a toggle. An open panel closes through the hide-all broadcast. A closed one
        /// broadcasts this equip's id, so this slot opens and any other open slot closes. Does
        /// nothing for an empty slot.
        /// </summary>
        private void OnClickItem( GameObject go )
        {
            if( this.m_Data.eq != null )
            {
                if( this.m_BtnOpened )
                {
                    object[] objArray2 = new object[] { true };
                    facade.DispatchEvent( new GameEvent( global::Event_Enum.YardCloth_SelectOneWearCloth.ToString(), objArray2 ) );
                }
                else if( ( this.m_Data.eq != null ) && ( this.m_Data.eq.id != 0 ) )
                {
                    object[] objArray1 = new object[] { false, this.m_Data.eq.id };
                    facade.DispatchEvent( new GameEvent( global::Event_Enum.YardCloth_SelectOneWearCloth.ToString(), objArray1 ) );
                }
            }
        }

        /// <summary>
        /// Writes aging_time as text through UIHelper.GetClothTime. It is skipped for an empty
        /// slot, so the old text stays.
        /// </summary>
        private void RefreshTime()
        {
            if( ( this.m_Data.eq != null ) && ( this.m_Data.eq.id != 0 ) )
            {
                this._remainTime.text = UIHelper.GetClothTime( this.m_Data.eq.aging_time, true );
            }
        }

        /// <summary>
        /// Making the slot the last sibling draws it above its siblings, so later slots do not
        /// cover the open panel.
        /// </summary>
        private void SetBtn( bool show )
        {
            this.m_BtnOpened = show;
            this.m_Btn.gameObject.SetActive( this.m_BtnOpened );
            this.m_Select.gameObject.SetActive( this.m_BtnOpened );
            if( show )
            {
                base.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Fetched from the facade on first use and reused afterwards.
        /// </summary>
        private UI_YardClothProxy YardClothProxy
        {
            get
            {
                if( this.m_YardClothProxy == null )
                {
                    this.m_YardClothProxy = ( UI_YardClothProxy )facade.GetProxy( UI_YardClothCommand.NAME );
                }
                return this.m_YardClothProxy;
            }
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

        /// <summary>
        /// eq null or id 0 means the slot is empty; type is the position the slot shows.
        /// </summary>
        public class YardClothWearItemInitData : global::IData
        {
            public Equip eq;
            public EQUIP_POS type;
        }
    }
}
