/*
 * Singleton base for server requests that exposes shared static flags for completion, success and
 * fatal error. The static Request forwards to the instance's virtual overload with no callback.
 * The base overload does nothing and returns false, so the flags and the result only change when a
 * subclass overrides it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Framework;


namespace Framework
{
	public class ConnectManager : SingletonBase<ConnectManager>
	{
		protected static bool m_Success		= false;	// リクエスト成否
		protected static bool m_FaitalError	= false;	// 致命的なエラーフォロー(リトライ無効でエラー表示へ)
		protected static bool m_Done		= false;	// リクエスト終了

		/// <summary>
		/// シーン開始リクエスト
		/// </summary>
		/// <param name="scene"></param>
		/// <param name="args"> </param>
		public static bool Request(string scene, Dictionary<string, object> args) {

			return Instance.Request( scene, null, args);

		}
		
		public virtual bool Request(string scene, Action<bool> dlgt, Dictionary<string, object> args)
		{

			return false;

		}
		
		// 返信処理終了
		public static bool IsDone {
			get{ return m_Done;}
		}
		
		// 返信処理成功
		public static bool IsSuccess {
			get{ return m_Success;}
		}
			
		// 返信処理失敗 致命的
		public static bool IsFatalError {
			get{ return m_FaitalError;}
			}

			
			}
			}
