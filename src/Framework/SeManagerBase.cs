/*
 * Abstract singleton for sound effects. A subclass implements public play, stop, pause and
 * unpause, and the static methods forward to the current Instance. When there is no instance they
 * do nothing or return null. Unlike the BGM manager there is no request stack: each Play call goes
 * straight to the subclass and yields its own handle.
 */
namespace  Framework
{
using UnityEngine;
using Framework.sound;
	
public abstract class SeManagerBase: SingletonBase<SeManagerBase>
{
	/// <summary>
	/// An effect is named either by numeric ID or by name string; both return a handle from the
	/// subclass.
	/// </summary>
	public		abstract	HandleOfSE	play(int id);
	public		abstract	HandleOfSE	play(string id_name);
	
	public		abstract	void		stop(int id);
	public		abstract	void		stop();
	
	public		abstract	void		stopPausedSE();
	
	public		abstract	void		pause();
	/// <summary>
	/// The parameterless pause and unpause leave the fade behaviour to the subclass; the float
	/// overloads take the fade time in seconds.
	/// </summary>
	public		abstract	void		pause(float fade_out_time);
	
	public		abstract	void		unpause();
	public		abstract	void		unpause(float fade_in_time);
	
	#region Shared methods
	
	static public HandleOfSE Play(int id)
	{
		SeManagerBase Instance = SeManagerBase.Instance;
		if( Instance != null)
		{
			return Instance.play(id);
		}
		// Null is also returned when no manager exists, so a null handle does not by itself mean
		// the subclass failed.
		return null;
	}
	
	static public HandleOfSE Play(string id_name)
	{
		SeManagerBase Instance = SeManagerBase.Instance;
		if(Instance != null)
		{
			return Instance.play(id_name);
		}
		return null;
	}
	#endregion Shared method
	
	#region Controll methods	
	#region stop
	/// <summary>再生中の指定IDのSEを全て止める</summary>
	/// <param name="id">停止するSE_ID</param>
	static public void Stop(int id)
	{
		SeManagerBase Instance = SeManagerBase.Instance;
		if(Instance != null)
		{
			Instance.stop(id);
		}
	}
	/// <summary>再生中の全SEを止める</summary>
	static public void Stop()
	{
		SeManagerBase Instance = SeManagerBase.Instance;
		if(Instance != null)
		{
			Instance.stop();
		}
	}
	/// <summary>ポーズ状態のSEを全て止める</summary>
	static public void StopPausedSE()
	{
		SeManagerBase Instance = SeManagerBase.Instance;
		if(Instance != null)
		{
			Instance.stopPausedSE();
		}
	}
	#endregion stop
	
	#region pause
	/// <summary>全SEをフェードアウトさせてから停止する</summary>
	static public void Pause()
	{
		SeManagerBase Instance = SeManagerBase.Instance;
		if(Instance != null)
		{
			Instance.pause();
		}
	}
	/// <summary>全SEを指定したフェードアウト時間で停止する</summary>
	/// <param name="fade_out_time">SEが0音量に至るまでの秒数</param>
	static public void Pause(float fade_out_time)
	{
		SeManagerBase Instance = SeManagerBase.Instance;
		if(Instance != null)
		{
			Instance.pause(fade_out_time);
		}
	}
	#endregion pause
	
	#region unpause
	/// <summary>全SEを再生する（フェードなし）</summary>
	static public void Unpause()
	{
		SeManagerBase Instance = SeManagerBase.Instance;
		if(Instance != null)
		{
			Instance.unpause();
		}
	}
	/// <summary>全SEを再生する（指定したフェードイン音量で）</summary>
	/// <param name="fade_in_time">0音量からSEが再生前音量に至るまでの秒数</param>
	static public void Unpause(float fade_in_time)
	{
		SeManagerBase Instance = SeManagerBase.Instance;
		if(Instance != null)
		{
			Instance.unpause(fade_in_time);
		}
	}
	#endregion unpause
	#endregion Controll method
	
	#region Framework.SingletonBase実装
	protected override void   OnSingletonAwake(){} 
	/// <summary>
	/// Empty: this base keeps no state of its own to set up or release.
	/// </summary>
	protected override void OnSingletonDestroy(){}
	#endregion
}
}
