/*
 * A data-only asset: an array of entries, each wrapping an array of PieceTimelineData.
 */
using UnityEngine;

namespace Telrorex
{
    public class StageDefinition : ScriptableObject
    {
        [System.Serializable]
        public class scene_progress_param_t
        {
            public PieceTimelineData[] m_pieceTimelineDataArray;
        }
        public scene_progress_param_t[] m_sceneProgressParamArray;

    }
}
