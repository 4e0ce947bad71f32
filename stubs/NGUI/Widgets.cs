// Stand-in for NGUI (Tasharen): not the real UI library; widgets and panels keep their state, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint { public Transform target; }

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	UIRect mParent;
	bool mParentFound;
	protected bool mChanged = true;
	protected bool mStarted;

	public abstract float alpha { get; set; }

	public UIRect parent
	{
		get
		{
			if (!mParentFound)
			{
				mParentFound = true;
				Transform p = transform.parent;
				mParent = p != null ? NGUITools.FindInParents<UIRect>(p.gameObject) : null;
			}
			return mParent;
		}
	}

	internal float finalAlpha { get { UIRect p = parent; return (p != null ? p.finalAlpha : 1f) * alpha; } }

	public void Invalidate(bool includeChildren)
	{
		mChanged = true;
		if (includeChildren) foreach (UIRect r in GetComponentsInChildren<UIRect>()) r.mChanged = true;
	}

	internal virtual void ParentHasChanged() { mParentFound = false; mChanged = true; }

	protected virtual void OnEnable() { OnInit(); }
	protected virtual void OnInit() { mChanged = true; mParentFound = false; }
	protected void Start() { mStarted = true; OnStart(); }
	public void Update() { OnUpdate(); }
	protected virtual void OnStart() { }
	protected virtual void OnUpdate() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] Material mMaterial;
	[SerializeField] Texture mTexture;

	public OnPostFillCallback onPostFill;
	[System.NonSerialized] public UIDrawCall drawCall;
	UIPanel mPanel;

	public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; Invalidate(true); } } }
	public override float alpha { get { return mColor.a; } set { if (mColor.a != value) { mColor.a = value; Invalidate(true); } } }
	public int depth { get { return mDepth; } set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); MarkAsChanged(); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); MarkAsChanged(); } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; MarkAsChanged(); } }
	public virtual Material material { get { return mMaterial; } set { if (mMaterial != value) { mMaterial = value; MarkAsChanged(); } } }
	public virtual Texture mainTexture { get { return mTexture; } set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } } }
	public bool isVisible { get { return NGUITools.GetActive(this) && finalAlpha > 0.001f && (panel == null || panel.IsVisible(this)); } }

	internal UIPanel panel { get { if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject); return mPanel; } }
	internal int raycastDepth { get { return panel != null ? panel.depth * 1000 + mDepth : mDepth; } }
	internal bool isActiveAndEnabledInTree { get { return NGUITools.GetActive(this); } }

	internal static Vector2 GetPivotOffset(Pivot p)
	{
		Vector2 v = Vector2.zero;
		if (p == Pivot.Top || p == Pivot.Center || p == Pivot.Bottom) v.x = 0.5f;
		else if (p == Pivot.TopRight || p == Pivot.Right || p == Pivot.BottomRight) v.x = 1f;
		if (p == Pivot.Left || p == Pivot.Center || p == Pivot.Right) v.y = 0.5f;
		else if (p == Pivot.TopLeft || p == Pivot.Top || p == Pivot.TopRight) v.y = 1f;
		return v;
	}

	// Corners (bottom-left, top-left, top-right, bottom-right) in world space.
	internal Vector3[] worldCorners
	{
		get
		{
			Vector2 po = GetPivotOffset(mPivot);
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			Transform t = transform;
			return new Vector3[] {
				t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}

	public void MarkAsChanged() { mChanged = true; }
	public void RemoveFromPanel() { mPanel = null; drawCall = null; }
	/// <summary>
	/// This is empty, and neither UISprite nor UILabel overrides it, so no widget here produces
	/// vertices and onPostFill is never invoked. In NGUI, sprites and labels fill their quads or
	/// glyphs here, and onPostFill runs after each fill.
	/// </summary>
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

	public void SetRect(float x, float y, float width, float height)
	{
		Vector2 po = GetPivotOffset(mPivot);
		float fx = Mathf.Lerp(x, x + width, po.x), fy = Mathf.Lerp(y, y + height, po.y);
		int w = Mathf.FloorToInt(width + 0.5f), h = Mathf.FloorToInt(height + 0.5f);
		if (po.x == 0.5f) w = (w >> 1) << 1;
		if (po.y == 0.5f) h = (h >> 1) << 1;
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Floor(fx + 0.5f);
		pos.y = Mathf.Floor(fy + 0.5f);
		transform.localPosition = pos;
		this.width = w;
		this.height = h;
	}

	internal override void ParentHasChanged() { base.ParentHasChanged(); mPanel = null; }
	protected override void OnInit() { base.OnInit(); mPanel = null; }
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { float v = Mathf.Clamp01(value); if (mFillAmount != v) { mFillAmount = v; MarkAsChanged(); } } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	public UIAtlas atlas { get { return mAtlas; } set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); } } }
	public string spriteName { get { return mSpriteName; } set { if (mSpriteName != value) { mSpriteName = value ?? ""; MarkAsChanged(); } } }
}

