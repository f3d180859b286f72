/*
 * Drives the fitting-room clothes list. A UI_YardClothGridMgr on the scroll view's content builds
 * entries from two hidden templates, one for clothes and one for the empty case. YardCloth_Refresh
 * events record whether the list is stale and whether it must be reset. The view type then decides
 * visibility, and the grid is rebuilt only while the FittingRoom view is shown. Every frame the
 * panel also watches for clicks away from the items and broadcasts a deselect.
 */
namespace melbeVo
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class UI_YardCloth_Down_FittingRoom : ViewBasic
    {
        private Transform m_ClothPrefab;
        private Transform m_ClothPrefab1;
        private Transform m_Grid;
        private UI_YardClothGridMgr m_GridMgr;
        private ScrollRect m_ScrollRect;
        /// <summary>
        /// Set by refresh events and cleared only after a grid refresh, so a change made in another
        /// view is applied on the next FittingRoom refresh.
        /// </summary>
        private bool m_Dirty;
        /// <summary>
        /// Passed to the grid refresh: true after Init or SwitchPet, false after ChangeEquip,
        /// unchanged by other types. Example: Init while the Info view is up sets both flags, and a
        /// later FittingRoom refresh of any type then rebuilds the grid with reset true.
        /// </summary>
        private bool m_Reset;

        private bool EventRefresh( object[] args )
        {
            if( ( args != null ) && ( args.Length == 2 ) )
            {
                UI_YardCloth.YardClothType type = ( UI_YardCloth.YardClothType )( ( int )args[ 0 ] );
                UI_YardCloth.YardClothRefreshType type2 = ( UI_YardCloth.YardClothRefreshType )( ( int )args[ 1 ] );
                switch( type2 )
                {
                    case UI_YardCloth.YardClothRefreshType.Init:
                    case UI_YardCloth.YardClothRefreshType.SwitchPet:
                        this.m_Dirty = true;
                        this.m_Reset = true;
                        break;

                    case UI_YardCloth.YardClothRefreshType.ChangeEquip:
                        this.m_Dirty = true;
                        this.m_Reset = false;
                        break;
                }
                UI_YardCloth.YardClothType type4 = type;
                // View types other than Info and FittingRoom leave visibility unchanged.
                if( type4 != UI_YardCloth.YardClothType.Info )
                {
                    if( type4 == UI_YardCloth.YardClothType.FittingRoom )
                    {
                        base.gameObject.SetActive( true );
                        // activeInHierarchy stays false while a parent is inactive, so the rebuild
                        // waits and m_Dirty stays set.
                        if( ( this.m_GridMgr != null ) && ( this.m_Dirty && base.gameObject.activeInHierarchy ) )
                        {
                            this.m_GridMgr.Refresh( this.m_Reset );
                            this.m_Dirty = false;
                        }
                    }
                }
                else
                {
                    base.gameObject.SetActive( false );
                }
            }
            return true;
        }

        protected override void GameAwake()
        {
            this.m_Dirty = false;
            this.m_Reset = false;
            this.m_ClothPrefab = base.transform.FindChild( "ClothPrefab" );
            // Both templates are hidden so they do not show up as list entries themselves.
            this.m_ClothPrefab.gameObject.SetActive( false );
            this.m_ClothPrefab1 = base.transform.FindChild( "NoClothPrefab" );
            this.m_ClothPrefab1.gameObject.SetActive( false );
            this.m_ScrollRect = base.transform.FindChild( "ScrollView" ).GetComponent<ScrollRect>();
            this.m_Grid = base.transform.FindChild( "ScrollView/Viewport/Content" );
            this.m_GridMgr = this.m_Grid.gameObject.AddComponent<UI_YardClothGridMgr>();
            UI_YardClothGridMgr.YardClothGridMgrData data = new UI_YardClothGridMgr.YardClothGridMgrData();
            data.prefab = this.m_ClothPrefab.gameObject;
            data.prefab1 = this.m_ClothPrefab1.gameObject;
            data.scrollRect = this.m_ScrollRect;
            this.m_GridMgr.InitData( data );
            facade.AddEvent( global::Event_Enum.YardCloth_Refresh.ToString(), new Func<object[], bool>( this.EventRefresh ) );
            // Stays hidden until a FittingRoom refresh shows it.
            base.gameObject.SetActive( false );
        }

        /// <summary>
        /// Acts on a left-button press this frame, unless UIHelper.RayOverUI reports the guide
        /// canvas. It broadcasts YardCloth_SelectOne with true when nothing is selected. It does
        /// the same when the selected object is named neither "Use" nor "Info" and its name lacks
        /// "YardClothItem". Clicks on items and their buttons therefore keep the current selection.
        /// </summary>
        private void JudgeHideAll()
        {
            if( Input.GetMouseButtonDown( 0 ) && ( !UIHelper.RayOverUI( new string[] { Enum_Canvas.UI_GameGuiderCanvas.ToString() } ) ) )
            {
                if( EventSystem.current.currentSelectedGameObject == null )
                {
                    object[] objArray1 = new object[] { true };
                    facade.DispatchEvent( new GameEvent( global::Event_Enum.YardCloth_SelectOne.ToString(), objArray1 ) );
                }
                else
                {
                    string name = EventSystem.current.currentSelectedGameObject.name;
                    if( ( !name.Equals( "Use" ) && !name.Equals( "Info" ) ) && !name.Contains( "YardClothItem" ) )
                    {
                        object[] objArray2 = new object[] { true };
                        facade.DispatchEvent( new GameEvent( global::Event_Enum.YardCloth_SelectOne.ToString(), objArray2 ) );
                    }
                }
            }
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent( global::Event_Enum.YardCloth_Refresh.ToString(), new Func<object[], bool>( this.EventRefresh ) );
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
            this.JudgeHideAll();
        }
    }
}
