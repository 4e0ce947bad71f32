/*
 * Holds a wall Option created per instance, which UiOption.Overwrite takes over at runtime.
 */
using UnityEngine;

namespace Framework
{
	public class UiRuntimeOption
	{
		UiUntouchableWall.Option	_untouchableWall = new UiUntouchableWall.Option();
		public	 UiUntouchableWall.Option UntouchableWall
		{
			get{ return _untouchableWall; }
		}
	}
}
