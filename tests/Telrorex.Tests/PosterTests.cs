using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Job 19 (posters): the poster select from the home's mission top, with the server's posters and their covers from the asset server.
	public class PosterTests
	{
		internal static string Poster(int id, int open, int active)
		{
			return "{\"id\":" + id + ",\"difficulty\":1,\"message\":\"Story" + id + "\",\"cast_name\":\"Cast\",\"is_open\":" + open + ",\"is_active\":" + active +
				",\"is_active_once\":0,\"is_clear\":0,\"comp_prize_type\":1,\"comp_prize_id\":0,\"comp_prize_num\":100,\"clear_mission_id_list\":[],\"poster_mission_list\":[" +
				"{\"id\":1,\"title\":\"m1\",\"message\":\"Play\",\"count_type\":1,\"is_clear\":0,\"value\":0,\"clear_value\":3,\"prize_type\":1,\"prize_id\":0,\"prize_num\":10}," +
				"{\"id\":2,\"title\":\"m2\",\"message\":\"Score\",\"count_type\":2,\"is_clear\":1,\"value\":5,\"clear_value\":5,\"prize_type\":1,\"prize_id\":0,\"prize_num\":10}]}";
		}

		static string Posters(string list) { return "{\"res_code\":0,\"poster_mission_new_num\":0,\"mission_num\":2,\"clear_mission_num\":1,\"poster_list\":[" + list + "]}"; }

		// The covers of posters 999 (the first) and 1 on the asset server and in the download list, read again as the title tap reads it.
		internal static void ServeCovers()
		{
			const string dir = "Assets/AssetBundleRes/Poster/Cover/";
			string piece(int n) => "{\"name\":\"piece" + n + "\",\"components\":[{\"type\":\"Telrorex.PosterCoverPiece\",\"fields\":{\"m_numLabel\":{\"ref\":\"piece" + n + "/num\"}}}]," +
				"\"children\":[{\"name\":\"num\",\"components\":[{\"type\":\"UILabel\",\"fields\":{\"text\":\"" + n + "\"}}]},{\"name\":\"panel\",\"components\":[{\"type\":\"UIWidget\"}," +
				"{\"type\":\"UnityEngine.Animator\",\"fields\":{\"defaultState\":\"stay\",\"states\":{\"stay\":{\"loop\":true},\"clear\":{\"length\":0.5}},\"transitions\":{\"clear\":\"clear\"}}}]}]}";
			string server = ABD.PATCH_SERVER_URL.Substring(Game.Server.BaseUrl.Length);
			var names = new[] { "Cover999", "Cover01" };
			foreach (var name in names)
			{
				var ms = new MemoryStream();
				using (var zip = new System.IO.Compression.ZipArchive(ms, System.IO.Compression.ZipArchiveMode.Create, true))
				using (var w = new StreamWriter(zip.CreateEntry(name.ToLowerInvariant() + ".prefab.json").Open()))
					w.Write("{\"name\":\"" + name + "\",\"components\":[{\"type\":\"Telrorex.PosterCover\"}],\"children\":[" + piece(1) + "," + piece(2) + "]}");
				Game.Serve(server + (dir + name + ".prefab").ToLowerInvariant(), ms.ToArray());
			}
			var list = File.ReadAllText(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data/jp/WebPlayer/1", ABD.DOWNLOAD_TEXT_FILE)).TrimEnd() + "\n" +
				string.Join("\n", names.Select(k => "asset|" + k + "|prefab|" + dir + "|poster|md5" + k + "|0|poster")) + "\n";
			Game.Serve(server + ABD.DOWNLOAD_TEXT_FILE, System.Text.Encoding.UTF8.GetBytes(list));
			bool done = false;
			PorthosComm.Instance.StartCoroutine(Run(DownloadUtil.FirstDownload(AssetBundleData.eMODE.DOWNLOAD, false), () => done = true));
			Assert.True(Game.RunUntil(() => done), "the download list was not read");
		}

		static System.Collections.IEnumerator Run(System.Collections.IEnumerator routine, System.Action then)
		{
			yield return routine;
			then();
		}

		// The first poster is worn; the next one is opened when first shown (PosterOpen) and worn on the challenge (PosterSwitch).
		[Fact]
		public void PosterSelectOpensSwitchesAndClosesFromTheHome()
		{
			var home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			home["first_mission_clear_flg_list"] = new JsonArray(0, 0, 1);	// the first poster done: others may be taken
			HomeUi.Reload(home);
			ServeCovers();
			Game.Answer("game/MissionList", "{\"res_code\":0,\"regular_mission_list\":[],\"daily_mission_list\":[],\"limited_mission_list\":[],\"poster_list\":[" + Poster(999, 1, 1) + "," + Poster(1, 0, 0) +
				"],\"regular_mission_clear_num\":0,\"limited_mission_clear_num\":0,\"daily_mission_sale_flg\":0,\"critic_event\":{\"enable\":0,\"event_type\":0,\"name\":\"\",\"end_tm\":\"\"},\"limited_mission_end_tm\":\"\",\"is_new_limited_mission\":0}");
			var top = HomeUi.Open<HomeMissionTop>("Prefabs/UI/Home/HomeMissionTop");
			Assert.True(top.transform.Find("poster/new").gameObject.activeSelf);		// poster 1 not opened yet
			HomeUi.Tap(top, "poster");
			var select = HomeUi.Window<HomeMakePosterSelect>();
			Assert.Equal("[No.0] Story999", HomeUi.Text(select, "story/text"));
			Assert.NotNull(select.transform.Find("poster/Cover999(Clone)"));
			Assert.False(select.transform.Find("prev").gameObject.activeSelf);
			Assert.False(select.transform.Find("challenge").gameObject.activeSelf);	// worn already

			Game.Answer("game/PosterOpen", Posters(Poster(999, 1, 1) + "," + Poster(1, 1, 0)));
			HomeUi.Tap(select, "next");
			Assert.True(Game.RunUntil(() => HomeUi.Calls("game/PosterOpen") == 1));
			Assert.Equal("1", Game.Server.Requests.Last(c => c.Path.EndsWith("game/PosterOpen.do")).Params["poster_id"]);
			Assert.True(Game.RunUntil(() => !top.transform.Find("poster/new").gameObject.activeSelf));
			Assert.Equal("[No.1] Story1", HomeUi.Text(select, "story/text"));
			Assert.NotNull(select.transform.Find("poster/Cover01(Clone)"));
			Assert.True(select.transform.Find("challenge/button").GetComponent<UIButton>().isEnabled);
			Assert.False(select.transform.Find("poster/Cover01(Clone)/piece2").gameObject.activeSelf);	// its cleared mission's piece is off

			Game.Answer("game/PosterSwitch", Posters(Poster(999, 1, 0) + "," + Poster(1, 1, 1)));
			HomeUi.Tap(select, "challenge/button");
			HomeUi.Answer("DialogYesNo", "right_btn");
			Assert.True(Game.RunUntil(() => !select.transform.Find("challenge").gameObject.activeSelf));
			Assert.Equal("1", Game.Server.Requests.Last(c => c.Path.EndsWith("game/PosterSwitch.do")).Params["poster_id"]);

			HomeUi.Close(select, top);
			Assert.True(Game.RunUntil(Game.AtHome));
		}
	}
}
