/*
 * Inspector-editable playback settings: a loop flag, volume limited to 0..1 and pitch to
 * -1200..1200.
 */
using UnityEngine;

namespace Framework
{
[System.Serializable]
public class SoundPlayParameters
{
	public	bool	loop;
	[Range(0, 1.0f)]
	public	float	volume = 1.0f;
	[Range(-1200.0f, 1200.0f)]
	public	float	pitch;
}
}
