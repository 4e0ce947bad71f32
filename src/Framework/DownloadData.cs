/*
 * Describes one downloadable asset bundle or raw file and tracks it from its presence on disk
 * through to loaded content. CheckState sets the state from memory, from the file on disk and from
 * the MD5 recorded in ABD.FileMD5. The SetAsset methods take an AssetBundle from a WWW or a file
 * request, mark the entry LOADED and, when no dependency is pending, start extracting the main
 * asset. LoadRequest lets a coroutine yield until that asset is read, and copies it back into the
 * entry. An entry whose pack field is set hands its readiness and state checks to that pack entry.
 */
using UnityEngine;

using System.IO;
using System.Security.Cryptography;

using System.Collections;

using System.Collections.Generic;

namespace Framework
{
    //==================================================================
    /// <summary>
    /// アセットバンドル用ダウンロード情報
    /// </summary>
	public class DownloadData
	{
		private const string LOG_LABEL = "AssetBundle";

		//==================================================================
		/// <summary>
		/// ステータス
		/// </summary>
		public enum STATE
		{
            // 未定義
			UNKNOWN = -1,
            // 存在しない
			NOT_EXISTS = 0,
            // 古い
			OBSOLETE = 1,
            // ダウンロード中
			DOWNLOADING = 2,
            // ダウンロード失敗
			DL_ERROR = 3,
            // ファイルあり
			EXISTS = 4,
            // 読み込み中
			LOADING = 5,
            // 読み込み失敗
			LOAD_ERROR = 6,
            // read失敗
			READ_ERROR = 7,
            // 読み込み済み
			LOADED = 8,
		};

		//==================================================================
		/// <summary>
		/// ファイルタイプ
		/// </summary>
		public enum TYPE
		{
			UNKNOWN = 0,
			ASSET = 1,
			ENCRYPTED_ASSET = 2,
			ENCRYPTED_DIRECTORY = 3,
			RAWDATA = 4,
			PACK = 5,
			PACKED_DIRECTORY = 6,
			SCENE = 7,
		};

		//==================================================================
		/// <summary>
		/// ロードリクエスト
		/// </summary>
		public class LoadRequest : CustomYieldInstruction
		{
			/// <summary>
			/// Unity request reading from the bundle; it is null when the entry already held its
			/// content at creation, and it is cleared once its result has been copied into the
			/// entry.
			/// </summary>
			private AssetBundleRequest _request;
			private DownloadData _data; 
			public LoadRequest(AssetBundleRequest req, DownloadData data)
			{
				this._request = req;
				this._data = data; 
			}

			public LoadRequest(DownloadData data)
			{
				this._data = data; 
			}
			/// <summary>
			/// Because keepWaiting reads isDone, each poll by a yielding coroutine can also copy
			/// the finished result into the entry.
			/// </summary>
			public override bool keepWaiting { get { return !isDone; } }

			/// <summary>
			/// Prefers the finished request's own asset, otherwise falls back to the entry's
			/// mainAsset; for entries filled through allAssets this stays null, since only assets
			/// is set.
			/// </summary>
			public Object asset {
				get {
					if (_request != null && _request.isDone)
					{
						return _request.asset;
					}
					else if (_data != null)
					{
						return _data.mainAsset;
					}
					return null;
				}
			}

			public bool isDone
			{
				get
				{
					// 中身が読めているならば 
					if(_data != null)
					{
						// An entry that already holds its content counts as done even while the
						// request is still running.
						if(_data.mainAsset || _data.assets != null)
							return true;
					}
					// With no request left, nothing more can arrive, so it reports done.
					if (_request == null)
					{
						return true;
					}
					// リクエストが終了しているならば 
					if (_request.isDone)
					{
						// 中身が取れていないならば取る
						if(_data != null)
						{
							// Single-asset types take the request's asset; if that is null or the
							// type differs, every asset of the request is taken instead.
							if(_data.isAsset || _data.isEncryptedAsset)
						      _data.mainAsset = _request.asset;
						   if(_data.mainAsset == null)
						      _data.assets = _request.allAssets;
						   // When neither a main asset nor any assets came back, the bundle is
						   // unloaded with its objects and the entry becomes READ_ERROR, yet
						   // isDone still returns true so waiters stop.
						   if (_data.mainAsset == null)
						   {
						      if (_data.assets == null || _data.assets.Length == 0)
						      {
						         if (_data.asset != null)
						         {
						            _data.asset.Unload(true);
						            _data.asset = null;
						         }
						         _data.state = STATE.READ_ERROR;
						      }
						   }
						   // Dropping the request makes later polls return through the earlier
						   // branches without copying again.
						   _request = null;
						}
					    return true;
					}
					else return false;
					
				}
			}
			
			
		}
		/// <summary>
		/// Cached by LoadAsync so repeated calls share one request; UnloadAsset clears it.
		/// </summary>
		private LoadRequest request = null;

