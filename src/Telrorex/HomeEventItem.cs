using UnityEngine;

namespace Telrorex
{
	public class HomeEventItem : MonoBehaviour {

		public UILabel m_title;
		public UILabel m_content;
		public Animator m_animator;
		public UIToggle m_toggle;

		bool m_disp;

		// Use this for initialization
		void Awake () {
		}
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {

		}

		void OnDestroy()
		{
		}

		public void OnPulldownButtonPush()
		{
			// m_disp holds the last state acted on, so a callback with an unchanged toggle value
			// replays no animation.
			if( m_toggle.value != m_disp ){
				m_disp = m_toggle.value;

				if( m_toggle.value ){
					m_animator.Play( "pulldown_in" );
				}
				else{
					m_animator.SetTrigger( "close" );
				}
			}
		}
	}
}
