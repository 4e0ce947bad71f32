/*
 * Downloads queued DownloadData entries one at a time with Unity's WWW, saves each to its storage
 * path, records its md5 and revision in a version file, and can load it at once. DownloadStart
 * sets m_Proc.Func to Init, and Update calls m_Proc.Execute every frame. Init starts the Download
 * coroutine on the head entry and parks on Wait until the coroutine hands control to Success or
 * Error through FuncExec. Success pops the head and loops to Init or goes to Finish, which nulls
 * Func so IsDownload becomes false.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Framework
{

    public class AssetBundleDownloadRoutine : MonoBehaviour
    {
        private const string LOG_LABEL = "ABDownloadRoutine";

        /// <summary>
        /// Last failure. Init, DownloadStart, Clear and a retry in Error clear it, but Finish does
        /// not, so callers can still read it through Exception after a failed run.
        /// </summary>
        private Exception m_Exception = null;

        /// <summary>
        /// Seconds without any rise in progress before a request counts as timed out.
        /// </summary>
        private readonly static float TIMEOUTTIME = 60.0f; // 60s timeout

        /// <summary>
        /// Pending entries in order. Index 0 is the entry in flight, and only Success removes it.
        /// </summary>
        private List<DownloadData> m_List = new List<DownloadData>();
        private DownloadData m_CurrentDownloadData = null;
        /// <summary>
        /// Queue size at DownloadStart. Entries added later with AddDownload are still downloaded
        /// but are not counted here.
        /// </summary>
        private int m_RequestCount = 0;
        private int m_CompleteCount = 0;
        private bool m_RetryDownload = false;
        private Procedure m_Proc = new Procedure();
        private WWW m_WWW;

        private void Update()
        {
            m_Proc.Execute();
        }

        private void OnDestroy()
        {
            Clear();
        }

        /// <summary>
        /// Nulls the request so Progress falls back to 0. It runs before each new request, after
        /// each success, and from Finish and Clear.
        /// </summary>
        private void Dispose()
        {
            if (m_WWW != null)
            {
                m_WWW.Dispose();
                m_WWW = null;
            }
        }

        /// <summary>
        /// Also the retry path: a failed head entry stays in m_List, so the same entry is
        /// downloaded again. m_List[0] throws on an empty list, which DownloadStart and Success
        /// prevent.
        /// </summary>
        private void Init()
        {
            Dispose();

            m_Exception = null;

            m_CurrentDownloadData = m_List[0];

            StartCoroutine(Download(m_CurrentDownloadData));

            m_Proc.Func = Wait;
        }

        private void Wait()
        {
            // NOP
        }

        /// <summary>
        /// Runs once the head entry has been stored, and loaded if it was immediate.
        /// </summary>
        private void Success()
        {
            m_CompleteCount++;
            m_CurrentDownloadData = null;
            m_List.RemoveAt(0);
            Dispose();

            if (m_List.Count <= 0)
            {
                m_Proc.FuncExec = Finish;
            }
            else
            {
                m_Proc.FuncExec = Init;
            }
        }

        /// <summary>
        /// Wraps an IOException, for example from creating the directory or writing the file, as a
        /// FILEIO error. Error treats that as final even when retry is enabled.
        /// </summary>
        private void CheckException()
        {
            if (m_Exception != null)
            {
                IOException exception = m_Exception as IOException;
                if (exception != null)
                {
                    m_Exception = new AssetBundleDownloadException(exception.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
                }
            }
        }

        /// <summary>
        /// FILEIO errors and runs without retry finish with m_Exception kept. Otherwise the
        /// exception is dropped and Init runs again on the same head entry.
        /// </summary>
        private void Error()
        {
            m_CurrentDownloadData = null;

            AssetBundleDownloadException error = m_Exception as AssetBundleDownloadException;
            if (error != null && error.errorCode == AssetBundleDownloadException.ERRORCODE.FILEIO)
            {
                // File I/O error
                m_Proc.FuncExec = Finish;
            }
            else if (m_RetryDownload)
            {
                // Do retry operation.
                m_Exception = null;
                m_Proc.Func = Init;
            }
            else
            {
                // Do not retry operation.
                m_Proc.FuncExec = Finish;
            }
        }

        /// <summary>
        /// Discards any entries still queued, so Rest reports 0 after a failure too.
        /// </summary>
        private void Finish()
        {
            Dispose();
            m_List.Clear();
            m_Proc.Func = null;
        }

        public Exception Exception
        {
            get { return m_Exception; }
        }

        public int Rest
        {
            get
            {
                return m_List.Count;
            }
        }

        public float Progress
        {
            get
            {
                if (m_WWW == null)
                {
                    return 0.0f;
                }

                return m_WWW.progress;
            }
        }

        /// <summary>
        /// Returns false when the queue is empty or a run is active (Func non-null). Otherwise it
        /// resets the counters and starts the run by setting Func to Init.
        /// </summary>
        public bool DownloadStart(bool enableRetry)
        {
            if (m_List.Count <= 0)
            {
                return false;
            }

            if (m_Proc.Func != null)
            {
                return false;
            }

            m_RequestCount = m_List.Count;
            m_CompleteCount = 0;
            m_Proc.Func = Init;
            m_Exception = null;
            m_RetryDownload = enableRetry;

            return true;
        }

        public bool IsDownloadData
        {
            get { return (m_List.Count > 0); }
        }

        public bool IsDownload
        {
            get { return (m_Proc.Func != null); }
        }

        public int DownloadRequestCount
        {
            get { return m_RequestCount; }
        }

        public int DownloadCompleteCount
        {
            get { return m_CompleteCount; }
        }

        public void AddDownload(DownloadData data)
        {
            if (data == null)
            {
                return;
            }

            m_List.Add(data);
        }

        /// <summary>
        /// StopAllCoroutines halts any in-flight Download before its WWW is disposed. The current
        /// entry gets CheckState before everything is reset.
        /// </summary>
        public void Clear()
        {
            StopAllCoroutines();

            if (m_CurrentDownloadData != null)
            {
                m_CurrentDownloadData.CheckState();
            }

            Dispose();

            m_Exception = null;
            m_List.Clear();
            m_RequestCount = 0;
            m_CompleteCount = 0;
            m_CurrentDownloadData = null;
            m_Proc.Func = null;
        }

        /// <summary>
        /// Every path through it, unless Clear stops it, ends by setting FuncExec to Success or
        /// Error.
        /// </summary>
        IEnumerator Download(DownloadData data)
        {
            string DownloadPath = string.Empty;

            try
            {
                Dispose();

                // Example: path "ui/", file "title" and ext "txt" give the base URL +
                // "ui/title.txt". An empty ext adds no dot, and non-raw entries get bundleExt
                // appended after that.
                DownloadPath = (data.isStreamingAsset ? ABD.PATCH_SERVER_URL_STREAMINGASSET : ABD.PATCH_SERVER_URL) + data.path + data.file + (string.IsNullOrEmpty(data.ext) ? string.Empty : ".") + data.ext;
                if (!data.isRawData)
                {
                    DownloadPath += data.bundleExt;
                }

                m_WWW = GetWWW(DownloadPath);

                data.state = DownloadData.STATE.DOWNLOADING;
            }
            catch (Exception ex)
            {
                data.state = DownloadData.STATE.DL_ERROR;
                m_Exception = ex;
                CheckException();
                m_Proc.FuncExec = Error;
            }

            // A setup failure has already scheduled Error, so the coroutine stops here.
            if (m_Exception != null)
            {
                yield break;
            }



            // タイムアウト判定
            bool timeout = false;
            float time = Time.unscaledTime;
            float progress = 0.0f;


            while (m_WWW != null && !m_WWW.isDone && string.IsNullOrEmpty(m_WWW.error))
            {
                // Each rise in progress restarts the window, so only a stall times out. For
                // example, progress stuck at 0.4 from t=10 times out after t=70.
                if (m_WWW.progress > progress)
                {
                    progress = m_WWW.progress;
                    time = Time.unscaledTime;
                }
                else if (Time.unscaledTime > time + TIMEOUTTIME)
                {
                    // timeout
                    timeout = true;
                    break;
                }
            

                yield return null;
            }

            // Skipped on timeout so a stalled request is not awaited again.
            if( !timeout )
            {
                yield return m_WWW;
            }

            if (m_WWW != null && string.IsNullOrEmpty(m_WWW.error) && !timeout)
            {
                try
                {
                    string FilePath = data.storagePath;

                    string directory = Path.GetDirectoryName(FilePath);
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    using (FileStream fs = new FileStream(FilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                    {
                        fs.Write(m_WWW.bytes, 0, m_WWW.bytes.Length);
                    }

                    // The version record is written only after the bytes are saved.
                    data.state = DownloadData.STATE.EXISTS;
                    WriteVersion(data);
                }
                catch (Exception ex)
                {
                    data.state = DownloadData.STATE.DL_ERROR;
                    m_Exception = ex;
                    CheckException();
                    m_Proc.FuncExec = Error;
                }

                if (m_Exception != null)
                {
                    yield break;
                }

                // 即時ロード
                if (data.immediate)
                {
                    // For ext "acf" or "acb", the bytes are not kept and the state stays EXISTS,
                    // but the delegate below still runs.
                    if (data.isRawData)
                    {
                        // 通常ファイル
                        if (string.Compare(data.ext, "acf") != 0 && string.Compare(data.ext, "acb") != 0)
                        {
                            data.bytes = m_WWW.bytes;
                            data.state = DownloadData.STATE.LOADED;

                            if (data.dlgt != null)
                            {
                                data.dlgt(data);
                                data.dlgt = null;
                            }
                        }

                        m_Proc.FuncExec = Success;
                    }
                    else if (data.isEncrypted)
                    {
                        // Waits for the encrypted load coroutine to finish before isAssetLoaded is
                        // checked.
                        yield return StartCoroutine(data.SetEncryptedAssetFromWWW(m_WWW));
                        if (data.isAssetLoaded)
                        {
                            m_Proc.FuncExec = Success;
                        }
                        else
                        {
                            m_Exception = new AssetBundleDownloadException(string.Empty, AssetBundleDownloadException.ERRORCODE.READ);
                            m_Proc.FuncExec = Error;
                        }
                    }
                    else if (data.SetAssetFromWWW(m_WWW))
                    {
                        m_Proc.FuncExec = Success;
                    }
                    else
                    {
                        m_Exception = new AssetBundleDownloadException(string.Empty, AssetBundleDownloadException.ERRORCODE.READ);
                        m_Proc.FuncExec = Error;
                    }

                    // Runs after a failed load as well as a successful one, and is nulled so it
                    // fires at most once.
                    if (data.dlgt != null)
                    {
                        data.dlgt(data);
                        data.dlgt = null;
                    }

                    data.immediate = false;
                }
                else
                {
                    m_Proc.FuncExec = Success;
                }
            }
            else
            {
                data.state = DownloadData.STATE.DL_ERROR;

                if (timeout)
                {
                    m_Exception = new AssetBundleDownloadException(string.Format("timeout:{0}", m_WWW.url), AssetBundleDownloadException.ERRORCODE.TIMEOUT);
                }
                else if (m_WWW != null)
                {
                    m_Exception = new AssetBundleDownloadException(string.Format("{0}:{1}", m_WWW.error, m_WWW.url), AssetBundleDownloadException.ERRORCODE.UNKNOWN);

                    var strbuilder = new StringBuilder();
                    foreach (var res in m_WWW.responseHeaders)
                    {
                        strbuilder.AppendLine(res.Key + ":" + res.Value);
                    }
                }
                else
                {
                    m_Exception = new AssetBundleDownloadException(string.Format("unknown error:{0}", DownloadPath), AssetBundleDownloadException.ERRORCODE.UNKNOWN);
                }

                m_Proc.FuncExec = Error;
            }
        }

        private WWW GetWWW(string url)
        {
            WWW www = new WWW(url);
            return www;
        }

        /// <summary>
        /// Keeps ABD.FileMD5, ABD.FileRevision and versionassetbundlefiles.txt in step, one
        /// "id:md5:revision" line per id. A known id rewrites the whole file from FileMD5, which
        /// needs FileRevision to hold every FileMD5 key. A new id is appended as a single line.
        /// </summary>
        private void WriteVersion(DownloadData data)
        {
            if (ABD.FileMD5.ContainsKey(data.id))
            {
                ABD.FileMD5[data.id] = data.md5;
                ABD.FileRevision[data.id] = data.revision;
                using (var writer = new StreamWriter(ABD.GetAssetDownloadPath() + "versionassetbundlefiles.txt"))
                {
                    foreach (string key in ABD.FileMD5.Keys)
                    {
                        var line = key + ":" + ABD.FileMD5[key].ToString() + ":" + ABD.FileRevision[key].ToString();
                        writer.WriteLine(line);
                    }
                }
            }
            else
            {
                using (var writer = new StreamWriter(ABD.GetAssetDownloadPath() + "versionassetbundlefiles.txt", true))
                {
                    var line = data.id + ":" + data.md5.ToString() + ":" + data.revision.ToString();
                    writer.WriteLine(line);
                }

                ABD.FileMD5[data.id] = data.md5;
                ABD.FileRevision[data.id] = data.revision;
            }
        }
    }

}
