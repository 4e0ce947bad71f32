/*
 * Shows and hides a loading overlay through static calls that forward to the singleton instance,
 * and these calls do nothing when no instance exists. The BoxCollider's enabled flag is the only
 * state: FadeIn turns it on and plays In, FadeOut turns it off and plays Out, and IsPlaying
 * reports it.
 */
using UnityEngine;

namespace Framework
{
	public class LoadingIndicator : SingletonBase<LoadingIndicator>
	{
		[SerializeField] protected UiAnimatorController _rootAnimatorController;
		[SerializeField] protected BoxCollider _collider;

		public static void FadeIn()
		{
			LoadingIndicator li = SingletonBase<LoadingIndicator>.Instance;
			if ( li != null )
			{
				li.fadeIn();
			}
		}

		public static void FadeOut()
		{
			LoadingIndicator li = SingletonBase<LoadingIndicator>.Instance;
			if ( li != null )
			{
				li.fadeOut();
			}
		}

		public static bool IsPlaying
		{
			get {
				LoadingIndicator li = SingletonBase<LoadingIndicator>.Instance;
				if ( li != null )
				{
					return li.isPlaying;
				}
				return false;
			}
		}

		private bool isPlaying
		{
			get { return _collider.enabled; }
		}

		protected override void OnSingletonAwake()
		{
			// Starts hidden, so IsPlaying is false until the first FadeIn; the animator runs at
			// double speed.
			_collider.enabled = false;
			_rootAnimatorController.animator.speed = 2f;
		}

		protected override void OnSingletonDestroy()
		{
		}

		private void Start()
		{

		}

		private void Update()
		{
		}

		protected virtual void fadeIn()
		{
			_collider.enabled = true;
			_rootAnimatorController.Play( eUiAnimation.In );
		}

		protected virtual void fadeOut()
		{
			_collider.enabled = false;
			_rootAnimatorController.Play( eUiAnimation.Out );
		}
	}
}
