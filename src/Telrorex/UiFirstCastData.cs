/*
 * Shows one character's sprite and name; setting charaId stores the id and updates both the sprite
 * and the label from it.
 */
using UnityEngine;



namespace Telrorex
{
    public class UiFirstCastData : MonoBehaviour
    {
        public  UISprite m_sprite;
        public  UILabel m_label;


        private int m_charaId = 0;

        public int charaId
        {
            get { return m_charaId; }
            set 
            { 
                m_charaId = value;
                CommonContainer.SetSpriteName(m_sprite, m_charaId);
                m_label.text = PorthosComm.GetCharacterName(m_charaId);
            }
        }



        
    }
}
