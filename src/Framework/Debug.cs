/*
 * Framework-wide logging wrapper over UnityEngine.Debug, with Assert, Log, LogWarning, LogError
 * and Break overloads that are all conditional on DEBUG_LOG_OUT. Message text passes through
 * format_string. Labelled overloads prefix the formatted text as "[label] text". The nested Timer
 * stores static start and stop times from Time.realtimeSinceStartup and reports their difference
 * in milliseconds.
 */
using UnityEngine;
using SYSDebug = System.Diagnostics.Debug;

namespace Framework
{
	/// <summary>
	/// デバッグ
	/// </summary>
	public class Debug : SingletonBase<Debug>
	{
		protected override void OnSingletonAwake()
		{
		}
		
		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		private void log(string label, string str)
		{
		}
		
		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		private void logError(string label, string str)
		{
		}
		
		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		private void logWarning(string label, string str)
		{
		}

		// ----------------------
		// 静的メソッド
		// ----------------------

		// DEBUG_LOG_OUT:「Project Setting」→「Player Setting」→「Other Setting」→「Scripting define symbol」で定義して下さい

		//
		// Assert
		//
		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void Assert(bool f) {
			if (f == false) {
				// UnityEngine.Debug is named in full because inside Framework the bare name Debug
				// resolves to this class.
				UnityEngine.Debug.LogError(System.Environment.StackTrace);
			}
		}

		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void Assert(bool f, string str) {
			if (f == false) {
				UnityEngine.Debug.LogError(str);
			}
		}

		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void Assert(bool f, Object obj) {
			if (f == false) {
				// The overloads that take an Object pass it to Unity as the log context for that
				// message.
				UnityEngine.Debug.LogError(System.Environment.StackTrace, obj);
			}
		}

		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void Assert(bool f, string str, Object obj) {
			if (f == false) {
				UnityEngine.Debug.LogError(str, obj);
			}
		}
		
		//
		// DebugBreak
		//
		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void DebugBreak() {
			UnityEngine.Debug.DebugBreak();
		}
		
		//
		// Log
		//
		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void Log(object format, params object[] param_list) {
			// For example, Log("{0} of {1}", 3, 5) logs "3 of 5", and Log(42) logs "42".
			string str = format_string(format, param_list);
			UnityEngine.Debug.Log(str);
		}

		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void Log(string label, object format, params object[] param_list) {
			string str = format_string(format, param_list);
			UnityEngine.Debug.Log(makeOutputString(label, str));
			if( StaticManager.IsMainThread && SingletonBase<Debug>.Instance ) {
			}
		}

		//
		// LogError
		//
		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void LogError(object format, params object[] param_list) {
			string str = format_string(format, param_list);
			UnityEngine.Debug.LogError(str);
		}
		
		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void LogError(string label, object format, params object[] param_list) {
			string str = format_string(format, param_list);
			if( StaticManager.IsMainThread && SingletonBase<Debug>.Instance ) {
			}
			UnityEngine.Debug.LogError(makeOutputString(label, str));
		}

		//
		// LogWarning
		//
		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void LogWarning(object format, params object[] param_list) {
			string str = format_string(format, param_list);
			UnityEngine.Debug.LogWarning(str);
		}

		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void LogWarning(string label, object format, params object[] param_list) {
			string str = format_string(format, param_list);
			UnityEngine.Debug.LogWarning(makeOutputString(label, str));
			if( StaticManager.IsMainThread && SingletonBase<Debug>.Instance ) {
			}
		}

		//
		// Break
		//
		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void Break()
		{
			UnityEngine.Debug.LogWarning( "debug break" );
			UnityEngine.Debug.Break();
		}

		[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
		public static void Break(string str)
		{
			UnityEngine.Debug.LogWarning(str);
			UnityEngine.Debug.Break();
		}

		private static string makeOutputString(string label, string content) {
			// For example, label "Net" with content "ok" gives "[Net] ok".
			return string.Format("[{0}] {1}", label, content);
		}
		
		private static string format_string(object format, params object[] param_list ) {
			// A string format goes through string.Format, which throws when a placeholder index
			// exceeds the arguments. Any other object is logged via ToString, so a null format
			// throws.
			if (format is string) {
				return string.Format((format as string), param_list );
			}
			else{
				return format.ToString();
			}
		}



		/// <summary>
		/// 時間計測クラス
		/// </summary>
		/// <remarks>
		/// <code>
		/// using UnityEngine;
		///
		/// public class Example : MonoBehaviour
		/// {
		///	   void Start ()
		///	   {
		///		   Debug.Timer.Start();
		///	   }
		/// 
		///	   void OnGUI ()
		///	   {
		///		   if(GUILayout.Button("clock_start")){ Debug.Timer.Start(); }
		///		   if(GUILayout.Button("clock_stop")){ Debug.Timer.Stop();}
		///		
		///		   GUILayout.Label(Debug.Timer.ElapsedTime.ToString());
		///	   }
		/// }
		/// </code>
		/// </remarks>
		/// <seealso cref="System.Diagnostics.Stopwatch"/>
		public class Timer
		{
			/// <summary>
			/// These fields are static and shared by every caller, so only one measurement runs at
			/// a time.
			/// </summary>
			private static float time_on_start_ = 0;
			private static float time_on_stop_;
			private static string default_log_format_;
			
			[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
			private void OnSingletonAwake(){}

			/// <summary>
			/// 計測開始処理
			/// </summary>
			[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
			public static void Start()
			{
				// realtimeSinceStartup is wall-clock time that is not affected by Time.timeScale.
				time_on_start_ = Time.realtimeSinceStartup;
			}

			/// <summary>
			/// 計測終了処理
			/// </summary>
			[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
			public static void Stop()
			{
				time_on_stop_ = Time.realtimeSinceStartup;
			}
			
			[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
			public static void Log() {
				
			}
			
			[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
			public static void Log(string format, params object[] param_list) {
				// The elapsed milliseconds are the only format argument, so {0} in format receives
				// them, as in "took {0}ms".
				string str = Framework.Debug.format_string(format, ElapsedTime);
				UnityEngine.Debug.Log(str);
			}
			
			[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
			public static void LogLabel(string label) {
			
			}
			
			[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
			public static void LogLabel(string label, string format, params object[] param_list) {
				// The elapsed time goes at index 0 and the caller's arguments are shifted up by
				// one, so {0} is the milliseconds and {1} onward are the caller's values.
				object[] arLst = new object[param_list.Length + 1];
				arLst[0] = ElapsedTime;
				param_list.CopyTo( arLst, 1 );
				string ret = Framework.Debug.format_string(format, arLst);
			}

			// 計算された経過時間
			public static float ElapsedTime { get { return ((time_on_stop_ - time_on_start_) * 1000.0F); } }
		}
				
	}
}
