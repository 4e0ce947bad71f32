/*
 * Base pause-menu page holding the continue, quit and BGM/SE volume widgets; OnOpen is the hook
 * subclasses override to refresh their content, and it does nothing here.
 */
using UnityEngine;

namespace Telrorex
{
		public class UiPauseMenuSubNormal : MonoBehaviour {
			// 戻るボタン
			public UIButton		m_cotinueButton;
			// 中断時ボタン
			[Space(8)]
			public UIButton		m_quitButton;
			public UILabel		m_quitButtonLabel;

            [Space(8)]
            public UISlider m_volumeSliderBGM;
            public UILabel m_volumeLabelBGM;

			[Space(8)]
            public UISlider m_volumeSliderSE;
            public UILabel m_volumeLabelSE;


			public virtual void OnOpen() {
			}
		} // class UiPauseMenuSubNormal
} // namespace Porthos
