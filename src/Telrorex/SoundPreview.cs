/*
 * Uses the framework sound preview unchanged, with no added members.
 */
using UnityEngine;
using Telrorex.sound;

namespace Telrorex
{
	public class SoundPreview : Framework.SoundPreviewBase
	{
	}
}
