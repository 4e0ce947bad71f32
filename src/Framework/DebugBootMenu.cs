/*
 * MonoBehaviour deriving from DebugScreenBase that adds no members of its own.
 */
using UnityEngine;
using Framework;
using Framework.Extension;


namespace Framework
{
	public class DebugBootMenu : DebugScreenBase
	{
	}
}
