// Job 11: the character's skill: a full gauge, a tap on the skill button, and the skill's effect erasing pieces.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	public class SkillTests
	{
		// Character 1's skill (SkillDef_001): an apple bomb that, after its delay, erases the pieces within its radius.
		[Fact]
		public void AFullGaugeTappedFiresTheSkillAndItsAppleBombErasesThePiecesAroundIt()
		{
			Round.Start();
			UiSkillGauge.targetFillAmount = 1f;
			Assert.True(Game.RunUntil(() => UiSkillGauge.fillAmount >= 1f, 120));
			var button = Object.FindObjectOfType<UiSkillGaugeEventTrigger>().transform.position;
			Input.SetTouches(new Touch { fingerId = 2, phase = TouchPhase.Began, position = Round.Screen(button) });
			Engine.Step();
			Input.SetTouches();
			Assert.True(Game.RunUntil(() => PuzzleSkill.IsImpact(), 300));
			Assert.Equal(0f, UiSkillGauge.targetFillAmount);

			// The pieces well inside and well outside the bomb's radius the frame before it goes off.
			float radius = PuzzleSkill.currentLevelParam.m_appleBombParam.m_radius;
			PuzzlePiece[] inside = null, outside = null;
			ulong score = UiScore.Value;
			Assert.True(Game.RunUntil(() =>
			{
				if (UiScore.Value > score) return true;
				var bomb = Object.FindObjectOfType<Skill001_AppleBomb>();
				if (bomb == null) return false;
				var pieces = PuzzleRiver.GetTouchablePieceList();
				inside = pieces.Where(p => (p.transform.position - bomb.transform.position).magnitude < radius * 0.8f).ToArray();
				outside = pieces.Where(p => (p.transform.position - bomb.transform.position).magnitude > radius * 1.5f).ToArray();
				return false;
			}, 120));
			Assert.NotEmpty(inside);
			Assert.All(inside, p => Assert.DoesNotContain(p, PuzzleRiver.GetTouchablePieceList()));
			Assert.All(outside, p => Assert.Contains(p, PuzzleRiver.GetTouchablePieceList()));
			Assert.Equal(1, PuzzleStatics.playData.m_useSkill);
		}
	}
}
