/*
 * A time-plus display with a flag that BeginCountUp sets. Nothing here clears it.
 */
namespace Telrorex
{
	// 開始前のタイムプラス演出。カウントアップ開始はアニメーションイベント BeginCountUp で知らせる
	public class EfcItemTimePlus : EfcTimePlus
	{
		private bool m_beginCountUp;

		public bool beginCountUp { get { return m_beginCountUp; } }

		public void BeginCountUp()
		{
			m_beginCountUp = true;
		}
	}
}