public class UITexture : UIBasicSprite { }

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }

	[SerializeField] string mText = "";
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] UIFont mFont;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] bool mApplyGradient;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text { get { return mText; } set { value = value ?? ""; if (mText != value) { mText = value; MarkAsChanged(); } } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; MarkAsChanged(); } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; MarkAsChanged(); } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; MarkAsChanged(); } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; MarkAsChanged(); } }
	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; MarkAsChanged(); } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; MarkAsChanged(); } }
	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; MarkAsChanged(); } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; MarkAsChanged(); } }

	// Copies the vertices [start, end) and moves the originals by (x, y) in the effect colour, as NGUI does.
	public void ApplyShadow(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, int start, int end, float x, float y)
	{
		Color c = mEffectColor;
		c.a *= finalAlpha;
		Color32 col = c;
		for (int i = start; i < end; ++i)
		{
			verts.Add(verts[i]);
			uvs.Add(uvs[i]);
			cols.Add(cols[i]);
			Vector3 v = verts[i];
			v.x += x;
			v.y += y;
			verts[i] = v;
			Color32 uc = cols[i];
			if (uc.a == 255) cols[i] = col;
			else { Color fc = c; fc.a = uc.a / 255f * c.a; cols[i] = fc; }
		}
	}
}

// Non-stock add-on: a label whose emoticon tags are printed by child labels (UIEmoticonLabelBM/TTF).
public class UIEmoticonLabel : UILabel
{
	string mPrinted;
	public bool isUpdated { get { return mPrinted == text; } }
	public void Print() { mPrinted = text; }
}

public class UISpriteData { public string name; }

public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value; } }
}

public class UIFont : MonoBehaviour
{
	[SerializeField] Material mMat;
	public Material material { get { return mMat; } set { mMat = value; } }
	public bool packedFontShader { get { return mMat != null && mMat.name.Contains("Packed"); } }
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
	[SerializeField] int mRenderQueue = 3000;
	/// <summary>
	/// Nothing here assigns the queue, so every draw call reports its serialized value, 3000 unless
	/// data sets another. In NGUI the panel gives each draw call its own queue, counting up from
	/// the panel's starting render queue.
	/// </summary>
	public int finalRenderQueue { get { return mRenderQueue; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);

	public override float alpha { get { return mAlpha; } set { float v = Mathf.Clamp01(value); if (mAlpha != v) { mAlpha = v; Invalidate(true); } } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

	bool clips { get { return mClipping != UIDrawCall.Clipping.None && mClipping != UIDrawCall.Clipping.ConstrainButDontClip; } }

	public Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			if (mClipping != UIDrawCall.Clipping.None) return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
			return new Vector4(0f, 0f, size.x, size.y);
		}
	}

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		Vector2 size = new Vector2(Screen.width, Screen.height);
		UIRoot rt = NGUITools.FindInParents<UIRoot>(gameObject);
		if (rt != null) size *= rt.GetPixelSizeAdjustment(Mathf.RoundToInt(size.y));
		return size;
	}

	// Whether any part of the widget lies inside this panel's clip region.
	public bool IsVisible(UIWidget w)
	{
		// Only this panel's own clip region is tested. NGUI's UIPanel.IsVisible also walks up the
		// enclosing panels and requires the widget to lie inside each clipping one.
		if (!clips || w == null) return w != null;
		Vector4 cr = finalClipRegion;
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		foreach (Vector3 wc in w.worldCorners)
		{
			Vector3 v = transform.InverseTransformPoint(wc);
			minX = Mathf.Min(minX, v.x); maxX = Mathf.Max(maxX, v.x);
			minY = Mathf.Min(minY, v.y); maxY = Mathf.Max(maxY, v.y);
		}
		return !(maxX < cr.x - cr.z * 0.5f || minX > cr.x + cr.z * 0.5f || maxY < cr.y - cr.w * 0.5f || minY > cr.y + cr.w * 0.5f);
	}

	// Offset that moves the rectangle [min, max] (panel space) inside the clip region.
	internal Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		Vector2 minArea = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f);
		Vector2 maxArea = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
		if (mClipping == UIDrawCall.Clipping.SoftClip) { minArea += mClipSoftness; maxArea -= mClipSoftness; }
		return NGUIMath.ConstrainRect(min, max, minArea, maxArea);
	}
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	// The game is a phone game, so "constrained on mobiles" counts as constrained here.
	public Scaling activeScaling { get { return scalingStyle == Scaling.ConstrainedOnMobiles ? Scaling.Constrained : scalingStyle; } }

	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		// Constrained scaling uses manualHeight alone, whatever the screen width. NGUI's UIRoot
		// can instead fit a manual width, depending on its fit-width and fit-height settings and
		// the screen's aspect ratio.
		if (activeScaling == Scaling.Constrained) return (float)manualHeight / height;
		if (height < minimumHeight) return (float)minimumHeight / height;
		if (height > maximumHeight) return (float)maximumHeight / height;
		return 1f;
	}
}

public class UIViewport : MonoBehaviour
{
	public Transform topLeft;
	public Transform bottomRight;
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	internal static readonly List<UICamera> list = new List<UICamera>();
	static Camera mCurrentCamera;
	static GameObject mHover;

	public static ControlScheme currentScheme = ControlScheme.Touch;

	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera uc in list)
			{
				if (!NGUITools.GetActive(uc)) continue;
				Camera cam = uc.GetComponent<Camera>();
				if (cam != null) return cam;
			}
			return Camera.main;
		}
	}

	public static Camera currentCamera { get { return mCurrentCamera != null ? mCurrentCamera : mainCamera; } set { mCurrentCamera = value; } }

	public static bool IsHighlighted(GameObject go) { return go != null && mHover == go; }

	// Sends an NGUI event (OnClick, OnPress, OnHover...) to the object, as UICamera does for a touch.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		// With no raycasting here, the hovered object is known only from OnHover events passed
		// through Notify, and IsHighlighted reads that. NGUI's UICamera sets its hovered object
		// from its own raycasts, and Notify only sends the message.
		if (funcName == "OnHover" && obj is bool over) mHover = over ? go : (mHover == go ? null : mHover);
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	protected void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected void OnDisable() { list.Remove(this); }
}
