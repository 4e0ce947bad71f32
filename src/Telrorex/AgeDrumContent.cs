/*
 * One entry of an age drum roll. It holds an integer value that is read back when the entry is
 * centred, and a write-only text shown on its UILabel.
 */
using UnityEngine;


namespace Telrorex
{
	public class AgeDrumContent : MonoBehaviour {

        [SerializeField] UILabel m_label;

        int m_value;

        public int value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public string label
        {
            set
            {
                m_label.text = value;
            }
        }
	}
}
