/*
 * Holds the sprites for four character parts in ePartsID order, with c_prefixArray matched by
 * index, and resets them to default sprite names. Set applies those defaults.
 */
using System;
using Telrorex.Network;
using UnityEngine;

namespace Telrorex {

	//----------------------------------------------------------------------
	[Serializable]
	public class HomeOrderChara
	{
		public enum ePartsID{
			Body,
			Face,
			Cloth,
			Hair
		}

		public static string[] c_prefixArray = new string[]{ "b", "f", "c", "h" };

		//----------------------------------------------------------------------
        [ArrayEnumLabel(typeof(ePartsID))]
        public UISprite[] m_partsSpriteArray;

		//----------------------------------------------------------------------
		public void Set( OrderCharacterData in_order_chara_data ){
			SetDefault ();
		}

		public void SetDefault(){
			// Stops at the shorter of the two arrays and skips null slots. Each sprite is named as
			// its prefix plus "000", so index 1 becomes "f000".
			for (int i = 0, iMax = Mathf.Min( m_partsSpriteArray.Length, c_prefixArray.Length ); i<iMax; ++i) {
				var part = m_partsSpriteArray [i];
				if (part != null) {
					part.spriteName = c_prefixArray [i] + "000";
				}
			}
		}
	}// class HomeOrderChara
}
