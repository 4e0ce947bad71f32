using UnityEngine;

namespace Telrorex
{
//================================================================
public class DebugContext : ScriptableObject
//================================================================
{
}

} // Porthos
