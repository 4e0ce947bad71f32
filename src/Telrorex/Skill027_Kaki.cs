/*
 * Plays one of two fixed animation states on the assigned Animator, chosen by calling PlayLeft or
 * PlayRight. m_animator must be assigned before either call.
 */
using Framework;
using UnityEngine;

namespace Telrorex
{
    public class Skill027_Kaki : MonoBehaviour
    {
        private const string c_leftAnimationName = "027_skill_kaki_l";
        private const string c_rightAnimationName = "027_skill_kaki_r";

        public Animator m_animator;


        public void PlayLeft()
        {
            m_animator.Play(c_leftAnimationName);
        }


        public void PlayRight()
        {
            m_animator.Play(c_rightAnimationName);
        }
    }
}
