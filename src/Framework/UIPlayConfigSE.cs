/*
 * Plays a configured sound effect through SeManagerBase in answer to NGUI input messages; _trigger
 * chooses which message. The sound name comes from looking up _se in UiConfig.SE, and None or an
 * empty name plays nothing.
 */
using UnityEngine;

namespace Framework {

/// <summary>
/// Attach this script to a clickable button or other object to play the specified sound when the click event is registered.
/// </summary>

public class UIPlayConfigSE : MonoBehaviour
{	
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
	}

	[SerializeField] private Trigger _trigger = Trigger.OnClick;
	[SerializeField] private UiConfig.eSE _se;

	/// <summary>
	/// Last hover or press state, used by both the OnMouseOver and OnPress triggers so that a
	/// repeated event with the same state plays no sound.
	/// </summary>
	bool mIsOver = false;

	void Awake () {
	}
	
	void Start () {
	}
	
	void Update () {
	
	}
	
	void OnDestroy () {
	}

	public void Play()
	{
		if( _se != UiConfig.eSE.None ) {
			string l_se_name = UiConfig.SE[ _se ];
			if( !string.IsNullOrEmpty( l_se_name) ){
				SeManagerBase.Play( l_se_name );
			}
		}
	}

	bool canPlay
	{
		get{ return enabled; }
	}

	void OnHover(bool isOver)
	{
		if (_trigger == Trigger.OnMouseOver)
		{
			// Only the OnMouseOver trigger filters duplicates here; OnMouseOut plays on every
			// hover-out.
			if (mIsOver == isOver) return;
			mIsOver = isOver;
		}

		if (canPlay)
		{
			if ((isOver && _trigger == Trigger.OnMouseOver) ||
				(!isOver && _trigger == Trigger.OnMouseOut))
			{
				Play();
			}
		}
	}

	void OnPress (bool isPressed)
	{
		if (_trigger == Trigger.OnPress)
		{
			if (mIsOver == isPressed) return;
			mIsOver = isPressed;
		}

		if (canPlay)
		{
			if ((isPressed && _trigger == Trigger.OnPress) ||
				(!isPressed && _trigger == Trigger.OnRelease))
			{
				Play();
			}
		}
	}

	void OnClick()
	{
		if (canPlay && _trigger == Trigger.OnClick)
		{
			Play();
		}
	}

	void OnSelect (bool isSelected)
	{
		// Under a non-controller scheme only deselection is forwarded, as a hover-out; under a
		// controller scheme, selection also acts as hover-in.
		if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
			OnHover(isSelected);
	}
}

}
