/*
 * Relays SkillMagnetByEffectBegin to Begin on the linked SkillMagnetByEffect, so a caller on this
 * object can start the effect.
 */
using UnityEngine;
using Framework;
using Telrorex.sound;

namespace Telrorex
{
	public class SkillMagnetByEffectActivator : MonoBehaviour
	{
		public SkillMagnetByEffect m_skillMagnetByEffect;

		public void SkillMagnetByEffectBegin()
		{
			m_skillMagnetByEffect.Begin();
		}
	}
}
