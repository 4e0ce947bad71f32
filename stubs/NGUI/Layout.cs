// Stand-in for NGUI (Tasharen): not the real UI library; grids, tables and scroll views that really move their children.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The grid and the table lay out their children once in Start, or on the next frame after
/// repositionNow is set, and then disable themselves. The scroll view, centring and wrap components
/// move content directly, with no spring or momentum animation.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;
	public OnReposition onReposition;
	public System.Comparison<Transform> onCustomSort;

	public bool repositionNow { set { if (value) enabled = true; } }

	internal static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }
	static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
	static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

	public List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || (t != null && t.gameObject.activeSelf)) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort(SortByName);
		else if (sorting == Sorting.Horizontal) list.Sort(SortHorizontal);
		else if (sorting == Sorting.Vertical) list.Sort(SortVertical);
		else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
		return list;
	}

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		ResetPosition(GetChildList());
	}

	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (!list.Remove(t)) return false;
		ResetPosition(list);
		return true;
	}

	protected virtual void Start() { Reposition(); enabled = false; }
	protected virtual void Update() { Reposition(); enabled = false; }

	public virtual void Reposition()
	{
		ResetPosition(GetChildList());
		if (onReposition != null) onReposition();
	}

	protected void ResetPosition(List<Transform> list)
	{
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot == UIWidget.Pivot.TopLeft) return;
		Vector2 po = UIWidget.GetPivotOffset(pivot);
		float fx, fy;
		if (arrangement == Arrangement.Horizontal) { fx = Mathf.Lerp(0f, maxX * cellWidth, po.x); fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y); }
		else { fx = Mathf.Lerp(0f, maxY * cellWidth, po.x); fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y); }
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			pos.x -= fx;
			pos.y -= fy;
			t.localPosition = pos;
		}
	}
}

