/*
 * A full-screen touch blocker shared by UI windows. Each registered UI is recorded on a stack with
 * its panel, depth and option, and the wall moves onto the panel and depth of the top enabled
 * entry. Attach and Unhide sort the stack and reapply the top entry. Detach and FadeOutBackground
 * fall back to the next enabled entry below. Background fades are not played at once:
 * requestAnimation records them, and Update plays them a few frames later. Once the stack is empty
 * and its animation is no longer visible, the wall deactivates its own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Framework.Generic;

namespace Framework
{
	public class UiUntouchableWall : MonoBehaviour
	{
		[SerializeField]
		UIPanel			_uiPanel;
		[SerializeField]
		UISprite		_background;
		[SerializeField]
		UiAnimatorController _uiAnimatorController;
		[SerializeField]
		UIWidget		_colliderWidget;
		[SerializeField]
		BoxCollider		_collider;
		

		// ================ //
		[Serializable]
		public class Option
		{
			[SerializeField]
			bool _deactivate = false;
			[SerializeField]
			bool _hideBackground = false;

			public bool Deactivated
			{
				get{ return _deactivate; }
				set{ _deactivate = value; }
			}

			public bool HideBackground
			{
				get{ return _hideBackground; }
				set{ _hideBackground = value; }
			}
		}

		// ================ //
		RemovableStack<data_t> _Stack = new RemovableStack<data_t>();
		/// <summary>
		/// One stack entry per registered UI. Disabled entries stay in the stack but are skipped
		/// when choosing the top entry.
		/// </summary>
		public class data_t
		{
			public UiManager.ePanel panel;
			public int depth;
			public GameObject uiObj;
			public Option option;
			public bool disabled;

			public int SortKey
			{
				get{ 
					int panel_order = UiManager.accuratePanelOrders.IndexOf(panel);
					// Panel order outweighs depth. For example, panel index 2 with depth 30 gives
					// 200030, which sorts above index 1 with depth 99999 (199999). A depth of
					// 100000 or more would overlap the next panel's range.
					int key = panel_order * 100000 + depth;
					return key;
				}
			}
		}
		// ================ //
		public bool active
		{
			// Active needs both an active GameObject and an enabled collider; setting it only
			// toggles the collider.
			get{ return this.gameObject.activeInHierarchy && _collider.enabled; }
			set{ _collider.enabled = value;	}
		}
		public bool	backgroundVisible
		{
			get{ return _background.enabled; }
			set{ _background.enabled = value; }
		}
		public bool	isBackgroundVisible
		{
			get{
				if( this.gameObject.activeInHierarchy==false ){ return false; } // これで判定してしまうと非表示時ON表記なのに実際にアニメーション中のObjが反映されない場合がある.
				if( this._uiAnimatorController.IsVisible == true ){ return true; }
				return false;
			}
		}
		public UIPanel	uiPanel
		{
			get{ return _uiPanel; }
		}
		UiManager.ePanel	panel
		{
			set{
				// Reparents the wall under the chosen panel and resets its local position and
				// scale, so it lines up with that panel.
				this.transform.parent = SingletonBase<UiManager>.Instance.GetPanel(value).transform;
				this.transform.localPosition = Vector3.zero;
				this.transform.localScale = Vector3.one;
			}
		}
		int	depth
		{
			get{ return _uiPanel.depth; }
			set{ _uiPanel.depth = value; }
		}
		int	depthOfCollider
		{
			get{ return _colliderWidget.depth; }
			set{ _colliderWidget.depth = value; }
		}
		// ================ //
		void Awake()
		{
			// Starts hidden with the collider off; Attach turns the GameObject on when a UI
			// registers.
			this.active = false;
			this.gameObject.SetActive(false);
		}
		void OnEnable()
		{
			// The collider is switched off on every enable; update turns it on again when an entry
			// is applied.
			this.active = false;
			_uiAnimatorController.Rebind();
		}
		void Start()
		{
		}
		void Update()
		{
			// スタックが空ならば自ら非表示になる.
			if( gameObject.activeSelf==true && _Stack.Count==0 && _uiAnimatorController.IsVisible==false ){
				gameObject.SetActive(false);
			}

			// A pending request plays only once five frames have passed since requestAnimation. A
			// newer request before then restarts the count and replaces the animation.
			if( _requestFrame >= 0 ){
				if( Time.frameCount-_requestFrame >= 5 ){
					_requestFrame = -1;
					
					switch( _requestAnimation )
					{
					case eUiAnimation.In:
						if( _uiAnimatorController.IsVisible==false ){
							_uiAnimatorController.Play(_requestAnimation);
						}
						break;
					case eUiAnimation.Out:
						if( _uiAnimatorController.IsVisible==true ){
							_uiAnimatorController.Play(_requestAnimation);
						}
						break;
					default:break;
					}
					
					_uiAnimatorController.Play(_requestAnimation);
				}
			}
		}
		void OnDestroy()
		{}
		public void	FadeInBackground(GameObject uiObj)
		{
		
			data_t da = this.lookup(uiObj);
			// Only enabled entries count when deciding which UI is on top.
			RemovableStack<data_t> delectableStack = new RemovableStack<data_t>(
					_Stack.FindAll(
							delegate(data_t a){
								return a.disabled==false;
							})
					);

			// Acts only if this UI is the top enabled entry. The wall moves to it, and a fade-in
			// is requested unless its option hides the background; a null option counts as showing
			// it.
			if( da != null && delectableStack.Peek()==da )
			{
				update( da , 0);

				if( da.option!=null ? da.option.HideBackground==false : true )
				{
					requestAnimation(eUiAnimation.In);
				}
			}
		}
		public void	FadeOutBackground(GameObject uiObj)
		{
		
			data_t da = this.lookup(uiObj);
			RemovableStack<data_t>	delectableStack = new RemovableStack<data_t>(
					_Stack.FindAll(
							delegate(data_t a){
								return a.disabled==false;
							})
					);
				
			if( da!= null && delectableStack.Peek()==da )
			{
				// If another enabled entry remains below, the wall moves to it instead of fading
				// out.
				if( delectableStack.Count-1>0 ){
					// Count-2 is the second-to-last enabled entry, for example index 1 when there
					// are three.
					data_t data = delectableStack[delectableStack.Count-2];
					// Measures the collider's raycast depth before the move. update then resets
					// the collider widget depth to 0, and the widget depth becomes the old value
					// minus the new measurement. For example, old 150 and new 120 give 30.
					int	oldColliderDepth = NGUITools.CalculateRaycastDepth(_collider.gameObject);
					update( data , 0);
					this.depthOfCollider = oldColliderDepth - NGUITools.CalculateRaycastDepth(_collider.gameObject);
				} else {
					// The closing UI was the only enabled entry, so the background fades out. The
					// stack itself is not changed here.
					requestAnimation(eUiAnimation.Out);
				}
			}
		}
		
		

		/** @detail 指定したUIの登録 */
		public void Attach(UiManager.ePanel in_panel, int in_depth, GameObject in_uiObj)
		{
			this.Attach(in_panel, in_depth, in_uiObj, null);
		}
		
		public void Attach(UiManager.ePanel in_panel, int in_depth, GameObject in_uiObj, Option in_option)
		{
			// activeじゃない場合、呼ばないとLookupが掛からない.
			if( this.gameObject.activeSelf == false ){
				this.gameObject.SetActive(true);
			}

			data_t data = new data_t();
			{
				data.panel = in_panel;
				data.depth = in_depth;
				data.uiObj = in_uiObj;
				data.option = in_option;
				
				data.disabled = false;
			}
			// Entries are pushed unsorted. update() then sorts the whole stack and applies the top
			// enabled entry, so a new UI with a lower sort key does not take the wall.
			_Stack.Push(data);
			
			this.update();
		}

		//------------------------------
		// 指定したUIを削除する
		//------------------------------

		public void Detach(GameObject uiObj)
		{
			// An object with no entry in the stack is ignored.
			data_t data = this.lookup(uiObj);
			
			if( data != null ){
				Detach(data.panel, uiObj );
			}
		}
		public void Detach(UiManager.ePanel e_panel, GameObject uiObj)
		{
			if( _Stack.Count > 0 )
			{
				// Records, before removal, whether the removed UI is the top enabled entry; only
				// in that case is the wall moved or faded.
				data_t tos = _Stack.FindLast(
					delegate(data_t a){
						return a.disabled==false;
					}
					);
				bool refreshFlag=false;
				if( tos != null && tos.uiObj == uiObj ){
					refreshFlag = true;
				}
				
				data_t found = _Stack.Find(
					delegate(data_t a){
						return a.uiObj == uiObj;
					}
					);
				if( found != null ){
					_Stack.Remove( found );
				}
				
				if( refreshFlag==true ){
					if( _Stack.Count > 0 ){
						data_t new_tos = _Stack.FindLast(
							delegate(data_t a){
								return a.disabled==false;
							}
							);
						if( new_tos!=null ){
							update(new_tos, 0);
							// The new top entry is applied without a fade-in. If its option hides
							// the background, a fade-out is requested instead.
							if( new_tos.option!=null && new_tos.option.HideBackground==true ){
								requestAnimation(eUiAnimation.Out);
							}
						}
					} else {
							// Removing the last entry fades the wall out; Update later deactivates
							// it once the animation is no longer visible.
							requestAnimation(eUiAnimation.Out);
					}
				}
			}
		}


		// 背景を隠す.
		public void Cover(UiManager.ePanel e_panel, bool hideBackground = true)
		{
			Option option = new Option();
			{
				option.Deactivated = false;
				option.HideBackground = hideBackground;
			}
			
			// Registers the wall itself as an entry at the panel's current maximum depth, so
			// Uncover can remove it by its own GameObject.
			this.Attach(e_panel, SingletonBase<UiManager>.Instance.MaxDepth(e_panel), gameObject, option);
		}
		// 全ての操作を解除する.
		public void Uncover()
		{
			this.Detach(this.gameObject);
		}



		public	void Hide()
		{
			// Disables every entry and deactivates the wall. The entries are kept so that Unhide
			// can restore them.
			foreach( data_t uiData in _Stack )
			{
				uiData.disabled = true;
			}
			this.gameObject.SetActive(false);
		}

		public	void Unhide()
		{
			foreach( data_t uiData in _Stack )
			{
				uiData.disabled = false;
			}
			// Reactivates only when entries exist, then reapplies the top entry through update().
			if( _Stack.Count > 0 && this.gameObject.activeSelf == false ){
				this.gameObject.SetActive(true);
			}
			this.update();
		}
		


		data_t	lookup(GameObject obj)
		{
			// Linear search that returns the first entry for the object, or null.
			foreach( data_t a in _Stack )
			{
				if( a.uiObj == obj ){
					return a;
				}
			}
			return null;
		}
		

		//------------------------------
		void update()
		{
			// 最優先の開閉UIストアdataを取り出し、このUIを以下の条件につかう.
			_Stack.Sort(
				delegate(data_t a, data_t b){
					// Sorts ascending by key, so the highest panel order and depth end up last,
					// where FindLast takes the top entry.
					return a.SortKey - b.SortKey;
				}
			);
			data_t	new_tos = _Stack.FindLast(
				delegate(data_t a){
					return a.disabled==false;
				}
				);
			
			if( new_tos!=null ){
				update(new_tos, 0);
				
				// A fade-in is requested unless the top entry's option hides the background.
				if( new_tos.option==null || new_tos.option.HideBackground==false ){
					requestAnimation(eUiAnimation.In);
				}
			}
		}
		void	update(data_t data, int offset_collider_depth=0)
		{
			Option option = data.option;
			
			// With no option, the wall is active and shows the background. A deactivated entry
			// turns the collider off and also hides the background, whatever HideBackground says.
			bool activeFlag = option!=null ? ( option.Deactivated==false ) : true;
			bool backgroundVisibleFlag = activeFlag ? ( option!=null ? (option.HideBackground==false) : true ) : false;
			
			this.active				= activeFlag;
			this.backgroundVisible	= backgroundVisibleFlag;
			this.panel				= data.panel;
			this.depth				= data.depth;
			this.depthOfCollider	= offset_collider_depth;
			// The wall and its children take the layer of the registered UI object.
			Utility.ChangeLayerRecursively(
				this.transform, data.uiObj.layer, null
				);
		}

		// ================ //
		int _requestFrame=-1;
		eUiAnimation _requestAnimation = eUiAnimation.In;
		void requestAnimation(eUiAnimation e_animation)
		{
			// Records the current frame and the animation; a later call overwrites both before
			// Update plays them.
			this._requestFrame = Time.frameCount;
			this._requestAnimation = e_animation;
		}
		void cancelRequestedAnimation()
		{
			// Clears a pending request so that Update plays nothing.
			this._requestFrame = -1;
		}
	}
}
