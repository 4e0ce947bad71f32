/*
 * Runs a timed fever mode for the puzzle game through a singleton. StartReq either begins fever,
 * or, while fever is already running, adds time and restarts the leader colour chain. Beginning
 * fever spawns UI objects, switches score, curtain, gauge, audience and music into fever, starts
 * piece rotation, and counts a timer down each frame in a coroutine. The countdown pauses while
 * the decrease-off counter is above zero. When the timer reaches zero, or ForceStop is called,
 * fever_finish undoes those switches and releases the spawned objects.
 */
using Framework;
using Telrorex.sound;
using UnityEngine;
using System.Linq;

using System.Collections.Generic;
using System.Collections;

//===================================================================================

namespace Telrorex
{
	//===================================================================================
	/// <summary>
	/// フィーバークラス
	/// </summary>
	public class PuzzleFever : SingletonBase<PuzzleFever>
	{
		//===================================================================================
		/// <summary>
		/// フィーバー有効化属性
		/// </summary>
		public static bool isEnabled{
			get{ return Instance.m_isEnabled; }
			// Writes the same value into UiFeverGauge.isAddFillAmount, so the two flags change
			// together when set through this property.
			set{ Instance.m_isEnabled = UiFeverGauge.isAddFillAmount = value; }
		}
		bool m_isEnabled;
		//===================================================================================
		/// <summary>
		/// フィーバー中属性
		/// </summary>
		public static bool isFever{
			get{ return	Instance.m_isFever; }
		}
		//===================================================================================
		/// <summary>
		/// フィーバー時表示回転オフセット
		/// </summary>
		public static int rotateOffset{
			get{ return	Instance.m_rotateOffset; }
		}
		//===================================================================================
		/// <summary>
		/// フィーバー時ローテーション残り時間
		/// </summary>
		public static float rotateTimer{
			get{ return	Instance.m_rotateTimer; }
		}
		//===================================================================================
		/// <summary>
		/// フィーバー時残り時間
		/// </summary>
		float m_feverTimer;
		//===================================================================================
		/// <summary>
		/// フィーバーはじまるリーダー無しのカウンタ
		/// </summary>
		int m_noLeaderCount;
		//===================================================================================
		#region SingleMono用

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void OnSingletonAwake()
		{
		}
		/// <summary>
		/// 終了時の呼ばれるメソッド
		/// </summary>
		protected override void OnSingletonDestroy()
		{
			// Releases objects still held if the singleton is destroyed mid-fever; fever_finish
			// normally leaves this list empty.
			foreach( GameObject obj in m_feverObjList )
			{
				Util.SafeDestroy( obj );
			}
			m_feverObjList.Clear();
		}

		void Start ()
		{
		
		}
		
		void Update ()
		{
		
		}

		#endregion
		//===================================================================================
		#region Staticメソッド


		/// <summary>
		/// フィーバーを開始する
		/// </summary>
		public static void StartReq()
		{
			Instance.start_req();
		}
		/// <summary>
		/// 強制的に終わらせる
		/// </summary>
		public static void ForceStop()
		{
			Instance.force_stop();
		}
		/// <summary>
		/// フィーバーゲージ減少を止めるカウンタのリセット
		/// </summary>
		public static void ResetFeverGaugeDecreaseOff()
		{
			Instance.reset_fever_gauge_decrease_off();
		}
		/// <summary>
		/// フィーバーゲージ減少を止める設定
		/// </summary>
		public static void SetFeverGaugeDecreaseOff(bool in_onoff)
		{
			Instance.set_fever_gauge_decrease_off(in_onoff);
		}
		#endregion
		//===================================================================================
		#region プライベートメソッド

