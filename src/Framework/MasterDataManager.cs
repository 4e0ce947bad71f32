/*
 * Keeps a named set of master data entries, each with a version string, a parsed response object
 * and a status, and brings every entry to Valid. Offline, the data comes from bundled dummy JSON.
 * Online, it comes from a compressed local cache that a server download refreshes. LoadMasterData
 * picks the path. Online it disables data updates and runs UpdateMasterData, which repeats cache
 * load, download, cache save and conversion until all entries are Valid and an MD5 of the joined
 * versions matches the server's version_hash. Conversion runs through ToObject, which spreads
 * parsing over frames by a time budget.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Framework
{
	public class MasterDataManager : SingletonBase<MasterDataManager>
	{
		public delegate void ToObjectCB();

		/// <summary>
		/// Invalid is both the starting status and the status during conversion; Update means the
		/// entry waits for the download step, and Dummy means it was filled from bundled JSON.
		/// </summary>
		public class MasterData
		{
			public string m_Name;
			public string m_DummyJson;
			public string m_mVer;
			public string m_ResponceClassName;
			public ServerWebResponse m_WebResponse;
			public Status m_Status;

			public enum Status
			{
				Invalid = 0,
				Dummy,
				Update,
				Valid,
				Error
			}
		};

		private const string LOG_LABEL = "MasterDataManager";
		private bool m_EnableDataUpdate;
		private Dictionary<string, MasterData> m_MasterData = new Dictionary<string, MasterData>();
		/// <summary>
		/// Keeps names in first-insertion order, which fixes the order in which versions are joined
		/// for the hash.
		/// </summary>
		private List<string> m_MasterDataList = new List<string>();
		private Dictionary<string, string> m_EncryptionList;		//!< 解析対象を復号化する際に使用する情報.
		private string m_VersionHash = string.Empty;

		/// <summary>
		/// １フレームで制御可能な最大限の占有率.
		/// 1.0f の場合処理落ちを起こしてもしょうが無いと考える場合クリアしてください.
		/// 但し、ネットとの処理との兼ね合いを孕む可能性がある為、対シビアな処理単位に使ってください.
		/// </summary>
		public float mFrameOccupyRate = 0.9f;

		/// <summary>
		/// 1フレーム内で最小限消費しても問題ない時間の割合.
		/// 1.0fの場合は処理落ち前提と考えます.
		/// また0の場合は処理が少ない処理で多くのフレームを消費する.
		/// しかしその代わり全体処理時間が短くなることがある.
		/// 0.4a〜0.9f間くらいが無難な感じ.
		/// </summary>
		public float mFrameMinProcRate = 0.4f;

		static public string GetDocumentsPath()
		{
			return StorageUtil.persistentDataPath;
		}

		public MasterData InsertMasterData(string name, string dummy_json, string response_class_name)
		{
			// Inserting a name again reuses its entry: the fields are replaced and the version is
			// cleared, but the status and any parsed response stay, and the name is not listed
			// twice.
			if (!m_MasterData.ContainsKey(name))
			{
				m_MasterData.Add(name, new MasterData());
				m_MasterDataList.Add(name);
			}
			MasterData md = m_MasterData[name];
			md.m_Name = name;
			md.m_DummyJson = dummy_json;
			md.m_mVer = string.Empty;
			md.m_ResponceClassName = response_class_name;
			return md;
		}

		public ServerWebResponse GetWebResponse(string name)
		{
			if (!m_MasterData.ContainsKey(name))
			{
				return null;
			}
			MasterData md = m_MasterData[name];
			if (md.m_WebResponse == null)
			{
			}
			return md.m_WebResponse;
		}

		protected void ReadDummyMasterData()
		{
			foreach (var it in m_MasterData)
			{
				var md = it.Value;
				string dataName = "Debug/JSON/" + md.m_DummyJson;
				TextAsset json = Resources.Load(dataName, typeof(TextAsset)) as TextAsset;
				if (json != null)
				{
					string jsonStr = System.Text.Encoding.UTF8.GetString(json.bytes);

					ServerSimpleJSON SimpleJSON = new ServerSimpleJSON(jsonStr,true);
					System.Type type = System.Type.GetType( md.m_ResponceClassName );
					md.m_WebResponse = (ServerWebResponse)Activator.CreateInstance( type );
					// The coroutine is drained at once by MoveNext, so its frame yields do not
					// wait; both callbacks set Dummy, so a failed parse also ends as Dummy.
					var itor = ToObject(SimpleJSON.parse(), md.m_WebResponse, delegate ()
					{
						md.m_Status = MasterData.Status.Dummy;
					},delegate ()
					{
						md.m_Status = MasterData.Status.Dummy;
					});
					if (itor != null)
					{
						while (itor.MoveNext());
					}
				}
			}
		}

		public void EnableDataUpdate(bool enable)
		{
			m_EnableDataUpdate = enable;
		}

		public bool IsEnableDataUpdate()
		{
			return m_EnableDataUpdate;
		}

		/// <summary>
		/// 顧客毎にダウンロードするリストをチェックしているのでマスターデータに追加したらそちらにも追加して下さい.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public bool CheckMasterData(object data)
		{
			// Offline the check always passes. Online, a mVer.versionHash that differs from the
			// hash computed in UpdateMasterData marks every Valid entry as Update and returns
			// false; a missing key or a non-string hash returns true.
			if (NetworkContext.networkMode == eNETWORKMODE.OFFLINE)
			{
				return true;
			}

			Dictionary<string, object> responsedJson = data as Dictionary<string, object>;
			if (responsedJson.ContainsKey("mVer"))
			{
				Dictionary<string, object> mVer = responsedJson["mVer"] as Dictionary<string, object>;
				if (mVer.ContainsKey("versionHash"))
				{
					string versionHash = mVer["versionHash"] as string;
					if (versionHash != null && !versionHash.Equals(m_VersionHash))
					{
						//	postするマスターデータのステータスを更新する.
						foreach (var it in m_MasterData)
						{
							var md = it.Value;
							if (md.m_Status == MasterData.Status.Valid)
							{
								md.m_Status = MasterData.Status.Update;
							}
						}
						return false;
					}
				}
			}
			return true;
		}

		#region マスターデータの保存、状態変更
		public void LoadMasterData()
		{
			if (NetworkContext.networkMode == eNETWORKMODE.OFFLINE)
			{
				ReadDummyMasterData();
			}
			else {
				// Turned off so that IsValid stays false online until UpdateMasterData finishes
				// and turns it back on.
				EnableDataUpdate(false);
				StartCoroutine(UpdateMasterData());
			}
		}

		/// <summary>
		/// マスターデータをサーバ通信で取得するコルーチンメソッド.
		/// </summary>
		/// <param name="mVer">取得したいマスターデータのバージョンを含んだ文字列.</param>
		/// <returns>コルーチン用IEnumerator型.</returns>
		protected virtual IEnumerator MasterDataDownLoad(string mVer)
		{
			// The download step for derived classes to override; afterwards UpdateMasterData reads
			// m_EncryptionList for a payload per name and a version_hash entry.
			return null;
		}

		public IEnumerator UpdateMasterData()
		{
			//	バージョンハッシュチェック
			bool isInvalidLoop = true;
			while (isInvalidLoop)
			{
				//マスターデータ読込
				bool isLoadLoop = true;
				while (isLoadLoop)
				{
					//	キャッシュからの読み込み
					string mVer = "{";
					foreach (var md_i in m_MasterData)
					{
						var md = md_i.Value;
						switch (md.m_Status)
						{
							// These entries reload from cache to pick up a version; whatever the
							// load reports, the status becomes Update, so the download step
							// decides the result.
							case MasterData.Status.Invalid:
							case MasterData.Status.Error:
								yield return StartCoroutine(MasterDataCacheLoad(md));
								md.m_Status = MasterData.Status.Update;
								break;
							case MasterData.Status.Dummy:
								if (NetworkContext.networkMode != eNETWORKMODE.OFFLINE)
								{
									yield return StartCoroutine(MasterDataCacheLoad(md));
									md.m_Status = MasterData.Status.Update;
								}
								break;
							case MasterData.Status.Valid:
								md.m_Status = MasterData.Status.Update;
								break;
						}
						mVer += "\"" + md_i.Key + "\":\"" + md.m_mVer + "\",";
					}
					mVer += "}";


					//マスターデータ請求
					yield return StartCoroutine(MasterDataDownLoad(mVer));

					//	ダウンロードしたデータで更新ステータスに入っているマスターデータをキャッシュへ書き込み
					foreach (var md_i in m_MasterData)
					{
						var md = md_i.Value;
						switch (md.m_Status)
						{
							// An entry with a payload is saved and converted, ending as Valid or
							// Error; an entry without one is taken as current and marked Valid.
							case MasterData.Status.Update:
								// 暗号化用の情報を参照してデータ抽出
								if (m_EncryptionList.ContainsKey(md_i.Key))
								{
									string data = m_EncryptionList[md_i.Key];
									//ゲームサーバから送信された暗号化データの保存先
									yield return StartCoroutine(MasterDataCacheSave(md, data));
								}
								else
								{
									md.m_Status = MasterData.Status.Valid;
								}
								break;
						}
					}

					// If any entry is still not Valid, such as one that failed to save or convert,
					// the whole pass runs again, and Error entries reload from cache.
					if (IsValidData())
						isLoadLoop = false;
					else
						continue;
				}

				//	ハッシュチェック.
				string mver_str = string.Empty;
				// Joins the versions in list order and hashes their UTF-8 bytes with MD5, stored
				// as Base64; the outer loop ends only when a version_hash entry is present and
				// equal to this value.
				foreach (string md_key in m_MasterDataList)
				{
					if (m_MasterData.ContainsKey(md_key))
					{
						MasterData md = m_MasterData[md_key];
						mver_str += md.m_mVer;
					}
				}
				byte[] byteText = Encoding.UTF8.GetBytes(mver_str);
				MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
				byte[] hash = md5.ComputeHash(byteText);
				md5.Clear();
				m_VersionHash = Convert.ToBase64String(hash);
				if (m_EncryptionList.ContainsKey("version_hash"))
				{
					string version_hash = m_EncryptionList["version_hash"];
					if (version_hash.Equals(m_VersionHash))
					{
						isInvalidLoop = false;	// チェック完了
					}
				}
			}
			EnableDataUpdate(true);
		}


		public void clearMasterDataEncryption()
		{
			// Must run before setMasterDataEnctyption and before UpdateMasterData reads the list,
			// since the field starts null.
			m_EncryptionList = new Dictionary<string, string>();
		}

		public void setMasterDataEnctyption(string name, string data)
		{
			// Dictionary.Add throws when the name is already present, so each name can be set once
			// per clear.
			m_EncryptionList.Add(name, data);
		}
		#endregion

		#region 状態取得

		public bool IsValid()
		{
			if (!IsValidData())
			{
				return false;
			}
			if (NetworkContext.networkMode != eNETWORKMODE.OFFLINE && !IsEnableDataUpdate())
			{
				return false;
			}
			return true;
		}

		public bool IsValidData()
		{
			foreach (var it in m_MasterData)
			{
				var md = it.Value;
				// Offline, Dummy entries count as ready; with no entries at all, the result is
				// true.
				if (NetworkContext.networkMode == eNETWORKMODE.OFFLINE && md.m_Status == MasterData.Status.Dummy)
				{
					continue;
				}
				if (md.m_Status != MasterData.Status.Valid)
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region マスターデータキャッシュ操作

		public IEnumerator MasterDataCacheLoad(MasterData md)
		{
			// Clears the version first, so a missing file leaves an empty version and the status
			// untouched.
			string dataPath = GetDocumentsPath() + "/" + md.m_Name + ".data";
			string loadData = string.Empty;
			md.m_mVer = string.Empty;
			if (File.Exists(dataPath))
			{
				// Inflates on a worker thread while the coroutine checks IsAlive each frame;
				// loadData is read only after the thread ends, and a failure leaves it empty,
				// which marks Error.
				Thread thUncomp = new Thread(() => {
					FileStream comSt = new FileStream(dataPath, FileMode.Open);
					if (comSt.CanRead)
					{
						try{
							MemoryStream memSt = new MemoryStream ();
							HTTP.Zlib.ZlibStream dstStream = new HTTP.Zlib.ZlibStream(memSt, HTTP.Zlib.CompressionMode.Decompress);
							comSt.Position = 0;
							ZlibUtil.CopyStream(comSt, dstStream);
							loadData = ZlibUtil.MemoryStreamToString(memSt);
							dstStream.Close();
						}catch(Exception){
							// 解凍できない
							loadData = string.Empty;
						}
					}
					else
					{
					}
					comSt.Close();
				});
				thUncomp.Start();
				Thread.Sleep(0);
				while (thUncomp.IsAlive)
				{
					yield return null;
				}
				if (!string.IsNullOrEmpty(loadData))
				{
					//	JSONから母体の作成
					string json_str = EncryptionTool.decrypt(loadData);
					// The cached text is encrypted; a null decrypt result marks Error.
					if (json_str == null)
					{
						md.m_Status = MasterData.Status.Error;
						yield break;
					}
					ServerSimpleJSON SimpleJSON = new ServerSimpleJSON(json_str,true);
					Dictionary<string, object> resultJson = SimpleJSON.parse();

					//	バージョン情報取得
					if (resultJson.ContainsKey("mVerSV"))
					{
						md.m_mVer = resultJson["mVerSV"] as string;
					}

					//	パーサー割り当て
					System.Type type = System.Type.GetType(md.m_ResponceClassName);
					md.m_WebResponse = (ServerWebResponse)Activator.CreateInstance(type);

					//	変換処理
					md.m_Status = MasterData.Status.Invalid;
					// Status is set to Invalid before this, so the wait loop below holds until a
					// callback sets Valid or Error.
					yield return StartCoroutine(ToObject(resultJson, md.m_WebResponse, delegate ()
						{
							md.m_Status = MasterData.Status.Valid;
						}, delegate ()
						{
							md.m_Status = MasterData.Status.Error;
						}));
					while (md.m_Status == MasterData.Status.Invalid)
					{
						yield return null;
					}
				}
				else {
					md.m_Status = MasterData.Status.Error;
				}
			}
		}


		public IEnumerator MasterDataCacheSave(MasterData md, string data)
		{
			string dataPath = GetDocumentsPath() + "/" + md.m_Name + ".data";
			bool is_save_error = false;
			// Writes the compressed payload to the cache file on a worker thread; any exception
			// sets is_save_error, which is checked after the thread ends.
			Thread thComp = new Thread(() => {
				try{
					FileStream comSt = new FileStream(dataPath, FileMode.Create);
					HTTP.Zlib.ZlibStream gzipStream = new HTTP.Zlib.ZlibStream(comSt, HTTP.Zlib.CompressionMode.Compress);
					ZlibUtil.CopyStream(ZlibUtil.StringToMemoryStream(data), gzipStream);
					gzipStream.Close();
				}catch(Exception){
					is_save_error = true;
				}
			});
			thComp.Start();
			Thread.Sleep(0);
			while (thComp.IsAlive)
			{
				yield return null;
			}

			if (is_save_error) {
				md.m_Status = MasterData.Status.Error;
				yield break;
			}


			//	JSONから母体の作成
			string json_str = EncryptionTool.decrypt(data);
			if (json_str == null)
			{
				md.m_Status = MasterData.Status.Error;
				yield break;
			}
			ServerSimpleJSON SimpleJSON = new ServerSimpleJSON(json_str,true);
			Dictionary<string, object> resultJson = SimpleJSON.parse();

			//	バージョン情報取得
			if (resultJson.ContainsKey("mVerSV"))
			{
				md.m_mVer = resultJson["mVerSV"] as string;
			}

			//	パーサー割り当て
			System.Type type = System.Type.GetType(md.m_ResponceClassName);
			md.m_WebResponse = (ServerWebResponse)Activator.CreateInstance(type);

			//	変換処理
			md.m_Status = MasterData.Status.Invalid;
			yield return StartCoroutine(ToObject(resultJson, md.m_WebResponse, delegate ()
				{
					md.m_Status = MasterData.Status.Valid;
				}, delegate ()
				{
					md.m_Status = MasterData.Status.Error;
				}));
			while (md.m_Status == MasterData.Status.Invalid)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Steps through ParseResponse, calling error_cb when it returns null or exception becomes
		/// set, and finish_cb when the steps run out. It waits one frame before the first step. At
		/// targetFrameRate 30, a frame is 1/30 s, so the defaults give a 0.03 s limit and a 0.0133
		/// s minimum.
		/// </summary>
		public IEnumerator ToObject(Dictionary<string, object> json, ServerWebResponse web_responce, ToObjectCB finish_cb, ToObjectCB error_cb)
		{
			//	時間制御の初期化.
			//	１フレーム辺りの最大時間.
			float maxWaitTime = (1.0f / Application.targetFrameRate ) * mFrameOccupyRate;

			//	１フレーム辺りの最小限消費時間.
			float minProcTime = (1.0f / Application.targetFrameRate ) * mFrameMinProcRate;

			//	慣性のための 前々の Time.realtimeSinceStartup.
			float lastTime = Time.realtimeSinceStartup;
			float lastTime2 = lastTime;

			// 翻訳辞書用意
			var itor = web_responce.ParseResponse(json);
			if (itor == null)
			{
				error_cb();
				yield break;
			}
			//１仲介コルーチン
			yield return null;
			while (itor.MoveNext() || web_responce.exception != null)
			{
				//	正常化判断のためのエラークラスがセットされていたら
				if (web_responce.exception != null)
				{
					error_cb();
					yield break;
				}

				//	１フレーム辺りの最大処理リミットに達しているか＋制御向上が目的.
				float nextTime = Time.realtimeSinceStartup;
				// Yields only when maxWaitTime has passed since the moment of the last yield and
				// minProcTime has passed since work resumed after it, so the time spent waiting
				// for the frame counts only in the first test.
				if (nextTime - lastTime >= maxWaitTime && nextTime - lastTime2 >= minProcTime )
				{
					yield return null;
					lastTime = nextTime;
					lastTime2 = Time.realtimeSinceStartup;
				}
			}
			finish_cb();
		}
		#endregion

	}
}
