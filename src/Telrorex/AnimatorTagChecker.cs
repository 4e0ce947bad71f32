/*
 * Wraps an assigned Animator so callers can ask whether its current state carries a given tag.
 */
using UnityEngine;

namespace Telrorex {
    public class AnimatorTagChecker : MonoBehaviour {

        //<---              External Reference Variables               --->

        public Animator m_animator;


        //<---              Private Implement Functions              --->

        private void Awake() { }
        
        private void Start() { }
        
        private void Update() { }

        private void OnDestroy() { }

        //--- 現在アニメーションのタグをチェック
        //# in_tag : タグ名
        public bool IsTag(string in_tag) {
            // Reads only layer 0, so tags on states in other Animator layers are never matched;
            // m_animator must be assigned before this is called.
            return m_animator.GetCurrentAnimatorStateInfo(0).IsTag(in_tag);
        }
    }
}
