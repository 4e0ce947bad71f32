/*
 * Shared game helpers: pause-aware time, null-tolerant destruction, UI, sprite and sound
 * shortcuts, collection and enum tools, weighted and non-repeating random draws, surrogate
 * cleanup, swept circle collision and small serializable types. The draw classes, Flag and
 * PrefabFile keep state. PrefabFile needs LoadReq, then Initialize once loading ends, then
 * UnloadReq.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Framework;

namespace Telrorex
{
	// ゲーム共通の小物
	public static class Util
	{
		//-----------------------------------------------
		// 時間
		//-----------------------------------------------
		// ポーズ中は0になるフレーム時間
		public static float deltaTime
		{
			get { return PauseManager.isPaused ? 0f : Time.deltaTime; }
		}

		public static void Pause()
		{
			PauseManager.Pause();
			SeManagerBase.Pause();
		}

		public static void Unpause()
		{
			SeManagerBase.Unpause();
			PauseManager.Unpause();
		}

		public static int ToMilliseconds(float in_sec)
		{
			// Rounds to the nearest millisecond; for example, 0.0016 s gives 2.
			return Mathf.RoundToInt(in_sec * 1000f);
		}

		public static double ToSeconds(long in_msec)
		{
			return in_msec / 1000.0;
		}

		//-----------------------------------------------
		// オブジェクト
		//-----------------------------------------------
		public static void SafeDestroy(UnityEngine.Object in_obj)
		{
			if (in_obj != null) UnityEngine.Object.Destroy(in_obj);
		}

		/// <summary>
		/// Also nulls the caller's variable, so later null checks on it succeed at once, even
		/// though Destroy takes effect only after the current update loop.
		/// </summary>
		public static void SafeDestroy<T>(ref T io_obj) where T : UnityEngine.Object
		{
			SafeDestroy(io_obj);
			io_obj = null;
		}

		public static void SafeDestroyGameObject<T>(ref T io_component) where T : Component
		{
			if (io_component != null) UnityEngine.Object.Destroy(io_component.gameObject);
			io_component = null;
		}

		// プールから出ていて使用中か
		public static bool IsActive(this GameObject in_obj)
		{
			return in_obj != null && PoolManager.IsActive(in_obj);
		}

		public static bool IsAnimationFinished(this Animator in_animator)
		{
			AnimatorStateInfo info = in_animator.GetCurrentAnimatorStateInfo(0);
			// Reads layer 0 only. normalizedTime reaches 1 at the end of the first play, so a
			// looping state counts as finished after one loop, and a running transition counts as
			// unfinished.
			return info.normalizedTime >= 1f && !in_animator.IsInTransition(0);
		}

		// in_notFade : 見た目を変えずにタッチだけ切り替える
		public static void SetEnableButtons(GameObject in_root, bool in_enable, bool in_notFade = false)
		{
			foreach (UIButton button in in_root.GetComponentsInChildren<UIButton>())
			{
				if (in_notFade)
				{
					Collider collider = button.GetComponent<Collider>();
					if (collider != null) collider.enabled = in_enable;
				}
				else
				{
					button.isEnabled = in_enable;
				}
			}
		}

		public static void SetFadeImmediate(Color in_color)
		{
			Fade.SetColor(in_color);
		}

		public static void PlayConfigSE(UiConfig.eSE in_se)
		{
			if (in_se == UiConfig.eSE.None) return;
			string se_name;
			if (UiConfig.SE.TryGetValue(in_se, out se_name) && !string.IsNullOrEmpty(se_name))
			{
				SeManagerBase.Play(se_name);
			}
		}

		// 書式(例 "{0:d3}_")で始まるスプライト名を探す
		public static string FindSpriteName(UIAtlas in_atlas, string in_format, int in_id)
		{
			if (in_atlas == null) return null;
			// Example: format "{0:d3}_" with id 7 gives the prefix "007_", and the first sprite in
			// atlas list order that starts with it is returned; no match or no atlas gives null.
			string prefix = string.Format(in_format, in_id);
			foreach (UISpriteData sprite in in_atlas.spriteList)
			{
				if (sprite.name.StartsWith(prefix, StringComparison.Ordinal)) return sprite.name;
			}
			return null;
		}

		//-----------------------------------------------
		// コレクション, enum
		//-----------------------------------------------
		public static V GetDictValue<K, V>(Dictionary<K, V> in_dict, K in_key, V in_default)
		{
			V value;
			return in_dict.TryGetValue(in_key, out value) ? value : in_default;
		}

		public static void CopyArray<T>(ref T[] io_dst, T[] in_src)
		{
			io_dst = in_src == null ? null : (T[])in_src.Clone();
		}

		public static void ForeachEnum<T>(Action<T> in_action)
		{
			foreach (T value in Enum.GetValues(typeof(T))) in_action(value);
		}

		public static int EnumLength(Type in_enumType)
		{
			return Enum.GetValues(in_enumType).Length;
		}

		public static int EnumLength<T>()
		{
			return EnumLength(typeof(T));
		}

		public static T SimpleRandomItem<T>(this IList<T> in_list)
		{
			// The int Random.Range excludes its max, so indices 0 to Count−1 are all possible; an
			// empty list draws index 0 and throws.
			return in_list[UnityEngine.Random.Range(0, in_list.Count)];
		}

		// 重み付き抽選
		public static T RandomItem<T>(List<random_item_t<T>> in_list)
		{
			float total = 0f;
			foreach (var item in in_list) total += item.weight;
			// Example: weights 1, 0, 3 give a total of 4; r = 2.5 passes the first item (r becomes
			// 1.5), skips the zero weight and picks the third. The float Range can return the
			// total itself, which matches no item, so the last positive-weight item is returned;
			// an empty or all-zero list gives default.
			float r = UnityEngine.Random.Range(0f, total);
			random_item_t<T> last = null;
			foreach (var item in in_list)
			{
				if (item.weight <= 0f) continue;
				if (r < item.weight) return item.value;
				r -= item.weight;
				last = item;
			}
			return last != null ? last.value : default(T);
		}

		//-----------------------------------------------
		// 文字列
		//-----------------------------------------------
		public static string CommaDelimitedString(long in_value)
		{
			return string.Format("{0:#,0}", in_value);
		}

		// UTF-8で4バイトになる文字(サロゲートペア)を置き換える
		public static string purify_UTF8_3byte_over_characters(string in_str, char in_replace = '?')
		{
			if (string.IsNullOrEmpty(in_str)) return in_str;
			var sb = new StringBuilder(in_str.Length);
			for (int i = 0; i < in_str.Length; ++i)
			{
				if (!char.IsSurrogate(in_str[i])) { sb.Append(in_str[i]); continue; }
				// A high surrogate followed by a low one is skipped as a pair and gives one
				// replacement; an unpaired surrogate of either kind is replaced alone.
				if (char.IsHighSurrogate(in_str[i]) && i + 1 < in_str.Length && char.IsLowSurrogate(in_str[i + 1])) ++i;
				sb.Append(in_replace);
			}
			return sb.ToString();
		}

		//-----------------------------------------------
		// 当たり判定
		//-----------------------------------------------
		// 1フレームの移動(old→new)中に2つの円が接触したか
		public static bool JudgeCollision(Vector3 in_oldA, Vector3 in_newA, float in_radiusA, Vector3 in_oldB, Vector3 in_newB, float in_radiusB)
		{
			// Works in B's frame: p is A's offset at the start, and d is the change of that offset
			// over the frame; t is the clamped time of closest approach, or 0 with no relative
			// motion. Example: with radii 0.5 each, B still at the origin and A moving from (-2,0)
			// to (2,0), p is (-2,0), d is (4,0) and t is 0.5. The closest offset is then 0, under
			// 1, so it hits.
			Vector3 p = in_oldA - in_oldB;
			Vector3 d = (in_newA - in_newB) - p;
			float t = 0f;
			float dd = Vector3.Dot(d, d);
			if (dd > 0f) t = Mathf.Clamp01(-Vector3.Dot(p, d) / dd);
			float r = in_radiusA + in_radiusB;
			return (p + d * t).sqrMagnitude < r * r;
		}

		// 接触していたら半径の比で押し戻す
		public static bool ColiCorePush(Vector3 in_oldA, ref Vector3 io_a, float in_radiusA, Vector3 in_oldB, ref Vector3 io_b, float in_radiusB)
		{
			// A hit found only mid-sweep returns true without moving anything, since the push
			// needs overlap at the end positions. Each side moves by its own radius share: radii 1
			// and 3 with an overlap of 0.4 move A out by 0.1 and B by 0.3.
			if (!JudgeCollision(in_oldA, io_a, in_radiusA, in_oldB, io_b, in_radiusB)) return false;
			float sum = in_radiusA + in_radiusB;
			Vector3 delta = io_a - io_b;
			float diff = sum - delta.magnitude;
			if (diff > 0f && sum > 0f)
			{
				Vector3 react = diff * delta.normalized;
				io_a += (in_radiusA / sum) * react;
				io_b -= (in_radiusB / sum) * react;
			}
			return true;
		}

		// 方向 → 角度(65536で1周, 右が0, 反時計回り)
		public static int dir2angle(Vector2 in_dir)
		{
			// Example: (0,1) gives 16384, (-1,0) gives 32768, and (0,-1) gives −16384, which the
			// mask turns into 49152.
			return Mathf.RoundToInt(Mathf.Atan2(in_dir.y, in_dir.x) * (32768f / Mathf.PI)) & 0xFFFF;
		}

		//-----------------------------------------------
		// 型
		//-----------------------------------------------
		[Serializable]
		public class Vector2Serializer
		{
			public float x;
			public float y;
			public Vector2 V2 { get { return new Vector2(x, y); } }
		}

		[Serializable]
		public class KeyValue<K, V>
		{
			public K key;
			public V value;
		}

		public class NowOld<T>
		{
			public T now;
			public T old;
		}

		public class random_item_t<T>
		{
			public T value;
			public float weight;
		}

		// enumをキーにしたビットフラグ
		[Serializable]
		public class Flag<T> where T : struct, IConvertible
		{
			public int[] m_bitArray = new int[0];

			public bool this[T in_key]
			{
				get
				{
					int index = in_key.ToInt32(null);
					// Bit n lives in word n>>5 at bit n&31, so key 37 is bit 5 of word 1. Reading
					// past the array gives false, while setting, even to false, grows the array up
					// to that word.
					return (index >> 5) < m_bitArray.Length && (m_bitArray[index >> 5] & (1 << (index & 31))) != 0;
				}
				set
				{
					int index = in_key.ToInt32(null);
					if ((index >> 5) >= m_bitArray.Length) Array.Resize(ref m_bitArray, (index >> 5) + 1);
					if (value) m_bitArray[index >> 5] |= 1 << (index & 31);
					else m_bitArray[index >> 5] &= ~(1 << (index & 31));
				}
			}
		}

		// 一巡するまで同じ値を出さない抽選
		public class no_reappearance_random_t<T>
		{
			public T[] m_valueArray;
			protected int m_maxIndex;	// 未抽選の個数

			public int maxIndex { get { return m_maxIndex; } }

			public void initialize(T[] in_array, int in_mul = 1)
			{
				m_valueArray = new T[in_array.Length * in_mul];
				for (int i = 0; i < in_mul; ++i) in_array.CopyTo(m_valueArray, i * in_array.Length);
				m_maxIndex = m_valueArray.Length;
			}

			public virtual T value
			{
				get
				{
					// After every value has been drawn, the whole array is the pool again;
					// initialize must run first, and an empty array throws in draw.
					if (m_maxIndex <= 0) m_maxIndex = m_valueArray.Length;
					return draw(m_maxIndex);
				}
			}

			// [0, in_range)から1つ選び, 未抽選の末尾と入れ替える
			protected T draw(int in_range)
			{
				int i = UnityEngine.Random.Range(0, in_range);
				T v = m_valueArray[i];
				m_valueArray[i] = m_valueArray[m_maxIndex - 1];
				m_valueArray[m_maxIndex - 1] = v;
				--m_maxIndex;
				return v;
			}
		}

		// 一巡した直後にも前回と同じ値を出さない版
		public class no_reappearance_random_ver2_t<T> : no_reappearance_random_t<T>
		{
			public override T value
			{
				get
				{
					// The last draw of a round swaps into slot 0, so the previous value sits
					// there. Excluding it shrinks the range by one, and draw then swaps it back
					// into the pool. Arrays with fewer than two values use the plain draw.
					if (m_maxIndex > 0 || m_valueArray.Length < 2) return base.value;
					// 前回の値(配列の先頭側に残っている)を末尾に置いて候補から外す
					m_maxIndex = m_valueArray.Length;
					T last = m_valueArray[0];
					m_valueArray[0] = m_valueArray[m_maxIndex - 1];
					m_valueArray[m_maxIndex - 1] = last;
					return draw(m_maxIndex - 1);
				}
			}
		}

		// アセットバンドルのプレハブ
		[Serializable]
		public class PrefabFile
		{
			public string m_fileName;
			public GameObject m_prefab;

			private string m_path;

			public void LoadReq(string in_root = null)
			{
				if (string.IsNullOrEmpty(m_fileName)) return;
				// An in_root such as "ui" gives "ui/" plus the file name. An empty file name sets
				// no path, and Initialize and UnloadReq do nothing until a path is set; UnloadReq
				// clears it again.
				m_path = string.IsNullOrEmpty(in_root) ? m_fileName : string.Format("{0}/{1}", in_root, m_fileName);
				AssetBundleManager.LoadStorageOrDownloadFile(m_path);
			}

			// ロード完了後に呼ぶ
			public void Initialize()
			{
				if (string.IsNullOrEmpty(m_path)) return;
				m_prefab = AssetBundleData.Load(m_path) as GameObject;
			}

			public void UnloadReq()
			{
				if (string.IsNullOrEmpty(m_path)) return;
				AssetBundleManager.UnloadFile(m_path);
				m_prefab = null;
				m_path = null;
			}
		}
	}
}
