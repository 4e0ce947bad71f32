/*
 * Abstract singleton that controls background music. A subclass supplies the per-ID playback
 * operations: play, stop, pause, volume, pitch, status and handle lookup. The public static
 * methods forward to it through the current Instance; when there is no instance they do nothing,
 * or return null, false, 0 or NotExist. On top of that it arbitrates between BGM components. Each
 * Play(BGM) request is added to a priority-sorted stack, only the entry at the top is heard, and
 * _current_playing holds the handle started or adopted for that entry. BGM components reach
 * play(BGM) and stop(BGM) through the static Play(BGM) and Stop(BGM), normally from SoundPlayer's
 * Start and OnDestroy.
 */
namespace Framework
{
	using UnityEngine;
	using Framework.Generic;
	using System;
	using System.Collections.Generic;
	using Framework.sound;

	/// <summary>
	/// BGM再生を管理するクラスの基底
	/// </summary>
	public abstract class BgmManagerBase : SingletonBase<BgmManagerBase>
	{
		// 再生中のBGM
		private HandleOfBGM _current_playing = null;
		
		//! 以下可変コンテンツ依存処理
		protected abstract HandleOfBGM play(int id, float volume = 1, float pitch = 0);
		/// <summary>
		/// Every operation has an int and a string overload; the BGM stack logic below only uses
		/// the string forms, through BGM_ID.
		/// </summary>
		protected abstract HandleOfBGM play(string id, float volume = 1, float pitch = 0);
		
		protected abstract void         stop(int id);
		protected abstract void         stop(string id);
		protected abstract void         stop();
		
		protected abstract void         pause(int id);
		protected abstract void         pause(string id);
		
		protected abstract void         resume(int id);
		protected abstract void         resume(string id);
		
		protected abstract void         setPitch(int id, float value);
		protected abstract void         setPitch(string id, float value);
		protected abstract float        getPitch(int id);
		protected abstract float        getPitch(string id);
		
		protected abstract void         setVolume(int id, float value);
		protected abstract void         setVolume(string id, float value);
		protected abstract float        getVolume(int id);
		protected abstract float        getVolume(string id);
		
		protected abstract void 		setVolumeRate(int id, float rate, float transition_time = 0);
		protected abstract void 		setVolumeRate(string id, float rate, float transition_time = 0);
		
		protected abstract ePlayerStatus getStatus(int id);
		protected abstract ePlayerStatus getStatus(string id);
		
		/// <summary>
		/// 指定したIDのBGMが鳴っているかを調べます
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <returns>指定したIDのBGMが再生中ならtrue</returns>
		protected abstract bool isPlayerExisting(int id);
		protected abstract bool isPlayerExisting(string id);
		/// <summary>
		/// getHandle lets play(BGM) and stop(BGM) see whether an ID is already sounding, so an
		/// entry whose ID is playing is adopted rather than restarted.
		/// </summary>
		protected abstract HandleOfBGM getHandle(int id);
		protected abstract HandleOfBGM getHandle(string id);

		//! 可変コンテンツ依存処理ここまで

		/// <summary>
		/// BGM再生指令
		/// </summary>
		private RemovableStack<BGM> _bgm_stack = new RemovableStack<BGM>();

		/// <summary>
		/// Routes a component's request into the priority stack instead of playing an ID directly;
		/// with no manager instance the request is dropped, not queued for later.
		/// </summary>
		public static void Play(BGM bgm)
        {
			if (BgmManagerBase.Instance != null)
            {
				BgmManagerBase.Instance.play(bgm);
            }
        }

		/// <summary>
		/// Counterpart of Play(BGM): removes the component from the stack and, if it was on top,
		/// hands playback to the next entry.
		/// </summary>
		public static void Stop(BGM bgm)
        {
			if (BgmManagerBase.Instance != null)
            {
				BgmManagerBase.Instance.stop(bgm);
            }
        }

