// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
using System;

namespace UnityEngine
{
    // A 640x1136 portrait phone screen by default; the host may change it with SetResolution.
    public static class Screen
    {
        public static int width { get; private set; } = 640;
        public static int height { get; private set; } = 1136;
        public static float dpi { get; set; } = 326f;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        /// <summary>
        /// Takes effect at once here; Unity applies it after the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in " + Environment.OSVersion.Platform;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }
}
