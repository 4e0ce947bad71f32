/*
 * Scene singleton that clears the story title on awake and places the skill gauge and menu button
 * prefabs on opposite sides, following the rule setting for the skill button position. Nothing is
 * placed when RuleManager or PuzzleContainer has no instance.
 */
using UnityEngine;
using Telrorex;



namespace Telrorex
{
	public class UiPuzzle : Framework.SingletonBase<UiPuzzle>
	{
		public Transform m_left;
		public Transform m_right;

		/// <summary>
		/// Write-only; a set does nothing when the singleton or its label is absent.
		/// </summary>
		public static string storyTitle
		{
			set {
				if (Instance != null && Instance.m_storyTitleLabel != null) Instance.m_storyTitleLabel.text = value;
			}
		}

		[Space(8)]
		public UILabel m_storyTitleLabel;

		protected override void OnSingletonAwake()
		{
			if (m_storyTitleLabel != null) m_storyTitleLabel.text = string.Empty;

			if (RuleManager.Instance == null) {
				return;
			}

			if (PuzzleContainer.Instance == null) {
				return;
			}

			var tmp_leftTransform = RuleManager.skillButtonPosition == RuleManager.eSkillButtonPosition.Left ? m_left : m_right;
			var tmp_rightTransform = tmp_leftTransform == m_left ? m_right : m_left;

			PuzzleContainer.Create(PuzzleContainer.ePrefab.UiSkillGauge, tmp_leftTransform);
			PuzzleContainer.Create(PuzzleContainer.ePrefab.UiMenuButton, tmp_rightTransform);
		}
		protected override void OnSingletonDestroy() {}
	}
}