		/// <summary>
		/// Dependencies returns null while no manifest is loaded, which counts here as having no
		/// dependencies.
		/// </summary>
		public bool hasdependency
		{
			get
			{
				var deps = Dependencies;
				return deps != null && deps.Length > 0;
			}
		}


		/// <summary>
		/// path and file are joined without a separator, e.g. path "assets/chara/", file "hero",
		/// ext "png" gives "assets/chara/hero.png", and an empty ext gives "assets/chara/hero".
		/// </summary>
		public string AssetPath { get
			{
				if (string.IsNullOrEmpty (ext)) {
					return string.Format ("{0}{1}", path, file);
				} else {
					return string.Format ("{0}{1}.{2}", path, file, ext);
				}
			} }

		public string storageWWWPath { get {
				string tmp = ABD.GetWWWDataPath() + AssetPath;
				if(!isRawData)
				   tmp += bundleExt;
				return tmp;
			} }

		/// <summary>
		/// On web players the base is persistent data plus the relative download folder; elsewhere
		/// it is GetFileLoadPath. CheckState tests this path for existence.
		/// </summary>
		public string storagePath { get {
				string tmp;
				if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
				{
					tmp = StorageUtil.persistentDataPath +  ABD.GetDownloadRelPath();
				}
				else
				{
					tmp = ABD.GetFileLoadPath();
				}

				tmp += AssetPath;
				if(!isRawData)
				   tmp += bundleExt;
				return tmp;
			} }

		/// <summary>
		/// Encrypted types get .byte and packed directories .pack, e.g. an encrypted asset at "a/b"
		/// is stored as "a/b.byte"; raw data, pack and other types get no suffix.
		/// </summary>
		public string bundleExt { get {
				if(isRawData || enumtype == TYPE.PACK)
				{
					return string.Empty;
				}
				if(isEncrypted )
				{
					return ".byte";
				}
				else if(enumtype == TYPE.PACKED_DIRECTORY)
					return ".pack";
				return string.Empty;
			} }

		public bool isAsset { get { CalcEnumType(); return enumtype == TYPE.ASSET; } }
		public bool isEncryptedAsset { get { CalcEnumType(); return enumtype == TYPE.ENCRYPTED_ASSET; } }

		//---------------------------------------------------------
		// ステータス
		public STATE state = STATE.UNKNOWN;

		//---------------------------------------------------------
		public bool NeedDownload { get { return state == STATE.NOT_EXISTS || state == STATE.OBSOLETE || state == STATE.DL_ERROR; } }
		public bool IsDLError { get { return state == STATE.DL_ERROR; } }
		public bool Downloading { get { return state == STATE.DOWNLOADING; } }
		public bool Exists { get { return state == STATE.EXISTS; } }
		public bool Loading { get { return state == STATE.LOADING; } }
		/// <summary>
		/// A packed entry is ready once its pack has loaded; otherwise raw bytes or any held bundle
		/// or asset make it ready.
		/// </summary>
		public bool IsReadyToUse {
			get { 
			if(pack!=null)
				return pack.isAssetLoaded;
			return bytes != null || isAssetLoaded;
		} }

		//---------------------------------------------------------
		// 種別
		public string type;         // 種類
		/// <summary>
		/// CalcEnumType sets this from type only while it is still UNKNOWN, so a value assigned
		/// directly is kept, and an unrecognised type string leaves it UNKNOWN and is matched again
		/// on each query.
		/// </summary>
		public TYPE enumtype = TYPE.UNKNOWN;

