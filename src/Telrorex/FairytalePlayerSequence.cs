/*
 * Drives the fairytale player scene from the login check to the return home. Start runs as one
 * coroutine: it makes sure the player is logged in, fetches the story text from the server, and
 * loads the puzzle assets and cut scenes. It then opens the curtain, plays the acts and waits for
 * the Revue act before fading out. change_home leads home from both the end of Start and the pause
 * menu's quit button, and it stops every running coroutine first. The story text and scroll value
 * live on the singleton instance and are read through static properties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Telrorex.Network;
using Framework;
//using DeviceKit;	// 存在しない名前空間（未使用）
//using Net;	// 存在しない名前空間（未使用）
using Telrorex;

namespace Telrorex
{
	public class FairytalePlayerSequence : SingletonBase<FairytalePlayerSequence>
	{
		#region Parameter
		private float m_scrollValue;
		private string m_story = string.Empty;

		public static string story { get { return Instance.m_story; } }
		public static float scrollValue
		{
			set { Instance.m_scrollValue = value; }
			get { return Instance.m_scrollValue; }
		}
		#endregion  //Parameter

		#region OverRide MonoBehaviour
		protected override void OnSingletonAwake()
		{
		}

		protected override void OnSingletonDestroy()
		{
		}

		private IEnumerator Start()
		{
			// ローディング表示モードをゴシップのみに設定
			LoadingIndicatorLilith.SetMode(LoadingIndicatorLilith.eMode.Tips);
			
			// フェードの色を黒に設定
			Util.SetFadeImmediate(Color.black);

			// If the player is not logged in, one first-communication pass is tried; if that still
			// fails, the scene returns to the title and nothing else loads.
			if (LoginManager.isLoggedIn == false) {
				yield return PorthosComm.FirstCommAndDownload(false);

				if (LoginManager.isLoggedIn == false) {
					// 強制遷移解除により起動時オープニングへ戻るボタン表示
					HomeManager.ChangeTitle();
					yield break;
				}
			}

			// The key must match the one ChangeFairytalePlayer writes, spelling included; a
			// missing argument falls back to id 1.
			int fairytale_id = Framework.SceneManager.CurrentScene.GetArgValue<int>("fairtytaleId", 1);

			//物語をLoad
			yield return StartCoroutine(routine_load_story(fairytale_id));

			//物語シーケンス項目初期化
			PuzzleContainer.AssetBundleLoadReq();
			PuzzleCutScene.LoadRequestByFairyTale(fairytale_id);
			
			//アセットバンドル登録
			yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec());

			//物語項目読込
			yield return PuzzleContainer.Initialize();

			// ポーズメニューの一時停止メニューを表示可能に
			UiPauseMenu.SetMode(UiPauseMenu.eMode.Player);

			// 物語タイトルのセット
			UiPuzzle.storyTitle = PorthosComm.GetFairytaleName(fairytale_id);

			// カーテンの幕を下ろす
			PuzzleCurtain.HideStoryBoard();
			// 幕の裏の黒板を隠す
			UiPuzzleBottom.HideShadow();
			
			// 観客の初期化
			int audience_num = 0;
			audience_num = 100;
			UiAudience.InitActiveAudience(audience_num);
			
			//物語シーケンス初期化
			yield return PuzzleCutScene.Initialize();
			
			// キャッシュを開放
			PuzzleContainer.AssetBundle.ReleaseWebStream();
			
			Framework.Fade.Start(Color.clear);
			
			// ポーズボタンを表示
			UiPauseMenu.isEnabled = true;

			// 観客スタート
			UiAudience.Begin();
			
			yield return new WaitForSeconds(1.0f);

			// 開幕
			PuzzleCurtain.Open();

			yield return new WaitForSeconds(0.5f);
			
			//1幕スタート
			PuzzleCutScene.Begin();
			
			//物語終了後
			{
				// 最後の幕が上がるのを待つ
				while(PuzzleCutScene.currentAct < PuzzleCutScene.eAct.Revue)
				{
					yield return null;
				}

				// 10秒待つ
				yield return new WaitForSeconds(10);

				// 閉幕
				PuzzleCurtain.Close();

				yield return new WaitForSeconds(0.5f);
			}
			
			//演目に戻る処理
			UiPauseMenu.isEnabled = false;
			
			Framework.Fade.Start(Color.black, 0.5f);
			
			// change_home runs only after the half-second fade to black reports done.
			while(!Framework.Fade.IsDone)
			{
				yield return null;
			}

		
			change_home();
		}

		private void Update()
		{
		}
		#endregion  //OverRide MonoBehaviour

		#region Method
		public static void ChangeFairytalePlayer(int in_fairytaleId = 1)
		{
			//演劇シーンへ遷移
			Framework.SceneManager.ChangeScene("fairytale_player", Framework.SceneManager.Type.Level, true, 0.5f, false, true, true, true, new KeyValuePair<string, object>[]
			{
				new KeyValuePair<string, object>("fairtytaleId", in_fairytaleId)
			});
		}

		public static void OnClickMenuQuitButton()
		{
			// Quit can arrive when no player instance exists, and then nothing happens.
			if (Instance != null)
			{
				Instance.on_click_menu_quit_button();
			}
		}

		private void on_click_menu_quit_button()
		{
			change_home();
		}

		/// <summary>
		/// Stopping every coroutine on this object first means a quit during Start halts the
		/// sequence before the scene is torn down, so Start cannot reach its own change_home call
		/// afterwards.
		/// </summary>
		private void change_home()
		{
			StopAllCoroutines();

			Framework.BgmManagerBase.Stop();

			PuzzleCommon.DoFinalization();

			HomeManager.ChangeHome(Home.eStartup.CharaList);
		}

		private IEnumerator routine_load_story(int in_fairytaleId)
		{
			// The comm component is added for this one request and destroyed once it stops
			// communicating; on failure m_story keeps its previous value, which is empty on the
			// first load.
			SimServerComm comm = gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(GameFairytailStoryRequest.Create(in_fairytaleId),
				delegate(bool in_isSucceeded, ServerWebResponse in_response)
			{
				if (in_isSucceeded == true)
				{
					GameFairytailStoryResponse response = in_response as GameFairytailStoryResponse;
					
					m_story = response.story;
				}
			});
			
			while (comm.isCommunicating)
			{
				yield return null;
			}
			Object.Destroy(comm);
		}
		#endregion //Method
	}
}
