namespace Telrorex.Network
{
	// サーバーと共有する定義値
	public class GameDef
	{
		// イベント種類 (EventBase.event_type)
		public enum eEVENT_TYPE
		{
			NONE = 0,
			COLLECTION = 1,
			PRE_RELEASE = 2,
			TRAVEL = 3,
			PRIZE_DROP = 4,
		}

		// 報酬種類 (PrizeData.prize_type). DP=600,CP=700,部屋アイテム=1000 (HomeGachaListItem, Home10Gacha_cell)
		public enum ePRIZE_TYPE
		{
			/// <summary>
			/// These numbers are the server's prize_type codes, spaced by 100. A new member needs
			/// its own explicit value, and existing ones must not be renumbered.
			/// </summary>
			STAMINA = 400,
			ITEM = 500,
			DP = 600,
			CP = 700,
			CHARACTER = 800,
			FSPOINT = 900,
			ROOM_ITEM = 1000,
			AWARD = 1100,
			CRITIC = 1200,
		}

		// チュートリアルフラグ (user_data.tutorial_flag のビット番号). パズルのチャレンジは 1～7 (CheckTutorialFlagChallengeAll の 254)
		public enum eTUTORIAL_FLAG_TYPE
		{
			/// <summary>
			/// Each value is a bit position in tutorial_flag. For example, PUZZLE_SWIPE = 7 tests 1
			/// &lt;&lt; 7 = 128, and the 254 mask is 2+4+8+16+32+64+128, bits 1 to 7. INVALID is
			/// -1, and 1 &lt;&lt; -1 in C# equals 1 &lt;&lt; 31, so it is not a usable bit
			/// position.
			/// </summary>
			INVALID = -1,
			NONE = 0,
			PUZZLE_2MATCH = 1,
			PUZZLE_5MATCH = 2,
			PUZZLE_SP_PEICE = 3,
			PUZZLE_COMBO = 4,
			PUZZLE_FEVER = 5,
			PUZZLE_CAST_SKILL = 6,
			PUZZLE_SWIPE = 7,
			PUZZLE_HIGH_SCORE = 8,
			HOME_GACHA = 9,
			HOME_ITEM = 10,
			HOME_CHARACTER_LIST = 11,
			CHARACTER_MAIN = 12,
			CHARACTER_SUB = 13,
			LEVEL_CAP = 14,
			MISSION_FIRST = 15,
		}

		// ガチャ種類 (6:部屋アイテムガチャ)
		public enum eGACHA_TYPE
		{
			NORMAL = 1,
			PREMIUM = 2,
			EVENT = 3,
			ROOM_ITEM = 6,
		}

		// パズル道具 (道具ID)
		public enum ePUZZLE_ITEM
		{
			NONE = 0,
			TIME_PLUS = 1,		// 時間加速
			PIECE_MINUS = 2,	// ぼーっと騒動解消
			SP_MATCH = 3,		// 知性パズル
			SCORE_UP = 4,		// てくほのルンルン
			EXP_UP = 5,			// 経験値2倍
			COIN_UP = 6,		// コイン2倍
			EVENT_BOOST = 7,
		}

		// プレリリースイベントの回 (1～4 はサーバーの値)
		public enum ePRE_RELEASE_EVENT_ROUND
		{
			NONE = 0,
		}

		// 部屋アイテム種類 (RoomItemBase.type)
		public enum eROOM_ITEM_TYPE
		{
			WALL = 1,
			FLOOR = 2,
			AWARD = 3,
			WALLPAPER = 4,
			CARPET = 5,
		}

		// 部屋アイテム分類 (RoomItemBase.kind の値のまま)
		public enum eROOM_ITEM_KIND
		{
		}

		// 初心者向け解説 (GameClear の force_disp_beginner_tutorial)
		public enum eBEGINNER_TUTORIAL_TYPE
		{
			NONE = 0,
		}

		// アカウント引継ぎ結果 (0:OK、1:合致しない)
		public enum eACCOUNT_TRANSFER_STATUS
		{
			SUCCESS = 0,
			NOT_FOUND = 1,
			NO_CHANGE = 2,
		}

		// バナーを押した時の動作 (BannerData.action)
		public enum eBANNER_ACTION
		{
			GACHA = 1,
			EVENT = 2,
			WEB_VIEW = 3,
			PARTY_REGIST = 4,
			NOAH_OFFER = 5,
			PARTY_FRIEND = 6,
			WEB_OPEN = 7,
		}

		// オプション種類 (OptionGet/OptionSet の type)
		public enum eGAME_OPTION
		{
			NONE = 0,
			BGM = 1,
			SE = 2,
			SWING_BUTTON_ON_OFF = 3,
			LOCAL_NOTIFICATION = 4,
		}

		// ゲーム開始時の設定 (GameStart の tutorial_id)
		public enum eGAME_SETTING
		{
			NONE = 0,
			TUTORIAL = 1,
		}

		// 0/1 のフラグ値 (int のまま比較される)
		public static class eIS_PREMIUM_SUBSCRIBER
		{
			public const int NO = 0;
		}

		// ミッションのカウント方法 (count_type)
		public enum eMISSION_COUNT_TYPE
		{
			OnePlay = 1,
			Total = 2,
			Passive = 3,
		}

		// ヒロバのルール分類 (rule_category. 0 はヒロバ以外)
		public enum ePARTY_HIROBA_CATEGORY
		{
			/// <summary>
			/// No member is 0, so a default or zero-filled value of this enum names no category,
			/// which matches the non-hiroba case.
			/// </summary>
			INVITATION = 1,
			PLATFORM = 2,
			RAID = 3,
		}
	}
}