		//---------------------------------------------------------
		// 読み込み情報
		public string file; // ファイル名
		public string ext; // 拡張子
		public string path; // フォルダパス
		public string abname;   // アセットバンドル名
		public string category; // アセットの種類
		public string id;    // ID
		public int revision;          // リビジョン
		public string md5;			   // MD5
		public int loader;      // 読み込みフレーム
		public string[] tags;    // 属性
		/// <summary>
		/// Exact, case-sensitive match; tags must not be null, since its Length is read.
		/// </summary>
		public bool TagContains(string tag)
		{
			for(int i=0, imax = tags.Length;i<imax;++i)
			{
				if(tags[i] == tag)
					return true;
			}
			return false;
		}

		public bool isStreamingAsset { get { return TagContains("fixed"); } }
		public bool isRawData { get { CalcEnumType(); return enumtype == TYPE.RAWDATA; } }
		public bool isEncrypted { get { CalcEnumType(); return enumtype == TYPE.ENCRYPTED_ASSET || enumtype == TYPE.ENCRYPTED_DIRECTORY;} }
		public bool isPacked { get { CalcEnumType(); return enumtype == TYPE.PACK || enumtype == TYPE.PACKED_DIRECTORY;} }
		
		
		/// <summary>
		/// Unlike IsReadyToUse, raw bytes do not count; this stays true after ReleaseWebStream
		/// drops the bundle, because the extracted objects remain.
		/// </summary>
		public bool isAssetLoaded { get { 
				return pack != null ? pack.isAssetLoaded : (asset != null || mainAsset != null || assets != null);}}
		/// <summary>
		/// The argument goes to AssetBundle.Unload, so true also destroys objects already loaded
		/// from the bundle; a LOADED entry falls back to EXISTS because its file is still on disk.
		/// </summary>
		public void UnloadAsset(bool unloadAllLoadedObjects)
		{
			if (asset) {
				asset.Unload (unloadAllLoadedObjects);  // 全てのアセットを閉じる
				asset = null;
			}
			mainAsset = null;
			assets = null;
			request = null;
			bytes = null;
			if(state == STATE.LOADED)
				state = STATE.EXISTS;
		}

		//---------------------------------------------------------
		/// <summary>
		/// アセットのロード
		/// </summary>
		// アセット本体
		private AssetBundle asset;
		public Object mainAsset;	// unity asset の場合は、名前を指定するだけでassetそのもを返す。（素晴らしい）
		private Object[] assets;
		
		public byte[] bytes;

		/// <summary>
		/// When set, readiness, state checks, web stream release and async loads go through this
		/// other entry's bundle.
		/// </summary>
		public DownloadData pack;

		public int refcount;
		public bool immediate;

		public System.Action<DownloadData> dlgt;

		/// <summary>
		/// Coroutine: decrypts the downloaded bytes with EncryptionTool, builds the bundle from
		/// memory asynchronously, then runs the same checks as an unencrypted download, so the
		/// state is only final once it has run to the end.
		/// </summary>
		public System.Collections.IEnumerator SetEncryptedAssetFromWWW(WWW www)
		{
			var data = EncryptionTool.decrypt(www.bytes);
			AssetBundleCreateRequest acr = AssetBundle.LoadFromMemoryAsync(data);
			yield return acr;
			asset = acr.assetBundle;
			AssetCheck(www);
			
			yield break;
		}
		public bool SetAssetFromWWW(WWW www)
		{
			if (asset != null)
			{
				state = STATE.LOADED;	// WWW.isDone後のGetしつづけ対策
				return true;
			}
			asset = www.assetBundle;
			return AssetCheck (www);
		}
		
