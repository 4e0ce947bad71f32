/*
 * Carries a PieceTimeline.eMappingType chosen in the inspector. Its Unity callbacks are all empty,
 * so the component does no work of its own, and the serialized m_mappingType value is its only
 * content.
 */
using UnityEngine;

namespace Telrorex
{

public class PieceTimelineSetting : MonoBehaviour
{
    public PieceTimeline.eMappingType m_mappingType;

#region MonoBehaviour functions

    //------------------------------------------------------------------------
    void Awake()
    {
    }

    //------------------------------------------------------------------------
    void Start()
    {
    }

    //------------------------------------------------------------------------
    void Update()
    {
    }

    //------------------------------------------------------------------------
    void OnDestroy()
    {
    }

#endregion //MonoBehaviour functions
}

}
