/*
 * Adds m_addGauge to the skill gauge target and stock, then does the base arrival.
 */
namespace Telrorex
{
	// スキルゲージへ飛ぶ軌跡。到着でゲージ（延長待ち中はストック）に加算
	public class EfcMoveSkillTrail : EfcMove
	{
		public float m_addGauge;

		protected override void on_goal()
		{
			UiSkillGauge.targetFillAmount += m_addGauge;
			UiSkillGauge.gaugeStock += m_addGauge;
			base.on_goal();
		}
	}
}
