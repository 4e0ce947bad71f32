/*
 * A ScriptableObject pairing one SkillDefinition with an inspector array of arbitrary Unity
 * objects. It holds data and no logic.
 */
using Telrorex;
using Telrorex;
using System;
using UnityEngine;

namespace Telrorex
{
#pragma warning disable 0414

    public class SkillEraseByWaveAndDisposeMicroPiece_Setup : ScriptableObject
    {
        
            public SkillDefinition m_skillDefinition;
            [Space(8f)]
            public UnityEngine.Object[] m_sceneObjArray;
    }
#pragma warning restore 0414
}
