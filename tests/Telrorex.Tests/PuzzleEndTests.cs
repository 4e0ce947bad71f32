// The end of a round: the timer runs out, the round stops taking touches and GameClear carries its figures.
using System.Linq;
using Xunit;

namespace Telrorex.Tests
{
	public class PuzzleEndTests
	{
		[Fact]
		public void TimerRunsOutAndTheRoundsFiguresGoToTheServerWithGameClear()
		{
			Round.Start();
			Round.Drag(Round.Row());
			Game.RunUntil(() => false, 5);
			ulong score = UiScore.Value;
			Assert.True(score > 0);
			// Half a second left, so the round ends inside the wait below.
			UiGameTimer.Timer = 0.5f;
			Assert.True(Game.RunUntil(() => !PuzzleCursor.isControllable, 120));
			GameServer.GameServerStandIn.Call clear = null;
			Assert.True(Game.RunUntil(() => (clear = Game.Server.Requests.ToArray().FirstOrDefault(r => r.Path.EndsWith("game/GameClear.do"))) != null, 1800));
			// One row of three: 3 erased and a largest match of 3; the score is the one read
			// before the end.
			Assert.Equal(new[] { "3", "3", score.ToString() }, new[] { clear.Params["erase"], clear.Params["maxMatch"], clear.Params["score"] });
		}
	}
}
