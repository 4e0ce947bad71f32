//using SimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Drives a startup sequence that fetches the asset list text, indexes each entry into ABD's
    /// pack tables, reads per-file versions and, in download mode, fetches the AssetBundleManifest.
    /// It also hosts static helpers for loading, scene changes and reference-counted unloading over
    /// those tables. Steps are chained by assigning m_Proc.Func, which Update drives through
    /// m_Proc.Execute.
    /// </summary>
    public class AssetBundleData : MonoBehaviour
    {
        private const string LOG_LABEL = "AssetBundle";
        /// <summary>
        /// Seconds. It is compared against m_Timer, which grows by Time.deltaTime on each frame a
        /// wait step runs, so the limit follows game time.
        /// </summary>
        private const float CONNECT_TIME_OUT_TIME = 15;

        private Action m_CompleteDelegate;
        private Action<System.Exception> m_ErrorDelegate;
        /// <summary>
        /// Holds the queued step. Only StartSequence and CheckNextSequece assign it, and
        /// CheckNextSequece sets it to null to halt the sequence after an error.
        /// </summary>
        private Procedure m_Proc = new Procedure();
        private float m_Timer = 0;
        public bool IsComplete { get; set; }
        public Exception exception { get { return m_Exception; } }
        private System.Exception m_Exception;
        private WWW _request = null;
        private string _url;
        public string url { get { return _url; } }
        private string m_AppVersion;
        /// <summary>
        /// Set on duplicate components in Awake so that their OnDestroy skips UnloadAll and leaves
        /// alone the bundles the surviving instance still serves.
        /// </summary>
        private bool _failInstance;
        private static AssetBundleData m_Instance = null;
        /// <summary>
        /// Searches the scene when the cached reference is null or its object was destroyed,
        /// because Unity's bool conversion treats destroyed objects as false. The result can still
        /// be null if no such component exists.
        /// </summary>
        public static AssetBundleData Instance
        {
            get
            {
                if (!m_Instance)
                {
                    m_Instance = FindObjectOfType<AssetBundleData>();
                }
                return m_Instance;
            }
        }
        /// <summary>
        /// Reports the method of the queued step, which shows where the sequence stopped. It is
        /// empty before StartSequence and after CheckNextSequece clears Func on an error.
        /// </summary>
        public static string CurrentFunction
        {
            get
            {
                if (Instance.m_Proc.Func != null)
                {
                    return Instance.m_Proc.Func.Method.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Static. It is filled in download mode from the text after the first colon of the list
        /// header, and cleared by CheckAndUpdateServerVersion when the server reports a different
        /// version.
        /// </summary>
        private static string m_AssetVersion = string.Empty;

        public static string AssetVersion
        {
            get { return m_AssetVersion; }
        }

        public enum eMODE
        {
            DOWNLOAD = 0,  //ダウンロードコンテンツ
            FIXED,     //同梱データ
        }
        
        private eMODE m_mode;

        /// <summary>
        /// Only queues Init, so nothing runs until the next Update. Each delegate fires at most
        /// once, because Complete and CheckNextSequece null it after calling it.
        /// </summary>
        public void StartSequence(Action complete_dlgt, Action<System.Exception> error_dlgt ,eMODE mode)
        {
            m_mode = mode;
            m_CompleteDelegate = complete_dlgt;
            m_ErrorDelegate = error_dlgt;

            m_Proc.Func = Init;
        }

        /// <summary>
        /// The first component to awaken claims the static slot. Later ones keep running but are
        /// flagged so that their teardown leaves shared state alone.
        /// </summary>
        private void Awake()
        {
            if (m_Instance != null && m_Instance != this)
            {
                _failInstance = true;
                return;
            }
            m_Instance = this;
        }

        private void Start()
        {
        }

        /// <summary>
        /// The sequence has no coroutine and advances only through this per-frame call, so it
        /// stalls while the component is disabled.
        /// </summary>
        private void Update()
        {
            m_Proc.Execute();
        }

        /// <summary>
        /// Only the primary instance releases every indexed bundle when it is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (_failInstance)
                return;

            UnloadAll();
        }

        /// <summary>
        /// First step: it resets the request, flags and timer, then makes sure the local download
        /// folder exists. A failed CreateDirectory is wrapped as a FILEIO error, which
        /// CheckNextSequece turns into an error callback instead of advancing to DownloadInit.
        /// </summary>
        private void Init()
        {
            ClearRequest();
            IsComplete = false;
            m_Timer = 0;

            m_AppVersion = BuildTime.BUILD_VERSION;

            FileBackupAttributes.AddSkipBackupAttribute(StorageUtil.persistentDataPath);

            if (!Directory.Exists(ABD.GetAssetDownloadPath()))
            {
                try
                {
                    Directory.CreateDirectory(ABD.GetAssetDownloadPath());
                    m_Exception = null;
                }
                catch (IOException e)
                {
                    m_Exception = new AssetBundleDownloadException(e.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
                }
            }
            else
            {
                m_Exception = null;
            }

            CheckNextSequece(DownloadInit);
        }

        private void DownloadInit()
        {
            try
            {
                // Download mode fetches the list from the patch server and fixed mode fetches it
                // through the streaming-assets URL. In both modes WriteFile saves it locally under
                // the DOWNLOAD_TEXT_FILE name.
                string path =
                      m_mode == eMODE.DOWNLOAD
                    ? ABD.PATCH_SERVER_URL + ABD.DOWNLOAD_TEXT_FILE
                    : ABD.PATCH_SERVER_URL_STREAMINGASSET + ABD.FIXED_TEXT_FILE;

                // If constructing the request throws, m_Exception is set and CheckNextSequece
                // stops the sequence here, so DownloadWait never sees a null request.
                _request = new WWW(path);
                _url = path;
            }
            catch (System.Exception e)
            {
                m_Exception = e;
            }
            CheckNextSequece(DownloadWait);
        }

        /// <summary>
        /// Returns early each frame while the request is pending and the timer is under the limit.
        /// The timer is tested before it is incremented. For example, with 14.99 s accumulated and
        /// a 0.02 s frame, the step waits once more at 15.01, and on the next frame it records the
        /// timeout even if the request has finished.
        /// </summary>
        private void DownloadWait()
        {
            if (m_Timer < CONNECT_TIME_OUT_TIME)
            {
                m_Timer += Time.deltaTime;
                if (!_request.isDone)
                {
                    return;
                }
            }
            else
            {
                m_Exception = new System.TimeoutException("Connection time out");
            }

            CheckNextSequece(WriteFile);
        }

        private void WriteFile()
        {
            try
            {
                // Any WWW error, whatever its real cause, is reported as a StatusCodeException
                // carrying NotFound.
                if (!string.IsNullOrEmpty(_request.error))
                {
                    throw new StatusCodeException("WWW:" + _request.error, HttpStatusCode.NotFound);
                }

                string path = ABD.GetAssetDownloadPath() + ABD.DOWNLOAD_TEXT_FILE;
                // FileMode.Create overwrites any list saved by an earlier run.
                using (var writefile = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
                {
                    writefile.Write(_request.bytes, 0, _request.bytes.Length);
                }
            }
            catch (IOException e)
            {
                // IO failures become FILEIO download exceptions. Everything else, including the
                // status exception above, is stored unchanged.
                m_Exception = new AssetBundleDownloadException(e.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
            }
            catch (Exception e)
            {
                m_Exception = e;
            }

            CheckNextSequece(ReadText);
        }

        /// <summary>
        /// Thrown by ReadText when the list's major or minor version differs from the build
        /// version.
        /// </summary>
        public class VersionMismatchException:Exception
        {
            public VersionMismatchException(string msg):base(msg)
            {
            }
        }

        /// <summary>
        /// Parses the saved list line by line. Blank lines are skipped before count++, so the first
        /// non-blank line is always the header. Later lines are either section markers, which
        /// switch the pack that following entries go into, or entries passed to ResistText. The
        /// first exception stops reading, and CheckNextSequece then reports it.
        /// </summary>
        private void ReadText()
        {
            int count = 0;
            string filename;
            // Entries that appear before any section marker go into ABD.Pack with no owning pack
            // data.
            PackData pack = ABD.Pack;
            DownloadData pack_data = null;

            using (StreamReader sr = new StreamReader(ABD.GetAssetDownloadPath() + ABD.DOWNLOAD_TEXT_FILE))
            {
                while ((filename = sr.ReadLine()) != null)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(filename))
                            continue;

                        if (count == 0)
                        {
                            // Min version BinFiles
                            string[] split_source = m_AppVersion.Split('.');
                            // The header is a version, optionally followed by a colon and an asset
                            // version. For "1.2.0:abc" with build version "1.2.5", split_filename
                            // is ["1","2","0"], major and minor match, MajorVer=1, MinorVer=2,
                            // RevisionVer=0, and m_AssetVersion becomes "abc".
                            string[] split = filename.Split(':');
                            string[] split_filename = split[0].Split('.');

                            if (m_mode == eMODE.DOWNLOAD)
                            {
                                // Runs only in download mode and is skipped when the build version
                                // is exactly "no info". A version with fewer than two
                                // dot-separated parts raises IndexOutOfRangeException here, which
                                // the outer catch records.
                                if (split_source[0] != split_filename[0] ||
                                    split_source[1] != split_filename[1])
                                    if (string.Compare(m_AppVersion, "no info") != 0)
                                        throw new VersionMismatchException("Version number mismatch");
                            }
                            // ver1.0  -20150415  Error log
                            try
                            {
                                // A non-numeric part keeps the parts already assigned and skips
                                // the rest without failing the sequence.
                                ABD.MajorVer = int.Parse(split_filename[0]);
                                ABD.MinorVer = int.Parse(split_filename[1]);
                                if (split_filename.Length > 2)
                                {
                                    ABD.RevisionVer = int.Parse(split_filename[2]);
                                }
                            }
                            catch (System.FormatException) {}

                            // In fixed mode the asset version keeps its previous value.
                            if (split.Length > 1 && m_mode != eMODE.FIXED)
                            {
                                m_AssetVersion = split[1];
                            }
                           
                        }
                        else
                        {
                            // A line containing '[' is a section marker. Its first and last
                            // characters are dropped, so "[chara/hero]" gives "chara/hero".
                            int index = filename.IndexOf('[');
                            if (index >= 0)
                            {
                                string dir = filename.Substring(1, filename.Length - 2);
                                // "[main]" switches back to the shared ABD.Pack with no pack data.
                                if (string.Compare(dir, "main") == 0)
                                {
                                    pack = ABD.Pack;
                                    pack_data = null;
                                }
                                else
                                {
                                    string pack_path = dir;
                                    // Entries in a named section are linked to the DownloadData
                                    // found for that path. A fresh PackData replaces any earlier
                                    // one stored under the same key.
                                    pack_data = ABD.GetDataFullPath(pack_path);

                                    ABD.PackDictionary[pack_path] = new PackData();
                                    pack = ABD.PackDictionary[pack_path];
                                }
                            }
                            else
                            {
                                var info = ResistText(filename, pack);
                                // Each entry keeps a link to its section's pack data, which is
                                // null for main. Load and Unload route through that pack when it
                                // is set.
                                info.pack = pack_data;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        m_Exception = e;
                        break;
                    }
                    count++;
                }
            }

            CheckNextSequece(CheckDataVersion);
        }

        /// <summary>
        /// Reads the optional local version file, whose lines are "name:md5:revision". A name
        /// already present keeps its first values. A revision that fails to parse stays 0, while a
        /// line with fewer than three fields throws and becomes the sequence error. Fixed mode
        /// finishes here, and download mode goes on to fetch the manifest.
        /// </summary>
        private void CheckDataVersion()
        {
            string path = ABD.GetAssetDownloadPath() + "versionassetbundlefiles.txt";

            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        try
                        {
                            string[] split = line.Split(':');

                            if (!ABD.FileMD5.ContainsKey(split[0]))
                            {
                                ABD.FileMD5[split[0]] = split[1];
                                int rev = 0;
                                int.TryParse(split[2], out rev);
                                ABD.FileRevision[split[0]] = rev;
                            }
                        }
                        catch(Exception e)
                        {
                            m_Exception = e;
                            break;
                        }
                    }
                }
            }

            if (m_mode == eMODE.FIXED)
            {
                CheckNextSequece(Complete);
            }
            else
            {
                CheckNextSequece(DownloadManifest);
            }
        }

        private void DownloadManifest()
        {
            // Clears the previous manifest and restarts the timer, so the manifest download gets
            // its own 15-second window.
            AssetBundleManifestObject = null;
            m_Timer = 0;
            string path = ABD.PATCH_SERVER_URL + ABD.DOWNLOAD_MANIFEST_FILE;
            _request = new WWW(path);
            CheckNextSequece(DownloadManifestWait);
        }

        private void DownloadManifestWait()
        {
            // Unlike DownloadWait, this step always increments the timer and times out only while
            // the request is unfinished. On timeout, CheckNextSequece sees the exception and runs
            // the error delegate instead of queuing Complete.
            m_Timer += Time.deltaTime;
            if (!_request.isDone && m_Timer >= CONNECT_TIME_OUT_TIME)
            {
                m_Exception = new System.TimeoutException("Connection time out");
                CheckNextSequece(Complete);
                return;
            }
            if (_request.isDone)
            {
                // The failure is recorded before the bundle is inspected and cleared only when the
                // manifest asset loads. While m_Exception is still set, the
                // CheckNextSequece(DownloadManifest) calls below report this error through the
                // error delegate and stop the sequence.
                m_Exception = new System.Exception("AssetBundleManifest load failed: " + _request.error);
                var assetbundle = _request.assetBundle;
                if (assetbundle)
                {
                    var manifest = assetbundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                    // Unload(false) frees the bundle's file data but keeps the already loaded
                    // manifest object usable.
                    assetbundle.Unload(false);
                    if (manifest)
                    {
                        AssetBundleManifestObject = manifest;
                        m_Exception = null;
                        CheckNextSequece(Complete);
                    }
                    else
                    {
	                CheckNextSequece(DownloadManifest);	
                    }
                }
                else
                {
	            CheckNextSequece(DownloadManifest);
                }
            }
        }

        /// <summary>
        /// Final step: runs the completion callback once, then sets IsComplete.
        /// </summary>
        private void Complete()
        {
            if (m_CompleteDelegate != null)
            {
                m_CompleteDelegate();
                m_CompleteDelegate = null;
            }

            IsComplete = true;
        }

        /// <summary>
        /// Checked between steps. A pending m_Exception drops the request, fires the error delegate
        /// once and stops the sequence by clearing Func. Otherwise proc is queued as the next step.
        /// Every sequence step ends by calling this, so errors are caught right after the step that
        /// raised them.
        /// </summary>
        private void CheckNextSequece(Action proc)
        {
            if (m_Exception != null)
            {
                ClearRequest();

                if (m_ErrorDelegate != null)
                {
                    m_ErrorDelegate(m_Exception);
                    m_ErrorDelegate = null;
                }

                m_Proc.Func = null;
            }
            else
                m_Proc.Func = proc;
        }

        /// <summary>
        /// Only drops the reference. The WWW object is not disposed here.
        /// </summary>
        private void ClearRequest()
        {
            if (_request != null)
            {
                _request = null;
            }
        }

        /// <summary>
        /// Static, so the loaded manifest is shared across instances. DownloadManifest sets it to
        /// null before each fetch.
        /// </summary>
        public static AssetBundleManifest AssetBundleManifestObject
        {
            get
            {
                return m_AssetBundleManifest;
            }
            set
            {
                m_AssetBundleManifest = value;
            }
        }

        /// <summary>
        /// Runs UnloadAll while ABD still lists its entries, then clears ABD and this instance's
        /// sequence state. StartSequence has to run again to rebuild the tables.
        /// </summary>
        public void Clear()
        {
            UnloadAll();

            ABD.Clear();

            IsComplete = false;
            m_CompleteDelegate = null;
            m_ErrorDelegate = null;
            m_Timer = 0;
            m_Exception = null;
            _request = null;
            m_AppVersion = null;
        }

        /// <summary>
        /// Parses one pipe-separated entry with eight fields: type, file, ext, path, category, md5,
        /// loader and tags. For "prefab|Hero|PREFAB|Chara/Hero|chara|x|1|a,b", file is "hero", ext
        /// "prefab", path "chara/hero", abname "chara_hero" and tags ["a","b"]. Too few fields or a
        /// non-numeric loader throws, and ReadText records that as the sequence error.
        /// </summary>
        private static DownloadData GetDownloadData(string line)
        {
            string[] info = line.Split('|');
            DownloadData data = new DownloadData();
            data.type = info[0];
            data.file = info[1].ToLower();
            data.ext = info[2].ToLower();
            data.path = info[3].ToLower();
            data.abname = data.path.Replace("/", "_");
            data.category = info[4];
            data.revision = 0;
            data.md5 = info[5];
            data.loader = int.Parse(info[6]);
            data.tags = info[7].Split(',');
            // id is derived from AssetPath, not read from the line.
            data.id = Utility.GetMD5String(data.AssetPath);
            return data;
        }

        /// <summary>
        /// Adds the entry to every index of the pack: the ordered list, the AssetPath map, and the
        /// per-directory, per-category and per-tag lists. A repeated AssetPath replaces the map
        /// entry, but both copies stay in the list and in the group lists.
        /// </summary>
        private static DownloadData ResistText(string line, PackData pack)
        {
            var data = GetDownloadData(line);

            pack.data_list.Add(data);
            pack.data_dic[data.AssetPath] = data;

            if (pack.directory_dic.ContainsKey(data.path))
            {
                pack.directory_dic[data.path].Add(data);
            }
            else
            {
                pack.directory_dic[data.path] = new List<DownloadData>();
                pack.directory_dic[data.path].Add(data);
            }

            if (pack.category_dic.ContainsKey(data.category))
            {
                pack.category_dic[data.category].Add(data);
            }
            else
            {
                pack.category_dic[data.category] = new List<DownloadData>();
                pack.category_dic[data.category].Add(data);
            }

            // An entry tagged "a,b" appears in both tag lists. An empty tag field yields a single
            // tag, the empty string.
            for (int i = 0; i < data.tags.Length; ++i)
            {
                if (pack.tag_dic.ContainsKey(data.tags[i]))
                {
                    pack.tag_dic[data.tags[i]].Add(data);
                }
                else
                {
                    pack.tag_dic[data.tags[i]] = new List<DownloadData>();
                    pack.tag_dic[data.tags[i]].Add(data);
                }
            }
            return data;
        }
        
        /// <summary>
        /// Searches ABD.DataDictionary first, then each pack's data_dic in dictionary enumeration
        /// order, and returns the first match. Returns null for a null or empty name or when
        /// nothing matches.
        /// </summary>
        public static UnityEngine.Object Load(string file)
        {
            if (file == null || file == string.Empty)
                return null;
            
            if (ABD.DataDictionary.ContainsKey(file))
            {
                return Load(ABD.DataDictionary[file]);
            }
            else
            {
                foreach (var pack in ABD.PackDictionary.Values)
                {
                    if (!pack.data_dic.ContainsKey(file))
                        continue;

                    // 見つけた
                    return Load(pack.data_dic[file]);
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same lookup order as Load(string) but returns an asynchronous request. It also
        /// returns null when the matched entry cannot start a load.
        /// </summary>
        public static DownloadData.LoadRequest LoadAsync(string file)
        {
            if (file == null || file == string.Empty)
                return null;

            if (ABD.DataDictionary.ContainsKey(file))
            {
                return LoadAsync(ABD.DataDictionary[file]);
            }
            else
            {
                foreach (var pack in ABD.PackDictionary.Values)
                {
                    if (!pack.data_dic.ContainsKey(file))
                        continue;

                    // 見つけた
                    return LoadAsync(pack.data_dic[file]);
                }
            }
            return null;
        }

        /// <summary>
        /// Raw-data entries never yield an object; their bytes come from LoadBinary. A packed entry
        /// returns null until its pack is loaded, and a loose entry returns null when LoadMainAsset
        /// fails.
        /// </summary>
        public static UnityEngine.Object Load(DownloadData data)
        {
            if (data == null)
                return null;
            if (data.isRawData)
                return null;

            // パック化されているなら専用のLoadを、それ以外のアセットはDownloadDataのLoadを使う
            if (data.pack != null)
            {
                if (!data.pack.isAssetLoaded) {
                    return null;
                }
                return data.pack.Load(data.AssetPath);
            }
            else
            {
                if (data.LoadMainAsset())
                {
                    return data.mainAsset;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirrors Load(DownloadData) but starts an asynchronous load. The caller gets null instead
        /// of a request when the entry is raw or its pack is not yet loaded.
        /// </summary>
        public static DownloadData.LoadRequest LoadAsync(DownloadData data)
        {
            if (data == null)
                return null;
            if (data.isRawData)
                return null;

            // パック化されているなら専用のLoadを、それ以外のアセットはDownloadDataのLoadを使う
            if (data.pack != null)
            {
                if (!data.pack.isAssetLoaded)
                {
                    return null;
                }
                return data.pack.LoadAsync(data.AssetPath);
            }

            else
            {
                return data.LoadMainAssetAsync();
            }

        }

        /// <summary>
        /// Searches only ABD.DataDictionary, so entries held only in named packs return null here.
        /// </summary>
        public static byte[] LoadBinary(string file)
        {
            if (!ABD.DataDictionary.ContainsKey(file))
                return null;
            return LoadBinary(ABD.DataDictionary[file]);
        }

        public static byte[] LoadBinary(DownloadData data)
        {
            if (data == null)
                return null;

            return data.bytes;
        }

        /// <summary>
        /// Uses the same two-stage lookup as Load(string).
        /// </summary>
        public static UnityEngine.Object Instantiate(string file)
        {
            if (file == null || file == string.Empty)
                return null;

            if (ABD.DataDictionary.ContainsKey(file))
            {
                return Instantiate(ABD.DataDictionary[file]);
            }
            else
            {
                foreach (var pack in ABD.PackDictionary.Values)
                {
                    if (!pack.data_dic.ContainsKey(file))
                        continue;

                    // 見つけた
                    return Instantiate(pack.data_dic[file]);
                }
            }

            return null;
        }

        /// <summary>
        /// Clones the loaded asset, so the asset itself stays owned by its bundle. Returns null
        /// when Load yields nothing.
        /// </summary>
        public static UnityEngine.Object Instantiate(DownloadData data)
        {
            if (data == null)
                return null;

            UnityEngine.Object obj = Load(data);
            if (obj == null)
                return null;

            return UnityEngine.Object.Instantiate(obj);
        }

        public static void LoadLevel(string file)
        {
            if (!ABD.DataDictionary.ContainsKey(file))
                return;
            LoadLevel(ABD.DataDictionary[file]);
        }

        /// <summary>
        /// Loads by file name, which GetDownloadData lowercased. It acts only when the entry is
        /// loaded and its type is exactly "scene" (case-sensitive); otherwise it does nothing.
        /// </summary>
        public static void LoadLevel(DownloadData data)
        {
            if (data == null)
                return;
            if (!data.isAssetLoaded)
                return;
            if (string.Compare(data.type, "scene") != 0)
                return;
            UnityEngine.SceneManagement.SceneManager.LoadScene(data.file);
        }

        public static AsyncOperation LoadLevelAsync(string file)
        {
            if (!ABD.DataDictionary.ContainsKey(file))
                return null;
            return LoadLevelAsync(ABD.DataDictionary[file]);
        }

        /// <summary>
        /// Applies the same checks as LoadLevel, and returns null when any of them fails.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(DownloadData data)
        {
            if (data == null)
                return null;
            if (!data.isAssetLoaded)
                return null;
            if (string.Compare(data.type, "scene") != 0)
                return null;
            return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(data.file);
        }

        public static void LoadLevelAdditive(string file)
        {
            if (!ABD.DataDictionary.ContainsKey(file))
                return;
            LoadLevelAdditive(ABD.DataDictionary[file]);
        }

        /// <summary>
        /// Applies the same three checks as LoadLevel before the additive load.
        /// </summary>
        public static void LoadLevelAdditive(DownloadData data)
        {
            if (data == null)
                return;
            if (!data.isAssetLoaded)
                return;
            if (string.Compare(data.type, "scene") != 0)
                return;
            SceneManager.LoadLevelAdditive(data.file);
        }

        //============================================================
        // アセットバンドル解放管理
        //============================================================

        private static HashSet<DownloadData> m_List = new HashSet<DownloadData>();
        private static AssetBundleManifest m_AssetBundleManifest = null;

        /// <summary>
        /// Flushes the deferred queue filled by AddUnload. Each entry is unloaded without a second
        /// OnUnload notice, since AddUnload already sent one, and unused-asset cleanup is requested
        /// once for the whole batch.
        /// </summary>
        public static void UnloadExec(bool unloadAllLoadedObjects = true)
        {
            foreach (var d in m_List)
            {
                Unload(d, unloadAllLoadedObjects, false);
            }

            m_List.Clear();
            StaticManager.RequestUnloadUnusedAssets();
        }

        /// <summary>
        /// Queues a loaded entry for the next UnloadExec. An entry that is not loaded, or is
        /// already queued, is returned without notifying the manager again. The return value is
        /// always the input, so it is null only for null input.
        /// </summary>
        public static DownloadData AddUnload(DownloadData data)
        {
            if (data == null)
                return null;
            if (!data.isAssetLoaded)
                return data;
            if (m_List.Contains(data))
            {
                return data;
            }

            AssetBundleManager abm = SingletonBase<AssetBundleManager>.Instance;
            if (abm)
                abm.OnUnload(data, false);

            m_List.Add(data);
            return data;
        }

        /// <summary>
        /// Returns null when downloaded data is not in use. Also returns null when GetDataFullPath
        /// yields null, because AddUnload passes null through.
        /// </summary>
        public static DownloadData AddUnload(string file)
        {
            if (!ResourceLoader.NeedDownloadData)
                return null;
            return AddUnload(ABD.GetDataFullPath(file));
        }

        /// <summary>
        /// Collects only non-null results, so the array can be shorter than files.
        /// </summary>
        public static DownloadData[] AddUnload(string[] files)
        {
            if (files == null)
                return null;

            List<DownloadData> ret = new List<DownloadData>();
            for (int i = 0; i < files.Length; ++i)
            {
                DownloadData data = AddUnload(files[i]);
                if (data != null)
                    ret.Add(data);
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Returns null for an unknown directory rather than an empty array. For a known directory,
        /// every entry is returned whether it was queued or was not loaded.
        /// </summary>
        public static DownloadData[] AddUnloadDirectory(string path)
        {
            if (!ResourceLoader.NeedDownloadData)
                return null;

            if (!ABD.DirectoryDictionary.ContainsKey(path))
                return null;

            List<DownloadData> ret = new List<DownloadData>();
            foreach (DownloadData data in ABD.DirectoryDictionary[path])
            {
                DownloadData data3 = AddUnload(data);
                if (data3 != null)
                    ret.Add(data3);
            }

            return ret.ToArray();
        }

        public static DownloadData[] AddUnloadDirectory(string[] paths)
        {
            if (paths == null)
                return null;

            List<DownloadData> ret = new List<DownloadData>();
            for (int i = 0; i < paths.Length; ++i)
            {
                DownloadData[] datas = AddUnloadDirectory(paths[i]);
                if (datas != null) ret.AddRange(datas);
            }

            return ret.ToArray();
        }

        /// <summary>
        /// category must be a key of ABD.CategoryDictionary; an unknown one makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public static DownloadData[] AddUnloadCategory(string category)
        {
            if (!ResourceLoader.NeedDownloadData)
                return null;

            List<DownloadData> ret = new List<DownloadData>();
            foreach (DownloadData data in ABD.CategoryDictionary[category])
            {
                DownloadData data3 = AddUnload(data);
                if (data3 != null)
                    ret.Add(data3);
            }

            return ret.ToArray();
        }

        public static DownloadData[] AddUnloadCategory(string[] categories)
        {
            if (categories == null)
                return null;

            List<DownloadData> ret = new List<DownloadData>();
            for (int i = 0; i < categories.Length; ++i)
            {
                DownloadData[] datas = AddUnloadCategory(categories[i]);
                if (datas != null) ret.AddRange(datas);
            }

            return ret.ToArray();
        }

        /// <summary>
        /// tag must exist in ABD.TagDictionary, for the same reason as in AddUnloadCategory.
        /// </summary>
        public static DownloadData[] AddUnloadTag(string tag)
        {
            if (!ResourceLoader.NeedDownloadData)
                return null;

            List<DownloadData> ret = new List<DownloadData>();
            foreach (DownloadData data in ABD.TagDictionary[tag])
            {
                DownloadData data3 = AddUnload(data);
                if (data3 != null)
                    ret.Add(data3);
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Walks the tag's list and keeps only entries whose category matches exactly.
        /// </summary>
        public static DownloadData[] AddUnloadCategoryTag(string category, string tag)
        {
            if (!ResourceLoader.NeedDownloadData)
                return null;

            List<DownloadData> ret = new List<DownloadData>();
            foreach (DownloadData data in ABD.TagDictionary[tag])
            {
                if (string.Compare(data.category, category) != 0)
                    continue;
                DownloadData data3 = AddUnload(data);
                if (data3 != null)
                    ret.Add(data3);
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Drops one reference from data, after first doing the same for each dependency found in
        /// ABD.DataDictionary. Dependencies recurse with dependencyUnload true, so the whole chain
        /// is walked, and they are decremented even when data's own count stays above zero. The
        /// asset is released only when refcount falls to zero or below. With refcount 2, the first
        /// call leaves 1 and returns; the second reaches 0 and unloads.
        /// </summary>
        private static void UnloadReal(DownloadData data, bool unloadAllLoadedObjects ,bool dependencyUnload = true)
        {
            if (dependencyUnload && data.Dependencies != null)
            {
                foreach (var d in data.Dependencies)
                {
                    if (!ABD.DataDictionary.ContainsKey(d))
                    {
                        continue;
                    }

                    DownloadData dependencyData = ABD.DataDictionary[d];
                    if (dependencyData != null)
                    {
                        UnloadReal(dependencyData, unloadAllLoadedObjects);//依存は強制的に開放する
                    }
                }
            }
            if (--data.refcount > 0)
                return;

            if (data.mainAsset)
                data.mainAsset = null;

            data.UnloadAsset(unloadAllLoadedObjects);
        }

        /// <summary>
        /// Public entry point. It also notifies AssetBundleManager and requests unused-asset
        /// cleanup.
        /// </summary>
        public static void Unload(DownloadData data, bool unloadAllLoadedObjects)
        {
            Unload(data, unloadAllLoadedObjects, true);
        }

        /// <summary>
        /// A packed entry forwards to its pack through the public overload, so the manager is
        /// always notified for the pack. Only loose entries drop a reference directly.
        /// </summary>
        private static void Unload(DownloadData data, bool unloadAllLoadedObjects, bool execOnUnload)
        {
            if (data == null)
                return;

            //非同期で使うことがあるので、外部指定もできるようにしておく
            if (execOnUnload)
            {
                AssetBundleManager abm = SingletonBase<AssetBundleManager>.Instance;
                if (abm)
                    abm.OnUnload(data, true);
            }

            if (data.pack != null)
            {
                Unload(data.pack, unloadAllLoadedObjects);
            }
            else
            {
                UnloadReal(data, unloadAllLoadedObjects);

                if (execOnUnload)
                {
                    StaticManager.RequestUnloadUnusedAssets();
                }
            }
        }

        /// <summary>
        /// Does nothing when downloaded data is not in use or the path resolves to null.
        /// </summary>
        public static void Unload(string file, bool unloadAllLoadedObjects)
        {
            if (!ResourceLoader.NeedDownloadData)
                return;

			var data = ABD.GetDataFullPath(file);

			if (data == null)
			{
				return;
			}
			Unload(data, unloadAllLoadedObjects);
        }

        public static void Unload(string[] files, bool unloadAllLoadedObjects)
        {
            if (files == null)
                return;

            for (int i = 0; i < files.Length; ++i)
			{
                Unload(files[i], unloadAllLoadedObjects);
			}
        }

        /// <summary>
        /// Ignores unknown directories.
        /// </summary>
        public static void UnloadDirectory(string path, bool unloadAllLoadedObjects)
        {
            if (!ResourceLoader.NeedDownloadData)
                return;
            if (!ABD.DirectoryDictionary.ContainsKey(path))
                return;

            foreach (DownloadData data in ABD.DirectoryDictionary[path])
			{
				Unload(data, unloadAllLoadedObjects);
			}
        }

        public static void UnloadDirectory(string[] paths, bool unloadAllLoadedObjects)
        {
            if (paths == null)
                return;

            for (int i = 0; i < paths.Length; ++i)
            {
                UnloadDirectory(paths[i], unloadAllLoadedObjects);
			}
        }

        /// <summary>
        /// An unknown category throws, as in AddUnloadCategory.
        /// </summary>
        public static void UnloadCategory(string category, bool unloadAllLoadedObjects)
        {
            if (!ResourceLoader.NeedDownloadData)
                return;

            foreach (DownloadData data in ABD.CategoryDictionary[category])
			{
                Unload(data, unloadAllLoadedObjects);
			}
        }

        public static void UnloadCategory(string[] categories, bool unloadAllLoadedObjects)
        {
            if (categories == null)
                return;

            for (int i = 0; i < categories.Length; ++i)
            {
                UnloadCategory(categories[i], unloadAllLoadedObjects);
            }
        }

        /// <summary>
        /// tag must be present in ABD.TagDictionary.
        /// </summary>
        public static void UnloadTag(string tag, bool unloadAllLoadedObjects)
        {
            if (!ResourceLoader.NeedDownloadData)
                return;

			foreach (DownloadData data in ABD.TagDictionary[tag])
			{
				Unload(data, unloadAllLoadedObjects);
			}
        }

        /// <summary>
        /// Takes entries from the tag's list and filters them by exact category match.
        /// </summary>
        public static void UnloadCategoryTag(string category, string tag, bool unloadAllLoadedObjects)
        {
            if (!ResourceLoader.NeedDownloadData)
                return;

			foreach (DownloadData data in ABD.TagDictionary[tag])
			{
				if (string.Compare(data.category, category) != 0)
					continue;
				Unload(data, unloadAllLoadedObjects);
			}
        }

        /// <summary>
        /// Forces every entry in ABD.Data to release and sends no manager notice. refcount is set
        /// to 1 so that the single decrement in UnloadReal reaches zero. Dependencies are not
        /// walked, since each one is handled as its own entry, and packed entries decrement their
        /// pack instead. Runs from OnDestroy of the primary instance and from Clear.
        /// </summary>
        public static void UnloadAll()
        {
            // 静的アセットバンドルのアンロード
            for (int i = 0; i < ABD.Data.Count; ++i)
            {
                DownloadData data = ABD.Data[i];

                if (data == null)
                    continue;

                data.refcount = 1;

                if (data.pack != null)//パック化されていたら
                {
                    UnloadReal(data.pack, true,false);
                }
                else
                {
                    UnloadReal(data,true,false);
                }
            }
        }

        /// <summary>
        /// These checks test only ABD's tables, not the per-pack data_dic maps that Load also
        /// searches.
        /// </summary>
        public static bool ContainsKeyData(string file)
        {
            return ABD.DataDictionary.ContainsKey(file);
        }

        public static bool ContainsKeyDirectory(string file)
        {
            return ABD.DirectoryDictionary.ContainsKey(file);
        }

        public static bool ContainsKeyCategory(string file)
        {
            return ABD.CategoryDictionary.ContainsKey(file);
        }

        public static bool ContainsKeyTag(string file)
        {
            return ABD.TagDictionary.ContainsKey(file);
        }

        /// <summary>
        /// Compares the server's asset_data_version with m_AssetVersion. data must be a
        /// Dictionary&lt;string, object&gt;. Returns false only when both versions are known and
        /// differ, for example local "abc" against server "abd". In that case it takes the server
        /// folder if one is supplied and clears the local version. Missing keys or an empty local
        /// version return true.
        /// </summary>
        public bool CheckAndUpdateServerVersion(object data)
        {
            var versionInBundle = data as Dictionary<string, object>;
            // 静的アセットのバージョンが確認できた場合(スムーズブラウザの対策)
            if (versionInBundle.ContainsKey("version_data"))
            {
                var version_data = versionInBundle["version_data"] as Dictionary<string, object>;
                if (version_data.ContainsKey("asset_data_version"))
                {
                    if (string.IsNullOrEmpty(m_AssetVersion))
                    {
                        // データパスがnullでもこのチェックをしておかないとスムーズブラウザの対策が効かない
                        return true;
                    }

                    var ServerVersion = version_data["asset_data_version"] as string;
                    if (ServerVersion.CompareTo(m_AssetVersion) != 0)
                    {
                        // サーバーのデータパスが取れた場合に更新
                        if (version_data.ContainsKey("asset_data_folder"))
                        {
                            ABD.serverDataDirectory = version_data["asset_data_folder"] as string;
                        }
                        m_AssetVersion = string.Empty;

                        // リロードさせる正規の方法がわからないので、ひとまずアセットダウンロードからやり直し
                        return false;
                    }
                }
            }

            return true;
        }

		/// <summary>
		/// Pairs a revision with a file name. filename gets ".txt" appended, so "ui" gives filename
		/// "ui.txt" and org_filename "ui".
		/// </summary>
		public class PackText
		{
			public string revision;		//リビジョン番号（旧テキスト対策）
			public string filename;		//ファイル名
			public string org_filename;	//オリジナルファイル名

			public PackText(string revision, string filename)
			{
				this.revision		= revision;
				this.org_filename	= filename;
				this.filename		= filename + ".txt";
			}
		}
    };
}
