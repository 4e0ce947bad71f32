/*
 * A list cell showing a placed item's name and description; both properties are write-only and
 * push values straight into the serialized labels.
 */
using UnityEngine;
using System;
using Telrorex;
using Telrorex.Network;

namespace Telrorex
{
	public class RoomSkillTextCell : MonoBehaviour
	{
		////////////////////////////////////////////////////////////////
		// Properties
		////////////////////////////////////////////////////////////////
		public RoomDef.DisposedItem disposedItem
		{
			set
			{
				// Line breaks become spaces, e.g. a name "Blue\nChair" shows as "Blue Chair".
				m_itemName.text = value.roomItemBase.name.Replace("\n", " ");
				
				m_explanation.text = value.roomItemBase.desc;
			}
		}

		public bool lineObjActive
		{
			set
			{
				m_lineObj.SetActive(value);
			}
		}

		////////////////////////////////////////////////////////////////
		// SerializeField
		////////////////////////////////////////////////////////////////
		[SerializeField]
		private UILabel m_itemName;

		[SerializeField]
		private UILabel m_explanation;

		[SerializeField]
		private GameObject m_lineObj;
	}
}
