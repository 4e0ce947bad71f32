/*
 * Plays a puzzle's background as a chain of animated prefabs, one per eAct stage, together with
 * its normal and fever BGM. The calls must come in order. A LoadRequestBy method picks the
 * parameter set, resolves the BGM ids and queues each act prefab with the asset bundle loader.
 * Initialize then instantiates every act in the back panel over several frames, measures its clip
 * length and hides it. Begin steps to the next act and starts the normal BGM. After that, Update
 * advances one act each time the current non-looping animation ends, and each change reports a
 * progress index to PuzzleRiver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex
{
	public class PuzzleCutScene : Framework.SingletonBase<PuzzleCutScene>
	{
		/// <summary>
		/// Chooses which inspector parameter set load_request uses to build prefab paths.
		/// </summary>
		public enum BgAnimType
		{
			FairyTale=0,
			Special,
			EventPrerelease
		};

		/// <summary>
		/// The order matters: change_scene steps by adding one, and each value indexes the per-act
		/// arrays in the parameter sets.
		/// </summary>
		public enum eAct
		{
			PrePerformance=0,
			Introduction,
			Development,
			Turn,
			Conclusion,
			Revue,
		};

		[Serializable]
		public class BgAnimParam
		{
			// シーン定義
			public string				m_rootPath;
			[UnityEngine.Space(8)]
			[ArrayEnumLabel( typeof(eAct) )]
			public string[]				m_actFileFormatArray;
		};
		[Serializable]
		public class EventPrereleaseParam : BgAnimParam
		{
			// *プリリリースだけ追加で色々ある
			// アイテム（差し替え式で用意）
			[UnityEngine.Space(8)]
			public string				m_propRootPath;
			[UnityEngine.Space(8)]
			[ArrayEnumLabel( typeof(eAct) )]
			public string[]				m_propFileFormatArray;
			[UnityEngine.Space(8)]
			[ArrayEnumLabel( typeof(eAct) )]
			public string[]				m_propAttachNodeNameArray;
		}

		public class BGM
		{
			/// <summary>
			/// Stops both tracks.
			/// </summary>
			public static void Stop()
			{
				Normal.Stop();
				Fever.Stop();
			}

			public class Normal
			{
				public static void Stop()
				{
					Framework.SingletonBase<PuzzleCutScene>.Instance.normal_bgm_stop();
				}
			}

			public class Fever
			{
				public static void Play()
				{
					Framework.SingletonBase<PuzzleCutScene>.Instance.fever_bgm_play();
				}
				public static void Stop()
				{
					Framework.SingletonBase<PuzzleCutScene>.Instance.fever_bgm_stop();
				}
			}
		}

		public BgAnimParam			m_fairyTale;
		[UnityEngine.Space(8)]
		public BgAnimParam			m_special;
		[UnityEngine.Space(8)]
		public EventPrereleaseParam	m_eventPrerelease;

		private BgAnimType			m_currentBgAnimType = BgAnimType.FairyTale;
		private BgAnimParam			m_currentBgAnimParam;
		/// <summary>
		/// Holds the fairytale id, the prerelease round cast to int, or the special id, depending
		/// on which load call ran.
		/// </summary>
		private int					m_currentBgAnimId;
		/// <summary>
		/// Only the prerelease load sets this; the other two load calls reset it to 0.
		/// </summary>
		private int					m_currentCharaId;

		private GameObject[]		m_prefabArray;
		/// <summary>
		/// Filled by initialize; clear_all_scene destroys the objects and empties it at the start
		/// of the next initialize.
		/// </summary>
		private Dictionary<eAct, act_param_t>	m_actParamDict = new Dictionary<eAct, act_param_t>();

		private eAct				m_currentAct = eAct.PrePerformance;
		/// <summary>
		/// Null before initialize, after DoFinalization, or when an act lookup fails; Update and
		/// pause then leave the animation alone.
		/// </summary>
		private act_param_t			m_currentActParam;

		private sound.eBGM_ID		m_normalBgmId;
		private sound.eBGM_ID		m_feverBgmId;

		Framework.sound.HandleOfBGM	m_normalBgmhandle;
		Framework.sound.HandleOfBGM	m_feverBgmHandle;

		public static sound.eBGM_ID currentFeverBgmId
		{
			get { return Framework.SingletonBase<PuzzleCutScene>.Instance.m_feverBgmId; }
		}
		public static eAct currentAct
		{
			get { return Framework.SingletonBase<PuzzleCutScene>.Instance.m_currentAct; }
		}
		/// <summary>
		/// Only the systems that were running when pause was called, so resume does not start
		/// systems that were already paused.
		/// </summary>
		private ParticleSystem[]	m_pauseParticleSystemArray;

		/// <summary>
		/// Blocks only the automatic advance in Update; begin and change_scene still move to the
		/// next act.
		/// </summary>
		private bool				m_disableChangeScene = false;

		public static bool disableChangeScene
		{
			set
			{
				Framework.SingletonBase<PuzzleCutScene>.Instance.m_disableChangeScene = value;
			}
		}

		public static BgAnimType currentBgAnimType
		{
			get{ return Framework.SingletonBase<PuzzleCutScene>.Instance.m_currentBgAnimType; }
		}

		private class act_param_t
		{
			public GameObject			m_gameObject;
			public Animator				m_animator;
			public float				m_animLength = 0.0f;		// ループするモーションではない場合の再生時間
			/// <summary>
			/// Reads layer 0 at call time; initialize calls this one frame after instantiating, so
			/// the Animator has entered its first state. A looping state keeps 0, so it adds
			/// nothing to the total time.
			/// </summary>
			public void InitAnimLength()
			{
				AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
				m_animLength = info.loop ? 0.0f : info.length;
			}
			// シーン毎の最大再生時間
			public float animLength
			{
				get{ return m_animLength; }
			}
			// 現在の再生位置
			public float animProgress
			{
				get{
					// A length of 10 with normalizedTime 0.35 gives 3.5 seconds; a looping act
					// gives 0.
					AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
					if( m_animLength > 0.0f )
					{
						return info.normalizedTime * m_animLength;
					}
					else
					{
						return 0.0f;
					}
				}
			}

			public void Show()
			{
				m_gameObject.SetActive( true );
			}
			public void Hide()
			{
				m_gameObject.SetActive( false );
			}
		}

		protected override void OnSingletonAwake()
		{
		}

		protected override void OnSingletonDestroy()
		{
			// Both BGM handles are stopped when the singleton is destroyed.
			normal_bgm_stop();
			fever_bgm_stop();
		}

		private void Start()
		{
		}

		private void Update()
		{
			if( m_currentActParam != null && m_currentActParam.m_animator != null && !m_disableChangeScene )
			{
				AnimatorStateInfo info = m_currentActParam.m_animator.GetCurrentAnimatorStateInfo(0);

				// A looping act never ends by itself, so it stays until something else calls
				// change_scene; a normalizedTime of 1 or more means one full pass has played.
				if( !info.loop )
				{
					if(info.normalizedTime >= 1.0f)
					{
						change_scene();
					}
				}
			}
		}

		public static void LoadRequestByFairyTale( int in_fairytTaleId )
		{
			// Cleared because only the prerelease load sets a chara id.
			Framework.SingletonBase<PuzzleCutScene>.Instance.m_currentCharaId = 0;
			Network.FairytaleBase fairytale_data = PorthosComm.GetFairytaleBase( in_fairytTaleId );
			Framework.SingletonBase<PuzzleCutScene>.Instance.load_request( BgAnimType.FairyTale, in_fairytTaleId, fairytale_data.normal_bgm_name, fairytale_data.fever_bgm_name );
		}

		public static void LoadRequestByEventPreRelease( Network.GameDef.ePRE_RELEASE_EVENT_ROUND in_round, int in_charaId )
		{
			// load_request must run first, because the prop paths built next read the background
			// id it sets.
			Framework.SingletonBase<PuzzleCutScene>.Instance.load_request( BgAnimType.EventPrerelease, (int)in_round, "puzzle_w1", "puzzle_fever_w" );
			Framework.SingletonBase<PuzzleCutScene>.Instance.additional_load_request_event_prerelease( in_charaId );
		}

		public static void LoadRequestBySpecial( int in_specialBgAnimId, string in_bgmNormal, string in_bgmFever )
		{
			Framework.SingletonBase<PuzzleCutScene>.Instance.m_currentCharaId = 0;
			Framework.SingletonBase<PuzzleCutScene>.Instance.load_request( BgAnimType.Special, in_specialBgAnimId, in_bgmNormal, in_bgmFever );
		}
		public static Coroutine Initialize()
		{
			// Returns the Coroutine so that a caller can yield until every act object exists.
			return Framework.SingletonBase<PuzzleCutScene>.Instance.StartCoroutine( Framework.SingletonBase<PuzzleCutScene>.Instance.initialize() );
		}

		public static void DoFinalization()
		{
			// Guarded so it can be called after the singleton is gone.
			if( Framework.SingletonBase<PuzzleCutScene>.Instance != null ) Framework.SingletonBase<PuzzleCutScene>.Instance.do_finalization();
		}

		public static void Begin()
		{
			Framework.SingletonBase<PuzzleCutScene>.Instance.begin();
		}

		public static void Pause()
		{
			Framework.SingletonBase<PuzzleCutScene>.Instance.pause();
		}

		public static void Resume()
		{
			Framework.SingletonBase<PuzzleCutScene>.Instance.resume();
		}

		public static void CalcProgressParam( out float out_totalTime, out float out_progressTime )
		{
			Framework.SingletonBase<PuzzleCutScene>.Instance.calc_progress_param( out out_totalTime, out out_progressTime );
		}

		private string get_bg_anim_prefab_filename( eAct in_act )
		{
			// The array needs an entry for every eAct value, since it is indexed by the cast.
			string format = m_currentBgAnimParam.m_actFileFormatArray[ (int)in_act ];
			string file_name = string.Format( format, m_currentBgAnimId );
			string path = m_currentBgAnimParam.m_rootPath + "/" + file_name;
			return path;
		}
		private string get_prerelease_obj_filename( eAct in_act )
		{
			string path = null;
			// The prop arrays are always read from the prerelease set; null is returned when the
			// entry is empty.
			string format = m_eventPrerelease.m_propFileFormatArray[ (int)in_act ];
			if( !string.IsNullOrEmpty( format ) )
			{
				string file_name = string.Format( format, m_currentCharaId, m_currentBgAnimId );
				path = m_eventPrerelease.m_propRootPath + "/" + file_name;
			}
			return path;
		}
		private void load_request( BgAnimType in_bgAnimType, int in_bgAnimId, string in_bgmNormal, string in_bgmFever )
		{
			// BGM
			m_currentBgAnimType = in_bgAnimType;
			m_currentBgAnimId = in_bgAnimId;
			switch( m_currentBgAnimType )
			{
			case BgAnimType.FairyTale:
			default:
				m_currentBgAnimParam = m_fairyTale;
				break;
			case BgAnimType.EventPrerelease:
				m_currentBgAnimParam = m_eventPrerelease;
				break;
			case BgAnimType.Special:
				m_currentBgAnimParam = m_special;
				break;
			}
			// Empty names fall back to the same defaults that the prerelease load passes.
			string bgm_normal = string.IsNullOrEmpty( in_bgmNormal ) ? "puzzle_w1" : in_bgmNormal;
			string bgm_fever  = string.IsNullOrEmpty( in_bgmFever )  ? "puzzle_fever_w" : in_bgmFever;
			m_normalBgmId = (sound.eBGM_ID)Framework.CriBgmManager<sound.eBGM_ID>.Instance.GetBGMID( bgm_normal );
			m_feverBgmId = (sound.eBGM_ID)Framework.CriBgmManager<sound.eBGM_ID>.Instance.GetBGMID( bgm_fever );

			// アニメ
			foreach( eAct act in Enum.GetValues(typeof(eAct)) )
			{
				string filename = get_bg_anim_prefab_filename( act );
				PuzzleContainer.AssetBundle.AddRequest( filename );
			}
		}

		private void additional_load_request_event_prerelease( int in_charaId )
		{
			// キャラ設定
			m_currentCharaId = in_charaId;
			// 追加
			foreach( eAct act in Enum.GetValues(typeof(eAct)) )
			{
				string filename = get_prerelease_obj_filename( act );
				if( !string.IsNullOrEmpty( filename ) )
				{
					PuzzleContainer.AssetBundle.AddRequest( filename );
				}
			}
		}

		private IEnumerator initialize()
		{
			clear_all_scene();
			foreach( eAct act in Enum.GetValues(typeof(eAct)) )
			{
				act_param_t act_param = new act_param_t();

				// 本体
				string prefab_filename = get_bg_anim_prefab_filename( act );
				act_param.m_gameObject = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate( prefab_filename, Framework.UiManager.TAG_DEFAULT, Framework.UiManager.ePanel.Back );
				// Strips the "(Clone)" suffix that Unity adds to instantiated names.
				act_param.m_gameObject.name = act_param.m_gameObject.name.Replace( "(Clone)", string.Empty );
				act_param.m_animator = act_param.m_gameObject.GetComponentInChildren<Animator>();
				// イベントプリリリースの場合、追加データがある
				if( m_currentBgAnimType == BgAnimType.EventPrerelease )
				{
					// Props are attached before the frame wait, so they exist when the act's
					// length is measured.
					initialize_sub_prerelase( act_param.m_gameObject );
				}
				m_actParamDict.Add( act, act_param );
				// Waits one frame per act, so initialize spans six frames, and the Animator has
				// evaluated its first state before InitAnimLength reads it.
				yield return null;
				// Only Introduction through Conclusion are measured; PrePerformance and Revue keep
				// 0 and add nothing to the total time.
				if( eAct.Introduction <= act && act <= eAct.Conclusion )
				{
					act_param.InitAnimLength();
				}
				act_param.Hide();
			}
			// Every act is hidden, then PrePerformance is shown and the progress is set to index
			// 0.
			change_scene( eAct.PrePerformance );
		}

		private void initialize_sub_prerelase( GameObject in_rootObj )
		{
			foreach( eAct act in Enum.GetValues(typeof(eAct)) )
			{
				string attachName = m_eventPrerelease.m_propAttachNodeNameArray[ (int)act ];
				if( !string.IsNullOrEmpty( attachName ) )
				{
					// A node that cannot be found is skipped without an error.
					GameObject obj = Framework.Utility.FindGameObject( in_rootObj, attachName );
					if( obj != null )
					{
						string filename = get_prerelease_obj_filename( act );
						if( !string.IsNullOrEmpty( filename ) )
						{
							GameObject prop_obj = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate( filename, Framework.UiManager.TAG_DEFAULT, obj.transform );
							if( prop_obj != null ) prop_obj.name = prop_obj.name.Replace( "(Clone)", String.Empty );
						}
					}
				}
			}
		}

		private void do_finalization()
		{
			// Drops only the pointer; the act objects stay in the dictionary until the next
			// initialize destroys them.
			m_currentActParam = null;
		}

		private void begin()
		{
			// After initialize this moves from PrePerformance to Introduction.
			change_scene();

			m_normalBgmhandle = Framework.CriBgmManager<sound.eBGM_ID>.Play( m_normalBgmId, 1f, 0.0f );
		}

		private void pause()
		{
			if( m_currentActParam != null && m_currentActParam.m_animator != null )
			{
				m_currentActParam.m_animator.speed = 0;
				// Pause(false) acts on each system alone; the children are covered because every
				// system under the animator is collected.
				m_pauseParticleSystemArray = Array.FindAll( m_currentActParam.m_animator.GetComponentsInChildren<ParticleSystem>(), p => !p.isPaused );
				Array.ForEach( m_pauseParticleSystemArray, p => p.Pause(false) );
			}
			if( m_normalBgmhandle != null )
			{
				m_normalBgmhandle.Pause();
			}
			if( m_feverBgmHandle != null )
			{
				m_feverBgmHandle.Pause();
			}
		}

		private void resume()
		{
			if( m_normalBgmhandle != null ) m_normalBgmhandle.Resume();
			if( m_feverBgmHandle != null ) m_feverBgmHandle.Resume();

			if( m_pauseParticleSystemArray != null )
			{
				Array.ForEach( m_pauseParticleSystemArray, p => p.Play(false) );
				m_pauseParticleSystemArray = null;
			}
			if( m_currentActParam != null && m_currentActParam.m_animator != null )
			{
				m_currentActParam.m_animator.speed = 1;
			}
		}

		private int get_progress_idx( eAct in_act )
		{
			// PrePerformance and Introduction both map to 0, Development to 1, Turn to 2,
			// Conclusion to 3 and Revue to 4.
			int idx = Mathf.Max( 0, (int)in_act - 1 );
			return idx;
		}

		private void change_scene( eAct in_act )
		{
			change_scene_core( in_act );
			if( m_currentActParam != null )
			{
				PuzzleRiver.SetProgress( get_progress_idx( in_act ) );
			}
		}

		private void change_scene()
		{
			int next = (int)m_currentAct + 1;

			// At Revue the next value is 6, which equals the enum length, so the scene stays on
			// Revue.
			if( next < Util.EnumLength( typeof(eAct) ) )
			{
				int prev_progress = get_progress_idx( m_currentAct );
				change_scene_core( (eAct)next );
				if( m_currentActParam != null )
				{
					int next_progress = get_progress_idx( m_currentAct );
					// PuzzleRiver is told only when the index changes; moving from PrePerformance
					// to Introduction keeps index 0, so no call is made.
					if( prev_progress != next_progress )
					{
						PuzzleRiver.SetProgress( next_progress );
					}
				}
			}
		}

		private void change_scene_core( eAct in_act )
		{
			// Reaching Revue during a recorded play sets the playData flag.
			if( PuzzleStatics.PlayData.isRecord && in_act >= eAct.Revue )
			{
				PuzzleStatics.playData.m_isReachReviewStage = true;
			}

			if( m_currentActParam != null )
			{
				m_currentActParam.Hide();
			}
			// On a miss, TryGetValue leaves the param null and m_currentAct unchanged.
			if( m_actParamDict.TryGetValue( in_act, out m_currentActParam ) )
			{
				m_currentAct = in_act;
				m_currentActParam.Show();
			}
			else
			{
				// 見当たらない
				m_currentActParam = null;
			}
		}

		private void clear_all_scene()
		{
			foreach( var pair in m_actParamDict )
			{
				if( pair.Value.m_gameObject != null )
				{
					GameObject.Destroy( pair.Value.m_gameObject );
				}
			}
			m_actParamDict.Clear();
		}

		private void bgm_pause()
		{
			if( m_normalBgmhandle != null )
			{
				m_normalBgmhandle.Pause();
			}
			if( m_feverBgmHandle != null )
			{
				m_feverBgmHandle.Pause();
			}
		}

		private void bgm_resume()
		{
			if( m_normalBgmhandle != null )
			{
				m_normalBgmhandle.Resume();
			}
			if( m_feverBgmHandle != null )
			{
				m_feverBgmHandle.Resume();
			}
		}

		private void normal_bgm_stop()
		{
			if( m_normalBgmhandle != null )
			{
				m_normalBgmhandle.Stop();
			}
		}

		private void fever_bgm_play()
		{
			// The old handle is stopped first so only one fever track plays at a time; the normal
			// track is not touched.
			fever_bgm_stop();
			m_feverBgmHandle = Framework.CriBgmManager<sound.eBGM_ID>.Play( m_feverBgmId, 1f, 0.0f );
		}

		private void fever_bgm_stop()
		{
			if( m_feverBgmHandle != null )
			{
				m_feverBgmHandle.Stop();
			}
		}
		private void calc_progress_param( out float out_totalTime, out float out_progressTime )
		{
			if( m_currentAct >= eAct.Revue )
			{
				// Once the scene is at Revue, both values are pinned at 120 so the progress reads
				// as complete.
				out_totalTime = 120.0f;
				out_progressTime = 120.0f;
			}
			else
			{
				out_totalTime = 0.0f;
				out_progressTime = 0.0f;
				foreach( eAct act in Enum.GetValues(typeof(eAct)) )
				{
					act_param_t param;
					if( m_actParamDict.TryGetValue( act, out param ) )
					{
						// 総時間は、アニメーション時間の無いものも含めて全部
						out_totalTime += param.animLength;
						// 進捗時間は、途中までしか加算しない
						float progress = 0.0f;
						// Acts before the current one count in full, the current act counts by its
						// play position, and later acts count as zero.
						if( act < m_currentAct )
						{
							progress = param.animLength;
						}
						else if( act == m_currentAct )
						{
							progress = param.animProgress;
						}
						out_progressTime += progress;
					}
				}
				// Keeps the progress one second short of the total before Revue; with lengths 10,
				// 20, 15 and 30 the total is 75, and at Turn with 5 seconds played the progress is
				// 10+20+5 = 35.
				out_progressTime = Mathf.Clamp( out_progressTime, 0.0f, out_totalTime - 1.0f );
			}
		}
	}
}
