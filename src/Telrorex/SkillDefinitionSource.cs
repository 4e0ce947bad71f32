/*
 * An asset listing effect resources: each entry holds one piece object plus arrays of piece and
 * board objects.
 */
using UnityEngine;

namespace Telrorex
{
    public class SkillDefinitionSource : ScriptableObject
    {
        [System.Serializable]
        public class efc_resource_t
        {
            public GameObject m_piece;
            public GameObject[] m_pieceArray;
            public GameObject[] m_boardArray;
        }
        public efc_resource_t[] m_efcResourceArray;
    }
}
