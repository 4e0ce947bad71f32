/*
 * Extends SelfDestructionBase so that an effect removes itself once its animators and particle
 * systems have finished. On each update, the animators count as done when each one is in a state
 * tagged "destroy" on some layer, which also turns off particle looping. The particles count as
 * done when none is still playing, and once both are done ForceDestruction runs. A destroy request
 * fires the "destroyReq" trigger on every animator and stops looping, and reset restores each
 * particle system's original loop flag so a pooled instance can play again.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Framework {
public class SelfDestruction : SelfDestructionBase {
	public Animator[] m_animatorArray;
	public ParticleSystem[] m_particleSystemArray;

	bool[] m_is_loop_effect_array;
	bool m_is_animator_finished = false;
	bool m_is_particle_finished = false;

	// -------------------------------------------
	// protected

	protected override void on_awake() {
		// The children are searched only when both Inspector arrays are empty; if only one array
		// is filled, the other is kept as it is.
		if (m_animatorArray.Length == 0 && m_particleSystemArray.Length == 0) {
			m_animatorArray = GetComponentsInChildren<Animator>();
			m_particleSystemArray = GetComponentsInChildren<ParticleSystem>();
		}

		List<bool> is_loop_effect_list = new List<bool>();
		Array.ForEach(m_particleSystemArray, ps => is_loop_effect_list.Add(ps.loop));
		// The loop flags are saved by index, parallel to m_particleSystemArray, because
		// destroy_req_particle overwrites them and on_reset needs the originals.
		m_is_loop_effect_array = is_loop_effect_list.ToArray();
	}

	protected override void on_update() {
		if (!m_is_animator_finished) {
			// An empty animator array counts as finished at once, because Array.Exists finds
			// nothing.
			m_is_animator_finished = !Array.Exists(m_animatorArray, a => !is_destroy(a));
			
			if (m_is_animator_finished && !m_is_particle_finished && !isDestroyRequested) {
				destroy_req_particle();
			}
		}
		
		if (!m_is_particle_finished) {
			m_is_particle_finished = !Array.Exists(m_particleSystemArray, ps => ps.isPlaying);
		}

		if (m_is_animator_finished && m_is_particle_finished) {
			ForceDestruction();
		}
	}

	protected override void on_destroy_req() {
		destroy_req_animator();
		destroy_req_particle();
	}

	protected void destroy_req_animator() {
		Array.ForEach(m_animatorArray, a => a.SetTrigger("destroyReq"));
	}

	protected void destroy_req_particle() {
		Array.ForEach(m_particleSystemArray, ps => ps.loop = false);
	}

	protected override void on_reset() {
		// An empty array starts out finished, so an effect that has only particles waits only on
		// the particles.
		m_is_animator_finished = m_animatorArray.Length <= 0;
		m_is_particle_finished = m_particleSystemArray.Length <= 0;

		for (int i = 0; i < m_particleSystemArray.Length; i++) {
			m_particleSystemArray[i].loop = m_is_loop_effect_array[i];
		}
	}

	// -------------------------------------------
	// private

	bool is_destroy(Animator in_animator) {
		for (int i = 0; i < in_animator.layerCount; i++) {
			var state_info = in_animator.GetCurrentAnimatorStateInfo(i);
			if (state_info.IsTag("destroy")) return true;
		}
		return false;
	}
}

}
