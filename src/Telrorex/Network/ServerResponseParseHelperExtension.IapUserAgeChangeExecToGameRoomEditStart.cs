/*
 * Copies values from an already decoded server response dictionary into typed response objects,
 * through one iterator method per response type and extension overloads on
 * ServerResponseParseHelper that yield those iterators to their caller. Each two-argument method
 * first fills the base fields through ParseClass_ServerWebResponse. It then reads each key
 * specific to the response with the int, long, string, array or struct helper that matches the
 * field, writing by ref into the target. A yield return null follows every step, so a driver that
 * resumes once per frame spreads the work over frames, and the target is complete only when the
 * iterator has run out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public static partial class ServerResponseParseHelperExtension
	{
		// パース関数: ParseClass_IapUserAgeChangeExecResponse.
		public static IEnumerator ParseClass_IapUserAgeChangeExecResponse(
            Dictionary<string, object> dictionary,
            IapUserAgeChangeExecResponse target)
        {
            // Each call makes its own builder and passes it by ref to every helper below, so any
            // text the helpers add stays with this one response and nothing carries over from an
            // earlier parse.
            var textBuilder = new System.Text.StringBuilder();

            // 年齢確認API変更レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			// Suspends after the base fields. With a driver that resumes once per frame, the three
			// steps here take three frames, and a fourth MoveNext returns false to end the
			// iterator.
			yield return null;

			// 利用者の登録状態
			ServerResponseParseHelper.ParseInt(dictionary, "registered", ref target.registered, ref textBuilder);
			// The helper gets target.registered by ref, so it writes straight into the object the
			// caller passed in; nothing is returned, and the caller reads the result from target
			// itself.
			yield return null;

			// 利用上限額
			ServerResponseParseHelper.ParseInt(dictionary, "limit", ref target.limit, ref textBuilder);
			// After this last yield limit is already written, so a caller that waits for the
			// iterator to finish sees both response fields set.
			yield return null;
        }

		// パース関数: ParseClass_IapUserAgeCheckRegistResponse.
		public static IEnumerator ParseClass_IapUserAgeCheckRegistResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            IapUserAgeCheckRegistResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_IapUserAgeCheckRegistResponse(dictionary, target);
        }

		// パース関数: ParseClass_IapUserAgeCheckRegistResponse.
		public static IEnumerator ParseClass_IapUserAgeCheckRegistResponse(
            Dictionary<string, object> dictionary,
            IapUserAgeCheckRegistResponse target)
        {
            // The extension overload above yields this iterator. Unity's coroutine runner treats a
            // yielded IEnumerator as a nested routine and resumes the outer one only when the
            // inner ends. A caller that steps the outer iterator by hand with MoveNext instead
            // gets the inner one as Current and has to run it itself.
            var textBuilder = new System.Text.StringBuilder();

            // 年齢確認登録レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			// Base fields are read first in every method here, before any key specific to the
			// response.
			yield return null;

			// 利用者登録状況
			ServerResponseParseHelper.ParseInt(dictionary, "registered", ref target.registered, ref textBuilder);
			// The key registered is also read by the age change response, but each call writes to
			// the field of its own target type.
			yield return null;

			// 画面に表示するメッセージが返却される
			ServerResponseParseHelper.ParseString(dictionary, "message", ref target.message, ref textBuilder);
			// Last of three steps, so this iterator yields three times in all.
			yield return null;
        }

		// パース関数: ParseClass_PaymentConfirmPurchaseUnderAgeResponse.
		public static IEnumerator ParseClass_PaymentConfirmPurchaseUnderAgeResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            PaymentConfirmPurchaseUnderAgeResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_PaymentConfirmPurchaseUnderAgeResponse(dictionary, target);
        }

		// パース関数: ParseClass_PaymentConfirmPurchaseUnderAgeResponse.
		public static IEnumerator ParseClass_PaymentConfirmPurchaseUnderAgeResponse(
            Dictionary<string, object> dictionary,
            PaymentConfirmPurchaseUnderAgeResponse target)
        {
            // The builder is local to this call and is dropped when the iterator finishes.
            var textBuilder = new System.Text.StringBuilder();

            // 18歳未満顧客の購入情報レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// 購入商品ID
			ServerResponseParseHelper.ParseString(dictionary, "item_id", ref target.item_id, ref textBuilder);
			// Fields are filled in the order listed, one per resumption, so code that looks at
			// target between frames can see item_id set while uniq_id is not yet.
			yield return null;

			// ユニークID
			ServerResponseParseHelper.ParseString(dictionary, "uniq_id", ref target.uniq_id, ref textBuilder);
			// uniq_id, like item_id, is read with ParseString, so the target keeps both ids as
			// text.
			yield return null;
        }

		// パース関数: ParseClass_CommonAccountTransferResponse.
		public static IEnumerator ParseClass_CommonAccountTransferResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            CommonAccountTransferResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_CommonAccountTransferResponse(dictionary, target);
        }

		// パース関数: ParseClass_CommonAccountTransferResponse.
		public static IEnumerator ParseClass_CommonAccountTransferResponse(
            Dictionary<string, object> dictionary,
            CommonAccountTransferResponse target)
        {
            // This response and the one below share their first four steps: base fields,
            // account_id, inquiry_id and status, read with the same helpers and keys.
            var textBuilder = new System.Text.StringBuilder();

            // アカウント引き継ぎAPIのレスポンス(FB/G+/Twi 個別)
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// AccountID
			ServerResponseParseHelper.ParseString(dictionary, "account_id", ref target.account_id, ref textBuilder);
			// account_id is read as a string here, while the login response reads user_id with
			// ParseInt.
			yield return null;

			// InquiryID
			ServerResponseParseHelper.ParseString(dictionary, "inquiry_id", ref target.inquiry_id, ref textBuilder);
			// inquiry_id is read with the same key in several responses in this class, each into
			// its own target field.
			yield return null;

			// ステータス(0:未設定, 1:未認証, 2:認証済)
			ServerResponseParseHelper.ParseInt(dictionary, "status", ref target.status, ref textBuilder);
			// status goes through ParseInt, so target.status holds the raw number, not an enum.
			yield return null;
        }

		// パース関数: ParseClass_CommonAccountTransfer2Response.
		public static IEnumerator ParseClass_CommonAccountTransfer2Response(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            CommonAccountTransfer2Response target)
        {
            // クラスのパース実行
            yield return ParseClass_CommonAccountTransfer2Response(dictionary, target);
        }

		// パース関数: ParseClass_CommonAccountTransfer2Response.
		public static IEnumerator ParseClass_CommonAccountTransfer2Response(
            Dictionary<string, object> dictionary,
            CommonAccountTransfer2Response target)
        {
            // Four of the five steps match the response above; only the last one is added here.
            var textBuilder = new System.Text.StringBuilder();

            // アカウント引き継ぎAPIのレスポンス(FB/G+ 統合)
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// AccountID
			ServerResponseParseHelper.ParseString(dictionary, "account_id", ref target.account_id, ref textBuilder);
			yield return null;

			// InquiryID
			ServerResponseParseHelper.ParseString(dictionary, "inquiry_id", ref target.inquiry_id, ref textBuilder);
			yield return null;

			// ステータス(0:未設定, 1:未認証, 2:認証済)
			ServerResponseParseHelper.ParseInt(dictionary, "status", ref target.status, ref textBuilder);
			yield return null;

			// PartyID
			ServerResponseParseHelper.ParseLong(dictionary, "party_id", ref target.party_id, ref textBuilder);
			// party_id is the only key in this response read with ParseLong. Because the helper
			// takes the field by ref, its parameter type must match target.party_id exactly;
			// switching to ParseInt would also need the field to become an int.
			yield return null;
        }

		// パース関数: ParseClass_CommonAccountTransferPasswordRegistResponse.
		public static IEnumerator ParseClass_CommonAccountTransferPasswordRegistResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            CommonAccountTransferPasswordRegistResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_CommonAccountTransferPasswordRegistResponse(dictionary, target);
        }

		// パース関数: ParseClass_CommonAccountTransferPasswordRegistResponse.
		public static IEnumerator ParseClass_CommonAccountTransferPasswordRegistResponse(
            Dictionary<string, object> dictionary,
            CommonAccountTransferPasswordRegistResponse target)
        {
            // Two steps only: base fields, then the password string.
            var textBuilder = new System.Text.StringBuilder();

            // アカウント引き継ぎ時のパスワード生成API(FB/G+)
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// パスワード文字列
			ServerResponseParseHelper.ParseString(dictionary, "password", ref target.password, ref textBuilder);
			// The password text is written into target.password by ref and stays on the target
			// after this local builder is gone.
			yield return null;
        }

		// パース関数: ParseClass_CommonAccountTransferProfileResponse.
		public static IEnumerator ParseClass_CommonAccountTransferProfileResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            CommonAccountTransferProfileResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_CommonAccountTransferProfileResponse(dictionary, target);
        }

		// パース関数: ParseClass_CommonAccountTransferProfileResponse.
		public static IEnumerator ParseClass_CommonAccountTransferProfileResponse(
            Dictionary<string, object> dictionary,
            CommonAccountTransferProfileResponse target)
        {
            // Three steps: base fields, a long and a string.
            var textBuilder = new System.Text.StringBuilder();

            // アカウント移行プロフィールAPIのレスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// 移行元のtakeover_id
			ServerResponseParseHelper.ParseLong(dictionary, "takeover_id", ref target.takeover_id, ref textBuilder);
			// takeover_id is read with ParseLong, the same helper used for party_id above, so the
			// target field is a long.
			yield return null;

			// パスワード文字列
			ServerResponseParseHelper.ParseString(dictionary, "password", ref target.password, ref textBuilder);
			// Same key and helper as the password registration response, but written into this
			// response's own field.
			yield return null;
        }

		// パース関数: ParseClass_CommonCheckStatusResponse.
		public static IEnumerator ParseClass_CommonCheckStatusResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            CommonCheckStatusResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_CommonCheckStatusResponse(dictionary, target);
        }

		// パース関数: ParseClass_CommonCheckStatusResponse.
		public static IEnumerator ParseClass_CommonCheckStatusResponse(
            Dictionary<string, object> dictionary,
            CommonCheckStatusResponse target)
        {
            // Five steps: base fields, the is_disable value and three URL strings.
            var textBuilder = new System.Text.StringBuilder();

            // 起動状態チェック
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// メンテナンス状態
			ServerResponseParseHelper.ParseInt(dictionary, "is_disable", ref target.is_disable, ref textBuilder);
			// is_disable is stored as an int; nothing here turns it into a bool.
			yield return null;

			// iOS返金ポリシーURL
			ServerResponseParseHelper.ParseString(dictionary, "url_refundios", ref target.url_refundios, ref textBuilder);
			// The three URL keys are read one per step, each into its own string field.
			yield return null;

			// Android返金ポリシーURL
			ServerResponseParseHelper.ParseString(dictionary, "url_refundan", ref target.url_refundan, ref textBuilder);
			yield return null;

			// 注意事項URL
			ServerResponseParseHelper.ParseString(dictionary, "url_notice", ref target.url_notice, ref textBuilder);
			// After this last URL the iterator has yielded five times and ends on the next
			// MoveNext.
			yield return null;
        }

		// パース関数: ParseClass_CommonGetUrlResponse.
		public static IEnumerator ParseClass_CommonGetUrlResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            CommonGetUrlResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_CommonGetUrlResponse(dictionary, target);
        }

		// パース関数: ParseClass_CommonGetUrlResponse.
		public static IEnumerator ParseClass_CommonGetUrlResponse(
            Dictionary<string, object> dictionary,
            CommonGetUrlResponse target)
        {
            // Two steps: base fields and one struct.
            var textBuilder = new System.Text.StringBuilder();

            // URLリスト取得
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// URL
			ParseStruct_URLs(dictionary, "url_list", ref target.url_list, ref textBuilder);
			// ParseStruct_URLs is called without a class name, so it is a static member of this
			// partial class, not of ServerResponseParseHelper; it fills target.url_list through
			// ref.
			yield return null;
        }

		// パース関数: ParseClass_CommonUserAgreementResponse.
		public static IEnumerator ParseClass_CommonUserAgreementResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            CommonUserAgreementResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_CommonUserAgreementResponse(dictionary, target);
        }

		// パース関数: ParseClass_CommonUserAgreementResponse.
		public static IEnumerator ParseClass_CommonUserAgreementResponse(
            Dictionary<string, object> dictionary,
            CommonUserAgreementResponse target)
        {
            // Four steps; the last three read keys that differ only in their ending.
            var textBuilder = new System.Text.StringBuilder();

            // 利用規約
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// 表示メッセージ
			ServerResponseParseHelper.ParseString(dictionary, "user_agreement", ref target.user_agreement, ref textBuilder);
			// user_agreement is a single string read into its own field.
			yield return null;

			// 利用規約一覧
			ServerResponseParseHelper.ParseStringArray(dictionary, "user_agreements", ref target.user_agreements, ref textBuilder);
			// user_agreements, with an s, is read as a string array into a separate field; mixing
			// up these keys would give each helper a value of the wrong shape.
			yield return null;

			// User Agreement
			ParseStructArray_UserAgreement(dictionary, "user_agreement_list", ref target.user_agreement_list, ref textBuilder);
			// user_agreement_list goes through ParseStructArray_UserAgreement from this partial
			// class, not through a string helper.
			yield return null;
        }

		// パース関数: ParseClass_CommonUserCloseDataResponse.
		public static IEnumerator ParseClass_CommonUserCloseDataResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            CommonUserCloseDataResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_CommonUserCloseDataResponse(dictionary, target);
        }

		// パース関数: ParseClass_CommonUserCloseDataResponse.
		public static IEnumerator ParseClass_CommonUserCloseDataResponse(
            Dictionary<string, object> dictionary,
            CommonUserCloseDataResponse target)
        {
            // Six steps: base fields, two ids, a name and two counts.
            var textBuilder = new System.Text.StringBuilder();

            // 退団者交換レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// AccountID
			ServerResponseParseHelper.ParseString(dictionary, "account_id", ref target.account_id, ref textBuilder);
			// The two id keys are read with the same helpers and in the same order as in the
			// transfer responses.
			yield return null;

			// InquiryID
			ServerResponseParseHelper.ParseString(dictionary, "inquiry_id", ref target.inquiry_id, ref textBuilder);
			yield return null;

			// 退団済ユーザー名
			ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref textBuilder);
			yield return null;

			// 購入済みcp
			ServerResponseParseHelper.ParseInt(dictionary, "cp_buy", ref target.cp_buy, ref textBuilder);
			// cp_buy and coin_buy are both ParseInt reads into int fields and are the last two
			// steps.
			yield return null;

			// 購入済みcoin
			ServerResponseParseHelper.ParseInt(dictionary, "coin_buy", ref target.coin_buy, ref textBuilder);
			yield return null;
        }

		// パース関数: ParseClass_GameLoginResponse.
		public static IEnumerator ParseClass_GameLoginResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GameLoginResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GameLoginResponse(dictionary, target);
        }

		// パース関数: ParseClass_GameLoginResponse.
		public static IEnumerator ParseClass_GameLoginResponse(
            Dictionary<string, object> dictionary,
            GameLoginResponse target)
        {
            // Six steps in all; int, string, int array and struct array reads are mixed.
            var textBuilder = new System.Text.StringBuilder();

            // ログインAPIのレスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// UserID
			ServerResponseParseHelper.ParseInt(dictionary, "user_id", ref target.user_id, ref textBuilder);
			// user_id is read with ParseInt here, while the transfer responses keep account_id as
			// a string.
			yield return null;

			// InquiryID
			ServerResponseParseHelper.ParseString(dictionary, "inquiry_id", ref target.inquiry_id, ref textBuilder);
			yield return null;

			// キャラID
			ServerResponseParseHelper.ParseInt(dictionary, "use_tutorial_chara_id", ref target.use_tutorial_chara_id, ref textBuilder);
			// use_tutorial_chara_id is a single int, and tutorial_chara_list below is an int array
			// read with ParseIntArray.
			yield return null;

			// キャラIDリスト
			ServerResponseParseHelper.ParseIntArray(dictionary, "tutorial_chara_list", ref target.tutorial_chara_list, ref textBuilder);
			yield return null;

			// URL
			ParseStructArray_UrlData(dictionary, "url_list", ref target.url_list, ref textBuilder);
			// url_list is the same key the URL list response reads with ParseStruct_URLs, but here
			// it goes through ParseStructArray_UrlData, so the two target fields have different
			// shapes.
			yield return null;
        }

		// パース関数: ParseClass_GameRegistAccountResponse.
		public static IEnumerator ParseClass_GameRegistAccountResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GameRegistAccountResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GameRegistAccountResponse(dictionary, target);
        }

		// パース関数: ParseClass_GameRegistAccountResponse.
		public static IEnumerator ParseClass_GameRegistAccountResponse(
            Dictionary<string, object> dictionary,
            GameRegistAccountResponse target)
        {
            // Two steps: base fields plus account_id.
            var textBuilder = new System.Text.StringBuilder();

            // アカウント登録のレスポンス(チュートリアル中)
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// AccountID
			ServerResponseParseHelper.ParseString(dictionary, "account_id", ref target.account_id, ref textBuilder);
			yield return null;
        }

		// パース関数: ParseClass_GameLimitedMissionViewedResponse.
		public static IEnumerator ParseClass_GameLimitedMissionViewedResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GameLimitedMissionViewedResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GameLimitedMissionViewedResponse(dictionary, target);
        }

		// パース関数: ParseClass_GameLimitedMissionViewedResponse.
		public static IEnumerator ParseClass_GameLimitedMissionViewedResponse(
            Dictionary<string, object> dictionary,
            GameLimitedMissionViewedResponse target)
        {
            // Only the base fields are read; one yield, then the iterator ends.
            var textBuilder = new System.Text.StringBuilder();

            // ミッション開始時間表示開始通知のレスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;
        }

		// パース関数: ParseClass_GameMissionListResponse.
		public static IEnumerator ParseClass_GameMissionListResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GameMissionListResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GameMissionListResponse(dictionary, target);
        }

		// パース関数: ParseClass_GameMissionListResponse.
		public static IEnumerator ParseClass_GameMissionListResponse(
            Dictionary<string, object> dictionary,
            GameMissionListResponse target)
        {
            // Base fields plus ten keys, so eleven yields; at one resumption per frame the whole
            // response takes eleven frames.
            var textBuilder = new System.Text.StringBuilder();

            // ミッション情報取得のレスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// 通常ミッション一覧
			ParseStructArray_MissionData(dictionary, "regular_mission_list", ref target.regular_mission_list, ref textBuilder);
			// The three mission lists share ParseStructArray_MissionData and differ only in key
			// and target field.
			yield return null;

			// デイリーミッション一覧
			ParseStructArray_MissionData(dictionary, "daily_mission_list", ref target.daily_mission_list, ref textBuilder);
			yield return null;

			// 限定ミッション一覧
			ParseStructArray_MissionData(dictionary, "limited_mission_list", ref target.limited_mission_list, ref textBuilder);
			yield return null;

			// ポスター情報一覧
			ParseStructArray_PosterData(dictionary, "poster_list", ref target.poster_list, ref textBuilder);
			// poster_list uses the same struct array helper as in the poster open and poster
			// switch responses.
			yield return null;

			// 通常ミッションのクリア数
			ServerResponseParseHelper.ParseInt(dictionary, "regular_mission_clear_num", ref target.regular_mission_clear_num, ref textBuilder);
			yield return null;

			// 限定ミッションのクリア数
			ServerResponseParseHelper.ParseInt(dictionary, "limited_mission_clear_num", ref target.limited_mission_clear_num, ref textBuilder);
			yield return null;

			// デイリーミッションのセールフラグ
			ServerResponseParseHelper.ParseInt(dictionary, "daily_mission_sale_flg", ref target.daily_mission_sale_flg, ref textBuilder);
			// daily_mission_sale_flg is kept as an int flag.
			yield return null;

			// 批評家キャラのメッセージ情報
			ParseStruct_MissionDispCriticEvent(dictionary, "critic_event", ref target.critic_event, ref textBuilder);
			// critic_event is a single struct read with ParseStruct_MissionDispCriticEvent, not an
			// array.
			yield return null;

			// 限定ミッションの終了時刻
			ServerResponseParseHelper.ParseString(dictionary, "limited_mission_end_tm", ref target.limited_mission_end_tm, ref textBuilder);
			// The end time is read with ParseString, so target keeps it as text; nothing here
			// parses it into a date.
			yield return null;

			// 限定ミッション新着フラグ
			ServerResponseParseHelper.ParseInt(dictionary, "is_new_limited_mission", ref target.is_new_limited_mission, ref textBuilder);
			yield return null;
        }

		// パース関数: ParseClass_GameMissionPrizeReceiveResponse.
		public static IEnumerator ParseClass_GameMissionPrizeReceiveResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GameMissionPrizeReceiveResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GameMissionPrizeReceiveResponse(dictionary, target);
        }

		// パース関数: ParseClass_GameMissionPrizeReceiveResponse.
		public static IEnumerator ParseClass_GameMissionPrizeReceiveResponse(
            Dictionary<string, object> dictionary,
            GameMissionPrizeReceiveResponse target)
        {
            // Base fields plus seven keys: eight yields in all.
            var textBuilder = new System.Text.StringBuilder();

            // ミッション報酬受け取りレスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// 通常ミッション一覧更新有無フラグ
			ServerResponseParseHelper.ParseInt(dictionary, "regular_mission_update", ref target.regular_mission_update, ref textBuilder);
			// Each update flag is read just before the list it goes with. Nothing in this method
			// branches on a flag, so the list after it is parsed whatever the flag's value.
			yield return null;

			// 通常ミッション内容
			ParseStructArray_MissionData(dictionary, "regular_mission_list", ref target.regular_mission_list, ref textBuilder);
			yield return null;

			// 通常ミッションのクリア数
			ServerResponseParseHelper.ParseInt(dictionary, "regular_mission_clear_num", ref target.regular_mission_clear_num, ref textBuilder);
			yield return null;

			// 限定ミッション一覧取得有無フラグ
			ServerResponseParseHelper.ParseInt(dictionary, "limited_mission_update", ref target.limited_mission_update, ref textBuilder);
			yield return null;

			// 限定ミッションのリスト
			ParseStructArray_MissionData(dictionary, "limited_mission_list", ref target.limited_mission_list, ref textBuilder);
			// Same helper and key as the limited list in the mission list response.
			yield return null;

			// 限定ミッションクリア数
			ServerResponseParseHelper.ParseInt(dictionary, "limited_mission_clear_num", ref target.limited_mission_clear_num, ref textBuilder);
			yield return null;

			// プレゼント保持上限枚数
			ServerResponseParseHelper.ParseInt(dictionary, "present_num", ref target.present_num, ref textBuilder);
			// present_num uses the same key and helper as in the present receive response.
			yield return null;
        }

		// パース関数: ParseClass_GamePosterOpenResponse.
		public static IEnumerator ParseClass_GamePosterOpenResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GamePosterOpenResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GamePosterOpenResponse(dictionary, target);
        }

		// パース関数: ParseClass_GamePosterOpenResponse.
		public static IEnumerator ParseClass_GamePosterOpenResponse(
            Dictionary<string, object> dictionary,
            GamePosterOpenResponse target)
        {
            // Three steps: base fields, an int count and the poster list.
            var textBuilder = new System.Text.StringBuilder();

            // ポスター展開レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// 未確認ミッション数
			ServerResponseParseHelper.ParseInt(dictionary, "poster_mission_new_num", ref target.poster_mission_new_num, ref textBuilder);
			yield return null;

			// ポスター情報
			ParseStructArray_PosterData(dictionary, "poster_list", ref target.poster_list, ref textBuilder);
			// The poster list is read last, after the count of unseen missions.
			yield return null;
        }

		// パース関数: ParseClass_GamePosterSwitchResponse.
		public static IEnumerator ParseClass_GamePosterSwitchResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GamePosterSwitchResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GamePosterSwitchResponse(dictionary, target);
        }

		// パース関数: ParseClass_GamePosterSwitchResponse.
		public static IEnumerator ParseClass_GamePosterSwitchResponse(
            Dictionary<string, object> dictionary,
            GamePosterSwitchResponse target)
        {
            // Four steps: base fields, two counts for the shown poster, then the poster list.
            var textBuilder = new System.Text.StringBuilder();

            // ポスター展開切り替えレスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// 現在表示中のポスターのミッション数
			ServerResponseParseHelper.ParseInt(dictionary, "mission_num", ref target.mission_num, ref textBuilder);
			yield return null;

			// 現在表示中のポスターのクリア数
			ServerResponseParseHelper.ParseInt(dictionary, "clear_mission_num", ref target.clear_mission_num, ref textBuilder);
			// clear_mission_num and mission_num are two separate int reads; neither is computed
			// from the other here.
			yield return null;

			// ポスター情報
			ParseStructArray_PosterData(dictionary, "poster_list", ref target.poster_list, ref textBuilder);
			// poster_list goes through the same struct array helper as in the mission list and
			// poster open responses.
			yield return null;
        }

		// パース関数: ParseClass_GameInviteStatusResponse.
		public static IEnumerator ParseClass_GameInviteStatusResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GameInviteStatusResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GameInviteStatusResponse(dictionary, target);
        }

		// パース関数: ParseClass_GameInviteStatusResponse.
		public static IEnumerator ParseClass_GameInviteStatusResponse(
            Dictionary<string, object> dictionary,
            GameInviteStatusResponse target)
        {
            // Five steps: base fields, two ints and two strings.
            var textBuilder = new System.Text.StringBuilder();

            // フレンド招待状態取得レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// キャンペーンフラグ
			ServerResponseParseHelper.ParseInt(dictionary, "campaign_flg", ref target.campaign_flg, ref textBuilder);
			yield return null;

			// 招待数
			ServerResponseParseHelper.ParseInt(dictionary, "invite_num", ref target.invite_num, ref textBuilder);
			// invite_num and invite_num_str are separate keys: the first is read as an int, the
			// second as a string, and neither is derived from the other here.
			yield return null;

			// 招待数(文字)
			ServerResponseParseHelper.ParseString(dictionary, "invite_num_str", ref target.invite_num_str, ref textBuilder);
			yield return null;

			// キャンペーンのディスクリプション
			ServerResponseParseHelper.ParseString(dictionary, "disp_message", ref target.disp_message, ref textBuilder);
			yield return null;
        }

		// パース関数: ParseClass_GamePartyFriendRequestResponse.
		public static IEnumerator ParseClass_GamePartyFriendRequestResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GamePartyFriendRequestResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GamePartyFriendRequestResponse(dictionary, target);
        }

		// パース関数: ParseClass_GamePartyFriendRequestResponse.
		public static IEnumerator ParseClass_GamePartyFriendRequestResponse(
            Dictionary<string, object> dictionary,
            GamePartyFriendRequestResponse target)
        {
            // Only base fields; like the other base-only responses here, it yields once.
            var textBuilder = new System.Text.StringBuilder();

            // フレンド申請レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;
        }

		// パース関数: ParseClass_GamePartyInviteResponse.
		public static IEnumerator ParseClass_GamePartyInviteResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GamePartyInviteResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GamePartyInviteResponse(dictionary, target);
        }

		// パース関数: ParseClass_GamePartyInviteResponse.
		public static IEnumerator ParseClass_GamePartyInviteResponse(
            Dictionary<string, object> dictionary,
            GamePartyInviteResponse target)
        {
            // Same single step as the friend request response above.
            var textBuilder = new System.Text.StringBuilder();

            // フレンド募集を締め切るレスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;
        }

		// パース関数: ParseClass_GameRecommendedUserListResponse.
		public static IEnumerator ParseClass_GameRecommendedUserListResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GameRecommendedUserListResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GameRecommendedUserListResponse(dictionary, target);
        }

		// パース関数: ParseClass_GameRecommendedUserListResponse.
		public static IEnumerator ParseClass_GameRecommendedUserListResponse(
            Dictionary<string, object> dictionary,
            GameRecommendedUserListResponse target)
        {
            // Two steps: base fields and the user list.
            var textBuilder = new System.Text.StringBuilder();

            // おすすめユーザー取得レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// おすすめユーザー取得
			ParseStructArray_FriendData(dictionary, "user_list", ref target.user_list, ref textBuilder);
			// user_list is read with ParseStructArray_FriendData from this partial class.
			yield return null;
        }

		// パース関数: ParseClass_GameSendInvitationResponse.
		public static IEnumerator ParseClass_GameSendInvitationResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GameSendInvitationResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GameSendInvitationResponse(dictionary, target);
        }

		// パース関数: ParseClass_GameSendInvitationResponse.
		public static IEnumerator ParseClass_GameSendInvitationResponse(
            Dictionary<string, object> dictionary,
            GameSendInvitationResponse target)
        {
            // Only base fields; one yield.
            var textBuilder = new System.Text.StringBuilder();

            // フレンドコード入力レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;
        }

		// パース関数: ParseClass_GameSetPartyIDResponse.
		public static IEnumerator ParseClass_GameSetPartyIDResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GameSetPartyIDResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GameSetPartyIDResponse(dictionary, target);
        }

		// パース関数: ParseClass_GameSetPartyIDResponse.
		public static IEnumerator ParseClass_GameSetPartyIDResponse(
            Dictionary<string, object> dictionary,
            GameSetPartyIDResponse target)
        {
            // Two steps: base fields and one int.
            var textBuilder = new System.Text.StringBuilder();

            // 招待コード入力レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// アカウント引き継ぎ招待コードで利用されたかどうか.個別アカウントのみ有効
			ServerResponseParseHelper.ParseInt(dictionary, "is_account_transfer", ref target.is_account_transfer, ref textBuilder);
			// is_account_transfer is read with ParseInt, so the target holds a number, not a bool.
			yield return null;
        }

		// パース関数: ParseClass_GameUpdatePartyFriendResponse.
		public static IEnumerator ParseClass_GameUpdatePartyFriendResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GameUpdatePartyFriendResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GameUpdatePartyFriendResponse(dictionary, target);
        }

		// パース関数: ParseClass_GameUpdatePartyFriendResponse.
		public static IEnumerator ParseClass_GameUpdatePartyFriendResponse(
            Dictionary<string, object> dictionary,
            GameUpdatePartyFriendResponse target)
        {
            // Four steps: base fields and three ints.
            var textBuilder = new System.Text.StringBuilder();

            // フレンド状態更新
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// 通常ミッションクリア数
			ServerResponseParseHelper.ParseInt(dictionary, "regular_mission_clear_num", ref target.regular_mission_clear_num, ref textBuilder);
			// The same key is read as in the mission responses, into this response's own field.
			yield return null;

			// フレンド情報一覧取得クールタイム
			ServerResponseParseHelper.ParseInt(dictionary, "reload_time_friend", ref target.reload_time_friend, ref textBuilder);
			// reload_time_friend and is_update_friend are two independent int reads.
			yield return null;

			// フレンド情報一覧取得可能フラグ
			ServerResponseParseHelper.ParseInt(dictionary, "is_update_friend", ref target.is_update_friend, ref textBuilder);
			yield return null;
        }

		// パース関数: ParseClass_GamePresentListResponse.
		public static IEnumerator ParseClass_GamePresentListResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GamePresentListResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GamePresentListResponse(dictionary, target);
        }

		// パース関数: ParseClass_GamePresentListResponse.
		public static IEnumerator ParseClass_GamePresentListResponse(
            Dictionary<string, object> dictionary,
            GamePresentListResponse target)
        {
            // Two steps: base fields and the present list.
            var textBuilder = new System.Text.StringBuilder();

            // プレゼント一覧レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// プレゼント情報一覧
			ParseStructArray_PresentData(dictionary, "present_list", ref target.present_list, ref textBuilder);
			// present_list goes through ParseStructArray_PresentData, the same helper the receive
			// response below uses.
			yield return null;
        }

		// パース関数: ParseClass_GamePresentRecvResponse.
		public static IEnumerator ParseClass_GamePresentRecvResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GamePresentRecvResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GamePresentRecvResponse(dictionary, target);
        }

		// パース関数: ParseClass_GamePresentRecvResponse.
		public static IEnumerator ParseClass_GamePresentRecvResponse(
            Dictionary<string, object> dictionary,
            GamePresentRecvResponse target)
        {
            // Base fields plus ten keys, eleven yields in total; struct, int and int array reads
            // come in the order the fields are listed.
            var textBuilder = new System.Text.StringBuilder();

            // プレゼント受取レスポンス
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref textBuilder);
			yield return null;

			// ゲーム内通貨[user_data]
			ParseStruct_UserData(dictionary, "user_data", ref target.user_data, ref textBuilder);
			// user_data, stamina, character_get and room_item_get are each a single struct read by
			// its own helper in this partial class.
			yield return null;

			// プレゼント保持上限枚数
			ServerResponseParseHelper.ParseInt(dictionary, "present_num", ref target.present_num, ref textBuilder);
			yield return null;

			// スタミナ情報
			ParseStruct_StaminaData(dictionary, "stamina", ref target.stamina, ref textBuilder);
			yield return null;

			// キャラクター取得結果
			ParseStruct_CharacterGet(dictionary, "character_get", ref target.character_get, ref textBuilder);
			yield return null;

			// キャラクター変換券取得フラグ
			ServerResponseParseHelper.ParseInt(dictionary, "is_character_convert_ticket", ref target.is_character_convert_ticket, ref textBuilder);
			// is_character_convert_ticket is kept as an int flag.
			yield return null;

			// 家具アイテム取得結果
			ParseStruct_RoomItemGet(dictionary, "room_item_get", ref target.room_item_get, ref textBuilder);
			yield return null;

			// プレゼント情報一覧
			ParseStructArray_PresentData(dictionary, "present_list", ref target.present_list, ref textBuilder);
			// Read with the same helper as in the present list response, so both targets hold the
			// same kind of list.
			yield return null;

			// スキルアップ券の数
			ServerResponseParseHelper.ParseInt(dictionary, "skill_up_ticket_num", ref target.skill_up_ticket_num, ref textBuilder);
			yield return null;

			// ハートを送ったフレンドのUserIDリスト
			ServerResponseParseHelper.ParseIntArray(dictionary, "send_heart_user_id_list", ref target.send_heart_user_id_list, ref textBuilder);
			// send_heart_user_id_list is read with ParseIntArray, like tutorial_chara_list in the
			// login response.
			yield return null;

			// 家具通知フラグ
			ServerResponseParseHelper.ParseInt(dictionary, "is_new_room_item", ref target.is_new_room_item, ref textBuilder);
			// Last step; the next MoveNext ends the iterator, and by then target holds every field
			// read above.
			yield return null;
        }

		// パース関数: ParseClass_GameRoomEditStartResponse.
		public static IEnumerator ParseClass_GameRoomEditStartResponse(
			this ServerResponseParseHelper helper,
            Dictionary<string, object> dictionary,
            GameRoomEditStartResponse target)
        {
            // クラスのパース実行
            yield return ParseClass_GameRoomEditStartResponse(dictionary, target);
        }
	}
}
