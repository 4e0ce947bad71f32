/*
 * Shows a count by switching on one display chosen from m_countDataArray. Setting Count to zero or
 * less hides every child of m_root. A positive value shows all children, picks the entry with the
 * largest threshold not above the value, hides every other entry's object and writes the number
 * into the chosen entry's label.
 */
using System;
using UnityEngine;

namespace Telrorex
{
	[Serializable]
	public class NumberActivator
    {
        public Transform m_root;
        public count_data_t[] m_countDataArray;

        private int m_count;

        public int Count
        {
            get { return m_count; }
            set {
                m_count = value;
                bool is_active = (m_count > 0);
                // All children are switched on first, so the chosen entry is visible again even if
                // an earlier value hid it.
                set_active(is_active);
                if (is_active == true) {
                    count_data_t current = m_countDataArray[0];
                    foreach(count_data_t data in m_countDataArray) {
                        // Thresholds 1, 10 and 100 with a count of 42 select 10. The search starts
                        // at entry 0 and only moves to larger thresholds, so entry 0 is kept when
                        // no larger threshold qualifies.
                        if ((data.count <= m_count) && (current.count < data.count)) {
                            current = data;
                        }
                    }
                    foreach(count_data_t data in m_countDataArray) {
                        if (data != current) {
                            data.transform.gameObject.SetActive(false);
                        }
                    }
                    current.label.text = m_count.ToString();
                }
            }
        }

        private void set_active(bool in_onoff)
        {
            for(int i = 0; i < m_root.childCount; i++) {
                m_root.GetChild(i).gameObject.SetActive(in_onoff);
            }
        }

        [Serializable]
        public class count_data_t {
            public Transform transform;
            public UILabel   label;
            public int       count;
            //--------------------------------------------------
            public count_data_t() { }
        }
    }
}
