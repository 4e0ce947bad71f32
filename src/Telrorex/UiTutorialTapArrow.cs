/*
 * Shows one of two arrow roots based on the given transform's world x. A positive x activates the
 * left root; zero or negative activates the right root, and the other root is always deactivated.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiTutorialTapArrow : MonoBehaviour
	{
		public GameObject m_leftRootObj = null;
		public GameObject m_rightRootObj = null;
		private Transform m_rootTransform = null;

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

		public void Initialize(Transform in_rootTransform)
		{
			m_rootTransform = in_rootTransform;
			set_left(in_rootTransform.position.x > 0.0f);
		}

		private void set_left(bool in_onoff)
		{
			m_leftRootObj.SetActive(in_onoff);
			m_rightRootObj.SetActive(!in_onoff);
		}
	}
}
