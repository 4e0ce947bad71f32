/*
 * Disables the Collider on the same object while Touchable is off or CheckOnTouchable returns
 * false. It checks again every LateUpdate and on each Touchable change.
 */
using UnityEngine;
using System;

namespace Framework
{
	// タッチ不可の間, 同じオブジェクトのColliderを無効にする.
	public class UiCollider : MonoBehaviour
	{
		bool	_touchable = true;
		bool	_blocked = false;	// 自分で無効にしたらtrue.
		Collider	_collider;

		public Func<bool>	CheckOnTouchable;

		public bool	Touchable
		{
			get{ return _touchable; }
			set{ _touchable = value; apply(); }
		}

		void Awake()
		{
			_collider = GetComponent<Collider>();
		}
		void LateUpdate()
		{
			apply();
		}

		void	apply()
		{
			if( _collider == null ){ return; }

			bool ok = _touchable && ( CheckOnTouchable == null || CheckOnTouchable() );
			// Only a collider this component disabled is re-enabled, so one turned off elsewhere
			// stays off.
			if( !ok && _collider.enabled ){
				_collider.enabled = false;
				_blocked = true;
			} else if( ok && _blocked ){
				_collider.enabled = true;
				_blocked = false;
			}
		}
	}
}
