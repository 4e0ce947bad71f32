/*
 * Replaces a UIPopupList's items with the localized text for key, split on newlines with empty
 * lines dropped, and keeps the selection by position.
 */
using UnityEngine;
using Framework;

namespace Framework {
[AddComponentMenu("NGUI/User Defined/PopupListLocalize")]
[RequireComponent(typeof(UIPopupList))]
public class LocalizePopupList : MonoBehaviour
{
	public string key;
	
	bool mStarted = false;
	
 	void OnEnable () { if (mStarted) OnLocalize(); }
	void Start () { mStarted = true; OnLocalize(); }

	void OnLocalize () {
		if (!string.IsNullOrEmpty(key)) {
			UIPopupList list = GetComponent<UIPopupList>();
			// The selection is remembered by index because the old text will not appear among the
			// new-language items. For example, a selection at index 2 picks the third new item.
			int selectedIndex = 0;
			for(int i = 0, max = list.items.Count; i < max; ++i){
				string item = list.items[i];
				if(list.value == item){
					selectedIndex = i;
					break;
				}
			}
			
			string localizedItems = LocalizationManager.Get(key);
			string[] items = localizedItems.Split(new char[]{'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
			
			list.items.Clear();
			foreach(var item in items){
				list.items.Add(item);
			}
			
			list.value = selectedIndex < list.items.Count ? list.items[selectedIndex] : string.Empty;
			// If the index is past the new end, this falls back to the first item, or to empty
			// when no items remain.
			if (string.IsNullOrEmpty (list.value) || !list.items.Contains (list.value)) {
				list.value = (list.items.Count > 0) ? list.items [0] : string.Empty;
			}
		}
	}
}
}
