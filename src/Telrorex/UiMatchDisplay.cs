/*
 * Shows a match count using the highest-index entry of m_numberParamArray whose m_min the number
 * reaches, and hides every other entry. Example: m_min values {0, 5, 10} and number 7: entry 2 is
 * hidden, entry 1 shows "7", and entry 0 is hidden. If no entry matches, all are hidden.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiMatchDisplay : MonoBehaviour
	{
		[System.Serializable]
		public class number_param_t
		{
			public GameObject m_root;
			public UILabel m_label;
			public int m_min;
		}

		public number_param_t[] m_numberParamArray;

		int m_number;

		public int number
		{
			get
			{
				return m_number;
			}
			set
			{
				m_number = value;

				for(int i = m_numberParamArray.Length - 1; i >= 0; --i)
				{
					var param = m_numberParamArray[i];

					if(m_number >= param.m_min)
					{
						param.m_root.SetActive(true);
						param.m_label.text = m_number.ToString();

						for(int f = i - 1; f >= 0; --f)
						{
							m_numberParamArray[f].m_root.SetActive(false);
						}
						break;
					}
					param.m_root.SetActive(false);
				}
			}
		}

		void Awake()
		{
		}

		void Start()
		{
		}

		void Update()
		{
		}

		void OnDestroy()
		{
		}
	}
}
