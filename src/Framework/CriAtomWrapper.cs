/*
 * Static helper around the CRI Atom library that registers and removes cue sheets by name and sets
 * category volume and mute; playback itself is left to CriAtom's own manager. Loading, unloading
 * and muting first check that the library is initialized; SetVolume and IsCueSheetLoaded do not.
 */
using UnityEngine;

namespace Framework
{
/// <summary>
/// CriAtomの再生はCriAtomManagerが担当するのでラッパーはロード・アンロードと音量系だけつくってます
/// </summary>
public static class CriAtomWrapper
{
    public static readonly string DEFAULT_SOUDNS_DIR
        = "Assets/Application/Sounds";

    /// <summary>
    /// Always "Android", so cue sheet paths use that subfolder on every platform.
    /// </summary>
    private static string PLATFORM
    {
        get
        {
			return "Android";
        }
    }

    public static bool IsInitialized()
    {
        return CriWareInitializer.IsInitialized();
    }

    /// <summary>
    /// WARNING:Editor専用の仕組みなので実機での呼び出しはしないでください
    /// </summary>
    public static bool LoadCueSheet(string kind, string name)
    {
        return LoadCueSheet(DEFAULT_SOUDNS_DIR, kind, name);
    }

    /// <summary>
    /// Example: kind "BGM" and name "Title" with the default directory give
    /// "Assets/Application/Sounds/Android/BGM/Title.acb" and the matching ".awb". The sheet is
    /// registered under the bare name, so the same name in two kinds shares one entry. Returns true
    /// when the sheet is newly added or already registered.
    /// </summary>
    public static bool LoadCueSheet(string sound_dir, string kind, string name)
    {
        if (!IsInitialized())
        {
            return false;
        }
        if(string.IsNullOrEmpty(name))
        {
            return false;
        }
        string id = name;

        string acb = string.Format("{0}/{1}/{2}/{3}.acb", sound_dir, PLATFORM, kind, name);
        string awb = string.Format("{0}/{1}/{2}/{3}.awb", sound_dir, PLATFORM, kind, name);

        // Only the .acb entry is looked up and state-checked; the .awb path is passed on without
        // its own check.
        DownloadData acb_data = ABD.GetDataFullPath(acb);
        if(acb_data != null) {
	        acb_data.CheckState();
            if(acb_data.Exists) {
                // An already registered name returns true without reloading from the new paths.
                if(CriAtom.GetCueSheet(id) == null)
                {
                    string acb_path = ResourceLoader.GetRawFilePath(acb);
                    string awb_path = ResourceLoader.GetRawFilePath(awb);
                    if (CriAtom.AddCueSheet(id, acb_path, awb_path, null) != null) {
                        return true;
                    }
                } else {
                    return true;
                }
            }
        }
        return false;
    }

    public static void UnloadCueSheet(string name)
    {
        if (!IsInitialized())
        {
            return;
        }
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        string id = name;
        CriAtom.RemoveCueSheet(id);
    }

    public static bool IsCueSheetLoaded(string name)
    {
        return CriAtom.GetCueSheet(name) != null;
    }

    /// <summary>
    /// Unlike SetMute, this does not check initialization first.
    /// </summary>
    public static void SetVolume(int category_id, float volume)
    {
		CriAtomExCategory.SetVolume(category_id, volume);
    }

	public static void SetMute(int category_id, bool mute)
	{
		if (!IsInitialized())
		{
			return;
		}

		CriAtomExCategory.Mute(category_id, mute);
	}
    
	
    private static int other_audio_is_playing()
	{
		return 0;
	}
}
}
