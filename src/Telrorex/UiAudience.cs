/*
 * Drives the crowd's cheering animations. InitActiveAudience enables the first N audience objects
 * and gives their animators to a random picker. Begin starts a countdown; when it expires, Update
 * fires the "action" trigger on a random number of animators and restarts the countdown with a
 * random interval for the current liven-up mode. End zeroes the timer, which leaves Update idle.
 * Setting livenUp to Fever makes the next burst happen on the next Update.
 */
using System;
using UnityEngine;

namespace Telrorex
{
	public class UiAudience : Framework.SingletonBase<UiAudience>
    {
        public GameObject[] m_audienceObjArray;
        [ArrayEnumLabel(typeof(eLivenUp))]
        public interval_t[] m_intervalArray;

        private Util.no_reappearance_random_t<Animator> m_randomAnimator = new Util.no_reappearance_random_t<Animator>();

        public enum eLivenUp {
            Normal,
            Fever,
        }

        [Serializable]
        public class interval_t {
            public float m_min;
            public float m_max;
            //--------------------------------------------------
            public interval_t() { }
            /// <summary>
            /// The float overload of Random.Range can return either bound.
            /// </summary>
            public float get() { return UnityEngine.Random.Range(m_min, m_max); }
        }

        public static eLivenUp livenUp { set { Framework.SingletonBase<UiAudience>.Instance.liven_up = value; } }
        private eLivenUp liven_up
        {
            set {
                m_livenUp = value;
                // float.Epsilon drops to 0 or below on the first positive deltaTime, so a switch
                // to Fever fires a burst on the next Update, while Normal waits a fresh interval.
                m_timer   = (m_livenUp == eLivenUp.Normal)? interval: float.Epsilon;
            }
        }
        private eLivenUp m_livenUp;
        private float interval
        {
            get {
                return m_intervalArray[(int)m_livenUp].get();
            }
        }
        private float m_timer;

        protected override void OnSingletonAwake()
        {
        }

        private void Start()
        {
        }

        private void Update()
        {
            // Update does nothing until InitActiveAudience has filled the picker with at least one
            // animator.
            if (m_randomAnimator.m_valueArray   == null) { return; }
            if (m_randomAnimator.m_valueArray.Length <= 0) { return; }
            if (m_timer > 0f) {
                m_timer -= Util.deltaTime;
                if (m_timer <= 0f) {
                    // The integer upper bound is exclusive: 7 animators give 7/2 = 3, so 1 or 2
                    // triggers; 2 or 3 animators give exactly 1.
                    int count = UnityEngine.Random.Range(1, m_randomAnimator.m_valueArray.Length / 2);
                    for(int i = 0; i < count; i++) {
                        m_randomAnimator.value.SetTrigger("action");
                    }
                    // The timer is restarted only when it expires, so once it is zeroed it stays
                    // idle until Begin or livenUp sets it again.
                    m_timer = interval;
                }
            }
        }

        public static void InitActiveAudience(int in_audienceNum)
        {
            Framework.SingletonBase<UiAudience>.Instance.init_active_audience(in_audienceNum);
        }

        public static void Begin()
		{
            Framework.SingletonBase<UiAudience>.Instance.m_timer = Framework.SingletonBase<UiAudience>.Instance.interval;
		}
		public static void End()
		{
			Framework.SingletonBase<UiAudience>.Instance.m_timer = 0.0f;
		}

        private void init_active_audience(int in_audienceNum)
        {
            foreach(GameObject obj in m_audienceObjArray) {
                obj.SetActive(false);
            }
            System.Collections.Generic.List<Animator> animator_list = new System.Collections.Generic.List<Animator>();
            // Only as many objects as exist are enabled, so a request larger than the array stops
            // at its length.
            for(int i = 0, count = Mathf.Min(in_audienceNum, m_audienceObjArray.Length); i < count; i++) {
                GameObject obj = m_audienceObjArray[i];
                obj.SetActive(true);
                animator_list.Add(obj.GetComponentInChildren<Animator>());
            }
            m_randomAnimator.m_valueArray = animator_list.ToArray();
        }
    }
}
