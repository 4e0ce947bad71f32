/*
 * Maps six NGUI input events to Home button IDs set in the inspector: click, double click, press,
 * release, hover over and hover out. Each event is sent through HomeManager.PushButtonIDReq, so
 * one object can trigger different home actions per event.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{

public class UiHomeEventTrigger : MonoBehaviour
{
    public Home.eButtonID m_onClick;
    public Home.eButtonID m_onDoubleClick;
    public Home.eButtonID m_onPress;
    public Home.eButtonID m_onRelease;
    public Home.eButtonID m_onHoverOver;
    public Home.eButtonID m_onHoverOut;


    private void OnClick()
    {
        this.set_push_button_id( m_onClick );
    }

    private void OnDoubleClick()
    {
        this.set_push_button_id( m_onDoubleClick );
    }

    /// <summary>
    /// One callback serves two fields: true selects the hover-over ID and false the hover-out ID,
    /// in the same way OnPress splits press and release.
    /// </summary>
    private void OnHover( bool isOver )
    {
        if ( isOver )
        {
            this.set_push_button_id( m_onHoverOver );
        }
        else
        {
            this.set_push_button_id( m_onHoverOut );
        }
    }

    private void OnPress( bool pressed )
    {
        if ( pressed )
        {
            this.set_push_button_id( m_onPress );
        }
        else
        {
            this.set_push_button_id( m_onRelease );
        }
    }

    /// <summary>
    /// Shared guard for every event: an Invalid ID marks an unwired event, and nothing is sent
    /// while there is no HomeManager instance.
    /// </summary>
    private void set_push_button_id( Home.eButtonID in_buttonID )
    {
        if ( Home.eButtonID.Invalid != in_buttonID && SingletonBase<HomeManager>.Instance != null )
        {
            HomeManager.PushButtonIDReq( in_buttonID );
        }
    }

}

}