		/// <summary>
		/// フィーバーを開始する
		/// </summary>
		void start_req()
		{
			// When disabled, the request is dropped entirely and no time is added.
			if( m_isEnabled == false )
				return;

			var fever = RuleDefinition.Instance.m_fever;
			
			//フィーバー時間を増やす 
			m_feverTimer += fever.m_addFeverTime;
			// Time is added on every request, including during fever, so repeated requests stack
			// on the remaining time.
			m_feverTimer += PorthosComm.networkData.gameStartData.GetRoomImpactParam(RoomDef.eItemParamType.FeverTimePlus);
            // The effect shows only the base time, not the room bonus added above.
            UiGameTimer.AddAndShowEffect(fever.m_addFeverTime);

			// The timer is filled before the coroutine starts; if base plus bonus is zero, the
			// countdown loop never runs and fever ends after one frame.
			if( m_isFever == false )
			{
				StartCoroutine( routine_start_req() );
			}
			else
			{
				//フィーバー中
				//色連鎖を切る
				PuzzleRiver.EndFever();

				//色連鎖を上げる
				int pieceKindNum	= PuzzleStatics.activePieceKindHashSet.Count;
				// Example: 4 active kinds gives 0.25; with no active kinds the 0.2 fallback avoids
				// dividing by zero.
				float leaderRatio	= pieceKindNum > 0 ? 1f / pieceKindNum : 0.2f;
				// A failed start raises m_noLeaderCount, which selects a later ratio at the next
				// fever start.
				if( PuzzleRiver.StartFever( leaderRatio ) == true )
					m_noLeaderCount = 0;
				else
					m_noLeaderCount++;
			}
		}
		//===================================================================================
		/// <summary>
		/// フィーバー開始ルーチン
		/// </summary>
		IEnumerator routine_start_req()
		{
			if( PuzzleStatics.PlayData.isRecord == true)
			{
				PuzzleStatics.playData.m_startFever++;
			}
			//フィーバーの設定値を読み込み
			var fever = RuleDefinition.Instance.m_fever;

			//-------------------------
			//フィーバー用のオブジェクトを作る
	
			GameObject middle_obj = PuzzleContainer.CreateByPool( PuzzleContainer.ePrefab.UiFeverMiddle, PoolManager.ePOOL_TYPE.NGUI, UiManager.ePanel.Middle );
			// The UiFeverShadow on this object drives the end-of-fever flash in the countdown
			// below.
			GameObject middle_low_obj = PuzzleContainer.CreateByPool( PuzzleContainer.ePrefab.UiFeverMiddleLow, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow );
			UiFeverShadow ui_fever_shadow = middle_low_obj.GetComponent<UiFeverShadow>();

			// Kept so fever_finish or OnSingletonDestroy can release them.
			m_feverObjList.Add( middle_obj );
			m_feverObjList.Add( middle_low_obj );

			UiScore.SetFever( true );
			PuzzleCurtain.SetFever( true );
			//バーニングゲージを使用可能の光らせる
			UiFeverGauge.SetIllumination( true );
			//お客をフィーバー状態に
			UiAudience.livenUp = UiAudience.eLivenUp.Fever;

			//-------------------------
			//ＢＧＭ再生
            PuzzleCutScene.BGM.Fever.Play();

			// Example: with a 3-entry table, a count of 5 uses index 2 and a count of 0 uses index
			// 0.
			int leader_piece_ratio_first_index	= Mathf.Clamp( m_noLeaderCount, 0, fever.m_leaderPieceRatioFirstArray.Length - 1 );
			if( PuzzleRiver.StartFever( fever.m_leaderPieceRatioFirstArray[ leader_piece_ratio_first_index ] ) == true )
				m_noLeaderCount = 0;
			else
				m_noLeaderCount++;
			CriSeManager<eSE_ID>.Play( eSE_ID.puzzle_fever_start );

			//-------------------------
			//コインをローテーションさせるためのルーチン
			m_coroutineRotatePiece = StartCoroutine( routine_rotate_piece() );

			//-------------------------
			//フィーバがかかった
			m_isFever = true;

			// Unity runs the body up to this yield inside StartCoroutine, so m_isFever is already
			// true when start_req returns and a second request extends the fever instead of
			// starting another.
			yield return null;

			//-------------------------
			//ここからフィーバーフレーム単位

			//フラッシュ再生開始
			float flash_time = RuleDefinition.fever.m_flashTime;
			// After extensions the timer can exceed this, so the mini light ratio can pass 1, e.g.
			// 15 / 10 = 1.5.
			float fever_time_max = fever.m_addFeverTime + PorthosComm.networkData.gameStartData.GetRoomImpactParam(RoomDef.eItemParamType.FeverTimePlus);

			while( m_feverTimer > 0f )
			{
				// While the counter is above zero the loop only yields, freezing the timer, flash
				// and mini light.
				if(m_feverTimerDecreaseOffCounter <= 0){
					//フィーバータイマーを減算していく
					m_feverTimer -= Util.deltaTime;
					// Flash is on once the remaining time drops below flash_time.
					ui_fever_shadow.SetFlash( m_feverTimer < flash_time );

					// Clamping to zero keeps the ratio non-negative and lets the exact zero check
					// end the loop.
					if( m_feverTimer < 0f )
						m_feverTimer = 0f;

					UiFeverGauge.SetMiniLight( m_feverTimer / fever_time_max );
					//フィーバー終了
					if( m_feverTimer == 0f )
						break;
				}

				yield return null;
			}
			// Reached only when the timer runs out; force_stop stops this coroutine and calls
			// fever_finish itself.
			fever_finish();
		}
		//===================================================================================
		int m_rotateOffset;//!< 表示回転に使うオフセット情報
		//===================================================================================
		/// <summary>
		/// フィーバー時にコインを回転させるルーチン
		/// </summary>
		IEnumerator routine_rotate_piece()
		{
			// Starting at 3 makes the first step 0; the mask wraps the offset through 0, 1, 2, 3.
			m_rotateOffset = 3;
			float span		= RuleDefinition.fever.m_pieceRotateSpan;
			float interval	= RuleDefinition.fever.m_pieceRotateInterval;
			//-------------------------
			while( true )
			{
				m_rotateOffset = ( m_rotateOffset + 1 ) & 3;
				PuzzleRiver.GetTouchablePieceList().ForEach( p =>
				{
					// Special pieces keep their orientation.
					if( p.isSpecialPiece == false )
						p.RotateByFeverReq( span );
				});
				// Only one span timer runs at a time; if interval is shorter than span, the
				// previous timer is stopped before reaching zero.
				if( m_coroutineRotateTimer != null )
					StopCoroutine( m_coroutineRotateTimer );
				m_coroutineRotateTimer = StartCoroutine( routine_rotate_piece_timer( span ) );
				yield return new WaitForSeconds( interval );
			}
		}
		//===================================================================================
		float m_rotateTimer;//!< 表示回転用タイマー
		Coroutine m_coroutineRotateTimer = null;
		//===================================================================================
		/// <summary>
		/// フィーバー回転用タイマー
		/// </summary>
		IEnumerator routine_rotate_piece_timer( float in_span )
		{
			m_rotateTimer = in_span;
			while( m_rotateTimer > 0 )
			{
				// Clamped so rotateTimer never reads below zero.
				m_rotateTimer = Mathf.Max( m_rotateTimer - Util.deltaTime, 0 );
				yield return null;
			}
		}
		//===================================================================================
		/// <summary>
		/// フィーバーの終了処理
		/// </summary>
		void fever_finish()
		{
			//ゲージホワイト化を元に戻す
			UiFeverGauge.Reset();
			//色連鎖を切る
			PuzzleRiver.EndFever();

			PuzzleCutScene.BGM.Fever.Stop();

		
			//お客をフィーバー状態から戻す
			UiAudience.livenUp = UiAudience.eLivenUp.Normal;

            //バーニングゲージのイルミを切る
            UiFeverGauge.SetIllumination(false);

			PuzzleCurtain.SetFever( false );
			UiScore.SetFever( false );

			//コインをローテーションさせるルーチンを止める
			if(m_coroutineRotatePiece != null){
				StopCoroutine(m_coroutineRotatePiece);
			}

			UiFeverGauge.SetMiniLight(0f);

			foreach( var obj in m_feverObjList )
			{
				// Objects with SelfDestructionBase remove themselves; all others go back to the
				// pool.
				SelfDestructionBase sd = obj.GetComponent<SelfDestructionBase>();
				if( sd != null )
				{
					sd.DestroyReq();
				}
				else
				{
					PoolManager.PushInstance( obj );
				}
			}
			m_feverObjList.Clear();
			// Clears leftover time so the next fever starts from the added time alone.
			m_feverTimer = 0f;
			//フィーバー状態を終了する
			m_isFever = false;
		}

