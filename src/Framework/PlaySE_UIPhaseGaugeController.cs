/*
 * Adds sound to the required UIPhaseGaugeController. A looping effect plays while the gauge
 * animates, a closing effect plays when the animation ends, and separate effects play when the
 * phase goes up or down. The phase handler is subscribed in Awake and removed in OnDestroy. The
 * loop handle lives only between the start and end of an animation.
 */
using UnityEngine;
using Framework.Extension;
using Framework.sound;

namespace Framework
{
    [RequireComponent(typeof(UIPhaseGaugeController))]
    public class PlaySE_UIPhaseGaugeController : MonoBehaviour
    {
        public string _SE_ID_IncOrDec   = null;
        public string _SE_ID_Fix        = null;

        public string _SE_ID_PhaseUp    = null;
        public string _SE_ID_PhaseDown  = null;

        UIPhaseGaugeController _uiScrollViewController;

        /// <summary>
        /// Loop handle. The closing effect plays only on the frame the animation ends, and only if
        /// a loop was started; a null Play result is tried again on the next frame.
        /// </summary>
        HandleOfSE _loopSE = null;

        void Awake()
        {
            _uiScrollViewController = GetComponent<UIPhaseGaugeController>();
            _uiScrollViewController.onPhaseChanged += CallbackOnLevelChanged;
        }

        void Start()
        {
        }

        void Update()
        {
            if (_uiScrollViewController.Animated)
            {
                if (_loopSE == null &&
                    !string.IsNullOrEmpty(_SE_ID_IncOrDec))
                {
                    _loopSE = SeManagerBase.Play(_SE_ID_IncOrDec);
                }
            }
            else
            {
                if (_loopSE != null)
                {
                    _loopSE.Stop();
                    _loopSE = null;

                    if (!string.IsNullOrEmpty(_SE_ID_Fix))
                    {
                        SeManagerBase.Play(_SE_ID_Fix);
                    }
                }
            }
        }

        void OnDestroy()
        {
            if (_loopSE != null)
            {
                _loopSE.Stop();
                _loopSE = null;
            }

            // Removing the handler stops the controller from calling back into a destroyed
            // component.
            _uiScrollViewController.onPhaseChanged -= CallbackOnLevelChanged;
        }

        /// <summary>
        /// Only a strictly higher phase counts as up, and equal phases take the down branch.
        /// Example: going from 2 to 3 plays the phase-up effect, while 3 to 3 or 3 to 2 plays the
        /// phase-down effect.
        /// </summary>
        public void CallbackOnLevelChanged(int prev, int current)
        {
            if (current > prev)
            {
                if (!string.IsNullOrEmpty(_SE_ID_PhaseUp))
                {
                    SeManagerBase.Play(_SE_ID_PhaseUp);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(_SE_ID_PhaseDown))
                {
                    SeManagerBase.Play(_SE_ID_PhaseDown);
                }
            }
        }
    }
}
