/*
 * Holds static tables for sound effects, built like the BGM ones. SheetNames.Query maps an eSE_ID
 * value to one of six cue sheets by inclusive range. Cues.GetParam maps the value to a cue name
 * and numeric cue ID by its position in a 121-entry list. Values start at 1, so value n reads
 * entry n-1. The ranges in Query match the runs in the list: 7 gacha, 38 puzzle, 12 result, 3
 * room, 57 skill and 4 system cues. Adding a cue means inserting it in its run and shifting every
 * later range bound.
 */
using System.Collections.ObjectModel;
using System;

namespace Telrorex.sound
{
	/// <summary>
	/// SE
	/// </summary>
	public static class SE
	{
		/// <summary>
		/// Sheet names come from these members' ToString; SoundManager registers se_sys for first
		/// load by this name, so renaming a member changes what is loaded and returned.
		/// </summary>
		public enum eSheetID
		{
			se_gacha = 0,
			se_puzzle,
			se_result,
			se_room,
			se_skill,
			se_sys,
		}

		/// <summary>
		/// キュシート名リスト
		/// </summary>
		public static class SheetNames
		{
			/// <summary>
			/// Errorの場合に戻す文字
			/// </summary>
			public static readonly string InvalidName = "Invalid";

			/// <summary>
			/// 指定されたＩＤのキュシート名を取得
			/// </summary>
			/// <param name="id"></param>
			/// <returns></returns>
			public static string Query(eSE_ID id)
			{
				int cnt = (int)id;
				// Each line is an inclusive range, tested in order. For example, 30 lies in 8–45
				// and returns "se_puzzle", 120 lies in 118–121 and returns "se_sys", and 0 or
				// anything above 121 returns InvalidName. SeManager passes every value here,
				// including 0, unlike the BGM path, which stops at None first.
				if ( 7 >= cnt && cnt >= 1 ){ return eSheetID.se_gacha.ToString(); }
				if ( 45 >= cnt && cnt >= 8 ){ return eSheetID.se_puzzle.ToString(); }
				if ( 57 >= cnt && cnt >= 46 ){ return eSheetID.se_result.ToString(); }
				if ( 60 >= cnt && cnt >= 58 ){ return eSheetID.se_room.ToString(); }
				if ( 117 >= cnt && cnt >= 61 ){ return eSheetID.se_skill.ToString(); }
				if ( 121 >= cnt && cnt >= 118 ){ return eSheetID.se_sys.ToString(); }
				return InvalidName;
			}
		}

		/// <summary>
		/// The list is ordered to match eSE_ID values and Query's ranges, not the numeric cue IDs.
		/// The cue IDs are grouped by sheet, starting at 100001 for system, 200001 for puzzle,
		/// 300001 for result, 400001 for gacha, 500001 for skill and 600001 for room, while the
		/// list runs gacha, puzzle, result, room, skill, system. Within the skill run, names are
		/// not sorted either: se_skill_061 sits at value 79 with cue 500019. So a value's cue
		/// depends only on its position in the list.
		/// </summary>
		public static class Cues
		{
			public class Params
			{
				/// <summary>
				/// An immutable pair of a cue name and its numeric cue ID, set only by the
				/// constructor.
				/// </summary>
				public Params(string name, int id){ this.name = name; this.id = id; }

				private string name;
				public string Name { get { return name; } }

				private int id;
				public int ID { get { return id; } }
			}

			public static readonly string InvalidName = "Invalid";
			/// <summary>
			/// SeManager returns this as the cue ID, and InvalidName as the cue name, when GetParam
			/// finds no entry.
			/// </summary>
			public static readonly int InvalidID = -1;

