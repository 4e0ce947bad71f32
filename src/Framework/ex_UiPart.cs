/*
 * A UI sub-element that prepares itself in steps and then plays open and close animations on its
 * animator controllers. Start queues seq_Prepare on _seqMode, and Update advances that mode each
 * frame through seq_PrepareWait and seq_Prepared into seq_main. _updateMode is advanced only from
 * seq_main, so the open and close wait steps make progress only after preparation has finished.
 * Subclasses hook in through the protected virtual callbacks.
 */
using UnityEngine;
using Framework.Tools;
using System.Collections.Generic;

namespace Framework
{
	public class UiPart : UiBehaviour
	{
		bool	_selfPrepared = false;
		protected	bool	selfPrepared
		{
			get{ return _selfPrepared; }
			set{ _selfPrepared = value; }
		}
		
		[SerializeField]
		protected	List<UiAnimatorController>	_animatorControllers = new List<UiAnimatorController>();
		[SerializeField]
		private	bool	_PlayAnimationOnPrepared = true;
		public	bool	PlayAnimationOnPrepared
		{
			get{ return _PlayAnimationOnPrepared; }
			set{ _PlayAnimationOnPrepared = value; }
		}

		/// <summary>
		/// Setting isActive also opens or closes the part, but only once selfPrepared is true;
		/// before that only the base flag changes.
		/// </summary>
		public override bool	isActive
		{
			set{
				base.isActive = value;

				if( _selfPrepared==true ){
					if( value==true ){
						Open();
					} else {
						Close();
					}
				}
			}
		}
		public override bool	Touchable
		{
			get{
				// Touch is refused while inactive, before self-preparation, or while any
				// controller is about to close, is fading out or is not visible. With no
				// controllers, only these first checks and the base rule apply.
				if( isActive==false || selfPrepared==false ){ return false; }

				foreach( UiAnimatorController ctrl in _animatorControllers )
				{
					if( ctrl.WillClose )	{ return false; }
					if( ctrl.IsFadingOut )	{ return false; }
					if( ctrl.IsVisible==false ){ return false; }
				}

				return base.Touchable;
			}
		}
		
		TinyMode	_seqMode = new TinyMode();
		TinyMode	_updateMode = new TinyMode();

		// ================ //
		void Awake()
		{
			foreach( UiAnimatorController a in _animatorControllers )
			{
				// Advances each animator by zero time so its starting state is applied before the
				// first frame is drawn.
				a.animator.Update(0f);
			}
			
			UiAwake();
		}
		void OnEnable()
		{
			UiOnEnable();
		}
		void OnDisable()
		{
			UiOnDisable();
		}
		void Start()
		{
			// Preparation starts here, and Update then advances it each frame through _seqMode.
			_seqMode.Req(seq_Prepare);
		}
		void Update()
		{
			_seqMode.Exec(Time.deltaTime);
		}
		private void OnDestroy()
		{
			UiOnDestroy();
		}
		public override void Open()
		{
			// Only a finished open is ignored, because Opened is set only by md_open_wait. A
			// second call while the open animation is still running restarts the open mode.
			if( Opened ){
				return ;
			}
			this.Closed = false;
			
			this.UiOnOpen();
			
			_updateMode.ReqExec(md_open);
		}
		public override void Close()
		{
			// In the same way, a close that is still animating can be requested again, since
			// Closed is set only by md_close_wait.
			if( Closed ){
				return ;
			}

			this.UiOnClose();

			_updateMode.ReqExec(md_close);
		}
		// ================ //
		protected virtual void	UiAwake(){}
		/// <summary>
		/// The default marks the part ready at once. An override that leaves selfPrepared false
		/// must set it later, or seq_PrepareWait keeps waiting.
		/// </summary>
		protected virtual void	onStartPreparing(){
			selfPrepared = true;
		}
		protected virtual void	onPrepare(){}
		protected virtual void	onPrepared(){}
		protected virtual void	UiStart(){}
		protected virtual void	UiUpdate(){}
		protected virtual void	UiOnDestroy(){}
		protected virtual void	UiOnEnable(){}
		protected virtual void	UiOnDisable(){}
		protected virtual void	UiOnOpen(){}
		protected virtual void	UiOnClose(){}
		
		// ================ //
		protected virtual void	playOpenAnimation()
		{
			foreach( UiAnimatorController c in _animatorControllers )
			{
				c.Play(eUiAnimation.In);
			}
		}
		protected virtual void	playCloseAnimation()
		{
			foreach( UiAnimatorController c in _animatorControllers )
			{
				c.Play(eUiAnimation.Out);
			}
		}
		
		//----------
		void	seq_Prepare()
		{
			this.onStartPreparing();
			
			_seqMode.ReqExec(seq_PrepareWait);
		}
		void	seq_PrepareWait()
		{
			// onPrepare runs on each pass through this wait step, not just once.
			this.onPrepare();

			bool	ready = true;

			if( selfPrepared==false ){
				ready = false;
			}

			if( ready ){
				_seqMode.ReqExec(seq_Prepared);
			}
		}
		void	seq_Prepared()
		{
			this.Prepared = true;
			
			this.onPrepared();
			
			UiStart();
			
			_seqMode.ReqExec(seq_main);
		}
		void	seq_main()
		{
			_updateMode.Exec(Time.deltaTime);
			
			this.UiUpdate();
		}
		// ================ //
		// MODE: Open
		void	md_open()
		{
			this.Closed = false;

			this.playOpenAnimation();

			_updateMode.ReqExec(md_open_wait);
		}
		// MODE: OpenWait
		void	md_open_wait()
		{
			// Opened is set only when every controller reports IsStay. With no controllers, it is
			// set on the first pass.
			bool	ready = true;

			foreach( UiAnimatorController ctrl in _animatorControllers )
			{
				if( ctrl.IsStay==false ){
					ready = false;
					break;
				}
			}

			if( ready ){
				this.Opened = true;

				// Requests no further step, so nothing runs until the next Open or Close.
				_updateMode.Req(null);
			}
		}
		// MODE: Close
		void	md_close()
		{
			this.Opened = false;

			this.playCloseAnimation();

			_updateMode.ReqExec(md_close_wait);
		}
		// MODE: CloseWait
		void	md_close_wait()
		{
			bool	ready = true;

			foreach( UiAnimatorController ctrl in _animatorControllers )
			{
				// Closed is set only once no controller is visible.
				if( ctrl.IsVisible==true ){
					ready = false;
				}
			}

			if( ready ){
				this.Closed = true;

				_updateMode.Req(null);
			}
		}
	}
}
