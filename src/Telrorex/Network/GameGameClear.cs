/*
 * Reports the result of a finished play session to GameClear.do and defines the large response
 * returned for it. Create copies twenty-three arguments into public fields. RequestFactory_Common
 * reads them back when building the form: scalars become single fields and arrays become repeated
 * fields under one key. The response seeds every member before parsing, using new objects for
 * nested records, null for lists and 0 for flags. ParseResponse then fills the response through
 * the generated helper.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
//using Telrorex.Utility;
using Framework;

namespace Telrorex.Network
{
	//******** リクエスト関連 ********
	public class GameGameClearRequest : ServerWebRequestFunctions
	{
		//******** コンストラクタ ********
		public int erase;
		/// <summary>
		/// These play counters are posted unchanged as decimal text under field names identical to
		/// the member names.
		/// </summary>
		public int eraseMyPiece;
		public int startFever;
		public int useSkill;
		public int maxCombo;
		public int maxMatch;
		public int spMatch;
		public int missMatch;
		
		/// <summary> ゲーム中に経過した延長時間 (msec) </summary>
		public int timeExtensionMsec;
		
		/// <summary>
		/// Declared long and posted with long.ToString, so scores beyond the int range are sent
		/// intact.
		/// </summary>
		public long score;
		
		/// <summary> 復習ステージ開始フラグ </summary>
		public int isStartReviewStage;
		
		/// <summary> 最後にルーレットボーナスを獲得した日時 </summary>
		public long lastBonusRoulette;
		
		/// <summary> じゃんけんボーナスを最後に受け取った日時 </summary>
		public long lastBonusSp;
		
		/// <summary>  消した順に入る </summary>
		public int[] pieceIdArray;
		
		/// <summary>  消したピース数 </summary>
		public int[] erasePieceNumArray;
		
		/// <summary>  0 >> 対象外 , 1 >> グー , 2 >> チョキ , 3 >> パー </summary>
		public int[] spMatchArray;
		
		/// <summary>  じゃんけんマッチ数 </summary>
		public int[] spMatchNumArray;
		
		/// <summary>  ピースごとのスコア </summary>
		public int[] pieceScoreArray;
		
		/// <summary> ゲーム開始時スキルレベル </summary>
		public int skill_level;
		
		/// <summary> コレクションイベント中にコレクションドロップが揃った数 </summary>
		public int collectionDropNum;
		
		/// <summary> ゲーム延長の種類 (0: 延長なし, 1: 通常延長, 2: エクストリーム, 3: 失敗から) </summary>
		public int time_extension_type;
		
		/// <summary> チュートリアルの種類 </summary>
		public int tutorial_step;
		
		/// <summary> 最長スワイプ距離 </summary>
		public long swipe_length;
		
		/// <summary>
		/// Arrays are stored by reference, not copied, so mutating an array after Create changes
		/// what RequestFactory_Common later posts.
		/// </summary>
		private GameGameClearRequest(int erase, int eraseMyPiece, int startFever, int useSkill, int maxCombo, int maxMatch, int spMatch, int missMatch, int timeExtensionMsec, long score, int isStartReviewStage, long lastBonusRoulette, long lastBonusSp, int[] pieceIdArray, int[] erasePieceNumArray, int[] spMatchArray, int[] spMatchNumArray, int[] pieceScoreArray, int skill_level, int collectionDropNum, int time_extension_type, int tutorial_step, long swipe_length)
		{
			// Delegates are bound before any field is copied; the field assignments that follow
			// only record the caller's values.
			this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
			this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
			

			this.erase = erase;
			this.eraseMyPiece = eraseMyPiece;
			this.startFever = startFever;
			this.useSkill = useSkill;
			this.maxCombo = maxCombo;
			this.maxMatch = maxMatch;
			this.spMatch = spMatch;
			this.missMatch = missMatch;
			this.timeExtensionMsec = timeExtensionMsec;
			this.score = score;
			this.isStartReviewStage = isStartReviewStage;
			this.lastBonusRoulette = lastBonusRoulette;
			this.lastBonusSp = lastBonusSp;
			this.pieceIdArray = pieceIdArray;
			this.erasePieceNumArray = erasePieceNumArray;
			this.spMatchArray = spMatchArray;
			this.spMatchNumArray = spMatchNumArray;
			this.pieceScoreArray = pieceScoreArray;
			this.skill_level = skill_level;
			this.collectionDropNum = collectionDropNum;
			this.time_extension_type = time_extension_type;
			this.tutorial_step = tutorial_step;
			this.swipe_length = swipe_length;

		}

		// Request作成のポイントは > 
		// 1.外部から参照される create
		// 2.サーバ直叩き等に行う各パラメータのセット
		// RequestFactoryが最後に ServerWebRequest 型を返すところ！
		public static GameGameClearRequest Create(int erase, int eraseMyPiece, int startFever, int useSkill, int maxCombo, int maxMatch, int spMatch, int missMatch, int timeExtensionMsec, long score, int isStartReviewStage, long lastBonusRoulette, long lastBonusSp, int[] pieceIdArray, int[] erasePieceNumArray, int[] spMatchArray, int[] spMatchNumArray, int[] pieceScoreArray, int skill_level, int collectionDropNum, int time_extension_type, int tutorial_step, long swipe_length)
		{
			// Arguments pass through in the same order as the constructor's parameters. Most are
			// int, so a swapped pair still compiles; keep the two lists aligned when adding a
			// parameter.
			GameGameClearRequest request = new GameGameClearRequest(erase, eraseMyPiece, startFever, useSkill, maxCombo, maxMatch, spMatch, missMatch, timeExtensionMsec, score, isStartReviewStage, lastBonusRoulette, lastBonusSp, pieceIdArray, erasePieceNumArray, spMatchArray, spMatchNumArray, pieceScoreArray, skill_level, collectionDropNum, time_extension_type, tutorial_step, swipe_length);

			return request;
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
		{
			// The URL joins the base and "game/GameClear.do" with no separator inserted.
			string stUrl  = stBaseURL + "game/GameClear.do";
			WWWForm form = new WWWForm();
			
			// Scalar fields are always posted, including zeros, so the server receives every
			// counter on each call.
			form.AddField("erase", this.erase.ToString());
			form.AddField("eraseMyPiece", this.eraseMyPiece.ToString());
			form.AddField("startFever", this.startFever.ToString());
			form.AddField("useSkill", this.useSkill.ToString());
			form.AddField("maxCombo", this.maxCombo.ToString());
			form.AddField("maxMatch", this.maxMatch.ToString());
			form.AddField("spMatch", this.spMatch.ToString());
			form.AddField("missMatch", this.missMatch.ToString());
			form.AddField("timeExtensionMsec", this.timeExtensionMsec.ToString());
			form.AddField("score", this.score.ToString());
			form.AddField("isStartReviewStage", this.isStartReviewStage.ToString());
			form.AddField("lastBonusRoulette", this.lastBonusRoulette.ToString());
			form.AddField("lastBonusSp", this.lastBonusSp.ToString());
			// Each element becomes its own entry under the same key, in array order, and
			// duplicates are kept: {4, 7, 4} posts three pieceIdArray entries "4", "7", "4". A
			// null array and an empty array both add nothing, so they produce an identical form.
			if (this.pieceIdArray != null && this.pieceIdArray.Length > 0)
			{
				foreach (int item in pieceIdArray) {
					form.AddField("pieceIdArray", item.ToString());
				}
			}
			// The five arrays are written independently, so nothing here requires them to share a
			// length or line up index by index.
			if (this.erasePieceNumArray != null && this.erasePieceNumArray.Length > 0)
			{
				foreach (int item in erasePieceNumArray) {
					form.AddField("erasePieceNumArray", item.ToString());
				}
			}
			// Values are posted as given, with no check that they fall within the 0 to 3 range
			// described on the field.
			if (this.spMatchArray != null && this.spMatchArray.Length > 0)
			{
				foreach (int item in spMatchArray) {
					form.AddField("spMatchArray", item.ToString());
				}
			}
			if (this.spMatchNumArray != null && this.spMatchNumArray.Length > 0)
			{
				foreach (int item in spMatchNumArray) {
					form.AddField("spMatchNumArray", item.ToString());
				}
			}
			// Same repeated-key rule as pieceIdArray: per-piece scores go out one entry per
			// element, or not at all when null or empty.
			if (this.pieceScoreArray != null && this.pieceScoreArray.Length > 0)
			{
				foreach (int item in pieceScoreArray) {
					form.AddField("pieceScoreArray", item.ToString());
				}
			}
			// The remaining scalars are appended after the arrays; form entries keep the order of
			// these AddField calls.
			form.AddField("skill_level", this.skill_level.ToString());
			form.AddField("collectionDropNum", this.collectionDropNum.ToString());
			form.AddField("time_extension_type", this.time_extension_type.ToString());
			form.AddField("tutorial_step", this.tutorial_step.ToString());
			// swipe_length is long and uses long.ToString, like score.
			form.AddField("swipe_length", this.swipe_length.ToString());


			
			// The "GameGameClear" name matches the __type set by GameGameClearResponse.
			ServerWebRequest request = new ServerWebRequest(stUrl, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGameClear", funcs);
			request.sessionExist = true;
			// Like every request in this namespace, it is marked as needing a session and set to
			// the SIM server type.
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
		{
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory()
		{
			GameGameClearResponse response = new GameGameClearResponse();
			return response;
		}
	}

	//******** レスポンス関連 ********
	public class GameGameClearResponse : ServerWebResponse
	{
		/// <summary>
		/// Nested records such as this one are created empty in the constructor, so they are
		/// non-null before parsing runs.
		/// </summary>
		public UserData user_data;
		public StaminaData stamina;
		public ScoreData score;
		public CoinData coin;
		public PlayerRank player_rank;
		public GamePlayData play_data_now;
		public GamePlayData play_data_average;
		public GamePlayData play_data_max;
		/// <summary> レベルアップしたキャラの経験値情報 </summary>
		public CharacterLevel[] character_level_list;
		/// <summary> ボスチャレンジミッションの結果 </summary>
		public ClearSubMissionData[] clear_sub_mission_list;
		/// <summary> 達成した通常ミッションのリスト </summary>
		public MissionData[] clear_regular_mission_list;
		/// <summary> 達成したデイリーミッションのリスト </summary>
		public MissionData[] clear_daily_mission_list;
		/// <summary> 達成した期間限定ミッションのリスト </summary>
		public MissionData[] clear_limited_mission_list;
		/// <summary> 達成した初心者ミッションのリスト </summary>
		public MissionData[] clear_beginner_mission_list;
		/// <summary> 初心者ミッションで次に発生するミッション </summary>
		public MissionData next_beginner_mission;
		public PosterData[] active_poster_list;
		public EventBase travel_event_base;
		public TravelEventStageData travel_stage_data;
		public TravelEventAreaData travel_area_data;
		/// <summary> 今回遊んだステージで全エリアクリアになった (0:ならず 1:なった) </summary>
		public int is_all_area_clear_now;
		/// <summary> 付与アイテム数 </summary>
		public int present_num;
		/// <summary> ユーザー週間ランキング情報 </summary>
		public RankingTable weekly_ranking;
		/// <summary> ライバルランキング情報 </summary>
		public RankingTable rival_ranking;
		/// <summary> 初回の復習ステージ開始 (0: 初回ではない or 復習ステージではない, 1: 初回使用) </summary>
		public int is_first_start_review_stage;
		/// <summary> 復習ステージの概要 </summary>
		public ReviewStageInfo review_stage_info;
		/// <summary>
		/// Integer flags like this one default to 0 in the constructor until parsing assigns them.
		/// </summary>
		public int is_tutorial;
		/// <summary> コレクションイベント情報 </summary>
		public CollectionEventDrop collection_event_drop;
		/// <summary> 評論家イベント情報 </summary>
		public CriticEventComplete critic_event_complete;
		public PreReleaseEventResult pre_release_event_result;
		public HirobaPlayResult hiroba_play_result;
		public int gacha_push_flg;
		public BannerData gacha_banner_data;
		public int[] new_character_id_list;
		public int[] first_mission_clear_flg_list;
		public int[] first_mission_clear_now_flg_list;
		public int is_first_mission_clear_all;
		/// <summary> 取得した全国大会メダル詰め合わせボックス情報 </summary>
		public MedalBoxData[] travel_medal_box_list;
		/// <summary> 強制ビギナーチュートリアルデバッグパラメータ </summary>
		public int force_disp_beginner_tutorial;
		

		/// <summary>
		/// Non-list members begin as fresh instances and list members begin as null. Code reading
		/// this response after a failed parse therefore sees empty objects and null arrays, not
		/// missing references throughout.
		/// </summary>
		public GameGameClearResponse() {
			this.user_data = new UserData();
			this.stamina = new StaminaData();
			this.score = new ScoreData();
			this.coin = new CoinData();
			this.player_rank = new PlayerRank();
			this.play_data_now = new GamePlayData();
			this.play_data_average = new GamePlayData();
			this.play_data_max = new GamePlayData();
			this.character_level_list = null;
			this.clear_sub_mission_list = null;
			this.clear_regular_mission_list = null;
			this.clear_daily_mission_list = null;
			this.clear_limited_mission_list = null;
			this.clear_beginner_mission_list = null;
			this.next_beginner_mission = new MissionData();
			this.active_poster_list = null;
			this.travel_event_base = new EventBase();
			this.travel_stage_data = new TravelEventStageData();
			this.travel_area_data = new TravelEventAreaData();
			this.is_all_area_clear_now = 0;
			this.present_num = 0;
			this.weekly_ranking = new RankingTable();
			this.rival_ranking = new RankingTable();
			this.is_first_start_review_stage = 0;
			this.review_stage_info = new ReviewStageInfo();
			this.is_tutorial = 0;
			this.collection_event_drop = new CollectionEventDrop();
			this.critic_event_complete = new CriticEventComplete();
			this.pre_release_event_result = new PreReleaseEventResult();
			this.hiroba_play_result = new HirobaPlayResult();
			this.gacha_push_flg = 0;
			this.gacha_banner_data = new BannerData();
			this.new_character_id_list = null;
			this.first_mission_clear_flg_list = null;
			this.first_mission_clear_now_flg_list = null;
			this.is_first_mission_clear_all = 0;
			this.travel_medal_box_list = null;
			this.force_disp_beginner_tutorial = 0;
			this.__type = "GameGameClear";
		}
		
		/// <summary>
		/// Only MoveNext is inside the try, since C# disallows yield return within a try that has a
		/// catch. Any exception from the helper is passed to SetException and ends the iteration.
		/// </summary>
		public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
			IEnumerator parser = ServerResponseParseHelperExtension.ParseClass_GameGameClearResponse(dictionary, this);
			while (true) {
				try {
					if (!parser.MoveNext()) {
						break;
					}
				} catch (Exception ex) {
					SetException(ex);
					break;
				}
				yield return parser;
			}
		}
	}


} // Telrorex.Network 
