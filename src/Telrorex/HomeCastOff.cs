/*
 * Shows a character's gray icon on the home screen. On Start, the atlas and sprite name for
 * m_characterID come from CommonContainer and are applied to m_character, so the ID must be
 * assigned before Start runs. The other lifecycle methods are empty.
 */
using UnityEngine;

namespace Telrorex
{
    /// <summary>
    /// Home画面の半影のキャラ
    /// </summary>
    public class HomeCastOff : MonoBehaviour
    {

        [Header("- sprite")]
        public UISprite m_character;        // キャラ画像

        [Header("- ID")]
        public int m_characterID;           // キャラID

        // -------------------------------------------------------------------------------

        //====================================
        // Use this for initialization
        /// <summary>
        /// Awake
        /// </summary>
        private void Awake()
        {
        }

        /// <summary>
        /// Start
        /// </summary>
        private void Start()
        {
            // Uses the gray variant of the middle-size icon lookup.
            Framework.Generic.Pair<UIAtlas, string> _pair = CommonContainer.FindMiddleIconSpriteDataGray(m_characterID);
            m_character.atlas = _pair.first;
            m_character.spriteName = _pair.second;
        }

        //====================================
        /// <summary>
        /// Update
        /// </summary>
        private void Update()
        {
        }

        /// <summary>
        /// OnDestroy
        /// </summary>
        private void OnDestroy()
        {
        }
    }
}
