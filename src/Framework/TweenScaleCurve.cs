/*
 * An NGUI tweener that drives a transform's local scale in one of two modes. The first
 * interpolates in a straight line from from to to; the second reads x and y from two
 * AnimationCurves at the tween factor and fixes z at 1. The Begin overloads start the tween on a
 * GameObject through UITweener.Begin and set the mode and its inputs. For a zero or negative
 * duration, they jump to the end and disable the component. OnUpdate receives the tween factor
 * from UITweener.
 */
using UnityEngine;

namespace Framework {
[AddComponentMenu("CustomNGUI/Tween/Tween Scale Curve")]
public class TweenScaleCurve : UITweener
{
	public enum eAnimationType {
		eType_Normal,
		eType_Curve,
	}

	public bool updateTable = false;

	Transform mTrans;
	AnimationCurve curve_x;
	AnimationCurve curve_y;
	public eAnimationType animation_type;
	/// <summary>
	/// Found lazily on the first update that needs it, then reused.
	/// </summary>
	UITable mTable;

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public Vector3 value
	{
		get
		{
			return cachedTransform.localScale;
		}
		set
		{
			cachedTransform.localScale = value;
		}
	}

	[System.Obsolete("Use 'value' instead")]
	public Vector3 scale { get { return this.value; } set { this.value = value; } }

	/// <summary>
	/// Tween the value.
	/// </summary>
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		switch(animation_type){
		case eAnimationType.eType_Normal:
			// Linear blend; for example, from (1,1,1) to (2,2,2) at factor 0.25 gives
			// (1.25,1.25,1.25).
			value = from * (1f - factor) + to * factor;
			// Update the table if anchors were adjusted
			if (updateTable)
			{
				if (mTable == null)
				{
					mTable = NGUITools.FindInParents<UITable>(gameObject);
					// With no UITable above, updateTable is switched off so the search is not
					// repeated each frame; the scale is already applied before returning.
					if (mTable == null) { updateTable = false; return; }
				}
				mTable.repositionNow = true;
			}
			break;
		case eAnimationType.eType_Curve:
			// The curves are read at the factor itself, so their keys need to cover 0 to 1.
			value = new Vector3(curve_x.Evaluate(factor), curve_y.Evaluate(factor), 1);
			break;
		}
		
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenScaleCurve Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScaleCurve comp = UITweener.Begin<TweenScaleCurve>(go, duration);
		// Starting from the current scale lets a new tween continue smoothly from wherever an
		// earlier one stopped.
		comp.from = comp.value;
		comp.to = scale;
		comp.animation_type = eAnimationType.eType_Normal;
		if (duration <= 0f)
		{
			// Samples the end state at once, so a zero duration applies the target scale in the
			// same call.
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	static public TweenScaleCurve Begin (GameObject go, float duration, AnimationCurve x, AnimationCurve y)
	{
		TweenScaleCurve comp = UITweener.Begin<TweenScaleCurve>(go, duration);
		comp.from = comp.value;
		comp.curve_x = x;
		comp.curve_y = y;
		comp.animation_type = eAnimationType.eType_Curve;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	[ContextMenu("Set 'From' to current value")]
	public override void SetStartToCurrentValue () {
		from = value; 
	}

	[ContextMenu("Set 'To' to current value")]
	public override void SetEndToCurrentValue () {
		to = value; 
	}

	[ContextMenu("Assume value of 'From'")]
	void SetCurrentValueToStart () {
		value = from; 
	}

	[ContextMenu("Assume value of 'To'")]
	void SetCurrentValueToEnd () {
		value = to; 
	}
}

}
