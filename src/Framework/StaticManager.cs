/*
 * Holds app-wide static state: screen scale factors, a read-once string buffer, and a stack of
 * GameObjects that receive the back key. On singleton awake it records the real screen size. A
 * coroutine then waits 0.25 s and to the end of a frame, optionally caps the resolution to the
 * base size while keeping the aspect ratio, and sets ResolutionChanged and calls
 * NativeScreen.AfterSetResolution. Start computes the touch and DPI scales from the screen as it
 * is at that moment. Each Update turns an Escape release into Back() unless BackKeyLock is set.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using Framework.Extension;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Framework
{
	public class StaticManager : SingletonBase<StaticManager>
	{
		// Constant
		public const float		BASE_DPI =			320.0f;
		public const int		TARGET_FRAME_RATE =	60;

		// Variables
		public bool m_portrait;
		public bool m_limitBaseResolution;	// 解像度を制限するか？

		/// <summary>
		/// Base resolution used for the touch scales and, when m_limitBaseResolution is set, as the
		/// cap in delayed_awake.
		/// </summary>
		public float BASE_SCREEN_WIDTH = 1024.0f;
		public float BASE_SCREEN_HEIGHT = 576.0f;



		private static float			s_ScreenScaleH = 0.0f;
		private static float			s_ScreenScaleV = 0.0f;
		private static float			s_DpiScale =	 0.0f;
		private static int				s_realScreenWidth = 0;
		private static int				s_realScreenHeight = 0;

		// 一時的にキーとバリューで保持する
		private static Dictionary<string, string>	s_TemporaryBuffer = new Dictionary<string, string>();

		private static bool				s_LowMemoryWarning = false;		// メモリ不足の警告フラグ
		private static List<GameObject>	m_BackStack = new List<GameObject>();
		private static AsyncOperation	unloadOperation;
		private static int				s_mainThreadId = 1;


		// Properties
		public static int			RealScreenWidth		{ get { return (s_realScreenWidth == 0) ? Screen.width : s_realScreenWidth; } }
		/// <summary>
		/// 0 means awake has not recorded the size yet, so the live Screen size is returned
		/// instead.
		/// </summary>
		public static int			RealScreenHeight	{ get { return (s_realScreenHeight == 0) ? Screen.height : s_realScreenHeight; } }

		public static float			ScreenScaleH { get { return s_ScreenScaleH; } }		//押された位置を基準解像度に合わせるためのスケール
		public static float			ScreenScaleV { get { return s_ScreenScaleV; } }		//押された位置を基準解像度に合わせるためのスケール
		public static float			DpiScale { get { return s_DpiScale; } }

		public static bool			LowMemoryWarning	{ get { return s_LowMemoryWarning; } set { s_LowMemoryWarning = value; } }
		public static long			CurrentTime			{ get; set; }
		public static bool			BackKeyLock			{ get; set; }

		public static bool          IsMainThread		{ get { return (Thread.CurrentThread.ManagedThreadId == s_mainThreadId) && (Thread.CurrentThread.IsBackground == false) && (Thread.CurrentThread.IsThreadPoolThread == false); } }
		public static bool			ResolutionChanged	{ get; private set; }




		// Inherited functions
		void Start()
		{
			// IsMainThread compares the current thread against this id.
			s_mainThreadId = Thread.CurrentThread.ManagedThreadId;

			Application.targetFrameRate = TARGET_FRAME_RATE;
			// Worked example: BASE_SCREEN_WIDTH 1024 on a 2048-pixel-wide screen gives 0.5, so a
			// touch at x=1000 maps to 500 in base units.
			s_ScreenScaleH = BASE_SCREEN_WIDTH / Screen.width;
			s_ScreenScaleV = BASE_SCREEN_HEIGHT / Screen.height;

			if (Screen.dpi != 0)
			{
				// For example, 480 dpi gives 320/480 ≈ 0.67; a reported dpi of 0 leaves the scale
				// at 0.
				s_DpiScale = BASE_DPI / Screen.dpi;
			}
		}

		void Update()
		{
			// Back Key
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				if (BackKeyLock == false)
				{
					Back();
				}
			}
		}



		// Functions
		public static void	SetTemporaryBuffer(string key, string value)
		{
			// Duplicate keys are ignored, so the first stored value wins until it is read or
			// removed.
			if (s_TemporaryBuffer.ContainsKey(key))
			{
				return;
			}
			s_TemporaryBuffer.Add(key, value);
		}

		public static string GetTemporaryBuffer(string key, string defaultValue)
		{
			if (s_TemporaryBuffer.ContainsKey(key) == false)
			{
				return defaultValue;
			}
			// Reading removes the entry, so each value can be fetched once; a second call returns
			// defaultValue.
			string value = s_TemporaryBuffer[key];
			s_TemporaryBuffer.Remove(key);
			return value;
		}

		public static void RemoveTemporaryBuffer(string key)
		{
			if (s_TemporaryBuffer.ContainsKey(key) == false)
			{
				return;
			}
			s_TemporaryBuffer.Remove(key);
		}

		public static void ClearTemporaryBuffer()
		{
			s_TemporaryBuffer.Clear();
		}

		public static void Push(GameObject go)
		{
			if (m_BackStack == null)
			{
				return;
			}
			if (go == null)
			{
				return;
			}
			if (m_BackStack.Contains(go))
			{
				return;
			}
			// Index 0 is the top, so the most recently pushed object gets the back key; an object
			// already present keeps its position.
			m_BackStack.Insert(0, go);
		}

		public static void Pop(GameObject go)
		{
			if (m_BackStack == null)
			{
				return;
			}
			if (go == null)
			{
				return;
			}
			if (m_BackStack.Count <= 0)
			{
				return;
			}
			if (m_BackStack.Contains(go) == false)
			{
				return;
			}
			m_BackStack.Remove(go);
		}

		public static void Back()
		{
			if (m_BackStack.Count > 0)
			{
				GameObject go = m_BackStack[0];
				if (go == null)
				{
					return;
				}
				// The top object is only notified, not removed, and stays until Pop; a destroyed
				// top makes Back do nothing without trying lower entries.
				go.SendMessage("SendMessageBack", SendMessageOptions.DontRequireReceiver);
			}
		}

		public static GameObject GetStackTop()
		{
			if (m_BackStack.Count > 0)
			{
				return m_BackStack[0];
			}
			return null;
		}

		/// <summary>
		/// Unlocks the back key and empties the temporary buffer; the back stack is left as it is.
		/// </summary>
		public static void Initialize()
		{
			BackKeyLock = false;
			ClearTemporaryBuffer();
		}



		protected override void OnSingletonAwake()
		{
			// Recorded before any resolution change so RealScreenWidth and RealScreenHeight keep
			// the original device size.
			s_realScreenWidth = Screen.width;
			s_realScreenHeight = Screen.height;
			NativeScreen.BeforeSetResolution();


			validate_singletons();



			StartCoroutine(delayed_awake(0.25f));
		}



		private IEnumerator delayed_awake(float delay_seconds)
		{
			yield return new WaitForSeconds(delay_seconds);
			yield return new WaitForEndOfFrame();

			// これ以降の処理をフレーム処理最後で行う(解像度自動調整が反映されてからの処理が必要)

			if (m_limitBaseResolution)
			{
				int height = 0;
				int width = 0;

				// The longer base side picks the axis to cap. Worked example: base 1024x576 on a
				// 1920x1080 screen sets 1024x576 (1080*1024/1920 = 576); a screen no wider than
				// 1024 is left as is and width stays 0.
				if (BASE_SCREEN_HEIGHT > BASE_SCREEN_WIDTH)
				{
					if (Screen.height > BASE_SCREEN_HEIGHT)
					{
						width = Mathf.FloorToInt(Screen.width * BASE_SCREEN_HEIGHT / Screen.height);
						height = (int)BASE_SCREEN_HEIGHT;
						Screen.SetResolution(width, height, Screen.fullScreen);
					}
				}
				else
				{
					if (Screen.width > BASE_SCREEN_WIDTH)
					{
						width = (int)BASE_SCREEN_WIDTH;
						height = Mathf.FloorToInt(Screen.height * BASE_SCREEN_WIDTH / Screen.width);
						Screen.SetResolution(width, height, Screen.fullScreen);
					}
				}

				while (width != 0 && (Screen.height != height && Screen.width != width)) yield return null;	//解像度変更完了まで待機
			}

			// Set whether or not a resolution change was made.
			ResolutionChanged = true;
			NativeScreen.AfterSetResolution();
		}

		protected override void OnSingletonDestroy()
		{
			m_BackStack.Clear();
			// Push and Pop return early once this is null.
			m_BackStack = null;
		}

		// Event
		void OnLowMemoryWarning()
		{
			s_LowMemoryWarning = true;
		}



		// 必要なシングルトンのインスタンスが生成されているかをチェック
		private void validate_singletons()
		{
		}



		// 未使用アセットをアンロードする
		public static AsyncOperation RequestUnloadUnusedAssets()
		{
			// A request made while an unload is still running returns that same operation instead
			// of starting another.
			if (unloadOperation != null && unloadOperation.isDone == false)
			{
				return unloadOperation;
			}
			unloadOperation = Resources.UnloadUnusedAssets();
			return unloadOperation;
		}
	}
}
