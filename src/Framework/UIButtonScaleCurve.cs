using UnityEngine;

namespace Framework {
/// <summary>
/// This script, when attached to a button along with a collider, will and set the scale
/// of the specified target object based on whether it's hovered, pressed, or disabled.
/// </summary>

[AddComponentMenu("CustomNGUI/Interaction/Button Scale Curve")]
public class UIButtonScaleCurve : MonoBehaviour
{
	public Transform tweenTarget;
	public float duration = 0.2f;
	public AnimationCurve curveX = new AnimationCurve();
	public AnimationCurve curveY = new AnimationCurve();

	Vector3 mScale;
	bool mStarted;
	Vector3 hover = new Vector3(1.0f, 1.0f, 1.0f);

	void Start ()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null) tweenTarget = transform;
			// The rest scale is captured once. Later changes to the target's scale are not picked
			// up.
			mScale = tweenTarget.localScale;
		}
	}

	/// <summary>
	/// This skips the call that happens before Start, which has not captured the scale yet.
	/// </summary>
	void OnEnable () { if (mStarted) OnHover(UICamera.IsHighlighted(gameObject)); }

	void OnDisable ()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenScaleCurve tpc = tweenTarget.GetComponent<TweenScaleCurve>();
			if (tpc != null)
			{
				// Restores the rest scale and stops the tween, so a button disabled mid-press does
				// not stay scaled.
				tpc.value = mScale;
				tpc.enabled = false;
			}
		}
	}

	void OnPress (bool isPressed){
		if (enabled) {
			// A press can arrive before Start has run.
			if (!mStarted) Start();
			if (isPressed){
				TweenScaleCurve.Begin(tweenTarget.gameObject, duration, curveX, curveY).method = UITweener.Method.EaseInOut;
			}else{
				// hover is (1,1,1), so both branches currently return to the captured scale.
				TweenScaleCurve.Begin(tweenTarget.gameObject, duration, UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
			}
		}
	}

	void OnHover (bool isOver)
	{
	}

	void OnSelect (bool isSelected)
	{
		// Selection counts as hover only under controller input; deselection is always forwarded.
		if (enabled && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
		OnHover(isSelected);
	}
}

}
