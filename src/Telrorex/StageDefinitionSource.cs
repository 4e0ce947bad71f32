/*
 * A data-only asset whose entries each hold an array of arbitrary Unity objects.
 */
using UnityEngine;

namespace Telrorex
{
    public class StageDefinitionSource : ScriptableObject
    {
        [System.Serializable]
        public class scene_progress_param_t
        {
            public Object[] m_sceneArray;
        }

        public scene_progress_param_t[] m_sceneProgressParamArray;

        public StageDefinitionSource Clone()
        {
            // MemberwiseClone is shallow, so the copy shares the same m_sceneProgressParamArray
            // and its entries.
            return MemberwiseClone() as StageDefinitionSource;
        }
    }
}
