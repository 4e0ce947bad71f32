using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Master data downloaded (encrypted), kept in the zlib cache, checked by version hash, read through the look-ups.
	public class MasterDataTests : IDisposable
	{
		static string Shipped { get { return File.ReadAllText(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data/game/GetMasterData.json")); } }

		// Later loads in this world get the shipped tables again.
		public void Dispose() { Game.Answer("game/GetMasterData", Shipped); }

		// The shipped tables at version v, with a character and a room item in them (numbers as the server sends them).
		static string Tables(string v)
		{
			var root = JsonNode.Parse(Shipped);
			foreach (var e in root["md_base"].AsArray()) e["data"]["mVerSV"] = v;
			root["md_base"][0]["data"]["character_base_list"].AsArray().Add(JsonNode.Parse("{\"id\":99,\"name\":\"Alice\",\"fairytale_id\":3}"));
			root["md_base"][7]["data"]["room_item_base_list"].AsArray().Add(JsonNode.Parse("{\"id\":30,\"name\":\"Sofa\",\"price\":120,\"param_list\":[]}"));
			return root.ToJsonString();
		}

		// The server's answer when the client already has version v of every table (8 of them): only the version hash.
		static string Unchanged(string v)
		{
			var hash = Convert.ToBase64String(MD5.HashData(Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat(v, 8)))));
			return "{\"res_code\":0,\"client_wait\":0,\"md_base\":[{\"name\":\"version_hash\",\"data\":\"" + hash + "\"}]}";
		}

		// As on the next start of the app: a new manager (nothing in memory) loads from the cache, then asks the server.
		static string Restart()
		{
			var old = MasterDataManagerLilith.Instance;
			Assert.True(old != null, "no master data manager in the world");
			Assert.True(Game.RunUntil(() => !ServerWebAccessManager.Instance(SERVER_TYPE.SIM).IsConnecting));
			var go = old.gameObject;
			UnityEngine.Object.Destroy(old);
			Engine.Step();
			go.AddComponent<MasterDataManagerLilith>();
			int before = Game.Server.Requests.Count;
			MasterDataManagerLilith.LoadMasterData(false);
			Assert.True(Game.RunUntilInRealTime(() => MasterDataManagerLilith.Instance.IsValid()), "master data did not become valid");
			lock (Game.Server.Requests) return Game.Server.Requests.Skip(before).Last(c => c.Path.EndsWith("game/GetMasterData.do")).Params["mVer"];
		}

		[Fact]
		public void TablesAreCachedAndReadBackThroughTheLookUps()
		{
			Game.Start();
			Game.Answer("game/GetMasterData", Tables("2"));
			Restart();
			Assert.Equal("Alice", PorthosComm.GetCharacterBase(99).name);

			Game.Answer("game/GetMasterData", Unchanged("2"));
			string mVer = Restart();
			Assert.Contains("\"character\":\"2\"", mVer);
			Assert.Contains("\"room_item\":\"2\"", mVer);
			Assert.Equal(3, PorthosComm.GetCharacterBase(99).fairytale_id);
			Assert.Equal(120, MasterDataManagerLilith.FindRoomItemBase(30).price);
		}

		// A cache file that can't be read is dropped: its table is asked for from scratch (empty version) and downloaded again.
		[Fact]
		public void BrokenCacheFileIsDownloadedAgain()
		{
			Game.Start();
			Game.Answer("game/GetMasterData", Tables("2"));
			Restart();
			File.WriteAllText(Path.Combine(MasterDataManager.GetDocumentsPath(), "character.data"), "not zlib");
			Game.Answer("game/GetMasterData", Tables("3"));
			string mVer = Restart();
			Assert.Contains("\"character\":\"\"", mVer);
			Assert.Contains("\"room_item\":\"2\"", mVer);
			Assert.Equal("Alice", PorthosComm.GetCharacterBase(99).name);
		}
	}
}
