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
		void Awake()
		{
		}
		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{

		}

		void OnDestroy()
		{
		}



	}
}
