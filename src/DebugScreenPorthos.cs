using UnityEngine;
using Framework;

/// <summary>
/// Framework.DebugScreen inherit For Porthos
/// DebugScreen implements for Porthos
/// </summary>
public class DebugScreenPorthos : DebugScreen
{
	/// <summary>
	/// Constructor
	/// </summary>
	public DebugScreenPorthos()
	{
	}
}
