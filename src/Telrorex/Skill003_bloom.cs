/*
 * Staggers a set of bloom animations in and then back out. After a reset, each update with no
 * destroy request counts a timer down. Every m_apperInterval seconds it triggers startReq on the
 * next queued animator, in array order, and pushes it on a stack. Half a second after the queue
 * empties, a destroy request follows. The animators are then popped in reverse order with
 * destroyReq at m_disappearInterval steps. Once the last popped animation finishes, the object is
 * forcibly destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;

namespace Telrorex
{
	public class Skill003_bloom : SelfDestructionBase {

		public float m_apperInterval;
		public float m_disappearInterval;
		public Animator[] m_animatorArray;
		public ParticleSystem[] m_particleArray;

		Queue<Animator> m_waitingAnimatorQueue = new Queue<Animator> ();
		Stack<Animator> m_playedAnimatorStack = new Stack<Animator> ();
		float m_animIntervalTimer;
		List<ParticleSystem> m_loopParticleList = new List<ParticleSystem>();

		IEnumerator routine_destroy_req(float in_delay) {
			yield return new WaitForSeconds (in_delay);

			DestroyReq ();
		}
		IEnumerator routine_destroy_wait(Animator in_animator) {
			for (;;) {
				if (in_animator.IsAnimationFinished ()) {
					break;
				}
				yield return null;
			}
			base.ForceDestruction ();
		}

		override protected void on_awake() {
			// Records which particle systems loop at awake, so on_reset can turn looping back on
			// for them on every reuse.
			foreach (ParticleSystem p in m_particleArray) {
				if (p != null) {
					if (p.loop == true) {
						m_loopParticleList.Add (p);
					}
				}
			}
		}

		override protected void on_update() {
			if (false == isDestroyRequested) {

				if (m_waitingAnimatorQueue.Count > 0) {
					m_animIntervalTimer -= Util.deltaTime;
					if (m_animIntervalTimer <= 0) {

						Animator animator = m_waitingAnimatorQueue.Dequeue ();
						animator.SetTrigger ("startReq");

						m_playedAnimatorStack.Push (animator);

						// The reset sets the timer to 0, so the first animator fires on the first
						// update after it and later ones wait the full interval.
						m_animIntervalTimer = m_apperInterval;
						if (m_waitingAnimatorQueue.Count <= 0) {
							StartCoroutine (routine_destroy_req (0.5f));
						}
					}
				}
			} else {
				// The stack reverses the order: animators that open as A, B, C close as C, B, A.
				if (m_playedAnimatorStack.Count > 0) {
					m_animIntervalTimer -= Util.deltaTime;
					if (m_animIntervalTimer <= 0) {

						Animator animator = m_playedAnimatorStack.Pop ();
						animator.SetTrigger ("destroyReq");

						m_animIntervalTimer = m_disappearInterval;
						if (m_playedAnimatorStack.Count <= 0) {
							// The coroutine waits only on the last animator popped.
							StartCoroutine (routine_destroy_wait (animator));
						}
					}
				}
			}
		}

		override protected void on_destroy_req(){
			// A zero timer lets the first animator close on the next update.
			m_animIntervalTimer = 0;

			foreach (ParticleSystem p in m_particleArray) {
				if (p != null) {
					p.Stop ();
					// Particles stop and hide at once, while animators close one by one.
					p.gameObject.SetActive( false );
				}
			}
		}

		override protected void on_reset() {
			// Refills the queue from m_animatorArray, skipping nulls, and reactivates the
			// particles so a pooled instance replays from the start.
			m_animIntervalTimer = 0;

			m_waitingAnimatorQueue.Clear ();
			m_playedAnimatorStack.Clear ();

			foreach( Animator a in m_animatorArray ) {
				if (a != null) {
					m_waitingAnimatorQueue.Enqueue (a);
				}
			}
			m_loopParticleList.ForEach (
				(ParticleSystem p) => {
				p.loop = true;
			}
			);
			foreach (ParticleSystem p in m_particleArray) {
				if (p != null) {
					p.gameObject.SetActive( true );
				}
			}
		}
	}
}
