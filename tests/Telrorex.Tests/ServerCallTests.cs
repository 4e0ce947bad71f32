using System.Linq;
using Framework;
using Telrorex.Network;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Job 2: request -> queue -> HTTP -> JSON -> typed response, through the game's SimServerComm.
	public class ServerCallTests
	{
		[Fact]
		public void GetUrlComesBackAsTypedResponse()
		{
			Game.Start();
			var comm = new GameObject("comm").AddComponent<SimServerComm>();
			CommonGetUrlResponse res = null;
			bool done = false;
			Assert.True(comm.RequestComm(CommonGetUrlRequest.Create((int)CommonGetUrlRequest.ePlatform.ANDROID, "check"), (ok, r) => { done = ok; res = r as CommonGetUrlResponse; }));
			Assert.True(Game.RunUntil(() => done));
			Assert.Equal(Game.Server.BaseUrl, res.url_list.base_url);
			var call = Game.Server.Requests.Last(c => c.Path.EndsWith("common/GetUrl.do"));
			Assert.Equal("2", call.Params["platform"]);
		}
	}
}
