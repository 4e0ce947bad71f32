/*
 * Derives from DebugScreenBase and adds no members of its own.
 */
using UnityEngine;

namespace Framework
{
    public class SoundPreviewBase : DebugScreenBase
    {
    }
}