		/// <summary>
		/// 指定したIDのBGMが鳴っているかを調べます
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <returns>指定したIDのBGMが再生中ならtrue</returns>
		public static bool IsPlayerExisting(int id)
		{
			// The singleton is read once into a local (which shadows the property name), so the
			// null check and the call use the same object; every wrapper below follows this
			// pattern.
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				return Instance.isPlayerExisting(id);
			}
			return false;
		}
		/// <summary>
		/// 指定したIDのBGMが鳴っているかを調べます
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <returns>指定したIDのBGMが再生中ならtrue</returns>
		public static bool IsPlayerExisting(string id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				return Instance.isPlayerExisting(id);
			}
			return false;
		}

		#region シェアードメソッド

		/// <summary>
		/// BGMを鳴らし始めるコードです。volumeの値はそのまま音量の調整倍率になります。
		/// pitch変化値はセントで指定します。
		/// volumeの値に1を指定した場合、BGMそのままの音量でBGMが再生されます。
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <param name="volume">音量。1を指定した場合設定ファイルで指定した初期音量になります</param>
		/// <param name="pitch">変化値をセントで指定します</param>
		/// <returns>ハンドル</returns>
		static public HandleOfBGM Play(int id, float volume = 1, float pitch = 0)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				return Instance.play(id, volume, pitch);
			}
			// Without a manager no handle exists, so callers must accept null.
			return null;
		}

		/// <summary>
		/// BGMを鳴らし始めるコードです。volumeの値はそのまま音量の調整倍率になります。
		/// pitch変化値はセントで指定します。
		/// volumeの値に1を指定した場合、BGMそのままの音量でBGMが再生されます。
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <param name="volume">音量。1を指定した場合設定ファイルで指定した初期音量になります</param>
		/// <param name="pitch">変化値をセントで指定します</param>
		/// <returns>ハンドル</returns>
		static public HandleOfBGM Play(string id, float volume = 1, float pitch = 0)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				return Instance.play(id, volume, pitch);
			}
			return null;
		}
		#endregion

		#region 操作メソッド

		/// <summary>
		/// 再生ID
		/// </summary>
		static public void Stop(int id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.stop(id);
			}
		}

		/// <summary>
		/// 再生ID
		/// </summary>
		static public void Stop(string id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.stop(id);
			}
		}

		/// <summary>
		/// すべてのハンドルを停止します
		/// </summary>
		static public void Stop()
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				// Stops all handles directly without touching the BGM stack, so entries stay
				// queued and a later Play(BGM) or Stop(BGM) can start music again.
				Instance.stop();
			}
		}

		/// <summary>
		/// 再生を一時停止します。
		/// </summary>
		/// <param name="id">再生ID</param>
		static public void Pause(int id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.pause(id);
			}
		}

		/// <summary>
		/// 再生を一時停止します。
		/// </summary>
		/// <param name="id">再生ID</param>
		static public void Pause(string id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.pause(id);
			}
		}

		/// <summary>
		/// 再生中or停止中のハンドルを再生します
		/// </summary>
		/// <param name="id">再生ID</param>
		static public void Resume(int id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.resume(id);
			}
		}

		/// <summary>
		/// 再生中or停止中のハンドルを再生します
		/// </summary>
		/// <param name="id">再生ID</param>
		static public void Resume(string id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.resume(id);
			}
		}
		#endregion

		#region ピッチ設定

		/// <summary>
		/// 再生中のハンドルのピッチ設定
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <param name="value">ピッチ。正は早回し。負はスロー。</param>
		static public void SetPitch(int id, float value)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.setPitch(id, value);
			}
		}

		/// <summary>
		/// 再生中のハンドルのピッチ設定
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <param name="value">ピッチ。正は早回し。負はスロー。</param>
		static public void SetPitch(string id, float value)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.setPitch(id, value);
			}
		}

		/// <summary>
		/// 全体のピッチを取得
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <returns>ピッチ。正は早回し。負はスロー。</returns>
		static public float GetPitch(int id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				return Instance.getPitch(id);
			}
			// 0 is also Play's default pitch, so a missing manager cannot be told apart from an
			// unchanged pitch here.
			return 0.0f;
		}

		/// <summary>
		/// 全体のピッチを取得
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <returns>ピッチ。正は早回し。負はスロー。</returns>
		static public float GetPitch(string id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				return Instance.getPitch(id);
			}
			return 0.0f;
		}
		#endregion

		#region 音量設定

		/// <summary>
		/// 指定したハンドルの音量調整倍率設定
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <param name="value">音量調整倍率</param>
		static public void SetVolume(int id, float value)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.setVolume(id, value);
			}
		}

		/// <summary>
		/// 指定したハンドルの音量調整倍率設定
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <param name="value">音量調整倍率</param>
		static public void SetVolume(string id, float value)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.setVolume(id, value);
			}
		}

		/// <summary>
		/// 指定したハンドルの音量調整倍率取得
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <returns>音量調整値</returns>
		static public float GetVolume(int id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				return Instance.getVolume(id);
			}
			// Reads as silent (0) when there is no manager, whereas Play defaults volume to 1.
			return 0.0f;
		}

		/// <summary>
		/// 指定したハンドルの音量調整倍率取得
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <returns>音量調整値</returns>
		static public float GetVolume(string id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				return Instance.getVolume(id);
			}
			return 0.0f;
		}
		#endregion

		/// <summary>
		/// 指定したBGMの音量調整倍率を現在の値から変化させます
		/// </summary>
		/// <param name="id">BGM再生ID</param>
		/// <param name="rate">変化後の音量調整倍率</param>
		/// <param name="transition_time">変化にかける秒数</param>
		static public void SetVolumeRate(int id, float rate, float transition_time = 0)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.setVolumeRate(id, rate, transition_time);
			}
		}

		/// <summary>
		/// 指定したBGMの音量調整倍率を現在の値から変化させます
		/// </summary>
		/// <param name="id">BGM再生ID</param>
		/// <param name="rate">変化後の音量調整倍率</param>
		/// <param name="transition_time">変化にかける秒数</param>
		static public void SetVolumeRate(string id, float rate, float transition_time = 0)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				Instance.setVolumeRate(id, rate, transition_time);
			}
		}

		/// <summary>
		/// 指定したハンドルの状態を確認する。
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <returns>ePlayerStatus</returns>
		static public ePlayerStatus GetStatus(int id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				return Instance.getStatus(id);
			}
			// NotExist doubles as the answer when no manager instance exists.
			return ePlayerStatus.NotExist;
		}

		/// <summary>
		/// 指定したハンドルの状態を確認する。
		/// </summary>
		/// <param name="id">再生ID</param>
		/// <returns>ePlayerStatus</returns>
		static public ePlayerStatus GetStatus(string id)
		{
			BgmManagerBase Instance = BgmManagerBase.Instance;
			if (Instance != null)
			{
				return Instance.getStatus(id);
			}
			return ePlayerStatus.NotExist;
		}

		#region Framework.SingletonBase実装
		protected override void OnSingletonAwake()
		{
		}
		
		protected override void OnSingletonDestroy()
		{
		}
		#endregion
		#region BGM管理
		/// <summary>
		/// Adds a request and makes whatever Peek returns after sorting the entry that sounds.
		/// Example: A (Priority 2) is queued, then B (Priority 1) arrives, and after sorting the
		/// order is B, A. If the top changed to a different BGM_ID, the old music is stopped before
		/// the new top is started or adopted.
		/// </summary>
		protected void play(BGM bgm)
		{
			// Captured before the add, so the code can tell whether the new request displaced the
			// previous top.
			BGM prev_peek = _bgm_stack.Peek();	// 現在トップのスタックを確認
			// スタックに要求元を追加し優先度の高いものをトップにして要求順に並び替える
			_bgm_stack.Add(bgm);
			// Snapshot of the order before sorting, including the new entry; it is used only as
			// the tie-breaker below.
			var requested = new List<BGM>(_bgm_stack);	// 要求順
			// Orders by Priority ascending, and equal priorities by their snapshot position, so
			// ties keep request order even if the sort itself would not. Example: queued A(2),
			// B(1), C(2) sort to B, A, C.
			_bgm_stack.Sort(
				delegate(BGM a, BGM b)
				{
					if (a.Priority != b.Priority)
				    return (a.Priority - b.Priority);

					return requested.IndexOf(a) - requested.IndexOf(b);
				}
			);
			BGM peek = _bgm_stack.Peek();
			// Only a real change of music stops the current handle: a new top with the same BGM_ID
			// keeps playing, and with no previous top there was nothing to stop.
			if (prev_peek != null && prev_peek != peek && prev_peek.BGM_ID != peek.BGM_ID) {
				if (_current_playing != null) {
					_current_playing.Stop();
				}
			}
			// If the top's ID already has a handle it is adopted as-is; its volume and pitch are
			// not reapplied here, since BGM.Update pushes them each frame while the ID exists.
			HandleOfBGM handle = this.getHandle(peek.BGM_ID);	// すでに鳴っているかチェック
			if (handle != null) {
				_current_playing = handle;
			} else {
				if (_current_playing != null) {
					_current_playing.Stop();	// 既に鳴ってるBGMがあったら停止
				}
				// Otherwise whatever was tracked is stopped, and the top entry's ID starts with
				// its own playParam volume and pitch; the returned handle becomes the tracked one.
				_current_playing = this.play(peek.BGM_ID, peek.playParam.volume, peek.playParam.pitch);
			}
		}

		/// <summary>
		/// Withdraws a request. Only the top entry affects what is heard: a lower entry is just
		/// removed, while removing the top passes playback to the next entry.
		/// </summary>
		protected void stop(BGM bgm)
		{
			BGM bgm_peek = _bgm_stack.Peek();
			if (bgm_peek == bgm)
			{
				// Pop removes this entry; the successor is read next and treated as absent when
				// null.
				_bgm_stack.Pop();
				BGM peek = _bgm_stack.Peek();
				// dontStop skips this stop, so when no entry remains the music keeps sounding; if
				// a successor with a different ID has no handle yet, the stop below still happens.
				if (!bgm.dontStop) {
					// A successor with the same ID means the music is unchanged, so nothing is
					// stopped.
					if (peek != null && peek.BGM_ID == bgm.BGM_ID) {
						// 鳴らすBGMに変わりがない
					} else {
						if (_current_playing != null) {
							_current_playing.Stop();	// 既に鳴ってるBGMがあったら停止
						}
					}
				}
				// With a successor, its ID is adopted if already playing, otherwise started fresh
				// with its playParam, mirroring play(BGM).
				if (peek != null) {
					HandleOfBGM handle = this.getHandle(peek.BGM_ID);	// すでに鳴っているかチェック
					if (handle != null) {
						_current_playing = handle;
					} else {
						if (_current_playing != null) {
							_current_playing.Stop();	// 既に鳴ってるBGMがあったら停止
						}
						_current_playing = this.play(peek.BGM_ID, peek.playParam.volume, peek.playParam.pitch);
					}
				}
			} else {
				// Not on top: the entry is removed silently, leaving the current music and
				// _current_playing untouched.
				_bgm_stack.Remove(bgm);
			}
		}
		#endregion
	}
}