			/// <summary>
			/// リスト
			/// </summary>
			private static readonly ReadOnlyCollection<Params> array = Array.AsReadOnly(new [] {
				new Params("se_gacha_audition_book_open", 400001),
				new Params("se_gacha_audition_book_appear", 400002),
				new Params("se_gacha_audition_door_open", 400003),
				new Params("se_gacha_audition_shine", 400004),
				new Params("se_gacha_gauge", 400005),
				new Params("se_gacha_audition_box_open", 400006),
				new Params("se_gacha_audition_box_appear", 400007),
				new Params("se_puzzle_countdown", 200001),
				new Params("se_puzzle_start", 200002),
				new Params("se_puzzle_finish", 200003),
				new Params("se_puzzle_buzzer_applause", 200004),
				new Params("se_puzzle_end_applause", 200005),
				new Params("se_puzzle_timeplus", 200006),
				new Params("se_puzzle_timeplus_clock", 200007),
				new Params("se_puzzle_piece_tap", 200008),
				new Params("se_puzzle_piece_stick1", 200009),
				new Params("se_puzzle_piece_stick2", 200010),
				new Params("se_puzzle_piece_stick3", 200011),
				new Params("se_puzzle_piece_stick4", 200012),
				new Params("se_puzzle_piece_stick5", 200013),
				new Params("se_puzzle_piece_match1", 200014),
				new Params("se_puzzle_piece_match2", 200015),
				new Params("se_puzzle_piece_match3", 200016),
				new Params("se_puzzle_piece_match4", 200017),
				new Params("se_puzzle_piece_match5", 200018),
				new Params("se_puzzle_piece_miss", 200019),
				new Params("se_puzzle_sp_piece_tap", 200020),
				new Params("se_puzzle_sp_piece_pinball", 200021),
				new Params("se_puzzle_sp_piece_magnet", 200022),
				new Params("se_puzzle_sp_piece_time", 200023),
				new Params("se_puzzle_sp_piece_clear", 200024),
				new Params("se_puzzle_fever_start", 200025),
				new Params("se_puzzle_skill_clear", 200026),
				new Params("se_puzzle_sp_piece_appear", 200027),
				new Params("se_puzzle_final_count5", 200028),
				new Params("se_puzzle_final_count4", 200029),
				new Params("se_puzzle_final_count3", 200030),
				new Params("se_puzzle_final_count2", 200031),
				new Params("se_puzzle_final_count1", 200032),
				new Params("se_puzzle_final_count0", 200033),
				new Params("se_puzzle_tutorial_clear", 200034),
				new Params("se_puzzle_light_to_roulette", 200035),
				new Params("se_puzzle_roulette", 200036),
				new Params("se_puzzle_bonus_get", 200037),
				new Params("se_puzzle_bonus_piece_count", 200038),
				new Params("se_result_gauge", 300001),
				new Params("se_result_exp", 300002),
				new Params("se_result_count", 300003),
				new Params("se_result_highscore_lvup", 300004),
				new Params("se_result_cracker", 300005),
				new Params("se_result_dailymission_clear", 300006),
				new Params("se_result_light_to_level", 300007),
				new Params("se_result_treasure_box_open", 300008),
				new Params("se_result_treasure_box_add", 300009),
				new Params("se_result_obj_tap", 300010),
				new Params("se_result_obj_move", 300011),
				new Params("se_result_obj_set", 300012),
				new Params("se_room_obj_tap", 600001),
				new Params("se_room_obj_move", 600002),
				new Params("se_room_obj_set", 600003),
				new Params("se_skill_gauge_full", 500001),
				new Params("se_skill_start", 500002),
				new Params("se_skill_001", 500003),
				new Params("se_skill_002", 500004),
				new Params("se_skill_006", 500005),
				new Params("se_skill_008", 500006),
				new Params("se_skill_009", 500007),
				new Params("se_skill_012", 500008),
				new Params("se_skill_013", 500009),
				new Params("se_skill_014", 500010),
				new Params("se_skill_015", 500011),
				new Params("se_skill_016", 500012),
				new Params("se_skill_017", 500013),
				new Params("se_skill_021", 500014),
				new Params("se_skill_026", 500015),
				new Params("se_skill_029", 500016),
				new Params("se_skill_030", 500017),
				new Params("se_skill_033", 500018),
				new Params("se_skill_061", 500019),
				new Params("se_skill_031", 500020),
				new Params("se_skill_032", 500021),
				new Params("se_skill_034", 500022),
				new Params("se_skill_035", 500023),
				new Params("se_skill_043", 500024),
				new Params("se_skill_047", 500025),
				new Params("se_skill_050", 500026),
				new Params("se_skill_055", 500027),
				new Params("se_skill_059", 500028),
				new Params("se_skill_066", 500029),
				new Params("se_skill_037", 500030),
				new Params("se_skill_038", 500031),
				new Params("se_skill_064", 500032),
				new Params("se_skill_065", 500033),
				new Params("se_skill_067", 500034),
				new Params("se_skill_036", 500035),
				new Params("se_skill_040", 500036),
				new Params("se_skill_046", 500037),
				new Params("se_skill_053", 500038),
				new Params("se_skill_056", 500039),
				new Params("se_skill_058", 500040),
				new Params("se_skill_093", 500041),
				new Params("se_skill_098", 500042),
				new Params("se_skill_100", 500043),
				new Params("se_skill_102", 500044),
				new Params("se_skill_103", 500045),
				new Params("se_skill_076", 500046),
				new Params("se_skill_075", 500047),
				new Params("se_skill_086", 500048),
				new Params("se_skill_068", 500049),
				new Params("se_skill_079", 500050),
				new Params("se_skill_083", 500051),
				new Params("se_skill_071", 500052),
				new Params("se_skill_072", 500053),
				new Params("se_skill_073", 500054),
				new Params("se_skill_074", 500055),
				new Params("se_skill_078", 500056),
				new Params("se_skill_084", 500057),
				new Params("se_sys_ok", 100001),
				new Params("se_sys_ng", 100002),
				new Params("se_sys_select", 100003),
				new Params("se_sys_mission_clear", 100004),
			});

			/// <summary>
			/// 指定されたＩＤのパラメータを取得
			/// ＩＤは1から始まる前提
			/// </summary>
			/// <param name="id"></param>
			/// <returns></returns>
			public static Params GetParam(eSE_ID id)
			{
				if (id != eSE_ID.None)
				{
					// Value 118 gives idx 117, which is "se_sys_ok" with cue ID 100001, the first
					// cue of the se_sys range in Query. Value 1 gives idx 0,
					// "se_gacha_audition_book_open".
					int idx = ((int)id) - 1;

					// Only the upper bound is tested, so values above 121 return null.
					if (array.Count > idx)
					{
						return array[idx];
					}
				}

				return null;
			}
		}
	}
}
