/*
 * Fills a popup list with each language's own name and switches LocalizationManager to the
 * language picked. Start loads every known language in turn, reads its KEY_NAME and maps that
 * display name back to the language name. It then restores the language that was active before and
 * hooks ChangeLanguage to the list's onChange.
 */
using Framework;
using UnityEngine;
using System.Collections.Generic;

namespace Framework {
[AddComponentMenu("NGUI/User Defined/Language Selection by txt Files")]
[RequireComponent(typeof(UIPopupList))]
public class UiPopupChangeLanguage : MonoBehaviour
{
	public const int maxLanguageNum = 8;
	UIPopupList mList;
	public string[] language_names = new string[]{"japanese", "english", "chinese", "cantonese"};
	private Dictionary<string, string> mName2Path = new Dictionary<string, string>();
	
	void Start ()
	{
		string currentLanguage = LocalizationManager.language;
		LocalizationManager.language = currentLanguage;
		mList = GetComponent<UIPopupList>();
		if (mList != null){
			mList.items.Clear();
			mName2Path.Clear();
			string currentLocalizedText = LocalizationManager.Get("KEY_NAME");
			if(Localization.knownLanguages != null){
				language_names = Localization.knownLanguages;
			}
			
			if( language_names != null ){
				for(int i = 0; i<language_names.Length; ++i)
				{
					string item = "";
					LocalizationManager.language = language_names[i];
					// Languages whose file did not load are left out of the list.
					if (LocalizationManager.m_is_language_set){
						item = LocalizationManager.Get("KEY_NAME");
						// Dictionary.Add throws if two languages share the same KEY_NAME text.
						mName2Path.Add(item, language_names[i]);
						mList.items.Add(item);
					}
				}
				// Selects the current language's own name, read before the loop switched
				// languages.
				mList.value = currentLocalizedText;
				LocalizationManager.language = currentLanguage;
			}
			EventDelegate.Add(mList.onChange, ChangeLanguage);
		}
	}

	public void ChangeLanguage()
	{
		string s = string.Empty;
		// UIPopupList.current is the list raising onChange; its value is a display name and is
		// mapped back to a language name here.
		bool isSet = mName2Path.TryGetValue(UIPopupList.current.value, out s);
		if (isSet)
		{
			LocalizationManager.language = s;
		}
	}
}
}
