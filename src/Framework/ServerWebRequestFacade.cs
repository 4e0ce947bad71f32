/*
 * Front door for server calls, run as a singleton component. Request builds a ServerWebRequest
 * through the caller's ServerWebRequestFunctions factory and passes it to the access manager for
 * its server type. Once a reply is in, StartResponse issues an integer handle and starts a
 * coroutine on it. That coroutine parses the reply in frame-limited slices, checks master data and
 * asset-bundle versions, lets the response object parse the dictionary, and stores the result
 * under the handle. Callers poll GetResponse, which stays null until that store, and release the
 * slot with EndResponse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Collections;

namespace Framework
{
	/// <summary>
	/// サーバ通信挙動全体の窓口
	/// </summary>
	public class ServerWebRequestFacade : SingletonBase<ServerWebRequestFacade>
	{
		/// ログ出力タグ
		private const string LOG_LABEL = "ServerWebRequestFacade";

		// ----------------------------------------

		// リクエストAPIハンドル
		// ここではハンドルはアドレスではなく int で、カウントアップで管理しています
		private int mHandleCount = 0;

		// レスポンスを受けて、WebResponse を作るまでのコルーチンで使うパラメータ
		// 指定した経過時間で区切るのをやめて、フレーム時間を比にして処理負荷を抑える変更をします。
		// mFrameOccupyRate : 1フレームの時間に対して、処理を続けてよい割合
		// mFrameMinProcRate : 一フレームに処理できる割合。 1 / 60.0f * 0.4 = 約6.6ms 処理できます。
		public float mFrameOccupyRate = 0.9f;	
		/// <summary>
		/// With targetFrameRate 60 these rates give a slice limit of 1/60*0.9 = 15 ms and a minimum
		/// processing time of 1/60*0.4 ≈ 6.7 ms; _response_core uses both to decide when to yield.
		/// </summary>
		public float mFrameMinProcRate = 0.4f;

		/// <summary>
		/// サーバレスポンスDictionary
		/// フレームを跨ぐレスポンス処理のため Dictionary にレスポンスを残す必要があるので追加
		/// ハンドルは応答処理の完了を待たずに発行されるため、非同期にハンドルから応答を取得可能にしています
		/// EndResponseで破棄する使用になっています
		/// </summary>
		Dictionary<int, ServerWebResponse> dicServerWebResponse = new Dictionary<int,ServerWebResponse>();


		private ServerWebRequestFacade () {}


		/// <summary>
		/// 情報リクエスト
		/// </summary>
		public static ServerWebRequest Request( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebRequestFunctions funcs, ServerWebAccessManager.ErrorMessageHandler errmsgHandler=null, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal=null )
		{
			return SingletonBase<ServerWebRequestFacade>.Instance._request( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs );
		}
		
		/// <summary>
		/// 応答解析スタート
		/// </summary>
		public static int StartResponse( ServerWebRequest oServerWebRequest )
		{	return
			SingletonBase<ServerWebRequestFacade>.Instance._response( oServerWebRequest );
		}

		/// <summary>
		/// 応答取得
		/// </summary>
		public static ServerWebResponse GetResponse( int handle )
		{
			// null is returned for an unknown handle, for a handle whose coroutine has not
			// finished, and after EndResponse.
			if( SingletonBase<ServerWebRequestFacade>.Instance.dicServerWebResponse.ContainsKey(handle) )
			{
				return SingletonBase<ServerWebRequestFacade>.Instance.dicServerWebResponse[handle];
			}
			return null;
		}

		/// <summary>
		/// 応答破棄
		/// </summary>
		public static void EndResponse( int handle )
		{
			// The slot is set to null rather than removed, so the key remains and GetResponse
			// returns null for it from then on.
			SingletonBase<ServerWebRequestFacade>.Instance.dicServerWebResponse[handle] = null;
		}
		
		public static void Abort( ServerWebRequest oServerWebRequest )
		{
			SingletonBase<ServerWebRequestFacade>.Instance._abort( oServerWebRequest );
		}



		protected override void OnSingletonAwake()
		{
		}



		/// <summary>
		/// Stopping the coroutines leaves the slot of any unfinished handle at null.
		/// </summary>
		protected override void OnSingletonDestroy()
		{
			// 残存コルーチン全て停止
			StopAllCoroutines();
		}


		private ServerWebRequest _request( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
		{
			// The factory decides the concrete request type and its ServerType, and ServerType
			// selects the access manager.
			ServerWebRequest oServerWebRequest = funcs.ReqFactoryDelegate( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs );

			// サーバ種別ごとのアクセスマネージャへリクエストを渡す
			ServerWebAccessManager.Instance( oServerWebRequest.ServerType ).Request( oServerWebRequest );
			return oServerWebRequest;
		}

		private int _response( ServerWebRequest oServerWebRequest )
		{
			// Pre-increment makes the first handle 1, and each later call gets the next integer.
			int handle = ++mHandleCount;
			// 先ほど取得したServerWebRequestをレスポンスする
			StartCoroutine( _response_core(oServerWebRequest,handle) );
			return handle;
		}
		
		/// <summary>
		/// 応答に専用のコルーチン
		/// JSON解析と ServerWebResponse 作成をフレームに分けて行います
		/// </summary>
		private IEnumerator _response_core( ServerWebRequest oServerWebRequest , int handle )
		{
			// Unity runs a started coroutine up to its first yield before StartCoroutine returns,
			// so the null slot exists by the time the handle reaches the caller.
			dicServerWebResponse[handle] = null;
			ServerWebResponse oResponse = oServerWebRequest.m_FuncObj.RespFactoryDelegate();

			if( oResponse == null )
			{
				// A null from the response factory is replaced, so that an error still has an
				// object to be stored in.
				oResponse = new ErrorResponse();
			}

			// A transport error recorded on the request skips parsing, and the response carries
			// that exception.
			if( oServerWebRequest.Exception!=null )
			{
				oResponse.SetException( oServerWebRequest.Exception );
				dicServerWebResponse[handle] = oResponse;
				yield break;
			}


			ServerSimpleJSONAsync oJSON=null;
			try{
				oJSON = new ServerSimpleJSONAsync(oServerWebRequest.stReturn,true);
			} catch( System.Exception ex ){
				// JSON解析の準備で発生した例外を包括的に捕捉する
				oResponse.SetException( ex );
				dicServerWebResponse[handle] = oResponse;
				yield break;
			}

			// 経過時刻から目標フレーム作業使用率の判定用パラメータ準備
			float maxWaitTime = 1.0f / (float)UnityEngine.Application.targetFrameRate * mFrameOccupyRate;
			float minProcTime = 1.0f / (float)UnityEngine.Application.targetFrameRate * mFrameMinProcRate;
			float  lastTime = Time.realtimeSinceStartup;
			float  lastTime2 = lastTime;
			IEnumerator wait = oJSON.parseAsync();
			yield return null;

			// The loop also runs while the parser reports an exception, so a failure raised on the
			// last step is still caught and stored.
			while( wait.MoveNext() || oJSON.Exception!=null )
			{
				if( oJSON.Exception!=null )
				{
					oResponse.SetException( oJSON.Exception );
					dicServerWebResponse[handle] = oResponse;
					yield break;
				}

				// 目標フレーム使用率に対する判定. 使用率から外れていないならそのままループ.
				float nextTime = Time.realtimeSinceStartup;
				// Yields only when the time since lastTime reaches maxWaitTime and the time since
				// lastTime2 reaches minProcTime. At 60 fps a step ending 16 ms after the last
				// yield passes both and gives up the frame, while one ending at 10 ms keeps going.
				if( ((nextTime - lastTime) >= maxWaitTime) && ((nextTime - lastTime2) >= minProcTime) )
				{
					yield return null;
					lastTime  = nextTime;
					lastTime2 = Time.realtimeSinceStartup;
				}
			}
			
			lastTime = Time.realtimeSinceStartup;


			Dictionary<string,object> resultDict = oJSON.ResultDictionary;
			// A parse that ends without a result dictionary is treated as a general error reply
			// with res_code -1.
			if( resultDict == null )
			{
				resultDict = new Dictionary<string,object>();
				resultDict["res_code"] = -1;
				resultDict["error_msg"] = "(no message)";
			}

			if( SingletonBase<MasterDataManager>.Instance != null )
			{
				// A failed master-data check stops processing with res_code -8 only when data
				// updates are enabled; otherwise the failure is ignored.
				bool chkMasterRes = SingletonBase<MasterDataManager>.Instance.CheckMasterData( resultDict );
				if( !chkMasterRes )
				{
					// マスタ更新が有効な時だけエラーとし、それ以外は無視して可
					if( SingletonBase<MasterDataManager>.Instance.IsEnableDataUpdate() )
					{
						// マスタデータの評価に失敗した
						oResponse.res_code = -8;
						dicServerWebResponse[handle] = oResponse;

						yield break;
					}
				}
			}


			// AB版数チェックで失敗した
			if( ! AssetBundleData.Instance.CheckAndUpdateServerVersion( resultDict ) )
			{
				// A failed asset-bundle version check stops processing with res_code -9 before the
				// response parses anything.
				oResponse.res_code = -9;
				dicServerWebResponse[handle] = oResponse;

				yield break;
			}

			IEnumerator waitResponse = oResponse.ParseResponse( resultDict );

			yield return waitResponse;
			while( waitResponse!=null && waitResponse.MoveNext() )
			{
				// An exception that the response sets during its own parsing ends the loop, and
				// the response is stored at once.
				if( oResponse.exception != null )
				{
					dicServerWebResponse[handle] = oResponse;
					yield break;
				}

				// 目標フレーム使用率に対する判定. 使用率から外れていないならそのままループ.
				float nextTime = Time.realtimeSinceStartup;
				if( ((nextTime - lastTime) >= maxWaitTime) && ((nextTime - lastTime2) >= minProcTime) )
				{
					yield return waitResponse;
					lastTime  = nextTime;
					lastTime2 = Time.realtimeSinceStartup;
				}
			}

			// Storing here is what makes GetResponse return the finished response.
			dicServerWebResponse[handle] = oResponse;
		}

		/// <summary>
		/// 要求中断
		/// </summary>
		private void _abort( ServerWebRequest oServerWebRequest )
		{
			ServerWebAccessManager.Instance(oServerWebRequest.ServerType).Abort( oServerWebRequest );
		}
	}

	
	/// <summary>
	/// GetRequest, PostRequest 関連の処理を、関数ポインタに紐付ける対象(基底)
	/// </summary>
	public abstract class ServerWebRequestFunctions
	{
		/// <summary>ServerResponse作成用</summary>
		public delegate ServerWebResponse ServerResponseFactoryDelegate();

		/// <summary>ServerWebRequest作成用</summary>
		public delegate ServerWebRequest  ServerWebRequestFactoryDelegate( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs );
		

		/// <summary>リクエスト作成用のデリゲート本体</summary>
		public ServerWebRequestFactoryDelegate ReqFactoryDelegate;

		/// <summary>レスポンス作成用の内部クラスを作るデリゲート本体</summary>
		public ServerResponseFactoryDelegate RespFactoryDelegate;



		/// <summary>
		/// 派生クラスからのみ生成できるよう、abstract かつ protected にしています
		/// </summary>
		protected ServerWebRequestFunctions()
		{
		}
	}
}
