/*
 * Opens the doors by setting the Animator's open trigger. IsOpened is true while layer 0's current
 * state carries the open tag.
 */
using UnityEngine;

namespace Telrorex {
    // 左右のドア. 開くと舞台が見える.
    public class HomeGachaEffectAction : MonoBehaviour {
        [SerializeField]    private Animator _animator;

        public bool IsOpened {
            get { return _animator.GetCurrentAnimatorStateInfo(0).IsTag("open"); }
        }

        // ドアを開く
        public void Open() {
            _animator.SetTrigger("open");
        }
    }
}
