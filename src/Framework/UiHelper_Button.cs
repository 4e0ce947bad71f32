/*
 * Wraps an NGUI UIButton with a kind, back and whole-screen flags, a label setter, a click
 * callback and switches for touch, drag and disabled state. Each instance registers itself in
 * UiInstance on Awake and removes itself on OnDestroy. Disabled works together with Update: while
 * it is set, Update turns the UIButton off and marks _bDisableState. Clearing Disabled re-enables
 * the button only if that mark is set.
 */
using UnityEngine;

namespace Framework {
[RequireComponent(typeof(UIButton))]
public class UiHelper_Button : UiHelper<UIButton> {

	public delegate void Event(UiHelper_Button instance);
	public Event onClicked;

	[ArrayEnumLabel(typeof(eButton))]
	[SerializeField] private eButton _kind;
	public eButton Kind{
		get{ return _kind; }
		set{ _kind = value; }
	}

	[SerializeField] private UILabel _label;
	[SerializeField] private bool _backButton;
	public bool IsBackButton{
		get{ return _backButton; }
		set{ _backButton = value; }
	}

	[SerializeField] private bool _wholeScreenButton;
	public bool IsWholeScreenButton{
		get{ return _wholeScreenButton; }
		set{ _wholeScreenButton = value; }
	}

	/// <summary>
	/// True only when the object is active in the hierarchy, not Disabled, the UIButton is enabled
	/// and the collider is touchable.
	/// </summary>
	public bool IsEnable{
		get{ return 
				gameObject.activeInHierarchy &&
				!Disabled &&
				Component.isEnabled &&
				uiCollider.Touchable; }
	}
	
	private bool _bDisabled;
	public bool Disabled{
		get{ return _bDisabled; }
		set{
			_bDisabled = value;
			// Touch follows Disabled immediately; turning the UIButton itself off is left to the
			// next Update.
			uiCollider.Touchable = !_bDisabled;
			if(! _bDisabled && _bDisableState)
			{
				_bDisableState = false;
				Component.isEnabled = true;
			}
		}
	}

	public bool Touchable{
		get{ return uiCollider.Touchable; }
		set{ uiCollider.Touchable = value;}
	}

	public bool Draggable{
		get{ return dragScrollView != null ?
				dragScrollView.enabled :
				false;}
		set{ if(dragScrollView != null)
			{
				dragScrollView.enabled = value;
			}
		}
	}

	public string Text {
		set{ if(label){
			label.text = value;
			}
		} 
	}

	/// <summary>
	/// Marks that Update, not other code, disabled the UIButton, so clearing Disabled leaves a
	/// button disabled elsewhere untouched.
	/// </summary>
	private bool _bDisableState;

	private UILabel label {
		get{ return _label; }
	}

	private UiCollider _cache_collider;
	/// <summary>
	/// Looks up the UiCollider lazily. If there is none but a Collider exists, one is added. With
	/// no Collider at all the cache stays null and the lookup repeats on each access.
	/// </summary>
	private UiCollider uiCollider{
		get{
			if(_cache_collider == null){
				_cache_collider = GetComponent<UiCollider>();
				if(! _cache_collider){ // UiColliderが付いてない場合
					var l_collider = GetComponent<Collider>();
					if( l_collider && ! l_collider.gameObject.GetComponent<UiCollider>() )
					{ // Colliderが付いていてUiColliderが付いていない場合にはUiColliderを付ける
						_cache_collider = l_collider.gameObject.AddComponent<UiCollider>();
					}
				}
			}
			return _cache_collider;
		}
	}

	private UIDragScrollView _cache_dragScrollView;
	private UIDragScrollView dragScrollView{
		get{
			if(_cache_dragScrollView == null){
				_cache_dragScrollView = GetComponent<UIDragScrollView>();
			}
			return _cache_dragScrollView;
		}
	}

	// Use this for initialization
	void Awake () {
		UiInstance.Add(this);
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Re-applies the disable every frame, so something that re-enables the UIButton while
		// Disabled is set is undone on the next frame.
		if(_bDisabled && Component.isEnabled ){
			_bDisableState = true;
			Component.isEnabled = false;
		}
	}

	void OnDestroy () {
		UiInstance.Remove(this);
	}

	/// <summary>
	/// NGUI sends OnClick as a message to this object; the callback receives this instance so a
	/// shared handler can tell buttons apart.
	/// </summary>
	protected virtual void OnClick(){
		if(onClicked != null){
			onClicked(this);
		}		
	}
}
}
