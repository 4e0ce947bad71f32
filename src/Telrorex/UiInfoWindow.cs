/*
 * Information window that lists banners. Preparing adds one banner cell per entry in the network
 * banner list that UiBanner.IsActiveBanner accepts. It then lays out the grid, resets the scroll
 * view, starts a fade to clear and marks itself prepared. On destroy, a checked toggle makes
 * HomeManager store the information UID, and the child busy state is then cleared.
 */
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
public class UiInfoWindow : UiWindow
{
    [SerializeField]
    private GameObject m_tmpBannerPrefab = null;

    [SerializeField]
    private UIScrollView m_scrollView   = null;

    [SerializeField]
    private UIGrid m_grid               = null;

    [SerializeField]
    private UIToggle m_toggle           = null;

    protected override void UiAwake()
    {
        base.UiAwake();
    }

	//prepare
    protected override void onStartPreparing()
    {

        foreach ( BannerData tmp_data in PorthosComm.networkData.bannerDataList)
        {
            if (UiBanner.IsActiveBanner(tmp_data) == false) continue;
            
            // Each new banner receives its data right after creation, before the grid lays the
            // cells out.
            HomeContainer.CreateUi( this.m_tmpBannerPrefab, this.m_grid.transform ).GetComponent<UiBanner>().bannerData	= tmp_data;
        }

        this.m_grid.repositionNow = true;
        this.m_grid.Reposition();

        // The scroll view is reset and its bounds recomputed only after the grid has positioned
        // every banner.
        this.m_scrollView.ResetPosition();
        this.m_scrollView.InvalidateBounds();

        Framework.Fade.Start( Color.clear );

		selfPrepared = true;
	}

    protected override void UiOnDestroy()
    {
        // The toggle's state is read at destroy time, so only its final value counts.
        if ( this.m_toggle.value == true )
        {
            HomeManager home_mgr = SingletonBase<HomeManager>.Instance;
            home_mgr.SetInformationUID();
        }

        SingletonBase<HomeManager>.Instance.ClearChildBusy();
    }
}
}
