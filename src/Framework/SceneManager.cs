/*
 * Runs scene transitions as a per-frame step machine. ChangeScene or BackScene stores the target
 * in m_NextScene, sets up the fade, connection and asset-bundle waits, and queues a first step in
 * m_Proc. Update then calls m_Proc.Execute once per frame, and each step queues the next, broadly
 * WaitFadeout, RemoveScene, RemovedScene, optional resource unloading and asset-bundle waiting,
 * RefreshUI, ChangeScene, WaitChangeScene and Wait; additive changes skip some of these steps.
 * Wait ends the sequence by clearing m_Proc.Func, which makes IsDone true. Scenes are Resources
 * prefabs, asset-bundle prefabs or Unity levels loaded asynchronously, and nearly all state is
 * static and shared between steps, including a list used as a back stack whose index 0 is the
 * newest entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine.SceneManagement;
using Framework.Extension;

namespace Framework
{
	//#とりあえず一番先にアタッチ
	public class SceneManager : SingletonBase<SceneManager>
	{
		/// <summary>
		/// Fade time used by the ChangeScene and BackScene overloads that take none.
		/// </summary>
		public const float	CHANGE_SCENE_FADE_DEFAULT_TIME		= 0.5f;
		/// <summary>
		/// Resources folder prefix for Object scenes, so "title" is loaded from
		/// "Prefabs/Scenes/title".
		/// </summary>
		const string		PATH								= "Prefabs/Scenes/";
		const string		LOG_LABEL							= "SceneManager";
		
		[System.Serializable]
		public class Scene
		{
			public string				name;
			/// <summary>
			/// Set only for asset-bundle types, to the full path given to ChangeScene, while name
			/// keeps just the file name; it is not serialized, so inspector-configured boot scenes
			/// never carry it.
			/// </summary>
			[System.NonSerialized]
			public string				assetbundlepath;
			public SceneManager.Type	type;
			/// <summary>
			/// When true, WaitChangeScene pushes this scene onto the back stack once it is left,
			/// unless the change is a back or the scene equals the next one.
			/// </summary>
			public bool					stack;
			/// <summary>
			/// Stays null when no args were given; GetArgValue and IsSameStackScene must cope with
			/// that.
			/// </summary>
			public Dictionary<string, object>	args;
			
			public Scene(string scene, SceneManager.Type type, bool stack, params KeyValuePair<string, object>[] args)
			{
				this.name	= scene;
				this.type	= type;
				this.stack	= stack;
				// A duplicate key in args makes Dictionary.Add throw, so each key may appear only
				// once.
				if(args != null && args.Length > 0)
				{
					this.args = new Dictionary<string, object>();
					foreach(KeyValuePair<string, object> pair in args)
					{
						this.args.Add(pair.Key, pair.Value);
					}
				}
			}
			
			/// <summary>
			/// Returns in_default when args is null or the key is missing; the unboxing cast throws
			/// if the stored value is not exactly a T, e.g. an int read back as long.
			/// </summary>
			public T GetArgValue<T>(string in_key,T in_default)
			{
				object res;
				if(args != null && args.TryGetValue(in_key,out res))
				{
					return (T)res;
				}
				else
				{
					return in_default;
				}
			}
		}
		
		/// <summary>
		/// Chooses the loader that ChangeSceneType calls.
		/// </summary>
		public enum Type
		{
			//レベル(シーン)ではなく通常オブジェクト
			Object,
			AdditiveObject,
			//Unity標準のロードレベル
			Level,
			AdditiveLevel,
			//アセットバンドルのロード
			AssetBundleObject,
			AssetBundleAdditiveObject,
		}

		/// <summary>
		/// Loaded by load_boot_scene when the app starts with no object tagged "scene".
		/// </summary>
		[SerializeField]
		SceneManager.Scene m_BootScene;
		[SerializeField]
		SceneManager.Scene m_DebugBootScene;

		// メイン以外のシーンを加算する先親オブジェクト
		[SerializeField]
		GameObject m_AdditiveSceneObject;

		/// <summary>
		/// Root object of the current main scene, parented under the manager; it receives the
		/// SendMessage notifications, while additive scenes go under m_AdditiveSceneObject.
		/// </summary>
		static GameObject			m_SceneObject;
		/// <summary>
		/// Pending Unity level load; Update sets it back to null when it finishes, and
		/// WaitChangeScene waits for that, so prefab loads, which never set it, pass straight
		/// through.
		/// </summary>
		static AsyncOperation		m_AsyncOperationScene;
		/// <summary>
		/// Polled by WaitUnloadResource until Resources.UnloadUnusedAssets completes.
		/// </summary>
		static AsyncOperation		m_AsyncOperationResource;

		static GameObject AdditiveSceneObject
		{
			get{
				// Null when no manager instance exists.
				return null != SceneManager.Instance ? SceneManager.Instance.m_AdditiveSceneObject : null;
			}
		}

        /// <summary>
        /// True when no step is queued, i.e. no transition is running; BackScene will not start
        /// otherwise.
        /// </summary>
        public static bool IsDone
		{
			get{ return null == m_Proc.Func; }
		}

		/// <summary>
		/// Set by the LoadLevel methods so Update knows whether the finished level is additive or
		/// replaces the main scene.
		/// </summary>
		static bool			m_Additive;
		
		public static bool IsDoneAdditive
		{
			get{ return m_AdditiveDone; }
		}
		
		/// <summary>
		/// False from LoadLevelAdditive until Update has reparented the additive level's objects.
		/// </summary>
		static bool			m_AdditiveDone;
		
		/// <summary>
		/// Target of the running transition; while it is non-null, further ChangeScene calls are
		/// dropped, and WaitChangeScene or Abort clears it.
		/// </summary>
		static SceneManager.Scene	m_NextScene;
		public static SceneManager.Scene NextScene
		{
			get{ return m_NextScene; }
		}
		
		/// <summary>
		/// m_CurrentScene is switched when loading starts, m_LastScene when loading ends, and
		/// m_PrevScene takes the old m_LastScene in the ChangeScene step.
		/// </summary>
		static SceneManager.Scene	m_CurrentScene;
		static SceneManager.Scene	m_LastScene;
		static SceneManager.Scene	m_PrevScene;
		public static SceneManager.Scene PrevScene
		{
			get{ return m_PrevScene; }
		}
		
		public static SceneManager.Scene CurrentScene
		{
			get{ 
				// Without a stored current scene, a new Scene for Unity's active scene is built on
				// each call and not stored, so HasCurrentScene stays false.
				if(m_CurrentScene == null) return new SceneManager.Scene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, SceneManager.Type.Level, false); 
				return m_CurrentScene;
			}
		}
		
		public static bool HasCurrentScene
		{
			get{ return (m_CurrentScene == null) ? false : true; }
		}
		
		public static bool CanBackScene
		{
			get{ return (m_SceneStack.Count > 0); }
		}
		
		static bool			m_Fadein;
		/// <summary>
		/// Reused as the fade-in time once the new scene is loaded.
		/// </summary>
		static float		m_FadeTime			= CHANGE_SCENE_FADE_DEFAULT_TIME;
		/// <summary>
		/// When true, RemovedScene goes through UnloadResource and a GC collect before continuing.
		/// </summary>
		static bool			m_Release;
		/// <summary>
		/// When true, all additive scenes are removed, the "waiting" prefab is skipped and the back
		/// stack is cleared after loading.
		/// </summary>
		static bool			m_Initialize;
		/// <summary>
		/// These notify flags keep Wait running until the fade-in, the connection and the
		/// asset-bundle wait are all over.
		/// </summary>
		static bool			m_NotifyFadein;
		static bool			m_NotifyConnect;
		/// <summary>
		/// WaitAssetBundle and Wait treat this handle testing true as loading still pending.
		/// </summary>
		static AssetBundleManager.WaitForLoadingCombined m_NotifyAssetBundle;
		/// <summary>
		/// Makes sure SendCompleteAssetBundle is sent once per transition; WaitChangeScene resets
		/// it.
		/// </summary>
		static bool			m_NotifiedAssetBundle;
		/// <summary>
		/// Tracks the indicator shown by WaitChangeScene so Wait hides it exactly once.
		/// </summary>
		static bool			m_ConnectWaitIndicator;
		
		public static bool IsTutorial{
			get{return m_Tutorial;}
			set{m_Tutorial = value;}
		}

		static bool m_Tutorial;
		
		public static string CurrentFunction
		{
			get{
				// Gives the queued step's method signature, e.g. "Void WaitFadeout()", or
				// string.Empty when idle.
				return (m_Proc.Func != null) ? m_Proc.Func.Method.ToString() : string.Empty;
			}
		}
		
		/// <summary>
		/// Back-stack cap; when it is reached, StackScene drops the oldest entry before inserting.
		/// </summary>
		const	int							SCENE_STACK_NUM		= 1024;
		/// <summary>
		/// Index 0 is the most recently left scene.
		/// </summary>
		static	List<SceneManager.Scene>	m_SceneStack		= new List<SceneManager.Scene>();
		
		static SceneManager.Scene PopScene
		{
			// Removes and returns the top entry, or null when the stack is empty.
			get{ 
				if (m_SceneStack.Count > 0)
				{
					SceneManager.Scene scene = m_SceneStack[0];
					m_SceneStack.RemoveAt(0);
					return scene;
				}
				return null;
			}
		}
		
		/// <summary>
		/// Set when GetNotAdditive finds an entry; the ChangeScene step then removes that entry and
		/// all above it and resets the flag.
		/// </summary>
		static bool m_backedNotAdditive = false;


		/// <summary>
		/// 直前のスタック内容が動的加算シーンであれば通常の直前のシーンに遡る
		/// </summary>
		static SceneManager.Scene GetNotAdditive
		{
			get{
				int stackCount = m_SceneStack.Count;
				if( 0 >= stackCount )
				{
					return null;
				}

				// Find returns the newest non-additive entry without removing it, e.g. stack
				// [AddA, AddB, LevelC] gives LevelC; the removal is left to ChangeScene.
				SceneManager.Scene notAdditiveScene = m_SceneStack.Find(e => !e.type.IsAdditive());
				if( notAdditiveScene != null )
				{
					m_backedNotAdditive = true;
				}
				return notAdditiveScene;
			}
		}
		
		static SceneManager.Scene PeekScene
		{
			get{
				// Reads the top entry without removing it.
				if (m_SceneStack.Count > 0) return m_SceneStack[0];
				return null;
			}
		}
		
		/// <summary>
		/// Holds the current step; Update calls Execute on it once per frame.
		/// </summary>
		static Procedure	m_Proc				= new Procedure();
		
		/// <summary>
		/// Multicast handlers, added and removed through the matching Set and Remove methods.
		/// </summary>
		static	System.Action	m_CompleteFadeoutDelegate = null;
		static	System.Action	m_RemovedSceneDelegate = null;
		static	System.Action	m_LoadedSceneDelegate = null;

		/// <summary>
		/// Called with the next scene's name just before that scene is loaded.
		/// </summary>
		static System.Action<string>	m_BeforeLoadSceneDelegate	= null;

		/// <summary>
		/// Called with the next scene's name from the RefreshUI step.
		/// </summary>
		static	System.Action<string>	m_RefreshUiDelegate	= null;
		
		//============================================================
		// 初期化
		//============================================================
		protected override void OnSingletonAwake()
		{
			// SingletonBase calls this from Awake for the first instance only.
			this.load_initial_scene();
		}
		
		protected void load_initial_scene()
		{
			// A "scene"-tagged object means a scene was opened directly, so it is adopted as the
			// main scene instead of loading the boot scene.
			GameObject scene_object = GameObject.FindGameObjectWithTag("scene");
			if(null == scene_object)
			{
				load_boot_scene();
			}
			else
			{
				m_SceneObject = scene_object;
				m_SceneObject.transform.parent = this.transform;
				// Marked stack so that leaving this starting scene pushes it onto the back stack.
				m_LastScene = m_CurrentScene = new SceneManager.Scene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, SceneManager.Type.Level, true);
				var al = AssetBundleManager.Instance;
				// なぜか起動したメインLevelシーンでしかアセットバンドルが起動しないのでここでもやる
				if(al){al.OnPlayFromScene();}
			}
		}
		
		protected void load_boot_scene()
		{
			// Loads right away, bypassing the fade and the step sequence.
			ChangeSceneType(m_BootScene.name, m_BootScene.type);
			m_LastScene		= m_BootScene;
			m_CurrentScene	= m_LastScene;
		}
		
		//============================================================
		// シーン処理
		//============================================================
		void Update()
		{
			// 加算シーンの変更先
			if(m_AsyncOperationScene != null && m_AsyncOperationScene.isDone)
			{
				if(m_Additive)
				{
					// After an additive level loads, every root "scene" object except the main one
					// is moved under the additive root.
					GameObject[]	scenes = GameObject.FindGameObjectsWithTag("scene");
					if(scenes != null)
					{
						foreach(GameObject scene in scenes)
						{
							if(m_SceneObject != scene && scene.transform.parent == null)
							{
								scene.transform.parent = m_AdditiveSceneObject.transform;
							}
						}

						if(m_SceneObject)
						{
							m_SceneObject.SendMessage("SendCompleteLoadAdditive", SendMessageOptions.DontRequireReceiver);
						}
						
						// Lets IsDoneAdditive report true only after the reparenting above.
						m_AdditiveDone	= true;
						m_Additive		= false;
					}
				}
				else
				{
					
					GameObject[]	scenes = GameObject.FindGameObjectsWithTag("scene");
					// After a single level loads, each root "scene" object is parented under the
					// manager, and the last one found becomes m_SceneObject.
					foreach(GameObject scene in scenes)
					{
						if(null != scene.transform.parent)
						{
							continue;
						}
						m_SceneObject = scene;
						m_SceneObject.transform.parent = this.transform;
					}
				}
				
				// Clearing this is what lets WaitChangeScene move on.
				m_AsyncOperationScene = null;
			}
			
			// Runs after the load check, so a step sees a load that finished in this same frame.
			m_Proc.Execute();
		}

		//============================================================
		// ロード
		//============================================================
		public static GameObject Load(string scene)
		{
			// The old main scene is destroyed first; the new object is named after the scene so
			// RemoveScene and IsExistScene can find it by name.
			Remove();
			
			m_SceneObject = GameObject.Instantiate(Resources.Load(PATH + scene)) as GameObject;
			m_SceneObject.name = scene;
			m_SceneObject.transform.parent = SingletonBase<SceneManager>.Instance.transform;
			return m_SceneObject;
		}

		public static GameObject LoadAssetBundle(string scenename, string path)
		{
			Remove();
			
			m_SceneObject = GameObject.Instantiate(ResourceLoader.Load(path)) as GameObject;
			AssetBundleData.Unload(path, false);
			m_SceneObject.name = scenename;
			m_SceneObject.transform.parent = SingletonBase<SceneManager>.Instance.transform;
			return m_SceneObject;
		}
		
		public static GameObject LoadAdditive(string scene)
		{
			GameObject newObj = GameObject.Instantiate(Resources.Load(PATH + scene)) as GameObject;
			newObj.name = scene;
			// Additive prefabs keep the main scene and are parented under the additive root, and
			// the main scene is told through SendCompleteLoadAdditive.
			newObj.transform.parent = AdditiveSceneObject.transform;

			if(m_SceneObject)
			{
				m_SceneObject.SendMessage("SendCompleteLoadAdditive", SendMessageOptions.DontRequireReceiver);
			}
			return newObj;
		}
		
		public static GameObject LoadAdditiveAssetBundle(string scenename, string path)
		{
			GameObject newObj = GameObject.Instantiate(ResourceLoader.Load(path)) as GameObject;
			AssetBundleData.Unload(path, false);
			newObj.name = scenename;
			newObj.transform.parent = AdditiveSceneObject.transform;

			if(m_SceneObject)
			{
				m_SceneObject.SendMessage("SendCompleteLoadAdditive", SendMessageOptions.DontRequireReceiver);
			}
			return newObj;
		}
		
		public static void LoadLevel(string level)
		{
			// The old main scene goes now, before the async load; Update adopts the new one when
			// it is done.
			Remove();
			
			m_Additive = false;
			m_AsyncOperationScene = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(level, LoadSceneMode.Single);
		}
		
		public static void LoadLevelAdditive(string level)
		{
			// No Remove here, since the main scene stays.
			m_Additive		= true;
			m_AdditiveDone	= false;
			m_AsyncOperationScene = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(level, LoadSceneMode.Additive);
		}
		
		public static void LoadLevel(int level)
		{
			Remove();
			
			m_Additive = false;
			m_AsyncOperationScene = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(level);
		}
		
		public static void LoadLevelAdditive(int level)
		{
			m_Additive = true;
			m_AdditiveDone = false;
			m_AsyncOperationScene = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(level, LoadSceneMode.Additive);
		}
		
		public static void Remove()
		{
			if(m_SceneObject != null)
			{
				m_SceneObject.CallDestroy();
				m_SceneObject = null;
			}
		}
		
		/// <summary>
		/// Only m_NextScene and the queued step are reset; the other transition flags keep their
		/// values.
		/// </summary>
		public static void Abort()
		{
			m_NextScene		= null;
			m_Proc.Func		= null;
			AssetBundleManager.Abort();
		}
		
		//============================================================
		//============================================================
		public static void RemoveScene(string scene)
		{
			// Destroys the main scene if its name matches, and also looks for a match under the
			// additive root.
			if(m_SceneObject != null && string.Compare(m_SceneObject.name, scene) == 0)
			{
				m_SceneObject.CallDestroy();
				m_SceneObject = null;
			}
			
			GameObject parent = Utility.FindGameObject(AdditiveSceneObject, scene);
			if(parent != null)
			{
				parent.CallDestroy();
				parent = null;
				
				// SendAdditiveSceneRemoved is sent only when an additive scene was destroyed.
				if(m_SceneObject != null)
				{
					m_SceneObject.SendMessage("SendAdditiveSceneRemoved", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		public static void RemoveAllAdditiveScene()
		{
			bool findObj = false;
			foreach( Transform child in AdditiveSceneObject.transform )
			{
				findObj = true;
				child.gameObject.CallDestroy();
			}

			// Sent once, and only when at least one child was destroyed.
			if(findObj && m_SceneObject != null)
			{
				m_SceneObject.SendMessage("SendAdditiveSceneRemoved", SendMessageOptions.DontRequireReceiver);
			}
		}
		//============================================================
		//============================================================
		public static bool IsExistScene(string scene)
		{
			if(m_SceneObject != null && string.Compare(m_SceneObject.name, scene) == 0)
			{
				return true;
			}
			
			GameObject parent = Utility.FindGameObject(AdditiveSceneObject, scene);
			if(parent != null)
			{
				return true;
			}
			
			return false;
		}
		
		public static GameObject GetSceneObject(string scene)
		{
			// The main scene takes priority over an additive scene of the same name; null when
			// neither exists.
			if(m_SceneObject != null && string.Compare(m_SceneObject.name, scene) == 0)
			{
				return m_SceneObject;
			}
			
			GameObject parent = Utility.FindGameObject(AdditiveSceneObject, scene);
			return parent; 
		}
		/************************ 互換メソッド start *********************************/

		public static void ChangeScene(string scene, SceneManager.Type type, bool stack, params KeyValuePair<string, object>[] args)
		{
			// Each overload adds one default: default fade time, fadein true, release false,
			// initialize false, then fadeout true.
			ChangeScene(scene, type, stack, CHANGE_SCENE_FADE_DEFAULT_TIME, args);
		}
		
		public static void ChangeScene(string scene, SceneManager.Type type, bool stack, float fade_time, params KeyValuePair<string, object>[] args)
		{
			ChangeScene(scene, type, stack, fade_time, true, args);
		}
		
		public static void ChangeScene(string scene, SceneManager.Type type, bool stack, float fade_time, bool fadein, params KeyValuePair<string, object>[] args)
		{
			ChangeScene(scene, type, stack, fade_time, fadein, false, args);
		}
		
		
		public static void ChangeScene(string scene, SceneManager.Type type, bool stack, float fade_time, bool fadein, bool release, params KeyValuePair<string, object>[] args)
		{
			ChangeScene(scene, type, stack, fade_time, fadein, release, false, args);
		}
		
		public static void ChangeScene(string scene, SceneManager.Type type, bool stack, float fade_time, bool fadein, bool release, bool initialize, params KeyValuePair<string, object>[] args)
		{
			ChangeScene(scene, type, stack, fade_time, fadein, release, initialize, true, args);
		}

		/********************** 互換メソッド end ***********************************/
		public static void ChangeScene(string scene, SceneManager.Type type, bool stack, float fade_time, bool fadein, bool release, bool initialize, bool fadeout, params KeyValuePair<string, object>[] args)
		{
			//	ファイル名の為、英数字と_のみ許可するように
			if (type == SceneManager.Type.Object || type == SceneManager.Type.AdditiveObject)
			{
				// Strips every character other than ASCII letters, digits and underscore, e.g.
				// "my-scene 2" becomes "myscene2"; if no prefab exists under that name, the
				// request is dropped silently.
				scene = new Regex("[^0-9A-Za-z_]").Replace(scene, string.Empty);
	            if(Resources.Load(PATH + scene) == null)
	            	return;
			}
			
			// A second request made during a transition is ignored.
			if(m_NextScene != null)
				return;
			
			if(type.IsAssetBundle())
			{
				// Asset-bundle scenes are named by file name alone, e.g. "scenes/battle.unity3d"
				// gives "battle", and the full path is kept for loading.
				m_NextScene = new SceneManager.Scene(Path.GetFileNameWithoutExtension(scene), type, stack, args);
				m_NextScene.assetbundlepath = scene;
			}
			else
			{
				m_NextScene = new SceneManager.Scene(scene, type, stack, args);
			}
			
			m_FadeTime			= fade_time;
			m_Fadein			= fadein;
			m_NotifyFadein		= fadein;
			// The result decides whether Wait waits for ConnectManager and sends the connect
			// result message.
			m_NotifyConnect		= ConnectManager.Request(m_NextScene.name, m_NextScene.args);
			//	読み込む前に保障分を確保できるかをチェック
			if(type.IsAssetBundle())
			{
				AssetBundleManager.LoadStorageOrDownloadFile(scene);
			}
			//宿題からの起動なら保留状態であるので startバージョンを開始命令として呼び出す
			m_NotifyAssetBundle	= AssetBundleManager.Instance.Load(m_NextScene.name, m_NextScene.args) 
				?? AssetBundleManager.LoadStorageOrDownloadStart();
			// A pending low-memory warning forces the resource release and is consumed here.
			m_Release			= release || StaticManager.LowMemoryWarning;
			StaticManager.LowMemoryWarning = false;
			m_Initialize			= initialize;
			// Without fadeout the sequence starts at RemoveScene, so SendCompleteFadeout is not
			// sent and the removal step runs even for additive targets.
			if(fadeout)
			{
				Fade.StartOut(fade_time);
				m_Proc.Func = new System.Action(WaitFadeout);
			}
			else
			{
				m_Proc.Func = new System.Action(RemoveScene);
			}
		}
		
		public static void BackScene()
		{
			BackScene(CHANGE_SCENE_FADE_DEFAULT_TIME);
		}
		public static void BackScene(float fade_time)
		{
			BackScene(fade_time, true, true);
		}

		private static bool isBacking { get; set; }
		public static void BackScene(float fade_time, bool fadein, bool fadeout, bool release = true)
		{
			// Backing needs a non-empty stack and no transition already running.
			if(!CanBackScene)
				return;

			if( !IsDone )
				return;
			
			SceneManager.Scene scene = SceneManager.PeekScene;
			if (scene != null)
			{
				// A top entry equal to the current non-additive scene is discarded and the back is
				// retried, e.g. stack [Home, Menu] with Home current goes back to Menu.
				if( !SceneManager.PeekScene.type.IsAdditive() && IsSameStackScene(scene, m_CurrentScene) )
				{
					m_SceneStack.RemoveAt(0);
					BackScene(fade_time, fadein, fadeout, release);
					return ;
				}
				
				// Stays true until Wait finishes; isAdditiveChanging, RefreshUI, ChangeScene and
				// WaitChangeScene all read it.
				isBacking			= true;
				// Leaving a non-additive scene returns to the newest non-additive entry, falling
				// back to popping the top; leaving an additive scene pops the top.
				m_NextScene			= (!m_CurrentScene.type.IsAdditive())
					? (SceneManager.GetNotAdditive ?? SceneManager.PopScene)		// 直前のスタック内容が動的加算シーンであれば通常の直前のシーンに遡る
					: SceneManager.PopScene;
				
				// Clearing stack keeps the scene being left from being pushed back on by a later
				// change.
				if (!isAdditiveChanging)
				{
					m_LastScene.stack	 	= false;
				}
				
				m_FadeTime					= fade_time;
				m_Fadein					= fadein;
				m_NotifyFadein				= fadein;
				m_NotifyConnect				= ConnectManager.Request(m_NextScene.name, m_NextScene.args);
				// Unlike ChangeScene, there is no LoadStorageOrDownloadStart fallback here, and
				// release defaults to true.
				m_NotifyAssetBundle			= AssetBundleManager.Instance.Load(m_NextScene.name, m_NextScene.args);
				m_Release					= release;
				
				if (fadeout)
				{
					Fade.StartOut(fade_time);
					m_Proc.Func = new System.Action(WaitFadeout);
				}
				else
				{
					m_Proc.Func = new System.Action(RemoveScene);
				}
			}
		}
		
		public static void SetCompleteFadeoutDelegate( System.Action dlgt )
		{
			// Handlers add up; removal needs the same delegate instance.
			m_CompleteFadeoutDelegate += dlgt;
		}
		
		public static void RemoveCompleteFadeoutDelegate( System.Action dlgt )
		{
			m_CompleteFadeoutDelegate -= dlgt;
		}
		
		public static void SetRemovedSceneDelegate( System.Action dlgt )
		{
			m_RemovedSceneDelegate += dlgt;
		}
		
		public static void RemoveRemovedSceneDelegate( System.Action dlgt )
		{
			m_RemovedSceneDelegate -= dlgt;
		}
		
		public static void	SetLoadedSceneDelegate( System.Action dlgt )
		{
			m_LoadedSceneDelegate += dlgt;
		}
		
		public static void RemoveLoadedSceneDelegate( System.Action dlgt )
		{
			m_LoadedSceneDelegate -= dlgt;
		}

		/// <summary>
		/// アセットのロード前に通知される
		/// </summary>
		/// <param name="dlgt"></param>
		public static void SetBeforeLoadSceneDelegate( System.Action<string> dlgt )
		{
			m_BeforeLoadSceneDelegate += dlgt;
		}
		public static void RemoveBeforeLoadSceneDelegate( System.Action<string> dlgt )
		{
			m_BeforeLoadSceneDelegate -= dlgt;
		}
		
		public static void	SetRefreshSceneUiDelegate( System.Action<string> dlgt )
		{
			m_RefreshUiDelegate += dlgt;
		}
		
		public static void RemoveRefreshSceneUiDelegate( System.Action<string> dlgt )
		{
			m_RefreshUiDelegate -= dlgt;
		}
		
		public static void ClearStackScene()
		{
			m_SceneStack.Clear();
		}
		
		public static bool IsCurrentScene(string scene)
		{
			// Uses case-sensitive string.Compare, as do IsNextScene and IsPrevScene.
			if(m_CurrentScene == null)
				return false;
			if(string.Compare(m_CurrentScene.name, scene) != 0)
				return false;
			return true;
		}
		
		public static bool IsNextScene(string scene)
		{
			if(m_NextScene == null)
				return false;
			if(string.Compare(m_NextScene.name, scene) != 0)
				return false;
			return true;
		}
		
		public static bool IsPrevScene(string scene)
		{
			if(m_PrevScene == null)
				return false;
			if(string.Compare(m_PrevScene.name, scene) != 0)
				return false;
			return true;
		}
		
		protected override void OnSingletonDestroy()
		{
			
		}

		//============================================================

		//任意のタイプのシーンをロードする
		static void ChangeSceneType(string name, SceneManager.Type type , string path = null)
		{
			// path is used only by the asset-bundle cases.
			switch (type)
			{
				case SceneManager.Type.Object:
					SceneManager.Load(name);
					break;
				case SceneManager.Type.AdditiveObject:
					SceneManager.LoadAdditive(name);
					break;
				case SceneManager.Type.Level:
					SceneManager.LoadLevel(name);
					break;
				case SceneManager.Type.AdditiveLevel:
					SceneManager.LoadLevelAdditive(name);
					break;
				case SceneManager.Type.AssetBundleObject:
					SceneManager.LoadAssetBundle(name, path);
					break;
				case SceneManager.Type.AssetBundleAdditiveObject:
					SceneManager.LoadAdditiveAssetBundle(name, path);
					break;
			}
		}
		
		static void StackScene(SceneManager.Scene scene)
		{
			// 動的加算シーンの場合は同じ内容でもスタックする
			// ただし直前と同じスタックの場合は積まない
			if (!isAdditiveChanging && SceneManager.PeekScene != null)
			{
				if (IsSameStackScene(SceneManager.PeekScene, scene))
				{
					return ;
				}
			}
			
			// At 1024 entries, the oldest one, at index 1023, is removed before the new one goes
			// in at 0.
			if (m_SceneStack.Count >= SCENE_STACK_NUM)
			{
				m_SceneStack.RemoveAt(m_SceneStack.Count - 1);
			}
			m_SceneStack.Insert(0, scene);
		}
		
		static bool IsSameStackScene(SceneManager.Scene a, SceneManager.Scene b)
		{
			// Equal means same name, type and args; stack and assetbundlepath are not compared.
			if (string.Compare(a.name, b.name) != 0)
			{
				return false;
			}

			if (a.type != b.type)
			{
				return false;
			}

			if( !ObjectUtils.IsEqualDictionary<string, object>(a.args, b.args) )
			{
				return false;
			}

			return true;
		}
		
		static void OnClickTitleOk()
		{
		}
		
		protected static bool isAdditiveChanging
		{
			get{
				// While backing, this depends on the scene being left; otherwise on the target;
				// false when idle.
				if (isBacking) return m_CurrentScene.type.IsAdditive();
				if (m_NextScene != null) return m_NextScene.type.IsAdditive();
				return false;
			}
		}

		//============================================================
		// フェードアウト待ち
		//============================================================
		static void WaitFadeout()
		{
			// Polled each frame; additive changes then go straight to RefreshUI and skip removal,
			// memory release and asset-bundle waiting.
			if (Fade.IsDone)
			{
				if (isAdditiveChanging)
				{
					m_Proc.Func	= new System.Action(RefreshUI);
				}
				else
				{
					m_Proc.Func	= new System.Action(RemoveScene);
				}
				
				if(m_SceneObject != null)
				{
					m_SceneObject.SendMessage("SendCompleteFadeout", SendMessageOptions.DontRequireReceiver);
				}
				
				if( m_CompleteFadeoutDelegate != null )
				{
					m_CompleteFadeoutDelegate();
				}
			}
		}
		
		//============================================================
		// シーン削除
		//============================================================
		static void RemoveScene()
		{
			// Unloads the bundles of the scene being left; if it was additive, also those of the
			// stack entries down to and including the first non-additive one, e.g. [AddB, LevelA,
			// X] unloads AddB and LevelA.
			StaticManager.Pop(m_SceneObject);
			//アセットバンドル
			if(m_LastScene != null)
			{
				AssetBundleManager.Instance.Unload(m_LastScene.name, m_LastScene.args);
				if(SceneManager.m_LastScene.type.IsAdditive())
				{
					foreach(SceneManager.Scene scene in m_SceneStack)
					{
						AssetBundleManager.Instance.Unload(scene.name, scene.args);
						if(!scene.type.IsAdditive())
						{
							break;
						}
					}
				}
			}
			// Background downloads stay suspended until WaitChangeScene resumes them.
			AssetBundleBackgroundDL.Suspend(AssetBundleBackgroundDL.eCategory.SceneManager);
			if(m_Initialize)
			{
				RemoveAllAdditiveScene();
			}
			m_Proc.Func	= new System.Action(RemovedScene);
		}
		
		//============================================================
		// シーン削除待ち
		//============================================================
		static void RemovedScene()
		{
			if( m_RemovedSceneDelegate != null )
			{
				m_RemovedSceneDelegate();
			}
			if (m_Release)
			{
				m_Proc.Func	= new System.Action(UnloadResource);
			}
			else
			{
				// With no asset bundle pending, UI refresh comes next; otherwise the "waiting"
				// prefab is shown, unless initializing, while WaitAssetBundle polls.
				if (!m_NotifyAssetBundle)
				{
					m_Proc.Func = new System.Action(RefreshUI);
				}
				else
				{
					if(!m_Initialize) SceneManager.LoadAdditive("waiting");
					m_Proc.Func = new System.Action(WaitAssetBundle);
				}
			}
		}
		
		//============================================================
		// リソースロード待ち
		//============================================================
		public static void NotifyRetryAssetBundle(AssetBundleManager.WaitForLoadingCombined newHandle)
		{
			// Ignored once Wait has cleared the handle to null.
			if(m_NotifyAssetBundle != null)
			{
				m_NotifyAssetBundle = newHandle;
			}
		}
		static void UnloadResource()
		{
			m_AsyncOperationResource = Resources.UnloadUnusedAssets();
			// Cleared so the release happens only once per transition.
			m_Release = false;
			m_Proc.Func	= new System.Action(WaitUnloadResource);
		}
		
		static void WaitUnloadResource()
		{
			if(false == m_AsyncOperationResource.isDone)
				return;
			
			// Collects only after UnloadUnusedAssets has completed.
			System.GC.Collect();
			
			if (!m_NotifyAssetBundle)
			{
				m_Proc.Func = new System.Action(RefreshUI);
			}
			else
			{
				if(!m_Initialize) SceneManager.LoadAdditive("waiting");
				m_Proc.Func = new System.Action(WaitAssetBundle);
			}
		}
		
		static void WaitAssetBundle()
		{
			if(m_NotifyAssetBundle)
				return;
			
			// Removes the "waiting" prefab once loading is done.
			SceneManager.RemoveScene("waiting");
			
			m_Proc.Func = new System.Action(RefreshUI);
		}
		
		//============================================================
		// UiManagerをリフレッシュ
		//============================================================
		static void RefreshUI()
		{
			// UI is released for non-additive changes and for all backs; when the current scene is
			// additive, UI under the names of stack entries down to the first non-additive one is
			// released too.
			if (!isAdditiveChanging || isBacking)
			{
				UiManager.Release(UiManager.TAG_DEFAULT);
				if (m_CurrentScene.type.IsAdditive())
				{
					foreach(SceneManager.Scene scene in m_SceneStack)
					{
						UiManager.Release(scene.name);
						if (!scene.type.IsAdditive())
						{
							break;
						}
					}
				}
			}
			
			if( m_RefreshUiDelegate != null )
			{
				m_RefreshUiDelegate(m_NextScene.name);
			}
			m_Proc.Func	= new System.Action(ChangeScene);
		}
		
		//============================================================
		// シーン変更
		//============================================================
		static void ChangeScene()
		{
			if( m_BeforeLoadSceneDelegate != null )
			{
				m_BeforeLoadSceneDelegate(m_NextScene.name);
			}
			// Backing out of an additive scene only destroys it, because the scene beneath it is
			// still loaded.
			if (isBacking && m_CurrentScene.type.IsAdditive())
			{
				SceneManager.RemoveScene(m_CurrentScene.name);

				m_PrevScene		= m_LastScene;
				m_CurrentScene	= m_NextScene;
				m_Proc.Func		= new System.Action(WaitChangeScene);
			}
			else
			{
				m_PrevScene		= m_LastScene;
				m_CurrentScene	= m_NextScene;
				ChangeSceneType(m_NextScene.name, m_NextScene.type, m_NextScene.assetbundlepath);
				m_Proc.FuncExec = new System.Action(WaitChangeScene);
				
				if( m_backedNotAdditive )
				{
					// Removes the chosen entry and all above it; IndexOf matches by reference,
					// e.g. [AddA, LevelB, LevelC] with LevelB gives RemoveRange(0, 2), leaving
					// [LevelC].
					m_SceneStack.RemoveRange(0, m_SceneStack.IndexOf(m_NextScene) + 1);
					m_backedNotAdditive = false;
				}			
			}
		}
		
		//============================================================
		// シーン変更待ち
		//============================================================
		static void WaitChangeScene()
		{
			// Does nothing until Update has cleared the finished level load.
			if(null == m_AsyncOperationScene)
			{
				if(!m_Initialize) SceneManager.RemoveScene("waiting");
				
				if (!isAdditiveChanging)
				{
					StaticManager.Push(m_SceneObject);
				}
				
				// The scene left is pushed only if marked stack and not backing, and only if it is
				// additive or differs from the new scene.
				if (m_LastScene != null && m_LastScene.stack && !isBacking)
				{
					if (m_LastScene.type.IsAdditive() || !IsSameStackScene(m_NextScene, m_LastScene))
					{
						StackScene(m_LastScene);
					}
				}
				
				m_LastScene	= m_NextScene;
				
				if( m_LoadedSceneDelegate != null )
				{
					m_LoadedSceneDelegate();
				}

				//中断していたバックグラウンドDownloaderを再開
				AssetBundleBackgroundDL.Resume(AssetBundleBackgroundDL.eCategory.SceneManager);

				m_NextScene				= null;
				if (m_Fadein) Fade.StartIn(m_FadeTime);
				m_NotifiedAssetBundle	= false;
				m_Proc.Func			= new System.Action(Wait);
				
				if (ConnectManager.IsDone == false && m_NotifyConnect && m_ConnectWaitIndicator == false)
				{
					SystemFunction.ShowIndicator(true);
					m_ConnectWaitIndicator = true;
				}
				
				// Runs after the push above, so an initializing change leaves the stack empty.
				if(m_Initialize)
				{
					ClearStackScene();
					m_Initialize = false;
				}
			}
		}
		
		//============================================================
		// 終り待ち
		//============================================================
		static void Wait()
		{
			// Each notification fires once; the sequence ends when all three waits are over, which
			// clears isBacking and the step.
			if (Fade.IsDone && m_NotifyFadein)
			{
				m_NotifyFadein = false;
				if(m_SceneObject != null)
				{
					m_SceneObject.SendMessage("SendCompleteFadein", SendMessageOptions.DontRequireReceiver);
				}
			}
			
			if (ConnectManager.IsDone && m_NotifyConnect)
			{
				m_NotifyConnect		= false;
				if(m_SceneObject != null)
				{
					if (ConnectManager.IsSuccess)
					{
						m_SceneObject.SendMessage("SendCompleteConnect", SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						m_SceneObject.SendMessage("SendFailedConnect", SendMessageOptions.DontRequireReceiver);
					}
				}
				if (m_ConnectWaitIndicator)
				{
					SystemFunction.ShowIndicator(false);
					m_ConnectWaitIndicator = false;
				}
			}
			
			if (!m_NotifyAssetBundle && !m_NotifiedAssetBundle)
			{
				m_NotifiedAssetBundle = true;
				// Nulling the handle makes later checks treat the asset-bundle wait as over.
				m_NotifyAssetBundle = null;
				if(m_SceneObject != null)
				{
					m_SceneObject.SendMessage("SendCompleteAssetBundle", SendMessageOptions.DontRequireReceiver);
				}
			}
			
			if (!m_NotifyFadein && !m_NotifyConnect && !m_NotifyAssetBundle)
			{
				isBacking = false;
				m_Proc.Func		= null;
			}
		}
	}
}
