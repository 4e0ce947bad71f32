/*
 * Shared state for UI windows and parts. Prepared, Opened and Closed are plain flags set by
 * others, and KillMe mirrors Closed. isActive maps to the object's own active flag, not its
 * hierarchy. Open and Close do nothing here.
 */
using UnityEngine;

namespace Framework
{
	// UiWindow / UiPart の共通基底.
	public class UiBehaviour : MonoBehaviour
	{
		bool	_prepared = false;
		bool	_opened = false;
		bool	_closed = false;
		bool	_touchable = true;

		// UiManagerが生成時に設定する.
		public string			TAG_ON_INSTANTIATED;
		/// <summary>
		/// Middle unless the creator sets another panel.
		/// </summary>
		public UiManager.ePanel	PANEL_ON_INSTANTIATED = UiManager.ePanel.Middle;

		public UiHandle	Handle { get; set; }

		public bool	Prepared
		{
			get{ return _prepared; }
			set{ _prepared = value; }
		}
		public bool	Opened
		{
			get{ return _opened; }
			set{ _opened = value; }
		}
		public bool	Closed
		{
			get{ return _closed; }
			set{ _closed = value; }
		}
		// 閉じ終わったUIはUiManagerが破棄する.
		public bool	KillMe
		{
			get{ return _closed; }
		}

		public virtual bool	isActive
		{
			get{ return gameObject.activeSelf; }
			set{ gameObject.SetActive(value); }
		}
		public virtual bool	Touchable
		{
			get{ return _touchable; }
			set{ _touchable = value; }
		}

		public virtual void	Open(){}
		public virtual void	Close(){}
	}
}
