/*
 * A points-purchase dialog whose mode switches between a yes/no button pair and a single return
 * button. It shows the current balance and the price as grouped numbers. Setting the mode also
 * sets the matching info bar text, which UiOnClose pops when the dialog closes.
 */
using Framework;
using UnityEngine;


namespace Telrorex
{
    public class DialogShopPoints : UiDialog
    {
        public enum eMode
        {
            YesNo,
            Confirmation
        }

        [Header("- HomeDialogShopPointsYesNo")]

        public GameObject m_yesObj;
        public GameObject m_noObj;
        public GameObject m_returnObj;
        public UILabel m_currentPointsLabel;
        public UILabel m_pricePointsLabel;


        /// <summary>
        /// The property is write-only. YesNo shows the yes and no buttons and hides return;
        /// Confirmation does the reverse. Each choice pairs with its own info bar key.
        /// </summary>
        public eMode mode
        {
            set
            {
                bool is_yesno = value == eMode.YesNo;
                m_yesObj.SetActive(is_yesno);
                m_noObj.SetActive(is_yesno);
                m_returnObj.SetActive(!is_yesno);
                UiHomeInfoManager.Set(is_yesno ? "INFO_CHOICE_1" : "INFO_WINDOW_CLOSE_1");
            }
        }

        public int currentPoints
        {
            set
            {
                // The format "#,0" inserts the current culture's group separators and drops
                // decimals. For example, 1234567 shows as 1,234,567 when the separator is a comma.
                m_currentPointsLabel.text = value.ToString("#,0");
            }
        }

        public int pricePoints
        {
            set
            {
                m_pricePointsLabel.text = value.ToString("#,0");
            }
        }


        protected override void UiOnClose()
        {
            // The info text is popped before the base close, so the entry set by the mode setter
            // does not outlive the dialog.
            UiHomeInfoManager.Pop();
            base.UiOnClose();
        }
    }
}
