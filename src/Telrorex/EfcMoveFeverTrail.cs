/*
 * Adds m_addGauge to the fever gauge target and stock, then does the base arrival.
 */
namespace Telrorex
{
	// フィーバーゲージへ飛ぶ軌跡。到着でゲージ（延長待ち中はストック）に加算
	public class EfcMoveFeverTrail : EfcMove
	{
		public float m_addGauge;

		protected override void on_goal()
		{
			UiFeverGauge.targetFillAmount += m_addGauge;
			UiFeverGauge.gaugeStock += m_addGauge;
			base.on_goal();
		}
	}
}
