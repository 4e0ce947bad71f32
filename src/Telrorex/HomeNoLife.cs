/*
 * Shows the out-of-stamina window. On wake it writes the per-point recovery time in whole minutes,
 * and on every UI update it recomputes the time left until stamina is full and shows it as mm:ss.
 * Both values come from the shared PorthosComm.staminaData. The countdown stops refreshing once
 * the computed time reaches zero, and the shop button opens the stamina shop on the middle panel.
 */
using UnityEngine;
using Telrorex.Network;

namespace Telrorex{
	/// <summary>
	/// 体力画面
	/// </summary>
	public class HomeNoLife : UiWindow {

        [SerializeField]
        [Header("- Components")]
        private UILabel _recoverTimeLabel;
        [SerializeField]
        private UILabel _remainTimeLabel;

        /// <summary>
        /// Starts true so the first update refreshes the label. Only update_stamina_recovery_time
        /// changes it, so once it turns false the label stays at its last value.
        /// </summary>
        private bool isRemainTimePositive = true;

		//---------------------------------------------------------------
		/**
		* ウィンドウ共通実装＆成功時にデータセット
		*/
		protected override void UiAwake()
        {
			base.UiAwake();

            if(PorthosComm.staminaData != null)
            {
                // recovery_time_max is in milliseconds, so 300000 gives 300 s and then 5 minutes.
                // Integer division drops any partial minute.
                int minute = (PorthosComm.staminaData.recovery_time_max / 1000) / 60;
                this._recoverTimeLabel.text = string.Format(Localization.Get("STAMINA_NOT_ENOUGH_RECOVER_TIME"), minute);
            }
        }

		/**
		* 準備開始
		*/
		protected override void onStartPreparing()
        {
            // No data is awaited here: the home info banner is replaced and the window is marked
            // prepared at once.
            UiHomeInfoManager.Overwrite("INFO_NO_HEART");
            selfPrepared = true;
		}

        protected override void UiUpdate()
        {
            base.UiUpdate();

            Network.StaminaData staminaData = PorthosComm.staminaData;
            if(staminaData != null && this.isRemainTimePositive)
            {
                this.update_stamina_recovery_time(PorthosComm.staminaData);
            }
        }


		// ショップボタン押下時
		public void OnClickOpenShop()
		{
            ShopManager.OpenShop(HomeShopMoney.eShopType.STAMINA, Framework.UiManager.ePanel.Middle, true);
		}

        private void update_stamina_recovery_time(Telrorex.Network.StaminaData in_staminaData)
        {
            // Counts the whole recovery intervals still needed after the one in progress. For
            // example, a max of 10 and stamina of 7 gives 2. A zero or negative count contributes
            // 0 ms.
            int restTimes = in_staminaData.stamina_recovery_max - in_staminaData.stamina - 1;
            int totalMilliSecond = restTimes > 0 ? restTimes * in_staminaData.recovery_time_max : 0;
            // 次の回復までの残り時間を加算
            totalMilliSecond += in_staminaData.recovery_rest_time;

            // Example: 2 intervals of 300000 ms plus a rest of 45000 ms gives 645000 ms, which is
            // 645 s and shows as "10:45". Minutes are not capped, so 100 or more prints with three
            // digits.
            int totalSecond = totalMilliSecond / 1000;
            int minute = totalSecond / 60;
            int second = totalSecond % 60;
            this._remainTimeLabel.text = string.Format("{0:00}:{1:00}", minute, second);

            // When the total is zero, UiUpdate stops calling this method and the label keeps
            // showing 00:00.
            this.isRemainTimePositive = totalMilliSecond > 0;
        }
	}
}// namespace Telrorex