// Lays its children out in rows of 'columns' cells (0 = one row), each cell as large as its content, top-left first.
public class UITable : MonoBehaviour
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	public bool repositionNow { set { if (value) enabled = true; } }

	protected void Start() { Reposition(); enabled = false; }
	protected void Update() { Reposition(); enabled = false; }

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		float xOffset = 0f, yOffset = 0f, rowHeight = 0f;
		int x = 0;
		foreach (Transform t in list)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t, !hideInactive);
			Vector3 pos = t.localPosition;
			pos.x = xOffset - b.min.x + padding.x;
			pos.y = -yOffset - b.max.y - padding.y;
			t.localPosition = pos;
			xOffset += b.size.x + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, b.size.y + padding.y * 2f);
			if (++x >= columns && columns > 0) { x = 0; xOffset = 0f; yOffset += rowHeight; rowHeight = 0f; }
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;

	UIPanel mPanel;
	Bounds mBounds;
	bool mCalculatedBounds, mPressed, mDragStarted;
	Vector3 mMomentum = Vector3.zero;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }
	public bool isDragging { get { return mPressed && mDragStarted; } }
	bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds) { mCalculatedBounds = true; mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
			return mBounds;
		}
	}

	public bool shouldMoveVertically
	{
		get
		{
			float size = bounds.size.y;
			if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.y * 2f;
			return Mathf.RoundToInt(size - panel.GetViewSize().y) > 0;
		}
	}

	public void InvalidateBounds() { mCalculatedBounds = false; }
	/// <summary>
	/// Only invalidates the cached bounds and moves no scroll bars. NGUI sets its scroll bars from
	/// the content's position.
	/// </summary>
	public void UpdateScrollbars() { mCalculatedBounds = false; }
	public void DisableSpring() { mMomentum = Vector3.zero; }

	public void ResetPosition()
	{
		if (!NGUITools.GetActive(this)) return;
		mCalculatedBounds = false;
		Vector2 pv = UIWidget.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	// x, y in 0..1: where the content's bounds sit relative to the clip region (NGUI's rule).
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null) return;
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x; right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y; top += panel.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (canMoveHorizontally) pos.x += clip.x - ox;
			if (canMoveVertically) pos.y += clip.y - oy;
			transform.localPosition = pos;
		}
		if (canMoveHorizontally) clip.x = ox;
		if (canMoveVertically) clip.y = oy;
		Vector4 cr = panel.baseClipRegion;
		panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
	}

	/// <summary>
	/// The instant flag is ignored and the content jumps into bounds. NGUI springs it there over
	/// several frames unless instant is true.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		if (panel == null) return false;
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (!canMoveHorizontally) constraint.x = 0f;
		if (!canMoveVertically) constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f) return false;
		MoveRelative(constraint);
		mMomentum = Vector3.zero;
		return true;
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	// Called by UIDragScrollView on the press / drag messages of its object.
	internal void Press(bool pressed)
	{
		if (pressed) { mPressed = true; mDragStarted = false; mMomentum = Vector3.zero; return; }
		bool wasDragging = mDragStarted;
		mPressed = mDragStarted = false;
		if (!wasDragging) return;
		RestrictWithinBounds(true);
		if (onDragFinished != null) onDragFinished();
		UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
		if (center != null) center.Recenter();
	}

	/// <summary>
	/// Momentum is recorded but nothing applies it after release, so the view stops where the
	/// finger lifts. NGUI keeps it moving and slows it down.
	/// </summary>
	internal void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		if (!mDragStarted) { mDragStarted = true; if (onDragStarted != null) onDragStarted(); }
		Vector3 offset = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
		MoveRelative(offset);
		mMomentum = offset;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	/// <summary>
	/// springStrength is never read here. NGUI uses it to spring the panel toward the target over
	/// several frames.
	/// </summary>
	public float springStrength = 8f;
	public OnCenterCallback onCenter;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	UIScrollView scrollView { get { return NGUITools.FindInParents<UIScrollView>(gameObject); } }

	// Moves the scroll view at once so that the target sits at the centre of the panel's clip region.
	public void CenterOn(Transform target)
	{
		UIScrollView sv = scrollView;
		if (target != null && sv != null && sv.panel != null)
		{
			Transform pt = sv.panel.transform;
			mCenteredObject = target.gameObject;
			Vector4 cr = sv.panel.finalClipRegion;
			Vector3 offset = pt.InverseTransformPoint(target.position) - new Vector3(cr.x, cr.y, 0f);
			if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
			if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
			offset.z = 0f;
			sv.MoveRelative(-offset);
		}
		else mCenteredObject = null;
		if (onCenter != null) onCenter(mCenteredObject);
	}

	// Centres on the active child nearest to the panel's centre.
	internal void Recenter()
	{
		UIScrollView sv = scrollView;
		if (sv == null || sv.panel == null) return;
		Vector4 cr = sv.panel.finalClipRegion;
		Vector3 center = sv.panel.transform.TransformPoint(new Vector3(cr.x, cr.y, 0f));
		Transform closest = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - center).sqrMagnitude;
			if (d < min) { min = d; closest = t; }
		}
		CenterOn(closest);
	}
}

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
	readonly List<Transform> mChildren = new List<Transform>();
	UIPanel mPanel;
	bool mHorizontal;

	bool CacheScrollView()
	{
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		UIScrollView sv = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		if (sv == null) return false;
		if (sv.movement == UIScrollView.Movement.Horizontal) mHorizontal = true;
		else if (sv.movement == UIScrollView.Movement.Vertical) mHorizontal = false;
		else return false;
		return true;
	}

	public void SortAlphabetically()
	{
		if (!CacheScrollView()) return;
		mChildren.Clear();
		for (int i = 0; i < transform.childCount; ++i) mChildren.Add(transform.GetChild(i));
		mChildren.Sort(UIGrid.SortByName);
		for (int i = 0; i < mChildren.Count; ++i)
			mChildren[i].localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
	}

	// Moves children that went past half the loop's length around to the other end.
	public void WrapContent()
	{
		// Runs only when called. NGUI's component also wraps on its own whenever the panel's clip
		// moves, and lets each moved item be refilled through a callback.
		if (mPanel == null && !CacheScrollView()) return;
		mChildren.RemoveAll(t => t == null);
		float extents = itemSize * mChildren.Count * 0.5f, ext2 = extents * 2f;
		Vector4 cr = mPanel.finalClipRegion;
		Vector3 center = transform.InverseTransformPoint(mPanel.transform.TransformPoint(new Vector3(cr.x, cr.y, 0f)));
		foreach (Transform t in mChildren)
		{
			Vector3 pos = t.localPosition;
			float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
			float shift = distance < -extents ? ext2 : distance > extents ? -ext2 : 0f;
			if (shift == 0f) continue;
			if (mHorizontal) pos.x += shift; else pos.y += shift;
			t.localPosition = pos;
		}
	}
}
