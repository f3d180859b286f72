/*
 * Sets up the bottom area of the yard-cloth screen. It activates the StateInfo and
 * StateFittingRoom children when present and attaches the fitting-room list controller to the
 * latter.
 */
namespace melbeVo
{
    using UnityEngine;

    public class UI_YardCloth_Down : ViewBasic
    {
        private Transform m_StateInfo;
        private Transform m_StateFittingRoom;

        protected override void GameAwake()
        {
            this.m_StateInfo = base.transform.FindChild( "StateInfo" );
            if( this.m_StateInfo != null )
            {
                this.m_StateInfo.gameObject.SetActive( true );
            }
            this.m_StateFittingRoom = base.transform.FindChild( "StateFittingRoom" );
            if( this.m_StateFittingRoom != null )
            {
                // The object is made active before the controller is added; a missing child is
                // simply skipped.
                this.m_StateFittingRoom.gameObject.SetActive( true );
                this.m_StateFittingRoom.gameObject.AddComponent<UI_YardCloth_Down_FittingRoom>();
            }
        }

        protected override void GameOnDestroy()
        {
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }
    }
}
