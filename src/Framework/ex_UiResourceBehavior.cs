/*
 * A ResourceBehavior subtype for UI that adds no members of its own.
 */
using UnityEngine;

namespace Framework
{
	public class UiResourceBehavior : ResourceBehavior
	{}
}
