/*
 * UILabel subclass that draws emoticon geometry for a parent UIEmoticonLabel. OnFill calls the
 * parent's Print when its isUpdated flag is false, then appends this object's mVerts, mUVs and
 * mCols buffers to the mesh. The material comes from the emoticon font. isFilled is set after a
 * fill that reaches the modifier step.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIEmoticonLabelBM : UILabel 
{
	public bool isFilled;

	[HideInInspector][SerializeField] UIFont mEmoticonFont;

	UIEmoticonLabel mParentLabel;

	// 絵文字描画用
	public BetterList<Vector3> mVerts = new BetterList<Vector3>();
	public BetterList<Vector2> mUVs = new BetterList<Vector2>();
	public BetterList<Color32> mCols = new BetterList<Color32>();

	public UIFont emoticonFont
	{
		get
		{
			return mEmoticonFont;
		}
		set
		{
			mEmoticonFont = value;
		}
	}

	protected override void OnInit ()
	{
		base.OnInit ();

		// The parent must carry a UIEmoticonLabel, because OnFill uses it directly.
		mParentLabel = parent.GetComponent<UIEmoticonLabel>();
	}

	override public void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
    	// The vertex count before appending is passed to onPostFill, so modifiers only touch this
    	// label's vertices.
    	int offset = verts.size;
		// 絵文字タグの座標とuv情報を格納する
		if( !mParentLabel.isUpdated )
			mParentLabel.Print();

		foreach( Vector3 v in mVerts )
		{
			verts.Add(v);
		}

		foreach( Vector2 uv in mUVs )
		{
			uvs.Add(uv);
		}

		foreach( Color32 col in mCols )
		{
			cols.Add(col);
		}

		// こっちはスプライトだけ表示なので不要な処理を流さない
		NGUIText.bitmapFont = null;
		NGUIText.dynamicFont = null;

		if(bitmapFont != null)
		{
			// With a packed font shader on either font, the method returns before onPostFill, and
			// isFilled stays unchanged.
			if (bitmapFont.packedFontShader) return;
		}

		if (mEmoticonFont != null)
		{
			if (mEmoticonFont.packedFontShader) return;
		}

		// Apply the modifiers
		if (onPostFill != null) onPostFill(this, offset, verts, uvs, cols);
		isFilled = true;
	}

	public override Material material
	{
		get
		{
			// Ignores the base material and returns null when no emoticon font is set.
			if (mEmoticonFont)	return mEmoticonFont.material;
			return null;
		}
		set
		{
			// Acts only on a real change. It removes the label from its panel, swaps the material
			// and marks it changed so the panel rebuilds.
			if (base.material != value)
			{
				RemoveFromPanel();
				base.material = value;
				MarkAsChanged();
			}
		}
	}
}
