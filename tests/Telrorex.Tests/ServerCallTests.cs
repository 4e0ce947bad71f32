using System.Linq;
using System.Text;
using Framework;
using Telrorex.Network;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Request -> queue -> HTTP -> JSON -> typed response, through the game's SimServerComm.
	public class ServerCallTests
	{
		const string Agreement = "common/UserAgreement";

		[Fact]
		public void GetUrlComesBackAsTypedResponse()
		{
			Game.Start();
			var comm = new GameObject("comm").AddComponent<SimServerComm>();
			CommonGetUrlResponse res = null;
			bool done = false;
			// ANDROID goes out as platform "2".
			Assert.True(comm.RequestComm(CommonGetUrlRequest.Create((int)CommonGetUrlRequest.ePlatform.ANDROID, "check"), (ok, r) => { done = ok; res = r as CommonGetUrlResponse; }));
			Assert.True(Game.RunUntil(() => done));
			Assert.Equal(Game.Server.BaseUrl, res.url_list.base_url);
			var call = Game.Server.Requests.Last(c => c.Path.EndsWith("common/GetUrl.do"));
			Assert.Equal("2", call.Params["platform"]);
		}

		// An answer the game can't use (res_code -1, or a body cut short) opens the retry dialog; its retry button sends the call again.
		[Theory]
		[InlineData("{\"res_code\":-1,\"client_wait\":0}")]
		[InlineData("{\"res_code\":0,\"user_agreement\":\"cut sh")]
		public void UnusableAnswerOpensRetryDialogAndRetrySendsTheCallAgain(string answer)
		{
			Game.Start();
			Game.Answer(Agreement, answer);
			int before = HomeUi.Calls(Agreement);
			bool? success = null;
			ServerWebResponse res = null;
			Assert.True(new GameObject("comm").AddComponent<SimServerComm>().RequestComm(CommonUserAgreementRequest.Create(), (ok, r) => { success = ok; res = r; }));
			// Waits for the retry dialog. While it is open the call has been sent once, and the
			// callback has not run.
			var retry = HomeUi.ClickableButton<Dialog2Buttons>("right_btn");
			Assert.Equal(before + 1, HomeUi.Calls(Agreement));
			Assert.Null(success);

			// The usable answer replaces the bad one before retry, so the resend is the call that
			// succeeds.
			Game.Answer(Agreement, "{\"res_code\":0,\"client_wait\":0,\"user_agreement\":\"agreed\"}");
			retry.SendMessage("OnClick");
			Assert.True(Game.RunUntil(() => success != null));
			Assert.True(success);
			Assert.Equal("agreed", ((CommonUserAgreementResponse)res).user_agreement);
			Assert.Equal(before + 2, HomeUi.Calls(Agreement));
		}

		// A refusal (positive res_code) opens the one-button error dialog; closing it hands the failure to the caller, no resend.
		[Fact]
		public void RefusedCallOpensErrorDialogAndReportsFailure()
		{
			Game.Start();
			Game.Answer(Agreement, "{\"res_code\":10,\"client_wait\":0}");
			int before = HomeUi.Calls(Agreement);
			bool? success = null;
			ServerWebResponse res = null;
			new GameObject("comm").AddComponent<SimServerComm>().RequestComm(CommonUserAgreementRequest.Create(), (ok, r) => { success = ok; res = r; });
			var ok_btn = HomeUi.ClickableButton<DialogButton>("center_btn");
			Assert.Null(success);
			// Only closing the dialog runs the callback with failure. The call is not sent again.
			ok_btn.SendMessage("OnClick");
			Assert.True(Game.RunUntil(() => success != null));
			Assert.False(success);
			Assert.Equal(10, res.res_code);
			Assert.Equal(before + 1, HomeUi.Calls(Agreement));
		}

		// Parse rules: numbers arrive as strings (allString) and still fill int/long fields, a missing key is reported
		// in the builder and leaves the field alone, arrays of arrays keep their shape (empty inner arrays too).
		[Fact]
		public void ParseRules()
		{
			// True is allString. "7" and "1" are strings that must still fill int fields.
			// 86400000000 exceeds int but fits long. The empty middle array must survive as an
			// empty array, and the last object has no title.
			var json = new ServerSimpleJSONAsync("{\"missions\": [[{\"id\":\"7\", \"level\": 3 ,\"remain_time_milli\":86400000000,\"title\":\"a\"}],\n [],\n [{\"id\":-2,\"level\":\"1\",\"remain_time_milli\":5\n}]]}", true);
			// parseAsync is an enumerator; draining it runs the whole parse before the result is
			// read.
			for (var e = json.parseAsync(); e.MoveNext();) { }
			Assert.Null(json.Exception);
			MissionData[][] missions = null;
			var sb = new StringBuilder();
			ServerResponseParseHelperExtension.ParseStructArrayArray_MissionData(json.ResultDictionary, "missions", ref missions, ref sb);

			Assert.Equal(new[] { 1, 0, 1 }, missions.Select(m => m.Length));
			Assert.Equal((7, 3, 86400000000L, "a"), (missions[0][0].id, missions[0][0].level, missions[0][0].remain_time_milli, missions[0][0].title));
			Assert.Equal((-2, 1, 5L, (string)null), (missions[2][0].id, missions[2][0].level, missions[2][0].remain_time_milli, missions[2][0].title));
			// The missing title is reported, while an id given as a string is converted without
			// error.
			Assert.Contains("convert error title", sb.ToString());
			Assert.DoesNotContain("convert error id", sb.ToString());
		}
	}
}
