/*
 * Empty MonoBehaviour base class that DebugScreen and DebugBootMenu derive from.
 */
using UnityEngine;
using Framework;
using Framework.Extension;

namespace Framework
{
	public class DebugScreenBase : MonoBehaviour
	{
	}
}
