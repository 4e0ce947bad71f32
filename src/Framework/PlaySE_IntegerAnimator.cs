/*
 * Plays a looping sound effect while the required IntegerAnimator is animating. When the animation
 * ends, it stops that loop and plays a closing effect. Either effect is skipped when its name is
 * empty.
 */
using UnityEngine;
using Framework.Extension;
using Framework.sound;

namespace Framework
{
    [RequireComponent(typeof(IntegerAnimator))]
    public class PlaySE_IntegerAnimator : MonoBehaviour
    {
        public string _SE_ID_IncOrDec;
        public string _SE_ID_Fix;

        IntegerAnimator _integerAnimator;

        /// <summary>
        /// Non-null only while the loop effect is running, and the closing effect plays only after
        /// a loop was started. If Play returns null, it is tried again on the next frame.
        /// </summary>
        HandleOfSE _loopSE = null;

        void Awake()
        {
            _integerAnimator = GetComponent<IntegerAnimator>();
        }

        void Start()
        {
        }

        void Update()
        {
            if (_integerAnimator.Animated)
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

        /// <summary>
        /// Stops the loop so that it does not keep playing after this component is gone.
        /// </summary>
        void OnDestroy()
        {
            if (_loopSE != null)
            {
                _loopSE.Stop();
                _loopSE = null;
            }
        }
    }
}
