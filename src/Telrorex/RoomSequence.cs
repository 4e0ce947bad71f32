/*
 * Drives the room scene. The Start coroutine makes sure the player is logged in, loads room data
 * and slot 0, then loads UI and item assets in two queued batches before building the room and
 * fading in. Each frame, Escape closes the frontmost dialog or window, or clicks the room menu's
 * back button, and taps spawn pooled touch effects. The effects are switched off around SNS
 * screenshot capture through SNSPostManager events and are returned to the pool on destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telrorex;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class RoomSequence : SingletonBase<RoomSequence>
	{
		////////////////////////////////////////////////////////////////
		// Properties
		////////////////////////////////////////////////////////////////
		public static bool isSaveOnFinishEdit
		{
			// Reads and writes through the singleton instance, so a RoomSequence must exist.
			get { return SingletonBase<RoomSequence>.Instance.m_isSaveOnFinishEdit; }
			set { SingletonBase<RoomSequence>.Instance.m_isSaveOnFinishEdit = value; }
		}

		////////////////////////////////////////////////////////////////
		// SingletonBase override
		////////////////////////////////////////////////////////////////
		protected override void OnSingletonAwake()
		{
			// nop
		}

		private bool m_isSaveOnFinishEdit = false;
		/// <summary>
		/// Gate for spawning tap effects; turning it off also returns the tracked effects to the
		/// pool.
		/// </summary>
		private bool m_touchEffectActive = false;
		/// <summary>
		/// Tap effects taken from the pool that are still alive; pruned every frame in
		/// update_touch_effect.
		/// </summary>
		private List<GameObject> m_touchEfcObjList = new List<GameObject>();

		////////////////////////////////////////////////////////////////
		// MonoBehaviour funcs
		////////////////////////////////////////////////////////////////
		private IEnumerator Start()
		{
			LoadingIndicatorLilith.SetMode(LoadingIndicatorLilith.eMode.Tips);

			// 黒にしておく
			Util.SetFadeImmediate(Color.black);

			if (LoginManager.isLoggedIn == false)
			{
				// Runs the first communication and download when the scene is entered without a
				// login; the login state is checked again afterwards because this can still leave
				// the player logged out.
				yield return PorthosComm.FirstCommAndDownload(false);

				// 必要なリソースをDLしてない可能性もあるのでここで初期化しておく
				RuleDefinition.Instance.Initialize();

				// ここでも「ログインしてない」ならゲームを動かせない
				if (LoginManager.isLoggedIn == false)
				{
					// チュートリアルに戻す（これでBG表示されてログインからのリトライが可能）
					HomeManager.ChangeTitle();
					yield break;
				}
			}

			yield return RoomData.Initialize();

			// 部屋の情報を取得できなかったらホームに戻す
			if (RoomData.GetServerGridParam(RoomDef.eDisposeCategory.Interior) == null)
			{
				HomeManager.ChangeHome(Home.eStartup.Home);
				yield break;
			}

			yield return RoomData.Load(0);
			// LoadReq only queues assets, which the following LoadStorageOrDownloadExec loads, so
			// RoomContainer.Initialize and GetUiPrefab must come after that yield.
			RoomContainer.LoadReq();

			// アセットをロードしてUi初期化
			yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec());

			RoomContainer.Initialize();
			UiManager.CommandReq(UiManager.eCommand.Push, RoomContainer.GetUiPrefab(RoomDef.eUiPrefab.Home));

			// Homeのリソースを初期化してアセットをロードして初期化
			RoomHome.LoadResourceReq();
			// Second batch: home, default objects and placed items queue their resources, and one
			// exec then loads them all before anything is initialized or instantiated.
			RoomData.LoadDefaultObjReq();
			RoomData.AllDisposedItem.LoadResourceReq();
			yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec());

			RoomHome.Initialize();
			RoomItemDispose.Initialize();

			// 実体化
			RoomData.InstantiateDefaultObj();
			RoomData.AllDisposedItem.Instantiate();

			// Tap effects start only once the room is built; the capture handlers turn them off
			// and back on around SNS screenshots.
			set_touch_effect_active(true);
			SNSPostManager.onBeforeCapture += on_before_capture;
			SNSPostManager.onAfterCapture += on_after_capture;

			LoadingIndicatorLilith.SetMode(LoadingIndicatorLilith.eMode.Normal);

			// フェード終了
			Fade.Start(Color.clear);

			// チュートリアルの時だけ
			if (RoomData.isTutorial == true)
			{
				StartCoroutine(routine_open_help());
			}
		}

		private void Update()
		{
			// Escape is also what Unity reports for the Android back key; presses are ignored
			// while UiManager is still running a command.
			if (Input.GetKeyDown(KeyCode.Escape) && UiManager.IsExecutingCommand == false)
			{
				exec_back_button();
			}

			update_touch_effect();
		}

		protected override void OnSingletonDestroy()
		{
			if (SingletonBase<SNSPostManager>.Exists == true)
			{
				SNSPostManager.onBeforeCapture -= on_before_capture;
				SNSPostManager.onAfterCapture -= on_after_capture;
			}

			// Returns live tap effects to the pool before ClearAll empties the pools.
			set_touch_effect_active(false);

			PoolManager.ClearAll();
		}

		////////////////////////////////////////////////////////////////
		// Static public funcs.
		////////////////////////////////////////////////////////////////
		public static void ChangeRoom()
		{
			// 前回のBGM処理を引き継ぐ
			if (SingletonBase<HomeManager>.Exists == true)
			{
				HomeManager.bgm.dontStop = true;
			}

			SceneManager.ChangeScene("room", SceneManager.Type.Level, true);
		}

		public static void OpenHelp()
		{
			SingletonBase<RoomSequence>.Instance.StartCoroutine(SingletonBase<RoomSequence>.Instance.routine_open_help());
		}

		////////////////////////////////////////////////////////////////
		// Private funcs.
		////////////////////////////////////////////////////////////////
		private void exec_back_button()
		{
			// Only the forefront UI is handled: a dialog is closed first, otherwise a window, and
			// any other UI ignores the key. With no UI at all, the room menu's back button is
			// clicked unless the menu is changing.
			var forefront_ui_handle = UiManager.GetForefrontUI();

			if (forefront_ui_handle != null)
			{
				var ui_dialog = forefront_ui_handle.Instance as UiDialog;

				if (ui_dialog != null)
				{
					close_ui_dialog(ui_dialog);
					return;
				}

				var ui_window = forefront_ui_handle.Instance as UiWindow;

				if (ui_window != null)
				{
					close_ui_window(ui_window);
					return;
				}
			}
			else if (RoomHome.Exists == true)
			{
				// 「戻る」ボタンを見つけ出して、ボタンの処理を呼び出す
				if (RoomHome.MenuButton.isChanging == false)
				{
					var button = RoomHome.MenuButton.FindBackButton();

					if (button != null)
					{
						button.OnClick();
					}
				}
			}
		}

		private static void close_ui_dialog(UiDialog in_uiDialog)
		{
			if (in_uiDialog.Opened == false)
			{
				return;
			}

			CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.sys_ng);

			in_uiDialog.Close();
		}

		private static void close_ui_window(UiWindow in_uiWindow)
		{
			// Windows that disable their return button, or are not open, ignore the back key and
			// play no sound.
			if (in_uiWindow.isReturnButtonEnabled == false)
			{
				return;
			}

			if (in_uiWindow.Opened == false)
			{
				return;
			}

			CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.sys_ng);

			var webview_window = in_uiWindow as WindowWebView;

			if (webview_window != null)
			{
				// ソーシャルバーが残るので、そのためだけの処理
				webview_window.OnPushClose();
			}
			else
			{
				UiManager.CommandReq(UiManager.eCommand.Close, in_uiWindow.gameObject);
			}
		}

		private IEnumerator routine_open_help()
		{
			// Menu buttons stay disabled until the help web view is closed, then are re-enabled.
			RoomHome.MenuButton.SetEnableAll(false);

			while (Fade.IsDone == false)
			{
				yield return null;
			}

			var handle = UiWindowFactory.OpenWebView(LocalizationManager.Get("ROOM_HELP_TITLE"), RoomData.helpURL);
			yield return StartCoroutine(handle.WaitForClose());

			RoomHome.MenuButton.SetEnableAll(true);
		}

		private void set_touch_effect_active(bool in_onoff)
		{
			m_touchEffectActive = in_onoff;

			if (m_touchEffectActive == false && m_touchEfcObjList.Count > 0)
			{
				// プールに戻す
				m_touchEfcObjList.ForEach(go => PoolManager.PushInstance(go));
				m_touchEfcObjList.Clear();
			}
		}

		private void update_touch_effect()
		{
			// Destroyed objects, which compare equal to null in Unity, and deactivated ones drop
			// out of tracking before new taps are handled.
			if (m_touchEfcObjList.Count > 0)
			{
				// 壊れてたり死んでたりするものは消す
				m_touchEfcObjList.RemoveAll(go => go == null || (go != null && go.activeSelf == false));
			}

			if (m_touchEffectActive == false)
			{
				// OFFだったら何もしない
				return;
			}

			if (Input.GetKeyDown(KeyCode.Mouse0) == true)
			{
				var ui_panel = UiManager.Instance.GetPanel(UiManager.ePanel.Middle);

				var go = RoomContainer.CreateUiByPool(RoomDef.eUiPrefab.EfcTouch, ui_panel.transform);

				// The tap position goes from screen to world through the NGUI camera, then into
				// the Middle panel's local space, where the effect is placed.
				var screen_mouse_pos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);

				go.transform.localPosition = ui_panel.transform.InverseTransformPoint(screen_mouse_pos);

				m_touchEfcObjList.Add(go);
			}
		}

		private void on_before_capture()
		{
			set_touch_effect_active(false);
		}

		private void on_after_capture()
		{
			set_touch_effect_active(true);
		}
	}
}
