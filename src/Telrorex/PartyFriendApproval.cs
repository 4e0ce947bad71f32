using Framework;
using Telrorex.Network;
using UnityEngine;

namespace Telrorex
{
	/// <summary>
	/// フレンドリクエストの承認ダイアログ
	/// </summary>
	public class PartyFriendApproval : UiWindow
	{
		public UIScrollView m_scrollView;
		public UIGrid m_grid;
		// Use this for initialization
		protected override void UiAwake()
		{
		}
		protected override void UiStart()
		{
		}

		// Update is called once per frame
		protected override void UiUpdate()
		{

		}

		protected override void UiOnDestroy()
		{
		}



	}
}
