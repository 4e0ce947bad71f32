/*
 * Holds debug switches in four groups keyed by enum (my page, network, puzzle, tutorial) and
 * exposes each one as a boolean. Each group is a serializable DipCategory subclass tagged with
 * DipLabel for its enum. OnEnable registers all four groups with the base class. The typed
 * indexers pass reads and writes to the base Get and Set. The extension methods at the end let a
 * flag be checked as a call on the enum value itself.
 */
using UnityEngine;

public class DipSwitchPorthos : Framework.DipSwitch
{
	public enum eDIP_MYPAGE
	{
		HAVE_ALL_CHAR,
		STAMINA_MAX,
		SHOW_SOUND_MONITOR,
		SHOW_UI_MONITOR,
		FORCE_RANKING_AWARD,
		FORCE_RANKING_EVENT,
		FORCE_RANKING_UP,
		RANDOM_LOGIN_BONUS,
		FORCE_OPEN_FIRST_CHARA_SELECT,
		FOECE_EVENT_DEBUG_IDENTIFIER,
		FORCE_EVENT_1ST_HELP,
		FORCE_GACHA_GUIDE,
		/// <summary>
		/// Enum values start at zero and rise by one, so NUM equals the number of flags above it;
		/// add new flags before it.
		/// </summary>
		NUM,
	};
	public enum eDIP_NETWORK
	{
		OFFLINE_GACHA,
		PARTY_DEBUG_DISP,
		PARTY_FORCE_AGREEMENT,
		NUM,
	};
	public enum eDIP_PUZZLE
	{
		STOP_GAME_TIMER,
		GAME_TIMER_10SEC,
		FEVER_GAUGE_QUICKLY,
		SKILL_GAUGE_QUICKLY,
		SPECIAL_PIECE_QUICKLY,
		NO_SPECIAL_PIECE,
		FORCE_CURTAIN_CALL,
		STOP_FLOW,
		FORCE_REACH_REVIEW_STAGE,
		SP_PIECE_PINBALL_ONLY,
		PIECE_SCORE_MAG_100000,
		COMBO_MAG_100,
		NUM,
	};
	public enum eDIP_TUTORIAL
	{
		FORCE_LOGIN,
		FORCE_MOVIE_DIALOG,
		FORCE_CLEAR,
		UNUSED_003,
		START_RESULT,
		FORCE_HOME_TUTORIAL,
		FORCE_PUZZLE_TUTORIAL,
		NUM,
	};

	[DipLabel(typeof(eDIP_MYPAGE))]
	public Mypage _pageDip;

	[DipLabel(typeof(eDIP_NETWORK))]
	public Network _networkDip;

	[DipLabel(typeof(eDIP_PUZZLE))]
	public Puzzle _puzzleDip;

	[DipLabel(typeof(eDIP_TUTORIAL))]
	public Tutorial _tutorialDip;
	
	
	#region Class Definition

	[System.Serializable]
	public class Mypage : DipCategory<eDIP_MYPAGE>
	{
	};
	[System.Serializable]
	public class Network : DipCategory<eDIP_NETWORK>
	{
	};
	[System.Serializable]
	public class Puzzle : DipCategory<eDIP_PUZZLE>
	{
	};
	[System.Serializable]
	public class Tutorial : DipCategory<eDIP_TUTORIAL>
	{
	};

	#endregion Class Definition


	#region Indexer

	/// <summary>
	/// The enum type of the argument picks the overload, so one indexer syntax reaches any of the
	/// four groups; the value goes unchanged to the base Get or Set.
	/// </summary>
	public bool this[eDIP_MYPAGE i]
	{
		get { return Get(i); }
		set { Set(i, value); }
	}

	public bool this[eDIP_NETWORK i]
	{
		get { return Get(i); }
		set { Set(i, value); }
	}

	public bool this[eDIP_PUZZLE i]
	{
		get { return Get(i); }
		set { Set(i, value); }
	}

	public bool this[eDIP_TUTORIAL i]
	{
		get { return Get(i); }
		set { Set(i, value); }
	}

	#endregion Indexer


	/// <summary>
	/// The four groups are handed to the base each time the object is enabled, in field order.
	/// </summary>
	void OnEnable()
	{
		AddCategory( _pageDip );
		AddCategory( _networkDip );
		AddCategory( _puzzleDip );
		AddCategory( _tutorialDip );
	}

	/// <summary>
	/// This hides the base Instance and calls LoadInstance on every access; the as-cast yields null
	/// if the loaded instance is not a DipSwitchPorthos.
	/// </summary>
	public static new DipSwitchPorthos Instance
	{
		get
		{
			DipSwitchPorthos.LoadInstance();
			return instance as DipSwitchPorthos;
		}
	}
}

public static class DipSwitchPorthosExtensions
{
	/// <summary>
	/// Example: eDIP_PUZZLE.STOP_GAME_TIMER.On() reads that puzzle flag through Instance, which
	/// calls LoadInstance first.
	/// </summary>
	public static bool On(this DipSwitchPorthos.eDIP_MYPAGE in_dip) { return DipSwitchPorthos.Instance[in_dip]; }
	public static bool On(this DipSwitchPorthos.eDIP_PUZZLE in_dip) { return DipSwitchPorthos.Instance[in_dip]; }
	public static bool On(this DipSwitchPorthos.eDIP_TUTORIAL in_dip) { return DipSwitchPorthos.Instance[in_dip]; }
	public static bool On(this DipSwitchPorthos.eDIP_NETWORK in_dip) { return DipSwitchPorthos.Instance[in_dip]; }

}
