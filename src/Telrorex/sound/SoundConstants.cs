namespace Telrorex.sound
{
	/// <summary>
	/// CRI Designationで設定したAISAC設定カテゴリのIDと同じにすること
	/// </summary>
	public enum eCategory
	{
		BGM		= 0,		// 001 サウンド
		JINGLE	= 1,		// 002 ジングル
		PUZZLE	= 3,		// 004 ゲーム① パズル
		FEVER	= 4,		// 005 ゲーム② タイムアタック
		AUDITION1	= 5,	// 006 ゲーム③ オーディション1
		AUDITION2	= 6,	// 007 ゲーム④ オーディション2
		TUTORIAL	= 7,  	// 008 チュートリアル
		AWARD   = 9,        //009 対戦報酬
		/// <summary>
		/// Listed out of numeric order. Every value is explicit, so moving lines is harmless, while
		/// changing a number changes the category addressed.
		/// </summary>
		MATCH = 2,     //003 対戦
		SYS = 8,       //018 システム
	}

	/// <summary>
	/// Each control's value equals its name suffix, e.g. AISACCONTROL05 = 5; keep values explicit
	/// when adding members.
	/// </summary>
	public enum eAisac
	{
		ANY = 0,
		DISTANCE = 1,
		AISACCONTROL02 = 2,
		AISACCONTROL03 = 3,
		AISACCONTROL04 = 4,
		AISACCONTROL05 = 5,
		AISACCONTROL06 = 6,
		AISACCONTROL07 = 7,
		AISACCONTROL08 = 8,
		AISACCONTROL09 = 9,
		AISACCONTROL10 = 10,
		AISACCONTROL11 = 11,
		AISACCONTROL12 = 12,
		AISACCONTROL13 = 13,
		AISACCONTROL14 = 14,
		AISACCONTROL15 = 15,
	}

	public enum eBGM_ID
	{
		/// <summary>
		/// None is 0 and the default. Later members are numbered implicitly from 1 in declaration
		/// order, e.g. audition = 1, volume_slider = 14. Inserting or reordering renumbers every
		/// member after the change.
		/// </summary>
		None = 0,

		audition,//audition
		audition_get,//audition_get
		award_p1,//award_p1
		curtain_call,//curtain_call
		main,//main
		puzzle_fever_j,//puzzle_fever_j
		puzzle_fever_w,//puzzle_fever_w
		puzzle_j1,//puzzle_j1
		puzzle_j2,//puzzle_j2
		puzzle_p1,//puzzle_p1
		puzzle_w1,//puzzle_w1
		puzzle_w2,//puzzle_w2
		tutorial,//tutorial
		volume_slider,//volume_slider
	}

	public enum eSE_ID
	{
		/// <summary>
		/// None is 0 and the default. Later members take values 1 to 121 by position, from
		/// gacha_audition_book_open to sys_mission_clear.
		/// </summary>
		None = 0,

		gacha_audition_book_open,//gacha_audition_book_open
		gacha_audition_book_appear,//gacha_audition_book_appear
		gacha_audition_door_open,//gacha_audition_door_open
		gacha_audition_shine,//gacha_audition_shine
		gacha_gauge,//gacha_gauge
		gacha_audition_box_open,//gacha_audition_box_open
		gacha_audition_box_appear,//gacha_audition_box_appear
		puzzle_countdown,//puzzle_countdown
		puzzle_start,//puzzle_start
		puzzle_finish,//puzzle_finish
		puzzle_buzzer_applause,//puzzle_buzzer_applause
		puzzle_end_applause,//puzzle_end_applause
		puzzle_timeplus,//puzzle_timeplus
		puzzle_timeplus_clock,//puzzle_timeplus_clock
		puzzle_piece_tap,//puzzle_piece_tap
		puzzle_piece_stick1,//puzzle_piece_stick1
		puzzle_piece_stick2,//puzzle_piece_stick2
		puzzle_piece_stick3,//puzzle_piece_stick3
		puzzle_piece_stick4,//puzzle_piece_stick4
		puzzle_piece_stick5,//puzzle_piece_stick5
		puzzle_piece_match1,//puzzle_piece_match1
		puzzle_piece_match2,//puzzle_piece_match2
		puzzle_piece_match3,//puzzle_piece_match3
		puzzle_piece_match4,//puzzle_piece_match4
		puzzle_piece_match5,//puzzle_piece_match5
		puzzle_piece_miss,//puzzle_piece_miss
		puzzle_sp_piece_tap,//puzzle_sp_piece_tap
		puzzle_sp_piece_pinball,//puzzle_sp_piece_pinball
		puzzle_sp_piece_magnet,//puzzle_sp_piece_magnet
		puzzle_sp_piece_time,//puzzle_sp_piece_time
		puzzle_sp_piece_clear,//puzzle_sp_piece_clear
		puzzle_fever_start,//puzzle_fever_start
		puzzle_skill_clear,//puzzle_skill_clear
		puzzle_sp_piece_appear,//puzzle_sp_piece_appear
		puzzle_final_count5,//puzzle_final_count5
		puzzle_final_count4,//puzzle_final_count4
		puzzle_final_count3,//puzzle_final_count3
		puzzle_final_count2,//puzzle_final_count2
		puzzle_final_count1,//puzzle_final_count1
		puzzle_final_count0,//puzzle_final_count0
		puzzle_tutorial_clear,//puzzle_tutorial_clear
		puzzle_light_to_roulette,//puzzle_light_to_roulette
		puzzle_roulette,//puzzle_roulette
		puzzle_bonus_get,//puzzle_bonus_get
		puzzle_bonus_piece_count,//puzzle_bonus_piece_count
		result_gauge,//result_gauge
		result_exp,//result_exp
		result_count,//result_count
		result_highscore_lvup,//result_highscore_lvup
		result_cracker,//result_cracker
		result_dailymission_clear,//result_dailymission_clear
		result_light_to_level,//result_light_to_level
		result_treasure_box_open,//result_treasure_box_open
		result_treasure_box_add,//result_treasure_box_add
		result_obj_tap,//result_obj_tap
		result_obj_move,//result_obj_move
		result_obj_set,//result_obj_set
		room_obj_tap,
		room_obj_move,
		room_obj_set,
		skill_gauge_full,//skill_gauge_full
		skill_start,//skill_start
		/// <summary>
		/// skill_001 is 63; adding or removing any member above shifts it and every later value.
		/// </summary>
		skill_001,//skill_001
		skill_002,//skill_002
		skill_006,//skill_006
		skill_008,//skill_008
		skill_009,//skill_009
		skill_012,//skill_012
		skill_013,//skill_013
		skill_014,//skill_014
		skill_015,//skill_015
		skill_016,//skill_016
		skill_017,//skill_017
		skill_021,//skill_021
		skill_026,//skill_026
		skill_029,//skill_029
		skill_030,//skill_030
		skill_033,//skill_033
		skill_061,//skill_061
		/// <summary>
		/// Position sets the value, not the number in the name: skill_061 is 79 and the following
		/// skill_031 is 80.
		/// </summary>
		skill_031,//skill_031
		skill_032,//skill_032
		skill_034,//skill_034
		skill_035,//skill_035
		skill_043,//skill_043
		skill_047,//skill_047
		skill_050,//skill_050
		skill_055,//skill_055
		skill_059,//skill_059
		skill_066,//skill_066
		skill_037,//skill_037
		skill_038,//skill_038
		skill_064,//skill_064
		skill_065,//skill_065
		skill_067,//skill_067
		skill_036,//skill_036
		skill_040,//skill_040
		skill_046,//skill_046
		skill_053,//skill_053
		skill_056,//skill_056
		skill_058,//skill_058
		skill_093,//skill_093
		skill_098,//skill_098
		skill_100,//skill_100
		skill_102,//skill_102
		skill_103,//skill_103
		skill_076,//skill_076
		skill_075,//skill_075
		skill_086,//skill_086
		skill_068,//skill_068
		skill_079,//skill_079
		skill_083,//skill_083
		skill_071,//skill_071
		skill_072,//skill_072
		skill_073,//skill_073
		skill_074,//skill_074
		skill_078,//skill_078
		skill_084,//skill_084
		sys_ok,//sys_ok
		sys_ng,//sys_ng
		sys_select,//sys_select
		sys_mission_clear,//sys_mission_clear

	}

}
