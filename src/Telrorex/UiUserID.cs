/*
 * On Awake, shows the login inquiry ID as "ID: " followed by the value, or clears the label and
 * hides the root object when the ID is null or empty.
 */
using UnityEngine;

namespace Telrorex
{
    public class UiUserID : MonoBehaviour
    {
        public GameObject m_objRoot;
        public UILabel m_label;

        /// <summary>
        /// The label is set only here, once per object.
        /// </summary>
        private void Awake()
        {
            var id = LoginManager.inquiryID;
            if (string.IsNullOrEmpty(id))
            {
                m_label.text = string.Empty;
                m_objRoot.SetActive(false);
            }
            else
            {
                m_label.text = "ID: " + LoginManager.inquiryID;
                m_objRoot.SetActive(true);
            }
        }

        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }

        private void OnDestroy()
        {
        }
    }
}
