/*
 * Status header showing the player name, level and experience gauge, CP and coin, shop sale
 * badges, stamina icons and the recovery timer. The window registers itself in the static Instance
 * on UiAwake, and the static Reflect and Set methods forward to it, doing nothing when there is
 * none. Each frame, UiUpdate counts down stamina recovery from PorthosComm.staminaData and redraws
 * the icons and timer. ReflectParameters redraws everything from PorthosComm.userData and
 * networkData.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeStatus : UiWindow
	{
		[System.Serializable]
		public class player_t
		{
			public UILabel m_nameLabel;
			public UILabel m_levelLabel;
			public UISprite m_expGauge;
			public Transform m_lvupEfcGoalPos;
		}
		[System.Serializable]
		public class money_t
		{
			public UILabel m_cpLabel;
			public UILabel m_coinLabel;
		}
		[System.Serializable]
		public class stamina_t
		{
			public GameObject m_iconPrefab;
			public Transform[] m_iconPositions;
			public UILabel m_recoveryTimeLabel;
		}
		[System.Serializable]
		public class shop_t
		{
			public GameObject m_coinSaleObj;
			public GameObject m_cpSaleObj;
			public GameObject m_heartSaleObj;
		}

		public player_t		m_player;
		public money_t		m_money;
		public stamina_t	m_stamina;
		public shop_t		m_shop;
		
		[SerializeField, Header("- PersonalData")]
		private GameObject	m_personalDataPrefab = null;
		
		private GameObject[] m_staminaIcons = null;
		/// <summary>
		/// Times at or above this many milliseconds show as 99:59, since the minutes would no
		/// longer fit in two digits.
		/// </summary>
		private int recovery_time_limit_for_display = 60000 * 100; // 100分


		private static HomeStatus _instance = null;
		public static HomeStatus Instance
		{
			get {return _instance;}
			set
			{
				if (value != null)
				{}
				_instance = value;
			}
		}

		public static Transform lvupEfcGoalPos
		{
			get {return (Instance != null) ? Instance.m_player.m_lvupEfcGoalPos : null;}
		}
		
		//=============================================================================================================
		// Window
		//=============================================================================================================

		protected override void UiAwake()
		{
			base.UiAwake();
			Instance = this;
			// One icon per configured position, created once and hidden; set_stamina toggles them.
			m_staminaIcons = new GameObject[m_stamina.m_iconPositions.Length];
			for (int i = 0; i < m_stamina.m_iconPositions.Length; i++)
			{
				GameObject item = UiManager.Instance.Instantiate(m_stamina.m_iconPrefab, UiManager.TAG_DEFAULT, m_stamina.m_iconPositions[i]);
				item.SetActive(false);
				m_staminaIcons[i] = item;
			}
		}
		protected override void onStartPreparing()
		{
			selfPrepared = true;
		}

		protected override void UiUpdate()
		{
			base.UiUpdate();
			// Skips the stamina update while PorthosComm has no instance or no stamina data.
			if(PorthosComm.Instance == null)
			{
				return;
			}
			if (PorthosComm.staminaData != null)
			{
				update_stamina(PorthosComm.staminaData);
			}
		}

		//=============================================================================================================
		// public function
		//=============================================================================================================

		public static void ReflectParameters()
		{
			if (Instance != null)
			{
				Instance.reflect_parameters();
			}
			// PorthosHome is refreshed even when no status window exists.
			PorthosHome.ReflectParametersAtHome();
		}
		public static void ReflectStamina()
		{
			if (Instance != null)
			{
				Instance.reflect_stamina();
			}
		}
		public static void ReflectCoinTemporary(int in_coin)
		{
			if (Instance != null)
			{
				Instance.reflect_coin_temporary(in_coin);
			}
		}
		public static void SetLevel(int in_level, float in_fillAmount)
		{
			if (Instance != null)
			{
				Instance.set_level(in_level, in_fillAmount);
			}
		}
		public static void SetLevel(int in_level, int in_exp, int in_needExp)
		{
			// Gauge fraction: exp 30 of 120 gives 0.25. A needed exp of 0 or less leaves the gauge
			// empty, and exp above the need is clamped to 1.
			float fillAmount = 0.0f;
			if (in_needExp > 0)
			{
				fillAmount = Mathf.Clamp01((float)in_exp / (float)in_needExp);
			}
			SetLevel(in_level, fillAmount);
		}

		public static void SetButtonEnable(bool in_onoff, bool in_not_fade = false)
		{
			if (Instance != null)
			{
				Util.SetEnableButtons(Instance.gameObject, in_onoff, in_not_fade);
			}
		}

		//=============================================================================================================
		// infomation UI
		//=============================================================================================================

		#region handling board

		#region Button Event
		//-------------------------------------------------------------------------------------------------------------
		public void OnPush_ShopMoney()
		{
			ShopManager.OpenShop(HomeShopMoney.eShopType.CP, UiManager.ePanel.Middle, true);
		}
		public void OnPush_ShopHeart()
		{
			ShopManager.OpenShop(HomeShopMoney.eShopType.STAMINA, UiManager.ePanel.Middle, true);
		}
		public void OnPush_ShopCoin()
		{
			ShopManager.OpenShop(HomeShopMoney.eShopType.COIN, UiManager.ePanel.Middle, true);
		}
		public void OnPush_PersonalData()
		{
			HomeManager.PushUiReq(m_personalDataPrefab, Home.ePushUiAction.ClosePreviousWindow);
		}
		//-------------------------------------------------------------------------------------------------------------
		#endregion
		#endregion

		//=============================================================================================================

		private void reflect_parameters()
		{
			Network.UserData	userData = PorthosComm.userData;
			NetworkData			networkData = PorthosComm.networkData;

			// Characters the label's font cannot draw become '?'.
			m_player.m_nameLabel.text		= FontUtil.ReplaceUndrawable<Font>(m_player.m_nameLabel.trueTypeFont, userData.name, '?' );

			SetLevel(userData.player_rank, userData.player_exp, userData.player_need_exp);
			m_money.m_cpLabel.text			= userData.cp.ToString("#,0");
			m_money.m_coinLabel.text		= userData.coin.ToString("#,0");

			m_shop.m_coinSaleObj.SetActive(networkData.isCoinSale);
			m_shop.m_cpSaleObj.SetActive(networkData.isCpSale);
			m_shop.m_heartSaleObj.SetActive(networkData.isHeartSale);

			reflect_stamina();
		}
		private void reflect_stamina()
		{
			Network.StaminaData staminaData = PorthosComm.staminaData;

			set_stamina(staminaData.stamina);
			set_stamina_recovery_time(staminaData);
		}
		private void reflect_coin_temporary(int in_coin)
		{
			m_money.m_coinLabel.text		= in_coin.ToString("#,0");
		}
		private void set_level(int in_level, float in_fillAmount)
		{
			m_player.m_levelLabel.text		= in_level.ToString();
			m_player.m_expGauge.fillAmount	= in_fillAmount;
		}

		//==============================================================================
		// obscure function
		//==============================================================================

		private void update_stamina(Network.StaminaData  in_stamina_data)
		{
			// Recovery runs only below stamina_recovery_max; at or above it, this method leaves
			// the timer and icons alone.
			if (in_stamina_data.stamina < in_stamina_data.stamina_recovery_max)
			{
				// Elapsed milliseconds from unscaled time, so the time scale does not slow the
				// countdown.
				in_stamina_data.recovery_rest_time -= (int)(Time.unscaledDeltaTime * 1000.0f);
				if (in_stamina_data.recovery_rest_time <= 0)
				{
					bool forfeit = in_stamina_data.stamina >= in_stamina_data.stamina_recovery_max;
					bool cont = in_stamina_data.recovery_rest_time > 0;
					// Grants one stamina per elapsed recovery period. Example: stamina 3, max 5,
					// rest -300 and recovery_time_max 60000 give stamina 4 and rest 59700. After a
					// long gap, rest -130000 gives stamina 4 with rest -70000; the next pass
					// brings stamina to 5, which reaches max, so rest is set to 0.
					while (!forfeit && !cont)
					{
						in_stamina_data.stamina++;
						forfeit = in_stamina_data.stamina >= in_stamina_data.stamina_recovery_max;
						if (!forfeit)
						{
							in_stamina_data.recovery_rest_time += in_stamina_data.recovery_time_max;
						}
						else
						{
							in_stamina_data.recovery_rest_time = 0;
						}
						cont = in_stamina_data.recovery_rest_time > 0;
					}
					set_stamina(in_stamina_data.stamina);
				}
				set_stamina_recovery_time(in_stamina_data);
			}
		}
		private void set_stamina(int in_stamina)
		{
			// Stamina above the icon count shows every icon; negative stamina shows none.
			int num = Mathf.Clamp(in_stamina, 0, m_staminaIcons.Length);
			for (int i = 0; i < num; i++)
			{
				m_staminaIcons[i].SetActive(true);
			}
			for (int i = num; i < m_staminaIcons.Length; i++)
			{
				m_staminaIcons[i].SetActive(false);
			}
		}
		private void set_stamina_recovery_time(Network.StaminaData in_staminaData)
		{
			// Above stamina_recovery_max the label shows the surplus instead of a timer, so
			// stamina 7 with max 5 gives "+2".
			int num = in_staminaData.stamina - in_staminaData.stamina_recovery_max;
			if (num > 0)
			{
				m_stamina.m_recoveryTimeLabel.text		= num.ToString("+#,0");
			}
			else
			{
				int time = in_staminaData.recovery_rest_time;
				int minute, second;
				if (time < recovery_time_limit_for_display)
				{
					// Converts milliseconds to mm:ss: 125000 gives 125 s, shown as "02:05".
					int sec = time / 1000;
					minute = sec / 60;
					second = sec % 60;
				}
				else
				{
					minute = 99;
					second = 59;
				}
				
				m_stamina.m_recoveryTimeLabel.text = string.Format("{0:00}:{1:00}", minute , second);
			}
		}

		private void set_button_enable(bool in_onoff, bool in_not_fade)
		{
		}
	}
}
