/*
 * Reuses GameObject instances per prefab. Each prefab maps to one Pool whose wrappers each track
 * one instance; PopInstance hands out the first wrapper not in use or instantiates a new one, and
 * PushInstance marks the instance free and parents it under the manager. The pool type picks the
 * wrapper: a plain one that toggles SetActive, or an NGUI one that delegates to an added
 * PoolComponentNGUI. Pop and push send the OnPopFromPool and OnPushToPool messages to the
 * instance. Without a manager instance, pop instantiates directly and push calls CallDestroy.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Framework.Extension;


namespace Framework{
/// <summary>
/// 使用しているものをプールし
/// 表示時にactive=true 解除時にactive=falseしてオブジェクトを使いまわす機構
/// 基本使うものはすべてプール経由で呼んだ方がいい
/// </summary>
public class PoolManager : SingletonBase<PoolManager> {
	
	/// <summary>
	/// プールするオブジェクトに定義する、表示状態になった時と、解放状態になった時に呼ばれるメソッドにくっつける名前
	/// </summary>
	public static readonly string onPopMsgFuncName = "OnPopFromPool";
	/// <summary>
	/// Sent with DontRequireReceiver, so objects without these methods are unaffected.
	/// </summary>
	public static readonly string onPushMsgFuncName = "OnPushToPool";
	
	/// <summary>
	/// Keyed by the prefab reference, so each prefab has at most one Pool.
	/// </summary>
	private Dictionary<GameObject, Pool> _poolList = new Dictionary<GameObject, Pool>();
	
	
	/// <summary>
	/// プレハブからプールを使ってインスタンス取得！
	/// </summary>
	public static GameObject PopInstance( GameObject prefab , Transform parent = null,  ePOOL_TYPE ptype = ePOOL_TYPE.OBJECT ){
		// Uses the prefab's own position and rotation.
		return PopInstance( prefab , prefab.transform.position , prefab.transform.rotation , parent, ptype ) ;
	}
	
	public static GameObject PopInstance( GameObject prefab , Vector3 position , Quaternion rotation , Transform parent = null , ePOOL_TYPE ptype = ePOOL_TYPE.OBJECT ){
		if(SingletonBase<PoolManager>.Instance){
			var pool = SingletonBase<PoolManager>.Instance.GetPoolForce(prefab);
			// Overwritten on every pop; it only decides the wrapper type of instances created
			// afterwards.
			pool._type = ptype;
			return pool.PopInstance( position , rotation , parent);
		}else{
			// This fallback object is not tracked by any pool.
			GameObject created = Object.Instantiate( prefab , position, rotation) as GameObject;
			created.transform.parent = parent;
			return created;
		}
	}
	
	/// <summary>
	/// プールしたものを解放！
	/// </summary>
	public static void PushInstance(GameObject in_gameObject){
		if(SingletonBase<PoolManager>.Exists){
			var component = in_gameObject.GetComponent<PoolComponent>();
			// A PoolComponent handles its own hiding; any other object gets the push message and
			// is deactivated.
			if(component) component.OnPush();
			else PoolInfo.OnPushObject(in_gameObject);
			// Free instances live under the manager, which is where ClearAll looks for them.
			in_gameObject.transform.parent = SingletonBase<PoolManager>.Instance.transform;
		}else{
			in_gameObject.CallDestroy();
		}
	}

	public static void SafePushInstance(ref GameObject io_gameObject){
		if(io_gameObject != null){
			PushInstance(io_gameObject);
			// Clears the caller's variable so the same reference cannot be pushed twice through
			// it.
			io_gameObject = null;
		}
	}
	
	/// <summary>
	/// 使用中かどうかをチェック
	/// </summary>
	public static bool IsActive(GameObject in_gameObject){
		var component = in_gameObject.GetComponent<PoolComponent>();
		// The component's flag comes first because an NGUI-pooled object can stay active while
		// free.
		if(component) return component.isActivated;
		return in_gameObject.activeSelf;
	}
	
	public static void PushInstance(GameObject in_gameObject, float time){
		// The timer starts when the added PoolAfterDelay is enabled.
		var poolAfterDelay = in_gameObject.AddComponent<PoolAfterDelay>();
		poolAfterDelay._time = time;
	}
	
	/// <summary>
	/// プールをクリアしちゃう
	/// </summary>
	public void ClearPool(GameObject prefab){
		var pool = GetPool(prefab);
		if(pool != null){
			// Destroys every instance of this prefab, in use or not, but keeps the empty pool
			// registered.
			pool.Clear();
		}
	}
	
	/// <summary>
	/// すべてのプールをクリア
	/// </summary>
	public static void ClearAll(){
		var instance = SingletonBase<PoolManager>.Instance;
		if(instance){
			var count = instance.transform.childCount;
			for(int i = 0; i < count ; i ++){
				// Only children of the manager are destroyed; popped instances under other parents
				// survive but drop out of every pool.
				instance.transform.GetChild(i).gameObject.CallDestroy();
			}
			instance._poolList.Clear();
		}
	}
	
	public static  void Prepare( GameObject prefab , int count , ePOOL_TYPE ptype = ePOOL_TYPE.OBJECT , bool limitObjectCount = false){
		var pool = SingletonBase<PoolManager>.Instance.GetPoolForce(prefab);
		pool._type = ptype;
		// Example: Prepare(prefab, 4, limitObjectCount: true) caps the pool at 4 wrappers, so a
		// fifth pop while all four are busy returns null.
		if(limitObjectCount) pool._maxCount = count;
		pool.Prepare(count , SingletonBase<PoolManager>.Instance.transform);
	}
	
	private Pool CreatePool( GameObject prefab ){
		var newPool = new Pool(prefab);
		// Dictionary.Add throws on a duplicate key; GetPoolForce calls this only when the prefab
		// is missing.
		_poolList.Add(prefab, newPool );
		return newPool;
	}
	
	private Pool GetPool( GameObject prefab ){
		if( _poolList.ContainsKey( prefab ) ){
			return _poolList[ prefab ];
		}
		return null;
	}
	
	private Pool GetPoolForce( GameObject prefab){
		var pool = GetPool(prefab);
		if( pool == null ) pool = CreatePool(prefab);
		return pool;
	}
	
	public enum ePOOL_TYPE{
		OBJECT,
		NGUI,
	}
	
	public abstract class PoolComponent : MonoBehaviour{
		public virtual void OnPush(){}
		/// <summary>
		/// By default an instance counts as in use while its GameObject is active.
		/// </summary>
		public virtual bool isActivated{
			get{
				return this.gameObject.activeSelf;
			}
		}
	}
	
	private class PoolInfo {
		
		protected GameObject	_obj	= null;
		
		public PoolInfo( GameObject in_obj ){
			_obj				= in_obj;
		}
		
		public virtual void OnPop(){
			_obj.SetActive(true);
			_obj.SendMessage( onPopMsgFuncName , SendMessageOptions.DontRequireReceiver);
		}
		
		public virtual void OnPush(){
			OnPushObject(_obj);
		}
		
		public static void OnPushObject(GameObject obj)
		{
			obj.SendMessage( onPushMsgFuncName , SendMessageOptions.DontRequireReceiver);
			obj.SetActive( false );
		}
		
		public virtual bool active{
			get{
				return _obj.activeSelf;
			}
		}
		
		public GameObject gameObject{
			get{
				return _obj;
			}
		}
	};
	
	private class NGUIPoolInfo : PoolInfo{
		private PoolComponentNGUI _component;
		
		public NGUIPoolInfo( GameObject in_obj ) : base(in_obj){
			_component = in_obj.AddComponent<PoolComponentNGUI>();
		}
		
		public override void OnPop(){
			_component.OnPop();
		}
		
		public override void OnPush(){
			_component.OnPush();
		}
		
		public override bool active{
			get{
				return _component.isActivated;
			}
		}
	}
	
	[System.Serializable]
	public class Pool{
		public	GameObject _prefab;
		public	int _maxCount	= 0;
		public ePOOL_TYPE  _type;
		private List<PoolInfo> _pooledObjectList = new List<PoolInfo>();
		
		// ctor
		public Pool( GameObject inPrefab ){
			_prefab = inPrefab;
		}

		public GameObject prefab { get{ return _prefab; } }
		public int count { get{ return _pooledObjectList.Count; } }
		public int inactiveCount { get{ return _pooledObjectList.Count( p =>{ return !p.active; } ); } }

		// プールから取る！
		public GameObject PopInstance ( Vector3 pos, Quaternion rot, Transform parent ){
			
			// Drops wrappers whose instance has been destroyed elsewhere.
			_pooledObjectList.RemoveAll((obj) => obj.gameObject == null);
			
			var obj = _pooledObjectList.Find( ( e )=>{ return !e.active; } ); // 空いているやつを探してあるか
			
			if( obj != null ) {
				var go = obj.gameObject;
				// Without a parent the reused instance stays where it is, normally under the
				// manager.
				if(parent) go.transform.parent = parent;
				go.transform.position	= pos;
				go.transform.rotation	= rot;
				obj.OnPop();
				return go;
			}
			
			
			if( _maxCount > 0 ){
				if( _pooledObjectList.Count >= _maxCount ){
					// Example: with _maxCount 3 and three busy wrappers, the call returns null
					// instead of growing the pool.
					return null;
				}
			}
			
			// 新規で作るしかない
			var created		= Object.Instantiate( _prefab , pos, rot) as GameObject;
			created.transform.parent	= (parent != null) ? parent : SingletonBase<PoolManager>.Instance.transform;
			
			PoolInfo resultPoolInfo;
			if(_type == ePOOL_TYPE.NGUI) resultPoolInfo = new NGUIPoolInfo(created);
			else						 resultPoolInfo = new PoolInfo(created);
			// The new instance is activated and notified before it is recorded.
			resultPoolInfo.OnPop();
			_pooledObjectList.Add( resultPoolInfo );
			
			return created;
		}
		
		// count分プールの中身を作っておく
		public void Prepare( int count , Transform parent)
		{
			// 絶対入らないはずだけど、よくわからないので、、、
			_pooledObjectList.RemoveAll ( ( obj ) => obj == null );
			
			// Only tops the pool up: a pool already holding 5 with count 3 gives loop -2 and
			// creates nothing.
			int loop = count - _pooledObjectList.Count ;
			
			for( int i=0; i< loop  ; i ++){
				var created = Object.Instantiate( _prefab ) as GameObject;
				created.transform.parent = parent;
				
				PoolInfo resultPoolInfo;
				if(_type == ePOOL_TYPE.NGUI) resultPoolInfo = new NGUIPoolInfo(created);
				else						 resultPoolInfo = new PoolInfo(created);
				// Created as free; for NGUI this first push only deactivates the object because
				// Start has not run yet.
				resultPoolInfo.OnPush();
				
				_pooledObjectList.Add( resultPoolInfo );
			}
		}
		
		// プールしているオブジェクトを全て破棄する
		public void Clear()
		{
			// Destroys every instance, including ones in use.
			this._pooledObjectList.ForEach((e)=>e.gameObject.CallDestroy());
			_pooledObjectList.Clear();
		}
	}
}
}
