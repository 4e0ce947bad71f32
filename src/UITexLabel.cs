/*
 * A UILabel that overwrites the red channel of its glyph vertex colors with a ramp rising across
 * the text once NGUI has built the glyphs. It then applies the shadow or outline effect itself, so
 * the copies carry the modified colors. On start it also forces a white-to-magenta gradient, and
 * on destroy it removes itself from its panel.
 */
using UnityEngine;

[AddComponentMenu("CustomNGUI/TexLabel/Textured Label")]
[ExecuteInEditMode]
public class UITexLabel : UILabel {
	[SerializeField][HideInInspector] private Material mTexMaterial;
	[SerializeField][HideInInspector] private Texture2D mTexture;
	private string mTexName = string.Empty;
	
	public Texture2D texture {
		get {
			return mTexture;
		}
		set{
			mTexture = value;
		}
	}
	public Material texMaterial {
		get {
			return mTexMaterial;
		}
	}
	public string texName{
		get {
			return mTexName;
		}
	}

	protected override void OnStart () {
		base.OnStart();
 		this.applyGradient = true;
        this.gradientTop = new Color32(255, 255, 255, 255);
        this.gradientBottom = new Color32(255, 0, 255, 255);
	}
	
	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) {
		// Vertex count before this label's geometry, where the effect copies begin.
		int offset = verts.size;
		
		var eff = effectStyle;
        // The effect is switched off during the base fill so no shadow copies exist when the ramp
        // is written; it is restored below.
        effectStyle = Effect.None;
        base.OnFill(verts, uvs, cols);

		int length = text.Length;
		// Red rises by 255 divided by the text length per quad; for example, "abc" gives 85. Empty
		// text uses 255 to avoid dividing by zero.
		int step = length == 0 ? 255 : 255 / length;
		byte red = 0;
		for (int i = 0; i < cols.size; i += 4) {
			Color32 c0 = cols[i];
			c0.r = red;
			cols[i] = c0;
			Color32 c1 = cols[i + 1];
			c1.r = red;
			cols[i + 1] = c1;
			// The first two vertices of each quad take the old red and the last two take the
			// raised one, so red climbs across each quad and continues into the next.
			red += (byte)step;
			Color32 c2 = cols[i + 2];
			c2.r = red;
			cols[i + 2] = c2;
			Color32 c3 = cols[i + 3];
			c3.r = red;
			cols[i + 3] = c3;
		}

        effectStyle = eff;
		
        if (effectStyle != Effect.None) {
			int end = verts.size;
            Vector2 effectDistance ; 
			effectDistance.x = this.effectDistance.x;
            effectDistance.y = this.effectDistance.y;
            // The shadow copy is offset by (+x, -y).
            ApplyShadow(verts, uvs, cols, offset, end, effectDistance.x, -effectDistance.y);
			
			if (effectStyle == Effect.Outline){
				offset = end;
				end = verts.size;
				// Each outline pass covers only the vertices added by the previous call, from the
				// old end to the new vertex count, and uses a different diagonal.
				ApplyShadow(verts, uvs, cols, offset, end, -effectDistance.x, effectDistance.y);
				
				offset = end;
				end = verts.size;
				ApplyShadow(verts, uvs, cols, offset, end, effectDistance.x, effectDistance.y);	
				
				offset = end;
				end = verts.size;
				ApplyShadow(verts, uvs, cols, offset, end, -effectDistance.x, -effectDistance.y);	
			}
		}
	}

    void OnDestroy()
    {
        RemoveFromPanel();
    }
}
