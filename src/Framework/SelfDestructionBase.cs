/*
 * Base component that times an effect's removal and leaves the question of what to wait for to
 * subclasses. Awake and each pop from the pool reset the state. LateUpdate does nothing until an
 * Update has run after that reset; after that it counts the timer down, requests destruction when
 * the timer reaches zero and calls on_update. DestroyReq runs on_destroy_req at most once per
 * reset, and ForceDestruction invokes onDestruction and then returns the object to PoolManager or
 * destroys it.
 */
using UnityEngine;
using Framework.Extension;

namespace Framework {
/// <summary>エフェクトを自動で削除するためのコンポーネント</summary>
public class SelfDestructionBase : MonoBehaviour {

	// -------------------------------------------
	// public

	/// <summary>PoolManager経由で生成したオブジェクト ならば true</summary>
	public bool m_isPool;

	/// <summary>削除処理のタイマー</summary>
	public float timer { get{return m_timer;} set{m_timer = value;} }

	/// <summary>呼ばれてほしいやつ</summary>
	public System.Action onDestruction { get{return m_onDestruction;} set{m_onDestruction = value;} }

	/// <summary>エフェクトを自動破棄されるか</summary>
	public bool isDestroyRequested{ get{return m_is_destroy_requested;} }

	// -------------------------------------------
	// MonoBehaviour methods

	void Awake() {
		// on_awake runs before reset so that a subclass's on_reset can use what on_awake prepared.
		on_awake();
		reset();
	}

	/// <summary>
	/// プールから取り出されると呼ばれる
	/// </summary>
	void OnPopFromPool() {
		reset();
	}

	/// <summary>
	/// プールに戻されると呼ばれる
	/// </summary>
	void OnPushToPool() {
		// Clearing both flags keeps LateUpdate idle while the object sits in the pool.
		m_is_active = false;
		m_is_check_destruction = false;
	}

	void Update() {
		if (m_is_active && !m_is_check_destruction) {
			m_is_check_destruction = true;
		}
	}

	void LateUpdate() {
		if (!m_is_check_destruction) return;

		// A timer of zero or less means no timed removal; a timer of 2.0 loses deltaTime each
		// frame and calls DestroyReq once, on the frame it crosses zero, after which it stays at
		// or below zero.
		if (timer > 0.0f) {
			timer -= Time.deltaTime;
			if (timer <= 0.0f) {
				DestroyReq();
			}
		}

		on_update();
	}

	// -------------------------------------------
	// public methods

	/// <summary>
	/// 削除依頼
	/// </summary>
	public void DestroyReq() {
		// Repeated calls, for example from the timer and from game code, run on_destroy_req only
		// once until the next reset.
		if (!m_is_destroy_requested) {
			m_is_destroy_requested = true;
			on_destroy_req();
		}
	}

	/// <summary>
	/// 強制削除処理
	/// </summary>
	public void ForceDestruction() {
		if (onDestruction != null) onDestruction();

		// Pooled objects go back to the pool only while a PoolManager instance exists; otherwise
		// they are destroyed like non-pooled ones.
		if (m_isPool && (PoolManager.Instance != null)) {
			PoolManager.PushInstance(this.gameObject);
		} else {
			gameObject.CallDestroy();
		}
	}

	// -------------------------------------------
	// private methods

	void reset(){
		on_reset();

		timer = 0.0f;
		m_is_destroy_requested = false;
		m_is_active = true;
		m_is_check_destruction = false;
	}
	
	// -------------------------------------------
	// protected methods

	/// <summary>Awake時に呼ばれる</summary>
	protected virtual void on_awake() {}

	/// <summary>Update時に呼ばれる</summary>
	protected virtual void on_update() {}

	/// <summary>削除依頼受付時に呼ばれる</summary>
	protected virtual void on_destroy_req() {
		// Without an override, a request destroys the object at once; SelfDestruction overrides
		// this so that effects can finish first.
		ForceDestruction();
	}

	/// <summary>自身をリセットする時に呼ばれる</summary>
	protected virtual void on_reset() {}

	// ------------------------------------------- private

	bool m_is_active = false;
	bool m_is_check_destruction = false;
	float m_timer = 0.0f;
	System.Action m_onDestruction = null;
	bool m_is_destroy_requested = false;
}

}
