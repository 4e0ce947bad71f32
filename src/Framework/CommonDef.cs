/*
 * Holds shared integer constants: server response codes, language ids, platform and store ids, and
 * the length limits for a transfer password.
 */
namespace Framework {

public class CommonDef
{
	/// <summary>
	/// Success is zero and the general failures are negative, but the two 107000-range codes are
	/// positive, so a check for negative values alone does not catch them.
	/// </summary>
	public const int RES_CODE_SUCCESS							= 0;				// 正常
	public const int RES_CODE_ERROR								= -1;				// エラー
	public const int RES_CODE_SESSION_TIMEOUT					= -3;				// タイムアウト
	public const int RES_CODE_FATAL_ERROR						= -2;				// 致命的エラー
	public const int RES_CODE_MAINTENANCE						= -4;				// メンテナンス
	public const int RES_CODE_DATA_VERSION_UPDATE				= -7;				// データバージョン更新
	public const int RES_CODE_MASTER_DATA_UPDATE				= -8;				// マスターデータ更新
	public const int RES_CODE_ASSET_DATA_UPDATE					= -9;				// アセットバージョン(アセットバンドル)更新
	public const int RES_CODE_ATOM_SERVER_CONNECTION_ERROR		= 107000;			// XYZ専用 atom側との接続で障害
	public const int RES_CODE_ATOM_REWARD_INTERNAL_ERROR		= 107010;			// XYZ専用 atom側との報酬付与で障害

	public const int LANGUAGE_JA								= 0;				// 日本語
	public const int LANGUAGE_EN								= 1;				// 英語

	/// <summary>
	/// Number of language ids, one past the highest (LANGUAGE_EN), so it works as an exclusive
	/// upper bound.
	/// </summary>
	public const int LANGUAGE_MAX								= 2;				// 言語の最大

	public const int PLATFORM_NONE								= 0;				// プラットホーム指定なし
	public const int PLATFORM_IOS								= 1;				// プラットホームiOS
	public const int PLATFORM_ANDROID							= 2;				// プラットホームAndroid

	public const int STORE_NONE									= 0;				// ストア指定なし
	public const int STORE_APP_STORE							= 1;				// AppStore
	public const int STORE_GOOGLE_PLAY							= 2;				// GooglePlay
	public const int STORE_T_STORE								= 3;				// TStore
	public const int STORE_QI360								= 4;				// Qi360

	public const int TRANSFER_PASSWORD_LENGTH_MIN				= 8;
	public const int TRANSFER_PASSWORD_LENGTH_MAX				= 16;
}

}
