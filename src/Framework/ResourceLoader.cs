/*
 * Routes asset loads by path prefix. Paths under "Assets/Resources/" go to Unity's Resources API
 * after the prefix and the extension are stripped, and any other path goes to AssetBundleData.
 * Load and LoadAsync both turn backslashes into forward slashes first, and Instantiate builds on
 * Load. The typed overloads cast the result with as. LoadAsync wraps either kind of request in a
 * LoadRequest, so callers can yield on one type and read asset once it completes.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// リソースを読み込むLoader
/// 内部で読み込みするものを判断して扱う
/// ■SandBoxからの読み込み（プレファブPath指定はToLowerにしてからパスに渡す）
///　ResourceLoader.Load<Type>()
/// 　ResourceLoader.Instance<Type>()
/// ■固定リソースの読み込み(Path指定はResourceLoader.resourcePath_　を 付けてから読み込み)
/// 　ResourceLoader.Load<Type>()
/// 　ResourceLoader.Instance<Type>()
/// ■ファイルパスの取得
/// 　ResourceLoader.GetRawFilePath()
/// </summary>
namespace Framework
{
	public class ResourceLoader
    {
        //ロードしているデータのSandBoxいやーるあると
        static public bool NeedDownloadData
        {
            // Constant true, so IsAssetBundle reports true for every path outside the Resources
            // prefix.
            get { return true; }
        }

        //指定したパスがAssetBundleなら
        static public bool IsAssetBundle(string file)
        {
            //Resources呼ぶのでなければ
            //SandBoxからを呼ぶのであれば
            if (!file.StartsWith(resourcePath_) && NeedDownloadData)
                return true;
            //編集時Resourcesしか使わないようにしよう
            return false;
        }

        /// <summary>
        /// ファイルをロードする
        /// [リソースを使う場合]
        /// »ResourceLoader.Load<Sprite>( folderResource )
        /// [サンドボックスから取得]
        /// »ResourceLoader.Load<Texture>(path + "/" + fileDate.Path.ToLower())
        /// </summary>
        static public UnityEngine.Object Load(string file)
        {
            //for Android[ WWW] Unescaped escape sequence in path : %は使用できません
            file = file.Replace('\\', '/');;
            UnityEngine.Object ret = null;
            // For example, "Assets/Resources/ui/icon.png" is loaded with
            // Resources.Load("ui/icon").
            if (file.StartsWith(resourcePath_))
            {
                // Resources.Load
                ret = UnityEngine.Resources.Load(get_resource_raw_path(file), typeof(UnityEngine.Object));
            }
            else
            {
                ret = AssetBundleData.Load(file);
            }
        

            return ret;

        }
		/// <summary>
		/// T型指定で読み込む
		/// </summary>
		static public T Load<T>( string file ) where T : UnityEngine.Object
		{
			// A loaded asset of another type also yields null rather than an exception.
			return Load( file ) as T;
		}
		//このクラスが管理しているのはResourceのAsync、 BundleのAsync
		static public LoadRequest LoadAsync(string in_fileName)
        {
            // Null or empty names return null instead of a LoadRequest, so callers must check
            // before yielding.
            if(!string.IsNullOrEmpty(in_fileName))
            {
                var fileName = in_fileName.Replace('\\', '/');;

                if(fileName.StartsWith(resourcePath_))
                {
                    fileName = get_resource_raw_path(fileName);
                    var requestObject = UnityEngine.Resources.LoadAsync(fileName);
                    return new LoadRequest(requestObject);
                }
                else
                {
                    return new LoadRequest((AssetBundleData.LoadAsync(fileName)));
                }
            }
            return null;
        }

		//読み込んでインスタンスする
		static public UnityEngine.Object Instantiate( string file )
		{
			Object obj = Load( file );
			// A failed load also gives null here, and nothing is instantiated then.
			if ( obj == null )
			{
				return null;
			}

			return Object.Instantiate( obj );
		}

		// T型指定で読み込む
		static public T Instantiate<T>( string file ) where T : UnityEngine.Object
		{
			return Instantiate( file ) as T;
		}

        /// <param name="path">ResourceLoaderと同じ指定</param>
        static public string GetRawFilePath(string path)
		{
            string strRet = string.Empty;
            // Resources paths get the same stripped form that Resources.Load takes, not a file
            // system path.
            if (path.StartsWith(resourcePath_))
       
            {
                 
                    strRet = get_resource_raw_path(path);
                
            }
            else if (!NeedDownloadData)
            {
                strRet = Application.dataPath + "/../" + path;
            }
            else
			{
				// Other paths are lowercased and appended after a slash to the value of
				// ABD.GetFileLoadPath().
				strRet = ABD.GetFileLoadPath()+ "/" + path.ToLower();
			}
			return strRet;
		}

        //Resourceフォルダの取り扱いレベルはダウンロードとかと違う
        const string resourcePath_ = "Assets/Resources/";

        static string get_resource_raw_path(string in_fileName)
        {
            //Pathならディレクトリパスをつくる
            string pathName = Path.GetDirectoryName(in_fileName);
            // The directory after the 17-character prefix becomes the subfolder.
            // "Assets/Resources/ui/a.png" has the directory "Assets/Resources/ui" of length 19,
            // which gives the subName "ui" and the result "ui/a". "Assets/Resources/a.png" has a
            // directory of length 16, so the result is just "a".
            string subName = !string.IsNullOrEmpty(pathName) && pathName.Length > resourcePath_.Length ? pathName.Substring(resourcePath_.Length) : string.Empty;
            // 最後のスラッシュがついているのでつけなくていいように改造した
            string fileName = Path.GetFileNameWithoutExtension(in_fileName);
            //ファイルパスと拡張子を入れる
            return subName.Length > 0 ? subName + "/" + fileName : fileName;
        }

		/// <summary>
		/// ロードリクエストを非同期で取ったときのクラス
		/// </summary>
		public class LoadRequest : CustomYieldInstruction
		{
			/// <summary>
			/// Each constructor fills exactly one source; the other two stay null.
			/// </summary>
			public LoadRequest(DownloadData.LoadRequest abr)
			{
				_assetBundleRequest = abr;
			}

			public LoadRequest(ResourceRequest rreq)
			{
				_resourceRequest = rreq;
			}

			public LoadRequest(UnityEngine.Object obj)
			{
				_loadedObject = obj;
			}

			/// <summary>
			/// Lets a coroutine yield this object until isDone becomes true.
			/// </summary>
			public override bool keepWaiting { get { return !isDone; } }

			public bool isDone
			{
				get
				{
					// Sources are checked in this order: an already loaded object, then the bundle
					// request, then the Resources request. With none set, the request counts as
					// done.
					if (_loadedObject) return true;
					if (_assetBundleRequest != null) return _assetBundleRequest.isDone;
					if (_resourceRequest != null) return _resourceRequest.isDone;
					return true;
				}
			}

			public UnityEngine.Object asset
			{
				get
				{
					// Uses the same order as isDone and returns null when no source holds an
					// asset.
					if (_loadedObject) return _loadedObject;
					if (_assetBundleRequest != null) return _assetBundleRequest.asset;
					if (_resourceRequest != null) return _resourceRequest.asset;
					return null;
				}
			}

			private DownloadData.LoadRequest _assetBundleRequest;
			private ResourceRequest _resourceRequest;
			private UnityEngine.Object _loadedObject;
		}
	}
}
