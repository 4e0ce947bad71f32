/*
 * Base for sound components: Start calls Play when playOnStart is set (default true, editable in
 * the inspector), and OnDestroy always calls Stop; subclasses decide what those do.
 */
using UnityEngine;
using Framework.sound;
using Framework;

namespace Framework
{
/// <summary>
/// サウンド再生用Behaviour
/// </summary>
public abstract class SoundPlayer : MonoBehaviour
{
	/// <summary>
	/// 再生
	/// </summary>
	public abstract void Play();

	/// <summary>
	/// 停止
	/// </summary>
	public abstract void Stop();

	[SerializeField]
	private bool playOnStart_ = true;
	public bool playOnStart
	{
		get { return playOnStart_; }
		set { playOnStart_ = value; }
	}

	void Awake()
	{
	}

	void Start()
	{
		if(this.playOnStart)
		{
			this.Play();
		}
	}

	void Update()
	{
    }

    void OnDestroy()
    {
        this.Stop();
    }
}
}
