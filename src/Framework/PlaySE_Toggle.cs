/*
 * Plays one sound effect when the required UIToggle turns on and another when it turns off, but
 * skips the very first change notification.
 */
using UnityEngine;
using Framework;
using Framework.sound;

namespace Framework
{
    [RequireComponent(typeof(UIToggle))]
    public class PlaySE_Toggle : MonoBehaviour
    {
        [SerializeField]
        string _SE_ID_on = null;
        [SerializeField]
        string _SE_ID_off = null;

        UIToggle _toggle;
        /// <summary>
        /// Stays false until the first onChange callback, which only sets it, so that first
        /// notification plays nothing whatever caused it.
        /// </summary>
        bool _playStart = false;

        public string SE_ID_ON { get { return _SE_ID_on; } set { _SE_ID_on = value; } }
        public string SE_ID_OFF { get { return _SE_ID_off; } set { _SE_ID_off = value; } }

        void Awake()
        {
            _toggle = GetComponent<UIToggle>();
            _toggle.onChange.Add(new EventDelegate(callbackOnChange));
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

        /// <summary>
        /// After the first call, a true value plays SE_ID_ON and a false value plays SE_ID_OFF; an
        /// empty name plays nothing.
        /// </summary>
        protected void callbackOnChange()
        {
            if (_playStart == true)
            {
                if (_toggle.value == true)
                {
                    if (!string.IsNullOrEmpty(SE_ID_ON))
                    {
                        SeManagerBase.Play(SE_ID_ON);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(SE_ID_OFF))
                    {
                        SeManagerBase.Play(SE_ID_OFF);
                    }
                }
            }
            else
            {
                _playStart = true;
            }
        }
    }
}
