using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// What the home's windows need around them: the home reached, the server's home data and master data
	// replaced by the test's own, buttons tapped, windows and dialogs found by name.
	static class HomeUi
	{
		public static JsonObject ShippedHome()
		{
			return JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data/game/Home.json"))).AsObject();
		}

		public static JsonObject Chara(int id, int lv, int maxLv, int capCoin, int skillLv = 1)
		{
			return JsonNode.Parse("{\"character_id\":" + id + ",\"lv\":" + lv + ",\"max_level\":" + maxLv + ",\"exp\":5,\"need_exp\":10,\"skill_lv\":" + skillLv +
				",\"skill_exp\":0,\"skill\":{\"lv\":" + skillLv + ",\"max_lv\":5,\"exp\":0,\"need_exp\":10},\"score\":" + (id * 100) +
				",\"review_stage\":1,\"new_flg\":0,\"new_story_flg\":0,\"level_cap\":{\"put_on\":" + (capCoin > 0 ? 1 : 0) +
				",\"need_coin\":" + capCoin + ",\"now_max\":" + maxLv + ",\"next_max\":" + (maxLv + 10) + "}}").AsObject();
		}

		// The home with these characters owned (bases 1..bases in master data), every tutorial seen; reloads as the game does.
		public static JsonObject Home(int bases, int coin, params JsonObject[] owned)
		{
			Game.Start();
			Assert.True(Game.RunUntil(Program.ReachedHome, 6000), "the boot did not reach the home");
			var md = JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data/game/GetMasterData.json"))).AsObject();
			var list = new JsonArray();
			for (int i = 1; i <= bases; i++)
				list.Add(JsonNode.Parse("{\"id\":" + i + ",\"name\":\"Cast" + i + "\",\"fairytale_id\":" + i + ",\"sprite_id\":" + i + ",\"skill_id\":1,\"skill_name\":\"s\",\"skill_description\":\"Skill" + i + "\",\"skill_level_max\":5,\"default_max_level\":20}"));
			var chara = md["md_base"].AsArray().First(t => (string)t["name"] == "character")["data"].AsObject();
			chara["character_base_list"] = list;
			chara["mVerSV"] = "chara" + bases;
			var tale = md["md_base"].AsArray().First(t => (string)t["name"] == "fairytale")["data"].AsObject();
			tale["fairytale_base_list"] = new JsonArray(Enumerable.Range(1, bases).Select(i => JsonNode.Parse("{\"id\":" + i + ",\"name\":\"Tale" + i + "\",\"normal_bgm_name\":\"puzzle_w1\",\"fever_bgm_name\":\"puzzle_fever_w\"}")).ToArray());
			tale["mVerSV"] = "tale" + bases;
			Game.Answer("game/GetMasterData", md.ToJsonString());
			var home = ShippedHome();
			home["user_data"]["use_character_id"] = (int)owned[0]["character_id"];
			home["user_data"]["tutorial_chara_id"] = (int)owned[0]["character_id"];
			home["user_data"]["tutorial_flag"] = long.MaxValue;
			home["user_data"]["coin"] = coin;
			home["characters"] = new JsonArray(owned.Select(o => (JsonNode)o.DeepClone()).ToArray());
			home["enable_character_id_list"] = new JsonArray(Enumerable.Range(1, bases).Select(i => (JsonNode)i).ToArray());
			home["skill_up_ticket_num"] = 2;
			return home;
		}

		public static void Reload(JsonObject home)
		{
			Game.Answer("game/Home", home.ToJsonString());
			bool done = false;
			MasterDataManagerLilith.Instance.LoadMasterData();
			Assert.True(Game.RunUntilInRealTime(() => MasterDataManagerLilith.Instance.IsValid()));
			PorthosComm.Instance.StartCoroutine(Run(PorthosComm.Instance.RequestTopPage(true, false), () => done = true));
			Assert.True(Game.RunUntil(() => done));
		}

		static System.Collections.IEnumerator Run(System.Collections.IEnumerator routine, System.Action then)
		{
			yield return routine;
			then();
		}

		// Opens a window the way the home's menu does: its button's UiHomeClickTrigger pushes the prefab.
		public static T Open<T>(string resource) where T : Component
		{
			var prefab = Resources.Load<GameObject>(resource);
			var button = Object.FindObjectsOfType<UiHomeClickTrigger>().FirstOrDefault(b => b.m_uiPrefab != null && b.m_uiPrefab.name == prefab.name);
			if (button != null) Tap(button.gameObject);
			else HomeManager.PushUiReq(prefab);
			return Window<T>();
		}

		public static T Window<T>() where T : Component
		{
			T w = null;
			Assert.True(Game.RunUntil(() => (w = Object.FindObjectOfType<T>()) != null && (!(w is Framework.UiWindow uw) || uw.Opened)), typeof(T).Name + " did not open");
			return w;
		}

		public static void Tap(GameObject go, int frames = 30)
		{
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			for (int i = 0; i < frames; i++) Engine.Step();
		}

		public static void Tap(Component root, string path, int frames = 30) { Tap(root.transform.Find(path).gameObject, frames); }

		public static string Text(Component root, string path) { return root.transform.Find(path).GetComponent<UILabel>().text; }

		// The dialog open now (by prefab name), answered with the button at path.
		public static string Answer(string dialog, string button)
		{
			GameObject d = null;
			Assert.True(Game.RunUntil(() => (d = GameObject.Find(dialog + "(Clone)")) != null), dialog + " did not open");
			Game.RunUntil(() => d.GetComponent<Framework.UiDialog>().Opened, 300);
			string message = d.transform.Find("Message")?.GetComponent<UILabel>()?.text ?? d.transform.Find("message")?.GetComponent<UILabel>()?.text;
			Tap(d.transform.Find(button).gameObject);
			Assert.True(Game.RunUntil(() => d == null), dialog + " did not close");
			return message;
		}

		// Closes windows with their return buttons, front first.
		public static void Close(params Component[] windows)
		{
			foreach (var w in windows)
			{
				Tap(w, "return_btn");
				Assert.True(Game.RunUntil(() => w == null), w.name + " did not close");
			}
		}

		public static int Calls(string call) { lock (Game.Server.Requests) return Game.Server.Requests.Count(r => r.Path.EndsWith(call + ".do")); }

		// The named button of the open dialog of type T, once it takes clicks.
		public static GameObject ClickableButton<T>(string name) where T : Component
		{
			UIButton button = null;
			Assert.True(Game.RunUntil(() =>
			{
				var dialog = Object.FindObjectOfType<T>();
				button = dialog != null ? dialog.transform.Find(name)?.GetComponent<UIButton>() : null;
				return button != null && button.isEnabled;
			}), "no clickable " + name + " on a " + typeof(T).Name);
			return button.gameObject;
		}

		// A collection event (id 9, root "xmas") in the home data: its files (button decoration, boxes 1 and 2, prize, object
		// frame, objects 1..3, completion banner) are the asset server's shipped ones.
		public const int CollectionEventId = 9;

		public static JsonNode CollectionEventBase(int viewFlg)
		{
			return JsonNode.Parse("{\"is_complete\":0,\"is_enable\":1,\"view_flg\":" + viewFlg + ",\"event_id\":" + CollectionEventId + ",\"new_character_id\":0,\"end_tm\":\"12/25 23:59\"," +
				"\"root\":\"xmas\",\"event_type\":1,\"url_help\":\"http://127.0.0.1/help.html\",\"url_reward\":\"\",\"url_reward_ranking\":\"\",\"unit_str\":\"個\",\"need_heart_num\":1," +
				"\"boost_character_id\":0,\"boost_character_id_list\":[],\"banner\":{\"path\":\"\",\"type\":0,\"action\":0,\"param\":\"\"},\"dialog_flg\":0,\"icon_flg\":1}");
		}

		// The home started again (as after a round) with this home data.
		public static void Restart(JsonObject home)
		{
			Game.Answer("game/Home", home.ToJsonString());
			var old = PorthosHome.Instance;
			HomeManager.ChangeHome(Telrorex.Home.eStartup.Home);
			Assert.True(Game.RunUntil(() => old == null && PorthosHome.Instance != null && Game.AtHome(), 3000), "the home did not restart");
		}

		// The device's back key, pressed for one frame.
		public static void Back(int frames = 30)
		{
			Input.SetKey(KeyCode.Escape, true);
			Engine.Step();
			Input.SetKey(KeyCode.Escape, false);
			for (int i = 0; i < frames; i++) Engine.Step();
		}

		// A travel event (id 12, root "trip", one heart a round) in the home data: its files (button decoration, area maps,
		// stage cast icon, clear cells) are the asset server's shipped ones.
		public const int TravelEventId = 12;

		public static JsonNode TravelEventBase()
		{
			return JsonNode.Parse("{\"is_complete\":0,\"is_enable\":1,\"view_flg\":1,\"event_id\":" + TravelEventId + ",\"new_character_id\":0,\"end_tm\":\"8/31 23:59\"," +
				"\"root\":\"trip\",\"event_type\":3,\"url_help\":\"\",\"url_reward\":\"\",\"url_reward_ranking\":\"\",\"unit_str\":\"\",\"need_heart_num\":1," +
				"\"boost_character_id\":0,\"boost_character_id_list\":[],\"banner\":{\"path\":\"\",\"type\":0,\"action\":0,\"param\":\"\"},\"dialog_flg\":0,\"icon_flg\":1}");
		}
	}
}
