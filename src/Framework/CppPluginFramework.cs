using UnityEngine;
using System.Runtime.InteropServices;
using System;

namespace Framework {
public static class CppPluginFramework {
#if UNITY_EDITOR

#else
	public static Action RootDetectedCallback = null;
#endif

#if UNITY_EDITOR

#elif UNITY_ANDROID || UNITY_IPHONE
    [DllImport("cppframework", CallingConvention = CallingConvention.Cdecl)]
    static extern bool cppfDetectDebugger();

    [DllImport("cppframework", CallingConvention = CallingConvention.Cdecl)]
    static extern bool cppfDetectRoot();
#endif

    public static void DetectRoot() {
#if UNITY_EDITOR

#elif UNITY_ANDROID || UNITY_IPHONE
        if (cppfDetectRoot()) {
            if (RootDetectedCallback != null) {
                RootDetectedCallback();
            }
        }
#endif
	}

    public static void DetectDebugger()
    {
#if UNITY_EDITOR

#elif UNITY_ANDROID || UNITY_IPHONE
        if (cppfDetectDebugger()) {
            if (RootDetectedCallback != null) {
                RootDetectedCallback();
            }
        }
#endif
    }
}

}
