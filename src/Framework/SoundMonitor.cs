/*
 * Holds inspector-assigned references to a sound manager, an SE manager and a BGM manager; its
 * Unity lifecycle methods have empty bodies, so it does nothing at runtime.
 */
using UnityEngine;

namespace Framework
{
    public class SoundMonitor : MonoBehaviour
    {
        [SerializeField]
        SoundManagerBase  _soundManager = null;
        [SerializeField]
        SeManagerBase     _SE_Manager = null;
        [SerializeField]
        BgmManagerBase    _BGM_Manager = null;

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
