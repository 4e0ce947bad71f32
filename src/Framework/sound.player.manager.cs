/*
 * BGM sends its Play and Stop requests into BgmManagerBase's priority stack. Each frame while its
 * BGM_ID is playing, it pushes playParam volume and pitch to that ID.
 */
using UnityEngine;
using Framework.sound;

namespace Framework
{
/// <summary>
/// BGM再生用Behaviour
/// </summary>
public class BGM : SoundPlayer
{
	/// <summary>
	/// Compared ascending when the manager sorts its stack; equal values fall back to request
	/// order.
	/// </summary>
	public int Priority;
    public string BGM_ID;

    public bool dontStop;

	public PlayParametersOfBGM playParam = new PlayParametersOfBGM();
	
	public override void Play()
	{
		BgmManagerBase.Play(this);
	}

	public override void Stop()
	{
		BgmManagerBase.Stop(this);
	}

	void Awake()
	{
	}

	void Update()
	{
		if(BgmManagerBase.IsPlayerExisting(BGM_ID)) {
			BgmManagerBase.SetVolume(BGM_ID, playParam.volume);
			BgmManagerBase.SetPitch(BGM_ID, playParam.pitch);
		}
	}
}

/// <summary>
/// SE再生用Behaviour
/// </summary>
public class SE : SoundPlayer
{
	public override void Play()
	{
	}

	public override void Stop()
	{
	}

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{       
	}

	void OnDestroy()
	{
	}
}
}
