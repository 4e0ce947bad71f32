/*
 * Activates inactive sound loader objects by kind. SE turns on objects with a SoundLoader
 * component, and BGM turns on those with a BGM component. Objects that are already active, or have
 * neither matching component, are left alone.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework;

namespace Telrorex {
public class SoundLoaderActivator : SingletonBase<SoundLoaderActivator> {
// ==============================
// serialize members
// ==============================
public GameObject[] m_soundLoaderObjArray;

// Use this for initialization
void Start () {
	// 初回DL後はサウンドを有効に
	if (PorthosComm.isFirstCommAndDownloadFinished)
	{
		// Only SE is activated here, and only once the first communication and download have
		// finished. BGM objects wait for an Activate call.
		activate(Framework.sound.eKind.SE);
	}
}

public static void Activate(Framework.sound.eKind in_soundKind) {
	if(SoundLoaderActivator.Instance != null)
		SoundLoaderActivator.Instance.activate(in_soundKind);
}
private void activate(Framework.sound.eKind in_soundKind) {
	foreach(var obj in m_soundLoaderObjArray) {
		if(obj.activeSelf == false) {
			if((in_soundKind == Framework.sound.eKind.SE && obj.GetComponent<SoundLoader>() != null) ||
				(in_soundKind == Framework.sound.eKind.BGM && obj.GetComponent<BGM>() != null)) {
				obj.SetActive(true);
			}
		}
	}
}
}
}
