/*
 * One numbered cover piece that reads its number from its label, forwards presses to the parent
 * HomeMakePosterSelect, and removes itself either with a fade or at once.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Telrorex
{
    /// <summary>
    /// ポスターを隠しているフタの一部
    /// </summary>
    public class PosterCoverPiece : MonoBehaviour
    {
        // ナンバーは1スタート(ミッションアチーブメントNoが1スタートだから)

        [Header("- Label")]
        [SerializeField]
        private UILabel m_numLabel;

        [Header("- Number")]
        public int m_number;

        private Animator m_panelAnimator;
        private UIWidget m_panelWidget;

        private bool m_disableButton;
        public bool disableButton
        {
            get
            {
                return m_disableButton;
            }
            set
            {
                m_disableButton = value;
            }
        }

        private Coroutine m_erase_panel_coroutine;



        private void Awake()
        {
            // Int32.Parse throws on text that is not an integer, so the label must hold only the
            // number.
            m_number = Int32.Parse(m_numLabel.text);
            m_panelAnimator = this.gameObject.GetComponentInChildren<Animator>();
            // The widget whose alpha is watched is on the same object as the first Animator found
            // among the children.
            m_panelWidget = m_panelAnimator.GetComponent<UIWidget>();
        }



        /// <summary>
        /// タッチした時に、その情報のポスターを飾る
        /// </summary>
        public void OnPushPanel()
        {
            if (disableButton)
            {
                return;
            }
            HomeMakePosterSelect top = GetComponentInParent<HomeMakePosterSelect>();
            top.SelectMissionPanel(m_number);
        }



        /// <summary>
        /// 隠していたパネルを消す
        /// </summary>
        public void ErasePanel()
        {
            // The coroutine handle is kept so that ErasePanelImm can stop it.
            m_erase_panel_coroutine = StartCoroutine(this.co_erase_panel());
        }



        public void ErasePanelImm()
        {
            // Stopping the fade first keeps it from running on. Deactivating the object ends the
            // wait in PosterCover either way.
            if (m_erase_panel_coroutine != null)
            {
                StopCoroutine(m_erase_panel_coroutine);
                m_erase_panel_coroutine = null;
            }

            this.gameObject.SetActive(false);
        }



        /// <summary>
        /// パネルが完全に消えるまで待つ
        /// </summary>
        /// <returns>コルーチン</returns>
        private IEnumerator co_erase_panel()
        {
            this.m_panelAnimator.SetTrigger("clear");

            // The fade counts as done once alpha falls to 0.05 or below, not only at exactly zero.
            while (this.m_panelWidget.alpha > 0.05f)
            {
                yield return null;
            }

            this.gameObject.SetActive(false);
        }

    }
}
