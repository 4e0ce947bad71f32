using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Framework
{
	/// <summary>
	/// アセットバンドルダウンロードのコンテキスト
	/// </summary>
	public class ABD
	{
        //--------------------------------------
		public const string PATCH_SERVER_ID = "YOUR_PATCH_SERVER_ID";
		public const string PATCH_SERVER_PW = "YOUR_PATCH_SERVER_PASSWORD";
		public const string PATCH_SERVER_INDIVIDUAL = ""; 
		public const string PATCH_SERVER_LANGUAGE_JAPANESE = "jp";
		public const string PATCH_SERVER_LANGUAGE_ENGLISH = "en";
		public const string PATCH_SERVER_PLATFORM_WINDOWS = "Windows";
		public const string PATCH_SERVER_PLATFORM_OSX = "OSX";
		public const string PATCH_SERVER_PLATFORM_ANDROID = "Android";
		public const string PATCH_SERVER_PLATFORM_IOS = "iOS";
		public const string PATCH_SERVER_PLATFORM_WEBPLAYER = "WebPlayer";
		/// <summary>
		/// ダウンロード時に確認するテキストの言語
		/// </summary>
		public static string PATCH_SERVER_LANGUAGE
		{
			get 
			{
				switch(SaveContext.language)
				{
				case 0:
					return PATCH_SERVER_LANGUAGE_JAPANESE;
				case 1:
					return PATCH_SERVER_LANGUAGE_ENGLISH;
				default:
					return PATCH_SERVER_LANGUAGE_JAPANESE;
				}
			}
		}
		
		public static string PATCH_SERVER_PLATFORM
		{
			get 
			{
#if ((!UNITY_EDITOR) && UNITY_WEBPLAYER) || (UNITY_EDITOR && UNITY_WEBPLAYER)
				return PATCH_SERVER_PLATFORM_WEBPLAYER;
#elif (!UNITY_EDITOR && UNITY_STANDALONE_WIN) || (UNITY_EDITOR && UNITY_STANDALONE_WIN)
				return PATCH_SERVER_PLATFORM_WINDOWS;
#elif (!UNITY_EDITOR && UNITY_STANDALONE_OSX) || (UNITY_EDITOR && UNITY_STANDALONE_OSX)
				return PATCH_SERVER_PLATFORM_OSX;
#elif (!UNITY_EDITOR && UNITY_ANDROID) || (UNITY_EDITOR && UNITY_ANDROID)
				return PATCH_SERVER_PLATFORM_ANDROID;
#elif (!UNITY_EDITOR && UNITY_IOS) || (UNITY_EDITOR && UNITY_IOS)
				return PATCH_SERVER_PLATFORM_IOS;
#else
				return PATCH_SERVER_PLATFORM_WEBPLAYER;
#endif			
			}
		}
		public const string DOWNLOAD_TEXT_FILENAME_BASE = "DownloadAssetBundleFiles";
		public static string DOWNLOAD_TEXT_FILE
		{
			get { return DOWNLOAD_TEXT_FILENAME_BASE + PATCH_SERVER_PLATFORM + ".txt"; }
		}
		public static string DOWNLOAD_MANIFEST_FILE
        {
			get { return serverDataDirectory; }
		}
		public const string FIXED_TEXT_FILENAME_BASE = "FixedAssetBundleFiles";
        public static string FIXED_TEXT_FILE {  get { return FIXED_TEXT_FILENAME_BASE + PATCH_SERVER_PLATFORM + ".txt";  } }

		public const string FIXED_TAGNAME = "fixed";
		public const string VERSION_TEXT_FILE = "versionassetbundlefiles.txt";

		public const string FILE_TYPE_ASSET = "asset";
		public const string FILE_TYPE_ENCRYPTED_ASSET = "encryptedAsset";
		public const string FILE_TYPE_ENCRYPTED_DIRECTORY = "encryptedDirectory";
		public const string FILE_TYPE_PACKED_DIRECTORY = "packedDirectory";
		public const string FILE_TYPE_RAWDATA = "rawdata";
		public const string FILE_TYPE_SCENE = "scene";
		public const string FILE_TYPE_PACK = "pack";

		public const string ENCRYPTED_EXT = ".byte";  // 暗号化ファイルの拡張子
		public const string ASSET_EXT = "";  // マニフェストファイルのアセットの拡張子
		public const string PACK_EXT = ".pack";
		
		/// <summary>
		/// アセットバンドルマネージャーの状態
		/// </summary>
		public enum PHASE
		{
			NONE = 0,		// 処理中ではない（待機中）
			START = 1,
			WAIT = 2,
			SUCCESS = 3,
			ERROR = 4,
			FINISH = 5,
		}

		//===========================================================
		/// <summary>
		/// アセットバンドルダウンロードのコンテキスト変数
		/// </summary>
		
		/// <summary>
		/// サーバーのディレクトリのバージョン　　※メジャーバージョンのようなもの
		/// </summary>
		private static string _serverDataDirectory = string.Empty;  
		public static string serverDataDirectory 
		{
			get 
			{
				if(string.IsNullOrEmpty(_serverDataDirectory))
				{
					return BuildTime.ASSET_VERSION_DIR;
				}
				return _serverDataDirectory;
			}
			set { _serverDataDirectory = value; }
		}

		/// <summary>
		/// ＨＴＴＰリクエスト先のパス
		/// </summary>
		public static string PATCH_SERVER_URL_STREAMINGASSET
		{
			get { return string.Format("{0}/{1}/{2}/{3}/", Application.streamingAssetsPath, PATCH_SERVER_LANGUAGE, PATCH_SERVER_PLATFORM, serverDataDirectory); }
		}
		
		public static string PATCH_SERVER_URL
		{
			get 
			{
				if (NetworkContext.isStreamingAssetBundle || Application.isEditor)
				{
					return PATCH_SERVER_URL_STREAMINGASSET;
				}
				if (string.IsNullOrEmpty (PATCH_SERVER_INDIVIDUAL))
				{
					return string.Format ("{0}{2}/{3}/{1}/", NetworkContext.assetURL, serverDataDirectory, PATCH_SERVER_LANGUAGE, PATCH_SERVER_PLATFORM);
				}
				else
				{
					return string.Format ("{0}{1}{2}/{3}/", NetworkContext.assetURL, PATCH_SERVER_INDIVIDUAL, PATCH_SERVER_LANGUAGE, PATCH_SERVER_PLATFORM);
				}
			}
		}

		// Pack
		private static PackData m_PackData = new PackData();
		private static Dictionary<string, PackData> m_PackDictionary = new Dictionary<string, PackData>();
		
		private static Dictionary<string, string> m_FileMD5 = new Dictionary<string, string>();
		private static Dictionary<string, int> m_FileRevision = new Dictionary<string, int>();
		
		public static void Clear()
		{
			m_PackData.Clear();
			m_PackDictionary.Clear();
			m_FileMD5.Clear();
			m_FileRevision.Clear();
		}
		
		/// <summary>
		/// 容量データ
		/// </summary>
		public static PackData Pack { get { return m_PackData; } }
		/// <summary>
		/// 容量データ
		/// </summary>
		public static List<DownloadData> Data { get { return m_PackData.data_list; } set { m_PackData.data_list = value; } }

		
		private static int m_MajorVer = 0;
		private static int m_MinorVer = 0;
		private static int m_RevisionVer = 0;
		public static int MajorVer
		{
			get { return m_MajorVer; }
			set { m_MajorVer = value; }
		}
		public static int MinorVer
		{
			get { return m_MinorVer; }
			set { m_MinorVer = value; }
		}
		/// <summary>
		/// 取得したバージョン
		/// </summary>
		public static int RevisionVer
		{
			get { return m_RevisionVer; }
			set { m_RevisionVer = value; }
		}
		
		/// <summary>
		/// ファイル名の辞書
		/// </summary>
		public static Dictionary<string, DownloadData> DataDictionary { get { return m_PackData.data_dic; } set { m_PackData.data_dic = value;} }
		/// <summary>
		///ディレクトリの辞書 
		/// </summary>
		public static Dictionary<string, List<DownloadData>> DirectoryDictionary { get { return m_PackData.directory_dic; } set { m_PackData.directory_dic = value; } }
		/// <summary>
		///カテゴリーの辞書 
		/// </summary>
		public static Dictionary<string, List<DownloadData>> CategoryDictionary { get { return m_PackData.category_dic; } set { m_PackData.category_dic = value; } }
		/// <summary>
		/// tagの辞書
		/// </summary>
		public static Dictionary<string, List<DownloadData>> TagDictionary { get { return m_PackData.tag_dic;} set { m_PackData.tag_dic = value;} }
		/// <summary>
		/// Packの辞書
		/// </summary>
		public static Dictionary<string, PackData> PackDictionary { get { return m_PackDictionary; } set { m_PackDictionary = value; } }
		
		/// <summary>
		/// 保存したファイルのＭＤ５のリスト
		/// </summary>
		public static Dictionary<string, string> FileMD5 { get { return m_FileMD5; } set { m_FileMD5 = value;} }
		/// <summary>
		/// 現在Storageに入っているリソースのリビジョン番号
		/// </summary>
		public static Dictionary<string, int> FileRevision { get { return m_FileRevision; } set { m_FileRevision = value;} }
		


		//==========================================================
		/// <summary>
		/// 特別なファイルパス取得関数群
		/// </summary>
		/// <returns>The data full path.</returns>
		public static DownloadData GetDataFullPath(string path)
		{
			if (DataDictionary.ContainsKey(path))
				return DataDictionary[path];
			foreach (var pd in PackDictionary.Values)
			{
				if (!pd.data_dic.ContainsKey(path))
					continue;
				return pd.data_dic[path];
			}
			return null;
		}

		/// <summary>
		/// ダウンロードデータのベースパスを取得
		/// </summary>
		/// <returns>The download data path.</returns>
		public static string GetDownloadTextDirPath()
		{
			return "Assets/Resources/";
		}

		public static string GetDownloadRelPath()
		{
			switch (Application.platform)
			{
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.WindowsEditor:
					return "/../AssetBundles/";
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WindowsWebPlayer:
					return "/StreamingAssets/";
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.WindowsPlayer:
					return "/StreamingAssets/";
				case RuntimePlatform.IPhonePlayer:
					return "/Library/Caches/";
				case RuntimePlatform.Android:
					return "/tmp/assets/";
				default:
					return string.Empty;
			}
		}

		public static string GetAssetDownloadPath()
		{
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			{
				return StorageUtil.dataPath + GetDownloadRelPath();
			}
			
			return StorageUtil.persistentDataPath + GetDownloadRelPath();
		}

		public static string GetFileLoadPath()
		{
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)	// エディタならassets下を参照させる
			{
				return StorageUtil.dataPath + GetDownloadRelPath();
			}
			return StorageUtil.persistentDataPath + GetDownloadRelPath();
		}

		public static string GetWWWDataPath()
		{
            // www.assetbundle にして読む際は file:// を付与する
			if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
			{
				return StorageUtil.persistentDataPath + GetDownloadRelPath();
			}

			if (NetworkContext.isStreamingAssetBundle)
			{
                return ABD.PATCH_SERVER_URL;
			}
			return "file://" + GetFileLoadPath();
		}

		public static void DeleteDownloadData()
		{
            // ダウンロードしたデータを削除する
			if (Directory.Exists(GetAssetDownloadPath()))
			{
				if(DataDictionary == null || DataDictionary.Count == 0)
				{
					Directory.Delete(GetAssetDownloadPath(), true);
				}
				else
				{
					DeleteFiles(GetAssetDownloadPath());
				}
			}
		}

		public static void DeleteFiles(string path)
		{
			DirectoryInfo dirInfo = new DirectoryInfo(path);
			FileInfo[] files = dirInfo.GetFiles();
			foreach (FileInfo f in files)
			{
				if (f.Extension == ".txt")
					continue;
				// リソースフォルダ下のパスにしてから照合する
				string path2 = f.FullName;
				const string findStr = "assets";
				int idx = path2.IndexOf(findStr);
				if (idx > 0)
				{
					path2 = path2.Substring(idx, path2.Length - idx);
					path2 = path2.Replace('\\', '/');
				}
				else continue;

				if (DataDictionary.ContainsKey(path2) && DataDictionary[path2].TagContains(FIXED_TAGNAME))
				{
					continue;
				}
				else
				{
					File.Delete(f.FullName);
				}
				
			}
			DirectoryInfo[] dirs = dirInfo.GetDirectories();
			foreach (DirectoryInfo d in dirs)
			{
				DeleteFiles(d.FullName);
			}
		}
	}
}
