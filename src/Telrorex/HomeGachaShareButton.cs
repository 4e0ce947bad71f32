/*
 * Wraps a share button: Visible maps to the GameObject's active state, and onClick exposes the
 * button's handler list so callers can add their own delegates.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Assertions;

using Telrorex;
using Telrorex.Network;

using Framework;
using Framework.Generic;
//using Framework.StaticData;

namespace Telrorex
{
	public class HomeGachaShareButton : MonoBehaviour
	{
		[SerializeField]
		private UIButton _btn;
		
		public bool Visible
		{
			get
			{
				return gameObject.activeSelf;
			}	

			set
			{
				gameObject.SetActive( value );	
			}
		}
		
		public List<EventDelegate> onClick
		{
			get
			{
				return _btn.onClick;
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
