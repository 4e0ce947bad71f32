using Framework;
using UnityEngine;

namespace Telrorex {
    public class AnimatorController : MonoBehaviour {

        //<---              External Reference Variables               --->

        public Animator m_animator;


        //<---              Public Functions              --->

        //--- トリガー設定
        //# in_trigger : 設定トリガ
        public void SetTrigger(string in_trigger) {
            // A trigger stays set until a transition consumes it or ResetTrigger clears it.
            m_animator.SetTrigger(in_trigger);
        }

        //--- トリガー解除
        //# in_trigger : 解除トリガー
        public void ResetTrigger(string in_trigger) {
            m_animator.ResetTrigger(in_trigger);
        }

        //--- ブール値の設定
        //# in_name : ブール名
        //# in_onoff : 設定状態
        public void SetBool(string in_name, bool in_onoff) {
            m_animator.SetBool(in_name, in_onoff);
        }

        //--- 再生中アニメーションのタグチェック
        //# in_tag : タグ
        public bool IsTag(string in_tag) {
            // Only layer 0 is checked, so tags on states in other layers are ignored. During a
            // transition, the state being left is the one tested.
            return m_animator.GetCurrentAnimatorStateInfo(0).IsTag(in_tag);
        }
        
    } // class AnimatorController

} // namespace Porthos