		/// <summary>
		/// Unlike the WWW path, extraction here is started asynchronously, and only when every
		/// dependency is in ABD.DataDictionary with its bundle loaded; otherwise it is left for a
		/// later LoadMainAssetAsync, and true is still returned.
		/// </summary>
		public bool SetAssetFromFile( AssetBundleCreateRequest createRequest)
		{
			if (asset != null)
			{
				state = STATE.LOADED;	// WWW.isDone後のGetしつづけ対策
				return true;
			}
			asset = createRequest.assetBundle;
			if (asset == null)
			{
				state = STATE.READ_ERROR;
				return false;
			}
			state = STATE.LOADED;
			string[] deps = Dependencies;
			if( deps == null || deps.Length == 0)
			{
				// 依存関係無かったらロード開始もしておく
				LoadMainAssetAsync();
			}
			else
			{
				// 依存している場合、見つからない依存先が存在していないかチェック
				bool found = true;
				// Stops at the first dependency that is unknown or whose bundle is not loaded,
				// e.g. deps [a, b] with b missing from the dictionary leaves found false.
				for (int i = 0, imax = deps.Length; i < imax; ++i )
				{
					var depPath = deps[i];
					if(ABD.DataDictionary.ContainsKey(depPath))
					{
						var dep = ABD.DataDictionary[depPath];
						if(!dep.asset)
						{
							found = false;
							break;
						}
					}
					else
					{
						found = false;
						break;
					}
				}
				if(found)
				{
					// 依存先が揃っているならMainAssetのロードを開始
					LoadMainAssetAsync();
				}
			}

			return true;
		}

		private void CalcEnumType()
		{
			if (enumtype == TYPE.UNKNOWN) {
				switch (type) {
				case "asset":
					enumtype = TYPE.ASSET;
					break;
				case "encryptedAsset":
					enumtype = TYPE.ENCRYPTED_ASSET;
					break;
				case "encryptedDirectory":
					enumtype = TYPE.ENCRYPTED_DIRECTORY;
					break;
				case "rawdata":
					enumtype = TYPE.RAWDATA;
					break;
				case "pack":
					enumtype = TYPE.PACK;
					break;
				case "packedDirectory":
					enumtype = TYPE.PACKED_DIRECTORY;
					break;
				case "scene":
					enumtype = TYPE.SCENE;
					break;
				}
			}
		}

