/*
 * A top-level UI window that plays open and close sequences across its own animator controllers
 * and the UiPart children it collects. It does this only after everything it depends on is ready.
 * Start gathers parts and resources and queues seq_Prepare. _seqMode then waits for selfPrepared,
 * the sound loader, every resource and every active part. seq_Prepared starts BGM, instantiates
 * extra UI, adds collider and button helpers and opens if configured. seq_main then drives
 * _updateMode. Open and Close also tell the shared untouchable wall to fade its background in or
 * out. The open and close modes finish only when both the controllers and the active parts have
 * settled.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.Tools;

namespace Framework
{
	public class UiWindow : UiBehaviour
	{
		[Header("- SyncComponents")]
		[SerializeField]
		SoundLoader _soundLoader;
		[SerializeField]
		BGM			_BGM;
		[SerializeField]
		UiInstantiator _UiInstantiator;

		// ウィンドウ展開中にタッチ不可にする.
		[SerializeField]
		bool		_PreventTouchDuringInAnimation = false;

		bool	_selfPrepared = false;
		protected	bool	selfPrepared
		{
			get{ return _selfPrepared; }
			set{ _selfPrepared = value; }
		}

		[SerializeField]
		protected	List<UiAnimatorController>	_animatorControllers = new List<UiAnimatorController>();

		[Header("- Options")]
		[SerializeField]
		private	bool	_PlayAnimationOnPrepared = true;
		public	bool	PlayAnimationOnPrepared
		{
			get{ return _PlayAnimationOnPrepared; }
			set{ _PlayAnimationOnPrepared = value; }
		}

		public	bool	PreventTouchDuringInAnimation
		{
			get{ return _PreventTouchDuringInAnimation; }
			set{ _PreventTouchDuringInAnimation = value; }
		}

		[SerializeField]
		private	bool		_PlayOpenSE	= true;
		[SerializeField]
		private	bool		_PlayCloseSE = true;

		[Space(10)]

		
		TinyMode	_seqMode = new TinyMode();
		TinyMode	_updateMode = new TinyMode();
		
		
		// 子供のリストコンテナ.
		protected	List<ResourceBehavior>	_resource_list = new List<ResourceBehavior>();
		protected	List<UiPart>			_part_list = new List<UiPart>();
		protected	List<UiHelper_Button>	_button_list = new List<UiHelper_Button>();

		// Properties
		// ================ //
		public UiPart[]	Parts
		{
			get{ return _part_list.ToArray(); }
		}
		public UiHelper_Button[]	Buttons
		{
			get{ return _button_list.ToArray(); }
		}
		

		/// <summary>
		/// The first controller is treated as the main one; this is null when the list is empty.
		/// </summary>
		public UiAnimatorController MainAnimatorController
		{
			get{ return _animatorControllers.Count>0 ? _animatorControllers[0] : null; }
		}

		/** タッチの受付中ならtrue. */
		public	override bool	Touchable
		{
			get{
				if( isActive==false || selfPrepared==false ){ return false; }

				foreach( UiAnimatorController ctrl in _animatorControllers )
				{
					if( ctrl.WillClose )	{ return false; }
					if( ctrl.IsFadingOut )	{ return false; }
						
					// A visible controller passes, unless touch is prevented during the in
					// animation and that controller is still fading in. A controller that is not
					// visible always refuses touch.
					if( ctrl.IsVisible==true ){
						if( PreventTouchDuringInAnimation==false ? true : ctrl.IsFadingIn==false ){ // IsFadingIn
							continue;
						}
					}
					return false;
				}

				// Any active part that refuses touch blocks the whole window; inactive parts are
				// ignored.
				foreach( UiPart ctrl in _part_list )
				{
					if( ctrl.isActive==true ){
						if( ctrl.Touchable==false ){ return false; }
					}
				}
				return base.Touchable;
			}
		}

		// ================ //
		
		// ================ //
		// Open
		public override void	Open()
		{
			// 背面UI対策.
			UiManager.UntouchableWall.FadeInBackground(this.gameObject);
			
			// Unlike UiPart.Open, there is no Opened guard, so each call reruns the wall fade-in
			// and restarts the open mode.
			this.UiOnOpen();

			_updateMode.ReqExec(md_open);
		}
		// Close
		public override void	Close()
		{
			// 背面UI対策.
			UiManager.UntouchableWall.FadeOutBackground(this.gameObject);
			
			// Close likewise always asks the wall to fade out. When this window is the top entry,
			// the wall moves to the next UI below or fades away.
			this.UiOnClose();

			_updateMode.ReqExec(md_close);
		}
		// ================ //
		
		// ================ //
		void Awake()
		{
			// Buttons are listed in Awake, so GetButton works before Start.
			// AddSystemComponentsToChildren lists them again after adding helpers.
			this.updateButtonList();
			UiAwake();
		}
		void OnEnable()
		{
			this.UiOnEnable();
			
			// Re-enabling a window that has already prepared replays the open animation. A first
			// enable does nothing here because Prepared is still false.
			if( this.Prepared==true ){
				this.playOpenAnimation();
			}
		}
		void OnDisable()
		{
			this.UiOnDisable();
		}
		void Start()
		{
			// Parts and resources are collected before preparation begins. Parts instantiated
			// later are added in seq_Prepared.
			this.updatePartList();
			this.updateResourceList();
			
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
		
		// 指定した型のUiPartを返す.
		public T	GetPart<T>() where T : UiPart
		{
			// Returns the first part of type T, inactive children included, or null.
			foreach( UiPart a in _part_list )
			{
				if( a is T ){
					return a as T;
				}
			}
			
			return default(T);
		}
		public UiHelper_Button	GetButton(eButton kind)
		{
			// Returns the first button of that kind, or null.
			return _button_list.Find(a => a.Kind == kind);
		}
		public UiHelper_Button[]	GetButtons(eButton kind)
		{
			return _button_list.FindAll(a => a.Kind==kind).ToArray();
		}
		
		// すべての子供にも必要なコンポーネントを付加
		public void	AddSystemComponentsToChildren()
		{
			// UiCollider
			foreach( Collider a in GetComponentsInChildren<Collider>(true) )
			{
				GameObject	obj = a.gameObject;
				UiCollider	uicol = obj.GetComponent<UiCollider>();
				// Only newly added colliders get the touch check; a UiCollider that already exists
				// keeps its own callback.
				if( !uicol ){
					uicol = obj.AddComponent<UiCollider>();
					uicol.CheckOnTouchable = callbackCheckOnTouchable;
				}
			}
			// UiButton
			foreach( UIButton a in GetComponentsInChildren<UIButton>(true) )
			{
				GameObject	obj = a.gameObject;
				UiHelper_Button	btn = obj.GetComponent<UiHelper_Button>();
				if( !btn ){
					btn = obj.AddComponent<UiHelper_Button>();
				}
			}
			updateButtonList();
		}

		bool callbackCheckOnTouchable()
		{
			// Touch is allowed only when the scene manager is done and UiManager is not running a
			// command. Otherwise the result is false, whatever the window state.
			return (SceneManager.IsDone && !UiManager.IsExecutingCommand) ? Touchable : false;
		}
		
		// ================ //
		// Event Callbacks
		// ================ //
		protected virtual void	UiAwake(){}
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
		
		//----------------
		// SetActiveでOff状態からOnになるときに呼ばれる.
		// Re-Open状態のWindowがMain階層に移動し終わった時につかう.
		void	playOpenAnimation()
		{
			// The open sound plays only for windows with at least one controller and a non-empty
			// cue name.
			if( _PlayOpenSE==true && 0 < _animatorControllers.Count ){
				string cueName = UiConfig.SE[UiConfig.eSE.OpenWindow];
				if( !string.IsNullOrEmpty(cueName) ){
					SeManagerBase.Play(cueName);
				}
			}
			foreach( UiAnimatorController c in _animatorControllers )
			{
				c.Play(eUiAnimation.In);
			}
			
			foreach( UiPart p in _part_list )
			{
				// Active parts that opt in are opened along with the window; other parts are not
				// opened here.
				if( p.isActive==true && p.PlayAnimationOnPrepared==true ){
					p.Open();
				}
			}
		}
		// 終了時のアニメーション.
		void	playCloseAnimation()
		{
			if( _PlayCloseSE==true && 0 < _animatorControllers.Count ){
				string cueName = UiConfig.SE[UiConfig.eSE.CloseWindow];
				if( !string.IsNullOrEmpty(cueName) ){
					SeManagerBase.Play(cueName);
				}
			}
			foreach( UiAnimatorController c in _animatorControllers )
			{
				c.Play(eUiAnimation.Out);
			}
			foreach( UiPart p in _part_list )
			{
				// Every active part is closed, regardless of PlayAnimationOnPrepared.
				if( p.isActive==true ){
					p.Close();
				}
			}
		}
		//----------
		void	updatePartList()
		{
			_part_list.Clear();
			_part_list.AddRange(GetComponentsInChildren<UiPart>(true));
		
			foreach( UiPart a in _part_list )
			{
				// Each part inherits the window's instantiation tag and panel.
				a.TAG_ON_INSTANTIATED = TAG_ON_INSTANTIATED;
				a.PANEL_ON_INSTANTIATED = PANEL_ON_INSTANTIATED;
			}
		}
		void	updateButtonList()
		{
			_button_list.Clear();
			_button_list.AddRange( GetComponentsInChildren<UiHelper_Button>(true) );
		}
		void	updateResourceList()
		{
			_resource_list.Clear();
			_resource_list.AddRange( GetComponentsInChildren<ResourceBehavior>(true) );
		}
		
		// ================ //
		// Seq_Prepare
		void	seq_Prepare()
		{
			this.onStartPreparing();

			_seqMode.ReqExec(seq_PrepareWait);
		}
		void	seq_PrepareWait()
		{
			this.onPrepare();

			bool	ready = true;

			if( selfPrepared==false ){
				ready = false;
			}
			// All checks must pass on the same pass. A missing sound loader counts as ready, and
			// inactive parts are not waited on.
			if( _soundLoader!=null && _soundLoader.Loaded==false ){
				ready = false;
			}
			foreach( ResourceBehavior a in _resource_list )
			{
				if( a.Prepared == false ){
					ready = false;
					break;
				}
			}
			foreach( UiPart a in _part_list )
			{
				if( a.isActive == true && a.Prepared == false ){
					ready = false;
					break;
				}
			}
			
			if( ready ){
				_seqMode.ReqExec(seq_Prepared);
			}
		}
		void	seq_Prepared()
		{
			this.Prepared = true;

			if( _BGM != null ){
				_BGM.Play();
			}
			if( _UiInstantiator != null )
			{
				// Extra UI is instantiated with the window's tag. The part list is then rebuilt so
				// the new parts join the open, close and touch checks.
				_UiInstantiator.Instantiate( TAG_ON_INSTANTIATED );
				updatePartList();
			}
			
			this.onPrepared();
			UiStart();
			
			// Helpers are added after UiStart, so children created there are covered.
			this.AddSystemComponentsToChildren();

			// When this is off, the window stays unopened until Open is called.
			if( _PlayAnimationOnPrepared ){
				Open();
			}
			
			_seqMode.ReqExec(seq_main);
		}
		void	seq_main()
		{
			_updateMode.Exec(Time.deltaTime);
			
			UiUpdate();
		}
		// --------------- //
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
			bool	ready = true;

			foreach( UiAnimatorController ctrl in _animatorControllers )
			{
				if( ctrl.IsStay==false ){
					ready = false;
					break;
				}
			}
			// Opening completes only when every controller is in its stay state and every active
			// part reports Opened.
			foreach( UiPart part in _part_list )
			{
				if( part.isActive==true && part.Opened==false ){
					ready = false;
					break;
				}
			}

			if( ready ){
				this.Opened = true;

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
				if( ctrl.IsVisible==true ){
					ready = false;
					break;
				}
			}
			
			// Closing likewise waits for every active part to report Closed, as well as for every
			// controller to be hidden.
			foreach( UiPart part in _part_list )
			{
				if( part.isActive==true && part.Closed==false ){
					ready = false;
					break;
				}
			}

			if( ready ){
				this.Closed = true;

				_updateMode.Req(null);
			}
		}
	}
}
