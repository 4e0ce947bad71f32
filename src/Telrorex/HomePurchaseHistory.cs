/*
 * Shows the player's bought and free cp and coin balances and the current stamina, filled once in
 * UiAwake. Each number is formatted with "#,0", which groups thousands and drops decimals: 1234567
 * becomes "1,234,567" under a culture that uses commas. Values changed later are not reflected
 * while the window stays open.
 */
using UnityEngine;

namespace Telrorex
{
	public class HomePurchaseHistory : UiWindow
	{
		[SerializeField]
		[Header("- HomePurchaseHistory")]
		private UILabel	_cpBuyLabel		= null;

		[SerializeField]
		private UILabel _cpFreeLabel	= null;

		[SerializeField]
		private UILabel _coinBuyLabel	= null;

		[SerializeField]
		private UILabel _coinFreeLabel	= null;

		[SerializeField]
		private UILabel _staminaLabel	= null;


		protected override void UiAwake()
		{
			base.UiAwake();

			Telrorex.Network.UserData	userData	= PorthosComm.userData;
			Telrorex.Network.StaminaData	ststaData	= PorthosComm.staminaData;

			this._cpBuyLabel.text		= userData.cp_buy.ToString( "#,0" );
			this._cpFreeLabel.text		= userData.cp_free.ToString( "#,0" );

			this._coinBuyLabel.text		= userData.coin_buy.ToString( "#,0" );
			this._coinFreeLabel.text	= userData.coin_free.ToString( "#,0" );

			this._staminaLabel.text		= ststaData.stamina.ToString( "#,0" );
		}
	}
}
