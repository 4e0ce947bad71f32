/*
 * Downloads textures over HTTP and caches the files in a webtextures folder under Unity's
 * temporary cache path, using a singleton MonoBehaviour to run coroutines. DownloadTextureList
 * fetches a newline-separated list of names, rebuilds the static dictionary from it and deletes
 * cached files that are not listed. LoadTexure returns the dictionary entry if its texture is
 * already loaded; otherwise it reads the cached file or downloads from textureDirectoryURL, writes
 * the bytes to the cache and stores the texture. Both return a handler at once that the coroutine
 * fills in later, so callers poll isDone and then read isSuccess and data.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace Framework {

public class WebTextureLoader : SingletonBase< WebTextureLoader > {
	const string LOG_LABEL = "WebTextureLoader";

	public class LoadWebTextureHandler
	{
		public bool isDone { get; set; }
		public bool isSuccess { get; set; }
	}

	public class LoadWebTextureDataHandler:LoadWebTextureHandler
	{
		public TextureData data { get; set; }
		/// <summary>
		/// Throws when data is null, which is the state after a failed load.
		/// </summary>
		public Texture2D texture { get { return this.data.textrue; } }
	}

	public class TextureData{
		public Texture2D textrue;
	}

	/// <summary>
	/// The dictionary is static, so entries outlive the singleton; its keys are the relative paths
	/// from the list file or from LoadTexure.
	/// </summary>
	static Dictionary< string, TextureData > _texDictionary = new Dictionary< string, TextureData >();
	
	public static Dictionary< string, TextureData > textureDictionary { get { return _texDictionary; } }
	static string textureListURL { get; set; }
	public static string textureDirectoryURL { get; set; }

	public static LoadWebTextureHandler DownloadTextureList( string url ){
		LoadWebTextureHandler handler = new LoadWebTextureHandler();
		Instance.StartCoroutine( DownloadTextureList( url, handler ) );
		return handler;
	}

	public static LoadWebTextureDataHandler LoadTexure( string filepath ){
		LoadWebTextureDataHandler handler = new LoadWebTextureDataHandler();
		Instance.StartCoroutine( DownloadOrLoadTexture( filepath, handler ) );
		return handler;
	}

	public static void UnloadAll(){
		_texDictionary.Clear();
	}

	public static string textureStorePath {
		get{ return Path.Combine( Application.temporaryCachePath, "webtextures" ); }
	}

	static IEnumerator DownloadTextureList( string url, LoadWebTextureHandler handler ){
		textureListURL = url;

		WWW www = new WWW(url);

		while (www.isDone == false) {
			yield return null;
		}

		// On a download error, the dictionary and the cached files are left untouched.
		if( string.IsNullOrEmpty( www.error ) ){
			// 一度すべてのデータをクリア
			_texDictionary.Clear();
			// Clearing first also drops textures that were already loaded, so later LoadTexure
			// calls read from disk or download again.
			string text = www.text;
			StringReader reader = new StringReader(text);   
			string line = null;
			while( (line = reader.ReadLine()) != null ){
				// Duplicate lines are skipped, because Dictionary.Add would throw on a repeated
				// key.
				if ( _texDictionary.ContainsKey(line) ) {
					continue;
				}
				TextureData data = new TextureData();
				_texDictionary.Add(line, data);
			}

			// Success is set before the cleanup, so an exception from the file listing or
			// deletion, caught below, does not change the result.
			handler.isSuccess = true;

			try{
				string[] fileInfos = StorageUtil.GetFiles(textureStorePath);
				string storepath = textureStorePath + "/";
				foreach( string file in fileInfos ){
					// A cached file is deleted when its name, as returned by GetFiles, is not a
					// key in the new list.
					if ( !_texDictionary.ContainsKey(file) ) {
						StorageUtil.DeleteFile( storepath + file );
					}
				}
			}
			catch(System.Exception){
			}
		}else{
			
			handler.isSuccess = false;
		}
		
		www.Dispose();
		
		handler.isDone = true;
		
		yield break;
	}
	
	static bool IsUnderStorePath( string path ){
		try{
			// The trailing separator stops a sibling folder such as webtextures2 from passing the
			// prefix test.
			string basePath = Path.GetFullPath( textureStorePath ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
			return Path.GetFullPath( path ).StartsWith( basePath, System.StringComparison.Ordinal );
		}catch(System.Exception){
			return false;
		}
	}

	public static void DeleteAllFiles(){
		try{
			string[] fileInfos = StorageUtil.GetFiles(textureStorePath);

			string storepath = textureStorePath + "/";
			foreach( string file in fileInfos ){
				StorageUtil.DeleteFile( storepath + file );
			}
			
		}catch(System.Exception){
		}
		
	}

	static IEnumerator DownloadOrLoadTexture( string filepath, LoadWebTextureDataHandler handler ){
		// A list entry that has no texture yet falls through and gets loaded.
		if ( _texDictionary.ContainsKey( filepath ) && _texDictionary[ filepath ].textrue != null ) {
			handler.isDone = true;
			handler.isSuccess = true;
			handler.data = _texDictionary[ filepath ];
			yield break;
		}

		string savepath = Path.Combine( textureStorePath, filepath );
		// Rejects a filepath that resolves outside the cache folder, for example one containing
		// ../, before any file or network access.
		if ( !IsUnderStorePath( savepath ) ) {
			handler.isSuccess = false;
			handler.isDone = true;
			yield break;
		}
		string url = File.Exists( savepath )? "file://" + savepath: textureDirectoryURL + "/" + filepath;
		using (WWW www = new WWW(url)) {
			while (www.isDone == false) {
				yield return null;
			}

			if( string.IsNullOrEmpty( www.error ) ){
				
				// LoadImageIntoTexture later replaces the 1×1 contents with the decoded image and
				// its size.
				Texture2D newtextre = new Texture2D(1, 1, TextureFormat.RGB24, false);
				
				// ディレクトリが存在しなければ作っておく
				var directory = Path.GetDirectoryName( savepath );
				if (!Directory.Exists(directory)) {
					Directory.CreateDirectory(directory);
				}

				// The bytes are written even when they were just read from this same cached file;
				// FileMode.Create truncates the file first.
				using( var fs = new FileStream( savepath, FileMode.Create, FileAccess.ReadWrite ) ){
					fs.Write( www.bytes, 0, www.bytes.Length );
				}

				www.LoadImageIntoTexture( newtextre );
				
				// The existing entry is updated in place, so handlers that hold the same
				// TextureData see the new texture.
				if( _texDictionary.ContainsKey( filepath ) ){
					_texDictionary[ filepath ].textrue = newtextre;
				}else{
					TextureData data = new TextureData();
					data.textrue = newtextre;
					_texDictionary.Add(filepath, data );
				}
				
				handler.data = _texDictionary[ filepath ];	
				handler.isSuccess = true;
			}else{
				// handler.data stays null on failure.
				handler.isSuccess = false;
			}
		}
		
		handler.isDone = true;

		yield break;
	}
}

}
