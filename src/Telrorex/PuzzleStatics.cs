/*
 * Keeps the current play's piece table and statistics in a singleton, and keeps a play id and a
 * flag in PlayerPrefs so they outlast the session. Either init method replaces PlayData with a
 * fresh one, builds one PieceInfo per input entry, numbers them as piece kinds 1..N in input
 * order, and fills the active kind set with the same numbers. The lookup helpers and myPieceKind
 * then read that array. They dereference m_playData, so an init call must come before them.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;

namespace Telrorex
{
	public class PuzzleStatics : SingletonBase<PuzzleStatics> {
		//パズルの統計データ

		public class PlayData {
			//その時そのとき変動するデータ
			public class PieceInfo {
				public int m_pieceKind;		//ピースID
				public int m_charaId;		//キャラID
				public int m_spriteId;		//差し替えるSpriteのID
				public int m_color;			//色ID
				public int m_score;         //スコア

				public int m_maxScore;	//レビュー時に集計する用に格納しておく「最大MaxMaxのスコア」

				public int m_eraseNum;      //消した数
			}

			public class Event
			{
				public Collection m_collection = new Collection();

				public class Collection
				{
					public int m_appearedCollectionObj;
				}
			}

			public bool m_isReachReviewStage = false;
			public PieceInfo[] m_pieceInfoArray;

			public int	m_erase;                //消した回数
			public int	m_startFever;           //フィーバー実行回数
			public int	m_useSkill;             //スキル使用回数

			public int	m_maxCombo;     //最大コンボ数
			public int	m_brokenCombo;  //最大保持コンボ数

			public int	m_maxMatch;     //最長持続時間 (+LV4ハックは足さない)
			public int	m_spMatch;      //フィーバー持続時間
			public float m_timeExtention;     //タイム延長時間
			public long m_score;
			[Space(8)]
			public Dictionary<PieceParam.eSpecialKindID, int> m_appearSpecialPieceDict
				= new Dictionary<PieceParam.eSpecialKindID, int>();

			[Space(8)]
			//イベント用ステータス
			public Event m_event = new Event();

			public ulong m_lastBonusSP;    //最後にボーナスが発生した時のフィーバーゲージ
			public ulong m_lastBonusSkill; //最後にボーナスが発生した時のスキルゲージ

			public ulong m_swipeLength;		//スワイプを行った距離（単位：ワールド座標）

			/// <summary>
			/// Every new PlayData starts at INVALID.
			/// </summary>
			public eCURTAINCALL_STAT m_curtaincall_stat = eCURTAINCALL_STAT.INVALID;

			public enum eCURTAINCALL_STAT
			{
				INVALID,
				EXECUTE,
				CANCEL,
				NOT_INVOKED,
			}

			/// <summary>
			/// Depends only on whether a PuzzleSequence instance exists, not on any field of
			/// PlayData.
			/// </summary>
			public static bool isRecord{
				get{
					return PuzzleSequence.Instance != null;
				}
			}
		}

		/// <summary>
		/// PlayerPrefs keys. Renaming one stops the game from finding values already stored on the
		/// device.
		/// </summary>
		private static readonly string c_puzzlePlayIdKey = "PUZZLE_PLAY_ID";
		private static readonly string c_puzzlePlayIsHiroba = "PUZZLE_PLAY_IS_HIROBA";

		public static int puzzlePlayId
		{
			get {
				// Returns 0 when no id has been stored yet.
				int id = PlayerPrefs.GetInt(c_puzzlePlayIdKey, 0);
				return id;
			}

			set {
				PlayerPrefs.SetInt (c_puzzlePlayIdKey, value);
				// Save writes to disk at once. The flag setter below does not call it.
				PlayerPrefs.Save ();
			}
		}

		public static bool puzzlePlayIsHiroba
		{
			get {
				int flag = PlayerPrefs.GetInt (PuzzleStatics.c_puzzlePlayIsHiroba, 0);
				// Stored as an int, and only 1 reads as true. A missing key, 0 or any other value
				// reads as false.
				return flag == 1;
			}

			set {
				PlayerPrefs.SetInt (PuzzleStatics.c_puzzlePlayIsHiroba, value ? 1 : 0);
			}
		}

		public static int myPieceKind
		{
			get{
				// Returns the kind of the first entry, which both init methods number 1, or 0 when
				// the table is empty.
				return (PuzzleStatics.Instance.m_playData.m_pieceInfoArray.Length > 0) ? PuzzleStatics.Instance.m_playData.m_pieceInfoArray[0].m_pieceKind : 0;
			}
		}

		//使用するキャラクターをカウント
		private HashSet<int> m_activePieceKindHashSet;

		public static HashSet<int> activePieceKindHashSet
		{
			get
			{
				// Returns the singleton's own set, so a caller that changes it changes the shared
				// state. It is null until an init method runs.
				return PuzzleStatics.Instance.m_activePieceKindHashSet;
			}
		}

		private PlayData m_playData;
		public static PlayData playData
		{
			get{
				return PuzzleStatics.Instance.m_playData;
			}
		}

		private void Start() {
		}

		private void Update() {
		}

		static public void InitTutorialPieceInfo(int[] in_useCharaArray) {
			PuzzleStatics.Instance.init_tutorial_piece_info(in_useCharaArray);
		}

		static public void InitPieceScore(Telrorex.Network.CharacterScoreData[] in_charaScoreDataArray) {
			PuzzleStatics.Instance.init_piece_score(in_charaScoreDataArray);
		}

		public static PlayData.PieceInfo FindPieceInfoByPieceKind(int in_pieceKind) {

			return PuzzleStatics.Instance.find_piece_info_by_piece_kind(in_pieceKind);
		}

		public static PlayData.PieceInfo FindPieceInfoByCharaId(int in_charaId) {

			return PuzzleStatics.Instance.find_piece_info_by_chara_id(in_charaId);
		}

		/// <summary>
		/// Builds the tutorial table from character ids without any data table. Entry i gets kind
		/// i+1, color i, and 100 as both score and max score. For example, three characters give
		/// kinds 1, 2 and 3 with colors 0, 1 and 2.
		/// </summary>
		private void init_tutorial_piece_info( int[] in_useCharaArray ) {
			//テーブルに依存しない
			m_playData = new PlayData();

			List<PlayData.PieceInfo> pieceInfoList = new List<PlayData.PieceInfo>();
			for(int i = 0; i < in_useCharaArray.Length; i++) {
				PlayData.PieceInfo pieceInfo = new PlayData.PieceInfo();

				//pieceKindは1～。点滅担当は0
				pieceInfo.m_pieceKind = (1 + i);

				// Both charaId and spriteId receive the sprite id returned by
				// CommonContainer.GetSpriteId, not the raw character id from the input.
				pieceInfo.m_charaId = pieceInfo.m_spriteId = CommonContainer.GetSpriteId (in_useCharaArray[i]);
				pieceInfo.m_color = i;  //色IDを設定する
				pieceInfo.m_score = pieceInfo.m_maxScore = 100;           //スコア

				pieceInfoList.Add( pieceInfo );
			}
			m_playData.m_pieceInfoArray = pieceInfoList.ToArray ();

			//使用するキャラクターをカウント
			m_activePieceKindHashSet = new HashSet<int> ();
			pieceInfoList.ForEach ((PlayData.PieceInfo p) => { m_activePieceKindHashSet.Add (p.m_pieceKind); });
		}

		/// <summary>
		/// Builds the table from score records in array order. Color keeps its default of 0 on this
		/// path.
		/// </summary>
		private void init_piece_score(Telrorex.Network.CharacterScoreData[] in_charaScoreDataArray) {
			m_playData = new PlayData ();

			List<PlayData.PieceInfo> pieceInfoList = new List<PlayData.PieceInfo> ();
			foreach (var pieceScore in in_charaScoreDataArray) {
				PlayData.PieceInfo pieceInfo = new PlayData.PieceInfo ();
				pieceInfo.m_charaId = pieceScore.character_id;
				pieceInfo.m_spriteId = pieceScore.sprite_id;
				pieceInfo.m_score = pieceScore.score;
				pieceInfo.m_maxScore = pieceScore.max_score;//レビュー時用のスコア保持

				pieceInfoList.Add (pieceInfo);
			}
			m_playData.m_pieceInfoArray = pieceInfoList.ToArray ();


			//使用するキャラクターをカウント
			m_activePieceKindHashSet = new HashSet<int> ();

			//pieceKindは1～。点滅担当は0
			for (int i = 0; i < m_playData.m_pieceInfoArray.Length; ++i) {
				PlayData.PieceInfo pieceInfo = m_playData.m_pieceInfoArray [i];
				int pKind = 1 + i;
				pieceInfo.m_pieceKind = pKind;
				m_activePieceKindHashSet.Add (pKind);
			}
		}

		private PlayData.PieceInfo find_piece_info_by_piece_kind(int in_pieceKind) {
			// Linear scan that returns the first entry with that kind, or null when none has it.
			int index = System.Array.FindIndex<PlayData.PieceInfo> (m_playData.m_pieceInfoArray, (PlayData.PieceInfo p) => { return (p.m_pieceKind == in_pieceKind);} );
			return (index >= 0) ? m_playData.m_pieceInfoArray[index] : null;
		}

		private PlayData.PieceInfo find_piece_info_by_chara_id(int in_charaId) {
			// If two entries share a character id, the earlier one in the array is returned.
			int index = System.Array.FindIndex<PlayData.PieceInfo> (m_playData.m_pieceInfoArray, (PlayData.PieceInfo p) => { return (p.m_charaId == in_charaId);} );
			return (index >= 0) ? m_playData.m_pieceInfoArray[index] : null;
		}
	}
}
