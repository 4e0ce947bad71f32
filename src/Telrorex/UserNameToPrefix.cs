/*
 * An asset table mapping user names to prefixes, looked up by exact, case-sensitive string
 * equality.
 */
using Telrorex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Telrorex
{
    public class UserNameToPrefix : ScriptableObject
    {
        [Serializable]
        public class datum_t
        {
            public string m_userName;
            public string m_prefix;
        }
        public List<datum_t> m_data;

        public string GetPrefix(string in_userName)
        {
            string prefix = string.Empty;
            if (m_data != null)
            {
                // When a name appears more than once, the first matching entry wins. A null list
                // or no match returns the empty string.
                int ix = m_data.FindIndex(datum => datum.m_userName == in_userName);
                if (ix >= 0)
                {
                    prefix = m_data[ix].m_prefix;
                }
            }
            return prefix;
        }
    }
}
