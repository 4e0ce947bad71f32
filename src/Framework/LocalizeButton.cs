/*
 * Swaps a button sprite's atlas for a language-specific one. The localized value of key names a
 * prefab under Localizations/<language>/, whose UIAtlas goes to the UISprite before the parent
 * UIButton is reset to Normal.
 */
using UnityEngine;
using Framework;

namespace Framework {
[AddComponentMenu("NGUI/User Defined/ButtonLocalize")]
[RequireComponent(typeof(UISprite))]
public class LocalizeButton : MonoBehaviour
{
	public string key;
	
	bool mStarted = false;
	
 	/// <summary>
 	/// mStarted keeps the first OnEnable, which comes before Start, from localizing; later enables
 	/// pick up a changed language.
 	/// </summary>
 	void OnEnable () { if (mStarted) OnLocalize(); }
	void Start () { mStarted = true; OnLocalize(); }
	
	void OnLocalize () {
		if (!string.IsNullOrEmpty(key)){
			UISprite sprite = GetComponent<UISprite>();
			string path = "Localizations/" + LocalizationManager.language + "/" + LocalizationManager.Get(key); //.csv や.txtなどの拡張子を指定するとコケる
			
			UnityEngine.Object file = Resources.Load(path);
			GameObject go = file as GameObject;
			if(go != null){
				UIAtlas atlas = go.GetComponent<UIAtlas>();
				sprite.atlas = atlas;
				UIButton btn = GetComponentInParent<UIButton>();
				btn.SetState(UIButtonColor.State.Normal,false);
			}
		}
	}
}
}
