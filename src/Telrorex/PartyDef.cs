using Framework;

namespace Telrorex
{
	/// <summary>
	/// パーティ機能の静的定数定義
	/// </summary>
	public static class PartyDef
	{
		public const int MAX_FRIEND_COUNT = 200;
		public const int MAX_APPROVAL_COUNT = 50;

		/// <summary>
		/// パーティ招待の種類
		/// </summary>
		public enum ePartyIcon
		{
			QRCode,
			LINE,
			Twitter,
			Email,
			Facebook,
			SMS
		}

		/// <summary>
		/// 種類からアイコンに表示するスプライト名を取得
		/// </summary>
		/// <returns>The sprite name.</returns>
		/// <param name="value">Value.</param>
		public static string GetSpriteName(this ePartyIcon value)
		{
			// Entries must follow the ePartyIcon declaration order because the enum value is used
			// as the index. A value outside 0–5 throws IndexOutOfRangeException.
			string[] iconSprites = {
				"party_icon_QR",
				"party_icon_line",
				"party_icon_twitter",
				"party_icon_mail",
				"party_icon_facebook",
				"party_icon_sms"
			};
			return iconSprites[(int)value];
		}

		/// <summary>
		/// 予めローカライズされた テキストを取得するメソッド
		/// </summary>
		/// <returns>The localize text.</returns>
		/// <param name="value">Value.</param>
		public static string GetLocalizeButtonText(this ePartyIcon value)
		{
			// These keys follow the same ordering rule as the sprite names, so reordering the enum
			// requires updating both arrays.
			string[] __icon_localize = {
				"PARTY_INVITE_QR",
				"PARTY_INVITE_LINE",
				"PARTY_INVITE_TWITTER",
				"PARTY_INVITE_MAIL",
				"PARTY_INVITE_FACEBOOK",
				"PARTY_INVITE_SMS"
			};
			return LocalizationManager.Get (__icon_localize [(int)value]);
		}
	}

}
