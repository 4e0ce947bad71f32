/*
 * Maps six NGUI input events to UI prefabs set in the inspector. On each event the matching prefab
 * is pushed as an overlay through HomeManager.PushUiReq. A null prefab leaves that event unwired.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
public class UiHomeEventTriggerUiInstantiater : MonoBehaviour
{
    public GameObject m_onClick;
    public GameObject m_onDoubleClick;
    public GameObject m_onPress;
    public GameObject m_onRelease;
    public GameObject m_onHoverOver;
    public GameObject m_onHoverOut;


    private void OnClick()
    {
        this.instantiate_ui( m_onClick );
    }

    private void OnDoubleClick()
    {
        this.instantiate_ui( m_onDoubleClick );
    }

    /// <summary>
    /// The bool splits one callback between the press prefab when true and the release prefab when
    /// false.
    /// </summary>
    private void OnPress( bool pressed )
    {
        if ( pressed )
        {
            this.instantiate_ui( m_onPress );
        }
        else
        {
            this.instantiate_ui( m_onRelease );
        }
    }

    private void OnHover( bool isOver )
    {
        if ( isOver )
        {
            this.instantiate_ui( m_onHoverOver );
        }
        else
        {
            this.instantiate_ui( m_onHoverOut );
        }
    }

    /// <summary>
    /// Requires both a prefab and an existing HomeManager instance; otherwise the event is ignored.
    /// </summary>
    private void instantiate_ui( GameObject in_uiPrefab )
    {
        if ( in_uiPrefab != null && SingletonBase<HomeManager>.Instance != null )
        {
            HomeManager.PushUiReq( in_uiPrefab, Home.ePushUiAction.Overlay );
        }
    }
}
}
