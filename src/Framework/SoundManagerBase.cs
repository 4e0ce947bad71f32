/*
 * Abstract singleton that loads and unloads sound data through subclass hooks, keeps the
 * SoundLoader components registered per scene, and holds per-kind volumes. Its own Instance is set
 * in OnSingletonAwake and cleared in OnSingletonDestroy; outside that window the static methods do
 * nothing or return false. Kind volumes live in a static array while playing. They are read from
 * PlayerPrefs on awake and written back and saved on destroy; in edit mode GetKindVolume reads
 * PlayerPrefs directly.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.sound;

namespace Framework
{
public abstract class SoundManagerBase : Framework.SingletonBase<SoundManagerBase>
{
	/// <summary>
	/// シーン毎に登録されるローダーリスト
	/// </summary>
	List<SoundLoader> _loaders = new List<SoundLoader>();
	
	/// <summary>
	/// ロード処理
	/// </summary>
	/// <param name="e_kind">リソースの種別</param>
	/// <param name="name">ファイル名</param>
	protected abstract bool load(eKind e_kind, string name);
	
	/// <summary>
	/// アンロード処理
	/// </summary>
	/// <param name="name">ファイル名</param>
	protected abstract void unload(string name);

	/// <summary>
	/// ロード済みか確認
	/// </summary>
	/// <param name="name">ファイル名</param>
	protected abstract bool isLoaded(string name);

	/// <summary>
	/// PlayerPrefs keys under which the BGM and SE volumes are stored.
	/// </summary>
	public static readonly string KEY_VOLUME_BGM
		= "sound/volume/BGM";
	public static readonly string KEY_VOLUME_SE
		= "sound/volume/SE";

#region シェアードメンバ
	private static SoundManagerBase s_Instance = null;
	/// <summary>
	/// Set only in OnSingletonAwake and cleared in OnSingletonDestroy.
	/// </summary>
	public static SoundManagerBase Instance
	{
		get { return s_Instance; }
	}

	/// <summary>
	/// 初回ロードリスト作成
	/// </summary>
	public static void FirstLoad()
	{
		if(Instance != null)
		{
			Instance.firstLoad();
		}
	}
		
	/// <summary>
	/// サウンドのロード
	/// </summary>
	/// <param name="e_kind">リソースの種別</param>
	/// <param name="name">ファイル名</param>
	/// <returns>ロードできたらtrue</returns>
	public static bool Load(eKind e_kind, string name)
	{
		if(Instance != null)
		{
			return Instance.load(e_kind, name);
		}
		return false;
	}

	/// <summary>
	/// サウンドのアンロード
	/// </summary>
	/// <param name="name">ファイル名</param>
	static public void Unload(string name)
	{
		if(Instance != null)
		{
			Instance.unload(name);
		}
	}

	/// <summary>
	/// サウンドのロード済みのチェック
	/// </summary>
	/// <param name="name">ファイル名</param>
	static public bool IsLoaded(string name)
	{
		if(Instance != null)
		{
			return Instance.isLoaded(name);
		}
		return false;
	}

	/// <summary>
	/// サウンドローダの登録
	/// </summary>
	/// <param name="loader">ローダ</param>
	static public bool RegisterLoader(SoundLoader loader)
	{
		if(Instance != null)
		{
			return Instance.registerLoader(loader);
		}
		return false;
	}

	/// <summary>
	/// サウンドローダの登録解除
	/// </summary>
	/// <param name="loader">ローダ</param>
	/// <param name="with_unload">Unloadも実行するならtrue</param>
	static public void UnregisterLoader(SoundLoader loader, bool with_unload = false)
	{
		if(Instance != null)
		{
			Instance.unregisterLoader(loader, with_unload);
		}
	}

	/// <summary>
	/// シーン上のSoundLoaderでロードしたファイルのアンロード要求
	/// </summary>
	static public void UnloadResourceLoadedBySoundLoader()
	{
		if(Instance != null)
		{
			Instance.unloadResourceLoadedBySoundLoader();
		}
	}

	/// <summary>
	/// Kind毎の音量設定
	/// </summary>
	/// <param name="e_kind">リソース種別</param>
	/// <param name="volume">0..1.0</param>
	public static void SetKindVolume(eKind e_kind, float volume)
	{
		// Changes only the in-memory value, indexed by the enum's integer value into a two-slot
		// array; nothing is persisted until the manager is destroyed or SaveKindVolume is called.
		s_kind_volumes[(int)e_kind] = volume;
	}
	public static float GetKindVolume(eKind e_kind)
	{
		// Outside play mode the static array is not used; the saved value is returned, and it is
		// created as 1.0 on first read.
		if(Application.isPlaying)
		{
			return s_kind_volumes[(int)e_kind];
		}
		else
		{
			string key = null;
			switch(e_kind)
			{
				case eKind.BGM: key = KEY_VOLUME_BGM; break;
				case eKind.SE : key = KEY_VOLUME_SE ; break;
				default: break;
			}
			if(! PlayerPrefs.HasKey(key))
			{
				PlayerPrefs.SetFloat(key, 1.0f);
			}
			return PlayerPrefs.GetFloat(key);
		}
	}
	/// <summary>
	/// Writes the preference only; the in-memory volume is unchanged and PlayerPrefs.Save is not
	/// called here.
	/// </summary>
	public static void SaveKindVolume(eKind e_kind, float volume)
	{
		string key = null;
		switch(e_kind)
		{
			case eKind.BGM: key = KEY_VOLUME_BGM; break;
			case eKind.SE : key = KEY_VOLUME_SE ; break;
			default: break;
		}

		PlayerPrefs.SetFloat(key, volume);
	}
	/// <summary>
	/// Both slots start at full volume (1.0) until awake loads saved values.
	/// </summary>
	private static float[] s_kind_volumes = new float[]{1.0f, 1.0f};
#endregion

	protected override void   OnSingletonAwake()
	{
		s_Instance = this;

		// A missing key keeps the 1.0 default.
		if(PlayerPrefs.HasKey(KEY_VOLUME_BGM))
		{
			SetKindVolume(eKind.BGM, PlayerPrefs.GetFloat(KEY_VOLUME_BGM));
		}
		if(PlayerPrefs.HasKey(KEY_VOLUME_SE))
		{
			SetKindVolume(eKind.SE, PlayerPrefs.GetFloat(KEY_VOLUME_SE));
		}
	} 
	protected override void OnSingletonDestroy()
	{
		// Must run before s_Instance is cleared: each loader's Unload calls the static Unload,
		// which would do nothing without an instance.
		unloadResourceLoadedBySoundLoader();
		s_Instance = null;
		// Persists the current kind volumes and flushes PlayerPrefs to storage.
		PlayerPrefs.SetFloat(KEY_VOLUME_BGM, GetKindVolume(eKind.BGM));
		PlayerPrefs.SetFloat(KEY_VOLUME_SE, GetKindVolume(eKind.SE));
		PlayerPrefs.Save();
	}

	void Update()
	{
	}

	/// <summary>
	/// 初回ロード処理
	/// </summary>
	protected virtual void firstLoad()
	{
	}

	/// <summary>
	/// シーンローダの登録処理
	/// </summary>
	protected bool registerLoader(SoundLoader loader)
	{
		// A loader is loaded when first registered; registering it again returns false without
		// reloading.
		if(!_loaders.Contains(loader))
		{
			loader.Load();
			_loaders.Add(loader);
			return true;
		}
		return false;
	}

	/// <summary>
	/// シーンローダの登録解除処理
	/// </summary>
	protected void unregisterLoader(SoundLoader loader, bool with_unload = false)
	{
		if(_loaders.Contains(loader))
		{
			// Without with_unload, the loader's files stay loaded after it is forgotten.
			if(with_unload)
			{
				loader.Unload();
			}
			_loaders.Remove(loader);
		}
	}

	/// <summary>
	/// シーンで使われていたローダによるロードの全破棄
	/// </summary>
	protected void unloadResourceLoadedBySoundLoader()
	{
		// Unloads every registered loader, then forgets them all; each loader's own flags keep its
		// unload to once.
		foreach(SoundLoader loader in _loaders)
		{
			loader.Unload();
		}
		_loaders.Clear();
	}
}
}
