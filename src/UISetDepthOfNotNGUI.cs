using UnityEngine;

[AddComponentMenu("CustomNGUI/Extension/UI Set depth of not NGUI")]
[ExecuteInEditMode]
public class UISetDepthOfNotNGUI : UIWidget
{
    // カスタムした部分(2012/04/28)
    [SerializeField, HideInInspector]
    Renderer mRenderer;

    [HideInInspector]
    Material[] mMats;				// Instance of the material used by the widget

    bool isDuplicatedMaterial;
    [HideInInspector]
    [SerializeField] private int renderQueue = -1;

	// -extension- 追加
	public Renderer cachedRenderer {
		get {
			if (mRenderer == null)
			mRenderer = GetComponent<Renderer> ();
			return mRenderer;
		}
	}

    protected override void OnEnable ()
    {
    }

    public override Material material {
        get {
            #if UNITY_EDITOR
            if (!Application.isPlaying) 
            {
                return this.cachedRenderer.sharedMaterial;
            }
            #endif

            if (!existSharedMaterial ()) 
            {
                Debug.LogWarning ("Renderer or Material is not found.");
                return null;
            }

            // もし新しくマテリアルを上書きしたないなら最初のマテリアルに上書きしない
            if (!checkMaterial (mMats)) 
            {
                mMats = cachedRenderer.materials;
                isDuplicatedMaterial = true;
            }

            // 対象が変わった場合は変えなおす
            if (checkMaterial (mMats) && Application.isPlaying && cachedRenderer.sharedMaterials != mMats) 
            {
                cachedRenderer.sharedMaterials = mMats;
            }

            return mMats [0];
        }
        set {
            throw new System.NotImplementedException (GetType () + " has no material setter");
        }
    }

	void OnDestroy()
	{
        if(isDuplicatedMaterial && mMats != null)
        {
            for(int i = 0 ; i < mMats.Length ; i++)
            {
                DestroyImmediate(mMats[i]);
                mMats[i] = null;
            }
            mMats = null;
        }
		RemoveFromPanel();
	}

	protected override void OnUpdate ()
	{
		base.OnUpdate ();

		if (cachedRenderer != null) 
        {
            if(existSharedMaterial() && drawCall != null) 
            {
                renderQueue = drawCall.finalRenderQueue;

                // 同じIQであることを確認する
                for(int i = 0 ; i < cachedRenderer.sharedMaterials.Length ; i++)
                {
                    Material mat = cachedRenderer.sharedMaterials [i];

                    if(mat.renderQueue != renderQueue) 
                    {
                        mat.renderQueue = renderQueue;
                    }
                }
            }

            cachedRenderer.enabled = isVisible;

            // -2013/02/28-
            // NGUIのペアとなるｄｒａｗｃａｌｌのactiveがfalseになっているのに、それが反映されていないケースがあるよ
            // Unityのバグかも・・・
            // スペシャルメッセージで一応対応はした
            // また、この場合にはOnBecameVisibleの挙動がおかしくなるので、OnButtleInVisible等を避ける必要がある

			if (drawCall != null && drawCall.GetComponent<Renderer>().enabled != cachedRenderer.enabled) {
				cachedRenderer.enabled = drawCall.GetComponent<Renderer>().enabled;
			}
        }
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        verts.Add(new Vector3(55555, 55555));
        verts.Add(new Vector3(55555, 55555));
        verts.Add(new Vector3(55555, 55555));
        verts.Add(new Vector3(55555, 55555));

        uvs.Add(new Vector2(0f, 0f));
        uvs.Add(new Vector2(0f, 1f));
        uvs.Add(new Vector2(1f, 1f));
        uvs.Add(new Vector2(1f, 0f));

        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
    }

    private bool existSharedMaterial()
    {
        if (this.cachedRenderer && checkMaterial (cachedRenderer.sharedMaterials)) {
            return true;
        }
        return false;
    }

    private bool checkMaterial(Material[] mats)
    {
        if(mats != null && mats.Length > 0)
        {
            for(int i = 0 ; i < mats.Length ; i++ )
            {
                if(mats[i] == null)
                    return false;
            }
            return true;
        }
        return false;
    }
}
