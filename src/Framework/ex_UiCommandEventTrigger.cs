/*
 * Maps NGUI click, double-click, press and release messages to UiManager commands set per event,
 * with an optional prefab and a target panel.
 */
using UnityEngine;

namespace Framework
{
	// NGUIのイベントでUiManagerにコマンドを出す.
	public class UiCommandEventTrigger : MonoBehaviour
	{
		public enum eEventType
		{
			OnClick,
			OnDoubleClick,
			OnPress,
			OnRelease,
		}

		/// <summary>
		/// One slot per eEventType, indexed by its integer value, so the array length equals the
		/// enum's member count.
		/// </summary>
		[SerializeField, ArrayEnumLabel(typeof(eEventType))]
		UiManager.eCommand[]	_commands = new UiManager.eCommand[System.Enum.GetNames(typeof(eEventType)).Length];
		[SerializeField]
		GameObject			_prefab;
		[SerializeField]
		UiManager.ePanel	_panel = UiManager.ePanel.Middle;

		public UiManager.eCommand this[eEventType e_type]
		{
			get{ return _commands[(int)e_type]; }
			set{ _commands[(int)e_type] = value; }
		}

		void OnClick()
		{
			exec(eEventType.OnClick);
		}
		void OnDoubleClick()
		{
			exec(eEventType.OnDoubleClick);
		}
		void OnPress(bool pressed)
		{
			// NGUI's OnPress carries the press state, which is split here into OnPress and
			// OnRelease.
			exec(pressed ? eEventType.OnPress : eEventType.OnRelease);
		}

		void	exec(eEventType e_type)
		{
			UiManager.eCommand command = this[e_type];
			if( command == UiManager.eCommand.Invalid ){ return; }

			GameObject target = null;
			switch( command )
			{
			case UiManager.eCommand.Push:
			case UiManager.eCommand.Open:
			case UiManager.eCommand.Change:
				target = _prefab;
				break;
			case UiManager.eCommand.Pop:
			case UiManager.eCommand.Close:
				// 自分を含むUIを閉じる.
				UiBehaviour owner = GetComponentInParent<UiBehaviour>();
				// GetComponentInParent also checks this object, so the nearest UiBehaviour at or
				// above it is the one closed. Commands not listed pass a null target.
				target = owner != null ? owner.gameObject : null;
				break;
			}

			UiManager.CommandReq(this, command, target, new UiManager.CommandOption{ panel = _panel });
		}
	}
}
