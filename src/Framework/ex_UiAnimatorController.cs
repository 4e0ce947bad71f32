/*
 * Tracks a UI's open and close animation as Hidden, FadingIn, Stay or FadingOut. Play starts the
 * "In" or "Out" state, and refresh moves the tracked state on once that clip has run: In ends by
 * playing "Stay", and Out ends at Hidden. Every state property calls refresh first, so a query
 * stays current between Updates.
 */
using UnityEngine;

namespace Framework
{
	public enum eUiAnimation
	{
		In,
		Out,
	}

	// UIの開閉アニメーション. Animatorのステート "In" → "Stay" → "Out" を再生し, 状態を返す.
	public class UiAnimatorController : MonoBehaviour
	{
		const string STATE_STAY = "Stay";

		enum eState
		{
			Hidden,
			FadingIn,
			Stay,
			FadingOut,
		}

		[SerializeField]
		Animator	_animator;

		eState	_state = eState.Hidden;
		bool	_pending = false;	// Playの反映待ち.
		int		_playFrame = -1;

		public Animator	animator
		{
			get{
				if( _animator == null ){ _animator = GetComponent<Animator>(); }
				return _animator;
			}
		}

		public bool	IsVisible	{ get{ refresh(); return _state != eState.Hidden; } }
		public bool	IsStay		{ get{ refresh(); return _state == eState.Stay; } }
		public bool	IsFadingIn	{ get{ refresh(); return _state == eState.FadingIn; } }
		public bool	IsFadingOut	{ get{ refresh(); return _state == eState.FadingOut; } }
		// Outを要求したがまだ再生が始まっていない.
		public bool	WillClose	{ get{ refresh(); return _state == eState.FadingOut && _pending; } }

		public void	Play(eUiAnimation e_animation)
		{
			_state = e_animation == eUiAnimation.In ? eState.FadingIn : eState.FadingOut;

			if( animator != null ){
				animator.Play(e_animation.ToString(), -1, 0f);
				// State info read in the same frame may still show the previous state, so refresh
				// waits for a later frame and for the requested state name.
				_pending = true;
				_playFrame = Time.frameCount;
			}
			refresh();
		}

		public void	Rebind()
		{
			if( animator != null ){
				animator.Rebind();
			}
			_state = eState.Hidden;
			_pending = false;
		}

		void Update()
		{
			refresh();
		}

		void	refresh()
		{
			if( _state != eState.FadingIn && _state != eState.FadingOut ){ return; }

			// Animatorが無ければ即座に完了.
			if( animator == null ){
				// With no Animator, the refresh inside Play completes the open or close at once.
				_state = _state == eState.FadingIn ? eState.Stay : eState.Hidden;
				_pending = false;
				return;
			}

			string name = _state == eState.FadingIn ? eUiAnimation.In.ToString() : eUiAnimation.Out.ToString();
			AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
			if( _pending ){
				if( Time.frameCount == _playFrame || !info.IsName(name) ){ return; }
				_pending = false;
			}
			// A normalizedTime below 1 means the clip has not yet finished its first pass.
			if( info.IsName(name) && info.normalizedTime < 1f ){ return; }

			if( _state == eState.FadingIn ){
				_state = eState.Stay;
				animator.Play(STATE_STAY, -1, 0f);
			} else {
				_state = eState.Hidden;
			}
		}
	}
}
