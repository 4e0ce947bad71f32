/*
 * Holds static tables for background music. SheetNames.Query maps an eBGM_ID value to its cue
 * sheet name, and Cues.GetParam maps the value to the cue's name and numeric cue ID. Both assume
 * eBGM_ID values start at 1 and follow the order of these lists. Value n therefore picks sheet
 * member n-1 and list entry n-1.
 */
using System.Collections.ObjectModel;
using System;

namespace Telrorex.sound
{
	/// <summary>
	/// BGM
	/// </summary>
	public static class BGM
	{
		/// <summary>
		/// Sheet names come from these members' ToString, so renaming a member changes the name
		/// Query returns.
		/// </summary>
		public enum eSheetID
		{
			bgm_audition = 0,
			bgm_audition_get,
			bgm_award_p1,
			bgm_curtain_call,
			bgm_main,
			bgm_puzzle_fever_j,
			bgm_puzzle_fever_w,
			bgm_puzzle_j1,
			bgm_puzzle_j2,
			bgm_puzzle_p1,
			bgm_puzzle_w1,
			bgm_puzzle_w2,
			bgm_tutorial,
			bgm_volume_slider,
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
			public static string Query(eBGM_ID id)
			{
				int cnt = (int)id;
				// Each test is an exact match, because n >= cnt && cnt >= n holds only for cnt ==
				// n, so every BGM has a sheet of its own. Value 5 returns "bgm_main", while 0,
				// negatives and values above 14 fall through to InvalidName.
				if ( 1 >= cnt && cnt >= 1 ){ return eSheetID.bgm_audition.ToString(); }
				if ( 2 >= cnt && cnt >= 2 ){ return eSheetID.bgm_audition_get.ToString(); }
				if ( 3 >= cnt && cnt >= 3 ){ return eSheetID.bgm_award_p1.ToString(); }
				if ( 4 >= cnt && cnt >= 4 ){ return eSheetID.bgm_curtain_call.ToString(); }
				if ( 5 >= cnt && cnt >= 5 ){ return eSheetID.bgm_main.ToString(); }
				if ( 6 >= cnt && cnt >= 6 ){ return eSheetID.bgm_puzzle_fever_j.ToString(); }
				if ( 7 >= cnt && cnt >= 7 ){ return eSheetID.bgm_puzzle_fever_w.ToString(); }
				if ( 8 >= cnt && cnt >= 8 ){ return eSheetID.bgm_puzzle_j1.ToString(); }
				if ( 9 >= cnt && cnt >= 9 ){ return eSheetID.bgm_puzzle_j2.ToString(); }
				if ( 10 >= cnt && cnt >= 10 ){ return eSheetID.bgm_puzzle_p1.ToString(); }
				if ( 11 >= cnt && cnt >= 11 ){ return eSheetID.bgm_puzzle_w1.ToString(); }
				if ( 12 >= cnt && cnt >= 12 ){ return eSheetID.bgm_puzzle_w2.ToString(); }
				if ( 13 >= cnt && cnt >= 13 ){ return eSheetID.bgm_tutorial.ToString(); }
				if ( 14 >= cnt && cnt >= 14 ){ return eSheetID.bgm_volume_slider.ToString(); }
				return InvalidName;
			}
		}

		public static class Cues
		{
			/// <summary>
			/// An immutable pair of a cue name and its numeric cue ID, set only by the constructor.
			/// </summary>
			public class Params
			{
				public Params(string name, int id){ this.name = name; this.id = id; }

				private string name;
				public string Name { get { return name; } }

				private int id;
				public int ID { get { return id; } }
			}

			public static readonly string InvalidName = "Invalid";
			/// <summary>
			/// Returned by BgmManager as the cue ID when GetParam finds no entry.
			/// </summary>
			public static readonly int InvalidID = -1;

			/// <summary>
			/// リスト
			/// </summary>
			private static readonly ReadOnlyCollection<Params> array = Array.AsReadOnly(new []
			{
				new Params("bgm_audition"       , 108),
				new Params("bgm_audition_get"   , 109),
				new Params("bgm_award_p1"       , 114),
				new Params("bgm_curtain_call"   , 111),
				new Params("bgm_main"           , 101),
				new Params("bgm_puzzle_fever_j" , 107),
				new Params("bgm_puzzle_fever_w" , 104),
				new Params("bgm_puzzle_j1"      , 105),
				new Params("bgm_puzzle_j2"      , 106),
				new Params("bgm_puzzle_p1"      , 113),
				new Params("bgm_puzzle_w1"      , 102),
				new Params("bgm_puzzle_w2"      , 103),
				new Params("bgm_tutorial"       , 110),
				new Params("bgm_volume_slider"  , 112),
			});

			/// <summary>
			/// 指定されたＩＤのパラメータを取得
			/// ＩＤは1から始まる前提
			/// </summary>
			/// <param name="id"></param>
			/// <returns></returns>
			public static Params GetParam(eBGM_ID id)
			{
				if (id != eBGM_ID.None)
				{
					// The index is the value minus 1: value 5 gives idx 4, which is "bgm_main"
					// with cue ID 101, the same BGM that Query names for 5. The cue IDs do not
					// follow list order, so each one must be read from its entry.
					int idx = ((int)id) - 1;

					// Only the upper bound is tested; values past the 14 entries return null.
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