		List<GameObject> m_feverObjList = new List<GameObject>();
		//===================================================================================
		/// <summary>
		/// フィーバーゲージをデクリメントするのを止めるカウンタ
		/// </summary>
		void set_fever_gauge_decrease_off( bool in_onoff )
		{
			// Calls nest: two on calls need two off calls before the timer runs again.
			if(in_onoff) m_feverTimerDecreaseOffCounter++;
			else m_feverTimerDecreaseOffCounter--;
		}
		//===================================================================================
		/// <summary>
		///　フィーバーゲージの減らすオフをオフにする
		/// </summary>
		void reset_fever_gauge_decrease_off()
		{
			// Zeroes the counter regardless of how many on calls are outstanding.
			m_feverTimerDecreaseOffCounter = 0;
		}
		//===================================================================================
		/// <summary>
		/// 強制的に止める
		/// </summary>
		void force_stop()
		{
			// Stops the countdown, rotation and span timer coroutines; fever_finish then runs even
			// when no fever is active, resetting the UI.
			StopAllCoroutines();
			fever_finish();
		}
bool m_isFever;
		/// <summary>
		/// Zero or below lets the fever timer run.
		/// </summary>
		int m_feverTimerDecreaseOffCounter;
		Coroutine m_coroutineRotatePiece = null;

		#endregion
	}
}//ns Porthos
