// The special pieces a big match makes that go off into an effect of their own (SpImpactMagnet, SpImpactPinball),
// set off by the player's touch.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	public class SpecialPieceTests
	{
		// A special piece of this kind made in the middle of the board (as a big match makes one), once it is touchable
		// and no other piece lies under its centre.
		static PuzzlePiece SpecialPiece(PieceParam.eSpecialKindID kind)
		{
			PuzzleRiver.CreateSpecialPieceReq(kind, 1, Vector3.zero);
			PuzzlePiece piece = null;
			Assert.True(Game.RunUntil(() => (piece = PuzzleRiver.GetTouchablePieceList().FirstOrDefault(p => p.kindId == (int)kind)) != null
				&& Physics2D.OverlapPointAll(piece.transform.position, 1 << 15).Length == 1, 60));
			return piece;
		}

		// A magnet piece tapped goes off: the pieces within its range are pulled to it and erased for score, then it goes.
		[Fact]
		public void ATappedMagnetPiecePullsInThePiecesInItsRangeAndErasesThem()
		{
			Round.Start();
			var magnet = SpecialPiece(PieceParam.eSpecialKindID.MagnetBomb);
			ulong score = UiScore.Value;
			// A drag over the one piece is a tap on it.
			Round.Drag(magnet);
			SpImpactMagnet effect = null;
			Assert.True(Game.RunUntil(() => (effect = Object.FindObjectOfType<SpImpactMagnet>()) != null, 10));
			var pulled = Object.FindObjectsOfType<PuzzlePiece>().Where(p => p.isMagnetBombTarget).ToArray();
			Assert.NotEmpty(pulled);
			var center = effect.transform.position;
			var distance = pulled.Select(p => (p.transform.position - center).magnitude).ToArray();
			// Each pulled piece starts within the magnet's range, with 0.2 to spare.
			Assert.All(distance, d => Assert.True(d <= RuleDefinition.piece.m_magnetParam.m_range + 0.2f));
			Engine.Step();
			// One frame later, each one is nearer the centre than it was.
			Assert.True(pulled.Select((p, i) => (p.transform.position - center).magnitude < distance[i]).All(closer => closer));

			Assert.True(Game.RunUntil(() => Object.FindObjectOfType<SpImpactMagnet>() == null, 300), "the magnet stayed");
			Assert.All(pulled, p => Assert.DoesNotContain(p, PuzzleRiver.GetTouchablePieceList()));
			Assert.True(UiScore.Value > score);
		}

		// A pinball piece flicked goes off as a ball that bounces about the board, erasing the pieces it runs over, for its span.
		[Fact]
		public void AFlickedPinballPieceRunsAboutErasingPiecesForItsSpan()
		{
			Round.Start();
			var pinball = SpecialPiece(PieceParam.eSpecialKindID.Pinball);
			ulong score = UiScore.Value;
			var at = Round.Screen(pinball.transform.position);
			Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Began, position = at });
			Engine.Step();
			// One moved frame of 0.2 up and to the right makes the flick.
			var to = Round.Screen(pinball.transform.position + new Vector3(0.2f, 0.2f, 0));
			Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Moved, position = to });
			Engine.Step();
			Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Ended, position = to });
			Engine.Step();
			Input.SetTouches();
			SpImpactPinball ball = null;
			Assert.True(Game.RunUntil(() => (ball = Object.FindObjectOfType<SpImpactPinball>()) != null, 10));
			Assert.DoesNotContain(pinball, PuzzleRiver.GetTouchablePieceList());

			// the only eraser about, it scores for what it runs over; it goes when its span is over
			var start = ball.transform.position;
			float span = RuleDefinition.piece.m_pinballParam.m_span;
			// Span in seconds at 60 frames, less 10. For example, a span of 5 waits 290 frames,
			// and the ball must still be out.
			Game.RunUntil(() => false, (int)(span * 60) - 10);
			Assert.NotNull(Object.FindObjectOfType<SpImpactPinball>());
			Assert.NotEqual(start, ball.transform.position);
			// It must go within 10 frames of its span's end.
			Assert.True(Game.RunUntil(() => Object.FindObjectOfType<SpImpactPinball>() == null, 20), "the ball stayed");
			Assert.True(UiScore.Value > score);
		}
	}
}
