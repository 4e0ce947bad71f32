/*
 * Hides and restores a pooled NGUI object without deactivating it after its first use. On push it
 * disables behaviours, animators and colliders, sets every UIRect's alpha to 0 and stops
 * particles; on pop it reverses each step from state cached earlier. Awake caches the original
 * UIRect alpha values and collider enabled flags, and Start caches the first state of each
 * animator layer so that popping replays from there. The pool reads isActivated rather than
 * activeSelf to tell whether the object is in use.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Framework {
public class PoolComponentNGUI : PoolManager.PoolComponent {
	
	private	UIRect[]				_uiRects			= null;
	private	float[]					_orgAlpha			= null;
	
	private	Animator[]				_animators			= null;
	
	/// <summary>
	/// One state hash per layer for each animator, read in Start; it stays null until Start has
	/// run.
	/// </summary>
	private	int [][]				_animFirstStateHash	= null;

	private	Collider[]				_colliders			= null;
	private	bool[]					_colliderEnabled	= null;

	private	Transform				_parent				= null;

	/// <summary>
	/// Behaviours disabled by the last OnPush, re-enabled by the next OnPop.
	/// </summary>
	private	HashSet<Behaviour>		_components			= new HashSet<Behaviour>();
	
	private ParticleSystem [] 		_particles			= null;
	
	private	bool					_awaked				= false;
	private bool					_activated			= true;
	/// <summary>
	/// Stays true until Start runs, so a push arriving before Start only deactivates the object.
	/// </summary>
	private bool					_first				= true;
	
	void Awake()
	{
		// Awake can also be called from OnPop and OnPush, so the caches are built only once.
		if(_awaked) return;
		
		this._uiRects		= this.gameObject.GetComponentsInChildren<UIRect>();
		this._orgAlpha		= new float[this._uiRects.Length];
		
		var count = this._uiRects.Length;
		for(int i = 0 ; i < count ; i ++)
			this._orgAlpha[i]	= this._uiRects[i].alpha;
		
		this._colliders			= this.gameObject.GetComponentsInChildren<Collider>();
		count				= this._colliders.Length;
		this._colliderEnabled	= new bool[count];
		for(int i = 0; i < count ; i ++)
			this._colliderEnabled[i]	= this._colliders[i].enabled;
		
		this._particles	= this.gameObject.GetComponentsInChildren<ParticleSystem>();
		
		this._awaked = true;
	}
	
	void Start()
	{
		this._animators				= this.gameObject.GetComponentsInChildren<Animator>();
		var count					= this._animators.Length;
		this._animFirstStateHash	= new int[count][];
		for(int i = 0 ; i < count ; i ++){
			var layerCount					= this._animators[i].layerCount;
			var hashAry						= new int[layerCount];
			this._animFirstStateHash[i]		= hashAry;
			for(int j = 0 ; j < layerCount ; j ++){
				var info		= this._animators[i].GetCurrentAnimatorStateInfo(j);
				hashAry[j]	= info.fullPathHash;
			}
		}
		this._first = false;
	}
	
	public void OnPop()
	{
		if(!_awaked)	Awake();
		
		// Only an object that stayed active through the push needs its parts re-enabled; an
		// inactive one is activated further down instead.
		if(this.gameObject.activeSelf){
			if(this._parent != this.gameObject.transform.parent){
				this._parent = this.gameObject.transform.parent;
				// Tells NGUI about the new parent when the pool moved the object since the last
				// pop.
				NGUITools.MarkParentAsChanged(this.gameObject);
			}
			
			{
				foreach(var component in this._components){
					if(component != null) component.enabled = true;
				}
			}
			
			if(this._animators != null){
				var count = this._animators.Length;
				for( int i = 0 ; i < count ; i ++){
					var anim = this._animators[i];
					if(anim != null){
						anim.enabled = true;
						for( int j = 0, jLen = anim.layerCount; j < jLen ; ++j ){
							// Replays each layer from the state captured in Start.
							anim.Play(this._animFirstStateHash[i][j]);
						}
					}
				}
			}
			
			{
				var count = this._colliders.Length;
				for(int i = 0 ; i < count ; i ++)
					this._colliders[i].enabled = this._colliderEnabled[i];
			}

			foreach( var p in this._particles ){
				p.Play();
			}
		}
		
		if(this._uiRects != null){
			var count = this._uiRects.Length;
			for(int i = 0 ; i < count ; i ++){
				this._uiRects[i].enabled = true;
				this._uiRects[i].alpha	= this._orgAlpha[i];
			}
		}
		
		if(!this.gameObject.activeSelf){
			this.gameObject.SetActive(true);
			// The parent is recorded so the next pop can detect a move.
			this._parent		= this.gameObject.transform.parent;
		}
		
		this._activated = true;
		
		this.gameObject.SendMessage(PoolManager.onPopMsgFuncName, SendMessageOptions.DontRequireReceiver);
	}
	
	public override void OnPush()
	{
		if(!_awaked)	Awake();
		
		if(this._first){
			this._first	= false;
			this.gameObject.SetActive(false);
		}else{
			// Rebuilt on every push, so only behaviours enabled at this moment come back on pop.
			this._components.Clear();
			
			{
				var components	= this.gameObject.GetComponentsInChildren<Behaviour>();
				var count		= components.Length;
				for(int i = 0 ; i < count ; i ++){
					var comp		= components[i];
					if(comp.enabled){
						// Disables every behaviour that is not a UIRect, plus every UILabel; other
						// UIRects stay enabled and are hidden by the alpha 0 below.
						if(comp as UIRect == null || comp as UILabel != null){
							comp.enabled	= false;
							this._components.Add(comp);
						}
					}
				}
			}
			
			if(this._animators != null)
				foreach(var anim in this._animators) anim.enabled = false;
			
			if(this._uiRects != null)
				foreach(var uiRect in this._uiRects) uiRect.alpha = 0f;

			foreach( var p in this._particles ){
				p.Stop();
				p.Clear();
			}
			
			if(this._colliders != null){
				foreach(var collider in this._colliders) collider.enabled = false;
			}
		}
		
		// Marks the object as free even though it stays active.
		this._activated	= false;
		
		gameObject.SendMessage(PoolManager.onPushMsgFuncName, SendMessageOptions.DontRequireReceiver);
	}
	
	public override bool isActivated
	{
		get{
			return this._activated;
		}
	}
}
}
