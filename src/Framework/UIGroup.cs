/*
 * Stores a group name on a GameObject; Awake disables the component, and matches use
 * string.Compare.
 */
using UnityEngine;

namespace Framework
{
	public class UIGroup : MonoBehaviour
	{
		private	string	m_Group;
		public	string	Group { get { return m_Group; } set { m_Group = value; } }


		void Awake()
		{
			this.enabled = false;
		}


		public bool IsEqualGroup(string group)
		{
			if (string.Compare(group, m_Group) == 0)
			{
				return true;
			}
			return false;
		}
	}
}
