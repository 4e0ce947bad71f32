/*
 * A UiWindow that exposes the most recently awakened instance through a static property, along
 * with a replaceable poster list. The static reference is cleared only when that same instance is
 * destroyed.
 */
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex
{
	// 初回起動時のお知らせ(ポスター案内)ウィンドウ.
	public class HomeFirstInformation : UiWindow
	{
		private static HomeFirstInformation _instance = null;
		public static HomeFirstInformation Instance
		{
			get { return _instance; }
		}

		private List<PosterData> _posterDataList = new List<PosterData>();
		public List<PosterData> PosterDataList
		{
			get { return _posterDataList; }
			set { _posterDataList = value; }
		}

		protected override void UiAwake()
		{
			_instance = this;
			base.UiAwake();
		}

		protected override void UiOnDestroy()
		{
			if (_instance == this) { _instance = null; }
		}
	}
}
