/*
 * Returns Unity's current Screen width and height as the render resolution.
 */
using UnityEngine;

// 描画解像度(SetResolution後の画面サイズ).
public static class ScreenInfo
{
    public static int GetRenderScreenWidth()
    {
        return Screen.width;
    }

    public static int GetRenderScreenHeight()
    {
        return Screen.height;
    }
}
