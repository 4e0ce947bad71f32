/*
 * Shows a flashing overlay during the last six seconds of the game timer, but only while enabled.
 * Each frame, the animator's fever parameter follows the fever state. Setting isEnabled to false
 * hides the overlay at once.
 */
using UnityEngine;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class UiTimesUpFlashing : SingletonBase<UiTimesUpFlashing>
	{
		public GameObject m_root;

		public Animator	m_animator; 

		private bool m_isEnabled;

		public static bool isEnabled {
			get { return Instance.m_isEnabled; }
			set { 	if (value == false) { Instance.m_root.SetActive(false);	}
					Instance.m_isEnabled = value;
			}
		}

		protected override void OnSingletonAwake ()
		{
			m_root.SetActive(false);
			m_isEnabled = false;
		}
		
		protected override void OnSingletonDestroy ()
		{	
		}

		// Use this for initialization
		void Start () {

		
		}

		// Update is called once per frame
		void Update () {

			if (!m_isEnabled) { return;	}

			// With a timer of 5.9 the root shows; at 6.0 or above it is hidden.
			if (UiGameTimer.Timer < 6.0f)
			{
				if( ! m_root.activeSelf )
				{
					m_root.SetActive(true);
				}
				m_animator.SetBool ("fever", PuzzleFever.isFever);
			}
			else
			{
				if( m_root.activeSelf )
				{
					m_root.SetActive(false);
				}
			}

		}

	}
}
