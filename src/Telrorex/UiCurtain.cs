/*
 * Curtain animator whose story title label is emptied in Awake, so any inspector text does not
 * show.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiCurtain : AnimatorController
    {
		public GameObject m_storyBoardObj;
        public UILabel    m_storyTitleLabel;

        private void Awake()
        {
            m_storyTitleLabel.text = string.Empty;
        }
    }
} // Porthos