		// 暗号化アセット/ヒエラルキー対応のためにここだけ共通とした
		private bool AssetCheck(WWW www)
		{
			// アセットで失敗したのに、返り値がnullでないならエラー対策をする
			if((isAsset || isEncryptedAsset) && asset == null)
			{
				if(asset)
				{
					asset.Unload(true);  // 中身が無いのに持てるので、すぐに開放をする
					asset = null;
				}
				state = STATE.READ_ERROR;
				return false;
			}
			
			// A bundle without dependencies has its main asset read synchronously now; one with
			// dependencies stays LOADED for a later LoadMainAsset or LoadMainAssetAsync.
			state = STATE.LOADED;
			// 依存関係を持たない場合、ここでメインアセットの取り出しを終わらせる
			if(!hasdependency)
			{
				if(!LoadMainAsset())
					return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true at once when content is already extracted and false when nothing is loaded;
		/// single-asset types load the asset named by file, other types load every asset, and an
		/// empty result unloads the bundle and sets READ_ERROR.
		/// </summary>
		public bool LoadMainAsset()
		{
			if (mainAsset)
				return true;
			else if (assets != null && assets.Length > 0)
				return true;

			if(!isAssetLoaded)
				return false;
			
			if (asset != null)
			{
				if (isAsset || isEncryptedAsset)
				{
					mainAsset = asset.LoadAsset(file);
				}
				else if (mainAsset == null)
				{
					assets = asset.LoadAllAssets();
				}
			}
			if (mainAsset == null)
			{
				if (assets == null || assets.Length == 0)
				{
					if (asset != null)
					{
						asset.Unload(true);
						asset = null;
					}
					state = STATE.READ_ERROR;
					return false;
				}
			}
			return true;
		}

		
		public LoadRequest LoadMainAssetAsync()
		{
			return LoadAsync(file);
		}
		
		/// <summary>
		/// A cached request is returned as is, so a later call with another name gets the first
		/// request. Content already in memory gives a request that is done at once; single assets
		/// load file from their own bundle, pack members from the pack's bundle. Packed directories
		/// load everything for the main name, while any other name gets an uncached request with no
		/// entry attached, read only through its asset property. Other types return null.
		/// </summary>
		public LoadRequest LoadAsync(string name)
		{
			if (request != null)
				return request;  // 同時リクエストの場合を考慮
			if (mainAsset)
			{
				request = new LoadRequest(this);
			}
			else if (isAsset||isEncryptedAsset)
			{
				request = new LoadRequest(asset.LoadAssetAsync(file), this);
			}
			else if(pack != null)
			{
				request = new LoadRequest(pack.asset.LoadAssetAsync(file), this);
			}
			else if (isPacked)
			{
				if(name == file)	// メインアセットバンドルは常にロード
					request = new LoadRequest(asset.LoadAllAssetsAsync(typeof (Object)), this);
				else
					return new LoadRequest(asset.LoadAssetAsync(name), null);
			}
			
			return request;
		}

		/// <summary>
		/// The main asset is extracted first, then the bundle is unloaded with false, so loaded
		/// objects stay alive while the bundle itself is freed; a pack member forwards the call to
		/// its pack.
		/// </summary>
		public void ReleaseWebStream()
		{
			if (pack != null)
			{
				pack.ReleaseWebStream();
			}
			else if (isAssetLoaded)
			{
				LoadMainAsset();
				if (asset != null)
				{
					asset.Unload(false);
					asset = null;
				}
			}
		}
		
		/// <summary>
		/// With the bundle open, it loads by name directly; after release only the extracted assets
		/// remain, so it matches by file name without extension, e.g. "ui/icon.png" finds the first
		/// object named "icon".
		/// </summary>
		public Object Load(string name)
		{
			if (asset)
			{
				return asset.LoadAsset(name);
			}
			else if (assets != null && assets.Length >0)
			{
				string assetName = Path.GetFileNameWithoutExtension(name);
				return System.Array.Find(assets, (e) => { return e.name == assetName; });
				// indexで返したいことが多いと思われるが、asset bundleの謎の記述や解析も困難な為あきらめ。
				
			}
			return null;
		}
		
		//---------------------------------------------------------
		// 依存関係 
		public string[] Dependencies
		{
			// Computed once and cached, but only after the manifest exists; before that it returns
			// null and tries again on the next read. Packed directories are looked up with .pack
			// added, matching their bundle name.
			get
			{
				if (depend_paths == null)
				{
					if(AssetBundleData.AssetBundleManifestObject == null)
						return null;
					string allAssetPath = AssetPath; // AssetPathへのアクセス回数を減らすために
					CalcEnumType();
					if (enumtype == TYPE.PACKED_DIRECTORY)
						allAssetPath += ".pack";
					depend_paths =  AssetBundleData.AssetBundleManifestObject.GetAllDependencies(allAssetPath);
					// .packアセットバンドルの依存対象を処理する。
					// packsディレクトリのファイルはそのままで、それ以外の.packファイルは拡張子を除く。
					// (.pack拡張子はpackedDirectoryを対象とした場合に自動的に付加するため)

					for (int i = 0, imax = depend_paths.Length; i < imax; ++i)
					{
						// e.g. "assets/ui.pack" becomes "assets/ui", while "packs/x.pack" is kept
						// unchanged.
						if (depend_paths[i].EndsWith(".pack") && !depend_paths[i].StartsWith("packs/"))
						{
							depend_paths[i] = depend_paths[i].Substring(0, depend_paths[i].Length - ".pack".Length);
						}
					}
				}
				return depend_paths;
			}
		}
		
		private string[] depend_paths;

		//------------------------------------------------------------------
		/// <summary>
		/// 状態を確認するコマンド
		/// </summary>
		public void CheckState ()
		{
			// Order matters: content in memory wins over disk, and a file on disk counts as EXISTS
			// only when ABD.FileMD5 holds this id with the same md5; otherwise it is OBSOLETE,
			// which NeedDownload treats as needing a download.
			if (pack != null)
			{
				pack.CheckState ();
				return;
			}
			if (IsReadyToUse)
			{
				state = STATE.LOADED;
				return;
			}
			if (File.Exists (storagePath))
			{
				if (ABD.FileMD5.ContainsKey (id) && ABD.FileMD5 [id] == this.md5)
				{
					state = STATE.EXISTS;
				}
				else
				{
					state = STATE.OBSOLETE;
				}
			}
			else 
			{
				state = STATE.NOT_EXISTS;
			}
		}
		//------------------------------------------------------------------
		// null判定をboolとして使えるようにする
		public static bool operator true(DownloadData b) { return !(b == null); }
		public static bool operator false(DownloadData b) { return b == null; }
		/// <summary>
		/// With the true and false operators this lets an entry be tested as if(data); == here
		/// compares references, since no equality operator is defined.
		/// </summary>
		public static implicit operator bool(DownloadData b) { return !(b == null); }
	};
}
