using UnityEngine;

public class UISetDepthInFrontOfNGUI : MonoBehaviour
{
	private static readonly int QUEUE_IN_FRONT_NGUI = 10000;

    //-------------------------------------------------------------------
    // 初期化
    private void Awake()
    {
		Renderer[] rendereres = GetComponentsInChildren<Renderer> ();
		foreach (Renderer renderere in rendereres) {
			renderere.material.renderQueue = QUEUE_IN_FRONT_NGUI;
		}
    }

    //-------------------------------------------------------------------
    // 開始
    private void Start()
    {

    }

    //-------------------------------------------------------------------
    // 更新
    private void Update()
    {

    }

    //-------------------------------------------------------------------
    // 破棄直前
    private void OnDestroy()
    {

    }
}
