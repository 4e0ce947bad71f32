using UnityEngine;

namespace Framework {

/// <summary>
/// Attach this script to a clickable button or other object to play the specified sound when the click event is registered.
/// </summary>

[AddComponentMenu("CustomNGUI/Interaction/Play Sound")]
public class UIPlaySE : MonoBehaviour
{
	/// <summary>
	/// Sound to play when activated.
	/// </summary>

	public string SE_ID;
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
	}
	public Trigger trigger = Trigger.OnClick;
	bool mIsOver = false;

	bool canPlay
	{
		get
		{
			// Playback also stops while a UIButton on this object is disabled. Without a UIButton,
			// only enabled matters.
			if (!enabled) return false;
			UIButton btn = GetComponent<UIButton>();
			return (btn == null || btn.isEnabled);
		}
	}

	void OnHover(bool isOver)
	{
		if (trigger == Trigger.OnMouseOver)
		{
			// Only a change of hover state plays, so repeated hover(true) events do not replay the
			// sound.
			if (mIsOver == isOver) return;
			mIsOver = isOver;
		}

		if (canPlay)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) ||
				(!isOver && trigger == Trigger.OnMouseOut))
			{
				Play();
			}
		}
	}

	void OnPress (bool isPressed)
	{
		if (trigger == Trigger.OnPress)
		{
			// mIsOver is reused as the pressed state, so repeated press events with the same state
			// are ignored.
			if (mIsOver == isPressed) return;
			mIsOver = isPressed;
		}

		if (canPlay)
		{
			if ((isPressed && trigger == Trigger.OnPress) ||
				(!isPressed && trigger == Trigger.OnRelease))
			{
				Play();
			}
		}
	}

	void OnClick()
	{
		if (canPlay && trigger == Trigger.OnClick)
		{
			Play();
		}
	}

	void OnSelect (bool isSelected)
	{
		// Selection is forwarded as hover only for controller input.
		if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
			OnHover(isSelected);
	}

	/// <summary>
	/// Play the specified sound.
	/// </summary>

	public void Play ()
	{
		// SE_ID is passed through without any empty check.
		SeManagerBase.Play( SE_ID );
	}
}

}
