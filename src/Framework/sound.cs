/*
 * Component that loads its listed sound files when Start registers it with SoundManagerBase, and
 * unloads them when destroyed. The Loaded and Unloaded flags let each step happen once per
 * component, so a loader is not loaded again after unloading. Entries with empty names are
 * skipped.
 */
using UnityEngine;
using Framework.sound;
using Framework;

namespace Framework
{
/// <summary>
/// サウンドローダ
/// </summary>
public class SoundLoader : MonoBehaviour
{
	public bool		Loaded {get; private set;}
	public bool		Unloaded {get; private set;}

	public	void	Load()
	{
		if(! Loaded)
		{
			Loaded = true;
			foreach(Resource resource in resources)
			{
				if(! string.IsNullOrEmpty(resource.name))
				{
					SoundManagerBase.Load(resource.kind, resource.name);
				}
			}
		}
	}

	public	void	Unload()
	{
		if(Loaded && !Unloaded)
		{
			Unloaded = true;
			foreach(Resource resource in resources)
			{
				if(! string.IsNullOrEmpty(resource.name))
				{
					SoundManagerBase.Unload(resource.name);
				}
			}
		}
	}

	[System.Serializable]
	public class Resource
	{
		public	eKind	kind;
		public	string	name;
	}

	public Resource[] resources = new Resource[0];
	void Awake()
	{
	}

	void Start()
	{
		SoundManagerBase.RegisterLoader(this);
	}

	void OnDestroy()
	{
		SoundManagerBase.UnregisterLoader(this, true);
	}
}
}
