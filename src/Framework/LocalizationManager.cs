/*
 * Holds the active localization language for the app as a singleton and passes text lookups to
 * Localization. Setting language assigns Localization.language and, unless the dictionary already
 * has entries, loads a TextAsset from Resources at Localizations/<lang>/<lang>; m_is_language_set
 * records the outcome. A second path runs as a coroutine on the singleton instance. It downloads
 * first when ResourceLoader asks for it, then loads a CSV through ResourceLoader into
 * Localization.LoadCSV. The bundle file name is kept in a static so that the next load, or the
 * singleton's destruction, can unload it.
 */
using UnityEngine;
using System.Collections;

using Framework;
using System;
using System.Collections.Generic;

namespace Framework {
	public class LocalizationManager : SingletonBase<LocalizationManager> {
		
		/// <summary>
		/// Static flag that other code reads right after assigning language. It is true when the
		/// dictionary already held entries or when the Resources file loaded, and false otherwise.
		/// </summary>
		public static bool m_is_language_set = false;
		public string default_language = "japanese";
		public string default_asset_bundle_file = "Assets/AssetBundleRes/Localization.csv";
		public static string language{
			get{
				return Localization.language;
			}
			set{
				Localization.language = value;
				// When Localization already holds any entries, the file load is skipped and the
				// flag is simply set true.
				if( Localization.dictionary.Count > 0 && Localization.language == value){
					m_is_language_set = true;
				}else{
					m_is_language_set = LoadLanguageTextFile(value);
				}
			}
		}

		static private TextAsset curTextAsset;
		static private string textFileToLoadFromAssetBundle;
		
		protected override void OnSingletonAwake() {
			// Runs default_language through the setter, so a language file is loaded at startup.
			language = default_language;
		}
		
		protected override void OnSingletonDestroy() {
			releaseTextAssetData();
		}
		
		public static string Get (string key){
			return Localization.Get(key);
		}
		public static void LoadLocalizationCSVInAssetBundle(string in_desiredFilePath = null){
			// Static methods cannot start coroutines themselves, so the coroutine is hosted on the
			// singleton's MonoBehaviour.
			SingletonBase<LocalizationManager>.Instance.StartCoroutine(loadTextAssetFromAssetBundle(in_desiredFilePath));
		}
		
		/// <summary>
		/// Returns true only when a TextAsset was found and handed to Localization.Load.
		/// </summary>
		static private bool LoadLanguageTextFile(string languageName)
		{
			string path = "Localizations/" + languageName + "/" + languageName; //.csv や.txtなどの拡張子を指定するとコケる
			UnityEngine.Object file = Resources.Load(path, typeof(TextAsset));
			curTextAsset = file as TextAsset;
			if(curTextAsset != null){
				Localization.Load(curTextAsset);
				return true;
			}
			return false;
		}
		
		static private IEnumerator loadTextAssetFromAssetBundle( string in_desiredFilePath = null ) {
			// Unloads the previously loaded bundle file first, so only one tracked file name
			// exists at a time.
			releaseTextAssetData();

			// A null path falls back to default_asset_bundle_file; an empty string is used as
			// given.
			textFileToLoadFromAssetBundle = ( in_desiredFilePath != null )? in_desiredFilePath : SingletonBase<LocalizationManager>.Instance.default_asset_bundle_file;

			if( ResourceLoader.NeedDownloadData ){
				AssetBundleManager.LoadStorageOrDownloadFile( textFileToLoadFromAssetBundle );
				AssetBundleManager.WaitForLoadingCombined loading
				= AssetBundleManager.LoadStorageOrDownloadStart(null, null, false);
				while(loading){
					yield return null;
				}
			}
			
			UnityEngine.Object objLoaded = ResourceLoader.Load(textFileToLoadFromAssetBundle);
			if(objLoaded != null){
				curTextAsset = objLoaded as TextAsset;
				// An object that is not a TextAsset ends the coroutine without loading anything.
				if(curTextAsset == null){
					yield break;
				}
				Localization.LoadCSV(curTextAsset, true);
			}
		}
		
		static private void releaseTextAssetData() {
			// Clearing the name afterwards stops a second call from unloading the same file again.
			if(!string.IsNullOrEmpty(textFileToLoadFromAssetBundle) ){
				AssetBundleManager.UnloadFile( textFileToLoadFromAssetBundle );
				textFileToLoadFromAssetBundle = null;
			}
		}
	}
}
