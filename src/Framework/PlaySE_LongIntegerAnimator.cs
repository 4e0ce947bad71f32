/*
 * Drives effects from the required LongIntegerAnimator: a loop effect plays while its Animated
 * flag is set. When the flag clears, the loop is stopped and a closing effect plays, and an effect
 * with an empty name is skipped.
 */
using UnityEngine;
using Framework.Extension;
using Framework.sound;

namespace Framework
{
    [RequireComponent(typeof(LongIntegerAnimator))]
    public class PlaySE_LongIntegerAnimator : MonoBehaviour
    {
        public string _SE_ID_IncOrDec;
        public string _SE_ID_Fix;

        LongIntegerAnimator _longIntegerAnimator;

        /// <summary>
        /// Holds the loop's handle; a null result from Play leaves it null, so the next frame tries
        /// to start the loop again.
        /// </summary>
        HandleOfSE _loopSE = null;

        void Awake()
        {
            _longIntegerAnimator = GetComponent<LongIntegerAnimator>();
        }

        void Start()
        {
        }

        void Update()
        {
            if (_longIntegerAnimator.Animated)
            {
                if (_loopSE == null &&
                    !string.IsNullOrEmpty(_SE_ID_IncOrDec))
                {
                    _loopSE = SeManagerBase.Play(_SE_ID_IncOrDec);
                }
            }
            else
            {
                if(_loopSE != null)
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
        /// Stops a running loop when the component is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if(_loopSE != null)
            {
                _loopSE.Stop();
                _loopSE = null;
            }
        }
    }
}
