/*
 * Activates the object and fires the Animator's in trigger on each Play call.
 */
using UnityEngine;

namespace Telrorex {
    // 演出背景のロゴ登場.
    public class HomeGachaEffectAppearance : MonoBehaviour {
        [SerializeField]    private Animator _animator;

        public void Play() {
            gameObject.SetActive(true);
            _animator.SetTrigger("in");
        }
    }
}
